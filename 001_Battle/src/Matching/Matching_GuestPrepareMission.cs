namespace Matching
{
	/// <summary>
	/// Guest: the room screen. The member slots fill from the room pushes; the guest is ready
	/// (OnClickReady toggles it) and waits for the host to go to the action order; when the room's
	/// countdown runs out, the guest leaves.
	/// </summary>
	public class Matching_GuestPrepareMission : MatchingStageBase
	{
		private bool _ready;

		protected override void PostFadeIn()
		{
			OpenSlots();
			ShowPassword(Matching_GuestMatching.Password);
			SetRoomButton("Btn_Start", null);
			SetRoomButton("Btn_Ready", OnClickReady);
			RoomClient.onRecivedStartSettingActionOrderResult = ReceiveStartAction;
			SetReady(true);
		}

		protected override void Main()
		{
			LeaveWhenTimeUp();
		}

		private void SetReady(bool ready)
		{
			_ready = ready;
			RoomClient.SendReadyStatus(ready);
		}

		public void OnClickReady()
		{
			if (_statePhase == STATE_PHASE.MAIN) SetReady(!_ready);
		}

		/// <summary>The host went to the action order (true) or could not (false).</summary>
		public void ReceiveStartAction(bool decided)
		{
			if (decided) GoTo(MatchingManager.MATCHING_STATE.GUEST_WAIT_ORDER);
		}

		/// <summary>Member-collect notice in the room: anything but 0 means the room closed.</summary>
		public void ReceivedMemberCollectingNotify(int result)
		{
			if (result != 0) BackToMatchingTop(1);
		}
	}
}
