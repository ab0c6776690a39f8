namespace Matching
{
	/// <summary>
	/// Guest: looks the password up (web API pre_enter_room), opens the entry link and enters the
	/// room; once in, the room screen (GUEST_PREPARE_MISSION) follows. An unknown room returns to
	/// the top with a message.
	/// </summary>
	public class Matching_GuestMatching : MatchingStageBase
	{
		/// <summary>The room password the guest entered.</summary>
		public static int Password;

		private MatchingRoomNet _net;
		private bool _sent;

		protected override void PostRequest()
		{
			RoomClient.onReceivedMemberCollectingNotify = Manager.GuestReceivedMemberCollectedNotify;
			_net = MatchingRoomNet.Enter(MissionMgr.MissionManager.Instance._missionID, Password);
			NetworkManager.instance.StartRequest();
		}

		protected override void Main()
		{
			if (_net == null || !_net.done || _sent) return;
			_sent = true;
			if (!_net.ok || !RoomClient.ConnectMatching())
			{
				BackToMatchingTop(5);
				return;
			}
			uint charaId = (uint)UserInfo.Instance.GetUserData().character_id;
			RoomClient.onEnterRoomSucceed = () => GoTo(MatchingManager.MATCHING_STATE.GUEST_PREPARE_MISSION);
			RoomClient.onEnterRoomFail = () => BackToMatchingTop(5);
			RoomClient.SendEntryLogin(charaId);
			RoomClient.SendEnterRoom(charaId, _net.roomToken);
			Manager.StartRPC_TimeCount();
		}

		/// <summary>Member-collect notice while joining (0: the room is collecting; the countdown runs).</summary>
		public void GuestMatching_ReceivedMemberCollectingNotify(int result)
		{
			if (result != 0) BackToMatchingTop(1);
		}
	}
}
