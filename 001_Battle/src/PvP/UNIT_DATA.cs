// Missing own class: one piece of the PvP defence being edited (a player unit, barrier or trap) and where it is placed.
namespace PvP
{
	public class UNIT_DATA
	{
		public int uniqueId;		// the player's unit id (or the piece's own id for barriers and traps)
		public int unitId;			// UnitParam record
		public int unitParamId;		// key of the icon (same as uniqueId)
		public int level;
		public int skillLevel;
		public int hpBonus;
		public int attackBonus;
		public int attackMemory;
		public int defenceMemory;
		public int criticalMemory;
		public int boss;
		public int isLeader;		// 1 = leader
		public int registerMax;		// 1 = kept for the last wave when placing automatically
		public bool isRegisterd;

		// where it is placed (valid while isRegisterd)
		public int waveNo, gridX, gridY, barrierUid;
	}
}
