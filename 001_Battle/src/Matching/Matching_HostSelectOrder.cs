namespace Matching
{
	/// <summary>
	/// Host: sets the action order (swaps of two places: a tap on one member, then on another) and
	/// starts the battle (the room's Start button). The entry server
	/// then hands every member over to the battle server; when the battle data has come, the
	/// battle scene loads.
	/// </summary>
	public class Matching_HostSelectOrder : MatchingStageBase
	{
		private bool _started;
		private int _picked = -1;

		protected override void PostFadeIn()
		{
			SetRoomButton("Btn_Start", OnClickStart);
			MatchingUnitSlotCtrl slots = Slots();
			for (int i = 0; slots != null && i < MatchingUnitSlotCtrl.UNIT_NUM_MAX; i++)
			{
				int place = i;
				UIButton member = slots.transform.Find("BB_Btn_MatchingMemberUnit_00" + (i + 1)).GetComponentInChildren<UIButton>(true);
				if (member != null) EventDelegate.Set(member.onClick, () => OnPickOrder(place));
			}
		}

		/// <summary>A tap on a member: the first picks its place, the second swaps the two.</summary>
		private void OnPickOrder(int place)
		{
			if (_picked < 0) { _picked = place; return; }
			if (_picked != place) OnSwapOrder(_picked, place);
			_picked = -1;
		}

		/// <summary>Swaps two places of the action order.</summary>
		public void OnSwapOrder(int index1, int index2)
		{
			if (!_started) RoomClient.SendSetActionOrder(index1, index2);
		}

		/// <summary>Decides the order and starts the battle.</summary>
		public void OnClickStart()
		{
			if (_statePhase != STATE_PHASE.MAIN || _started) return;
			_started = true;
			Manager.StopRPC_timeOut();
			Manager.IgnoreExitRoom = true;
			RoomClient.SendStartBattle();
		}

		protected override void Main()
		{
			if (MatchingBattleStart.Ready()) MatchingBattleStart.Load(this);
		}
	}
}
