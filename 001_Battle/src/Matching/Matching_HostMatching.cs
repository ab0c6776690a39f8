namespace Matching
{
	/// <summary>
	/// Host: asks the web API for a room (token and password), opens the entry link and makes the
	/// room there; once made, the room screen (HOST_PREPARE_MISSION) follows.
	/// </summary>
	public class Matching_HostMatching : MatchingStageBase
	{
		/// <summary>The password guests enter to join this room.</summary>
		public static int RoomPassword { get; private set; }

		private MatchingRoomNet _net;
		private bool _sent;

		protected override void PostRequest()
		{
			RoomPassword = 0;
			_net = MatchingRoomNet.Create(MissionMgr.MissionManager.Instance._missionID);
			NetworkManager.instance.StartRequest();
		}

		protected override void Main()
		{
			if (_net == null || !_net.done || _sent) return;
			_sent = true;
			if (!_net.ok || !RoomClient.ConnectMatching())
			{
				BackToMatchingTop(3);
				return;
			}
			RoomPassword = _net.password;
			uint charaId = (uint)UserInfo.Instance.GetUserData().character_id;
			RoomClient.onCreateRoomSucceed = () => { Manager._matchingStarted = true; GoTo(MatchingManager.MATCHING_STATE.HOST_PREPARE_MISSION); };
			RoomClient.onCreateRoomFail = () => BackToMatchingTop(3);
			RoomClient.SendEntryLogin(charaId);
			RoomClient.SendCreateRoom(charaId, _net.roomToken);
			Manager.StartRPC_TimeCount();
		}
	}
}
