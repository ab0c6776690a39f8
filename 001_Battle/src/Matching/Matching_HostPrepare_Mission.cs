namespace Matching
{
	/// <summary>
	/// Host: the room screen. The four member slots fill from the room pushes; the host is ready at
	/// once, and Start (OnClickStart) asks the entry server to go to the action order, which it
	/// grants only when every member is ready. When the room's countdown runs out, the host leaves.
	/// </summary>
	public class Matching_HostPrepare_Mission : MatchingStageBase
	{
		protected override void PostFadeIn()
		{
			OpenSlots();
			ShowPassword(Matching_HostMatching.RoomPassword);
			SetRoomButton("Btn_Start", OnClickStart);
			SetRoomButton("Btn_Ready", null);
			Manager.StartTimer();
			RoomClient.onRecivedStartSettingActionOrderResult = ok => { if (ok) GoTo(MatchingManager.MATCHING_STATE.HOST_SELECT_ORDER); };
			RoomClient.SendReadyStatus(true);
		}

		protected override void Main()
		{
			LeaveWhenTimeUp();
		}

		/// <summary>Start button: on to the action order when all are ready.</summary>
		public void OnClickStart()
		{
			if (_statePhase != STATE_PHASE.MAIN || !AllReady()) return;
			Manager.PauseTimer();
			RoomClient.SendStartSettingActionOrder();
		}
	}
}
