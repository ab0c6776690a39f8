using System.Collections;

namespace Battle
{
	/// <summary>The user's chosen unit walks to its cell and takes it (the AI moved the CPU's units already), then ATTACK.</summary>
	public class MovePhase : Phase
	{
		void Awake() { _id = Infomation.PhaseID.MOVE; }

		protected override IEnumerator Run(DataAccessor data)
		{
			ObjectBase unit = (data.currentTeamID == Infomation.TeamID.USER) ? data.objectList.GetObject(InputPhase.moveUnitId) : null;
			if (unit != null && unit.isAlive)
			{
				unit.StartMoveAction(InputPhase.moveGrid);
				while (unit.isMoving) yield return null;
				unit.UpdateGridPosition();
			}
			StartNextPhase<AttackPhase>(data);
			Finished();
		}
	}
}
