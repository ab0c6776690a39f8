namespace Battle
{
	/// <summary>Battle achievements holder; nothing is recorded yet, it only reports ready.</summary>
	public class AchievementManager : BattleBehaviour
	{
		void Start() { initialized = true; }

		/// <summary>Whether challenge condition n (MissionChallengeParam of the mission) is achieved; none is recorded yet.</summary>
		public bool IsCleard(int challengeNo) { return false; }

		/// <summary>The achieved conditions as JSON for the retry data (RetryDataManager.GetAchievements reads it back): none yet, an empty array.</summary>
		public LitJson.JsonData ConvertJsonData()
		{
			LitJson.JsonData json = new LitJson.JsonData();
			json.SetJsonType(LitJson.JsonType.Array);
			return json;
		}
	}
}
