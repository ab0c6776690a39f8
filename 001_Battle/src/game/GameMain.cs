using UnityEngine;
using Battle;

namespace game
{
	/// <summary>
	/// On the battle scene's "GameMain" object: tells whether the battle start show is over and ends
	/// the battle (back to My page, or on to the result screen after a cleared single battle).
	/// </summary>
	public class GameMain : brivovio.TBmonoBehaviour
	{
		public const string END_SCENE = "Mypage";
		/// <summary>The result screen (Menu.Result.ResultMain): the server's exp and drops, then My page.</summary>
		public const string RESULT_SCENE = "Result";

		bool _ended;

		/// <summary>True once the battle has got past its mission and wave start phases.</summary>
		public bool GetGameStartEnd()
		{
			DataAccessor data = DataAccessor.Instance;
			if (data == null) return false;
			Infomation.PhaseID id = data.CurrentPhaseID;
			return id != Infomation.PhaseID.NONE && id != Infomation.PhaseID.START_MISSION && id != Infomation.PhaseID.START_WAVE;
		}

		/// <summary>Stops the battle, lets go of its shared state and leaves the scene (once; for scene, null: the caller has moved on).</summary>
		public void GameEndProcess(string scene = END_SCENE)
		{
			if (_ended) return;
			_ended = true;
			Time.timeScale = 1.0f;
			if (MissionDatabase.Instance != null) MissionDatabase.Instance.IsBattleActive = false;
			DataAccessor.ReleaseInstance();
			if (scene != null) Common.Menu.CommonMoveScene.MoveScene(scene);
		}
	}
}
