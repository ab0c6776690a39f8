/// <summary>
/// Values the gacha draw effect is given: one drawn unit (its unit id, and addDirectory nonzero when the
/// draw added it to the directory, i.e. a unit not owned before).
/// </summary>
public class GachaEffectDef
{
	[System.Serializable]
	public struct UNIT_DATA
	{
		public static readonly UNIT_DATA INIT_INVALID_VALUE = new UNIT_DATA(0, 0);
		public int unitId;
		public int addDirectory;

		public UNIT_DATA(int unitId, int addDirectory)
		{
			this.unitId = unitId;
			this.addDirectory = addDirectory;
		}
	}
}
