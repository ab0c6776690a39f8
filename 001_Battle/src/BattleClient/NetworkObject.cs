using UnityEngine;

namespace BattleClient
{
	/// <summary>
	/// Resident owner of the battle connection, made once at bring-up so that scenes never open a
	/// second one. CreateInstance reuses the live one.
	/// </summary>
	public class NetworkObject : MonoBehaviour
	{
		private static NetworkObject _instance = null;

		public static NetworkObject CreateInstance()
		{
			if (_instance == null)
			{
				GameObject obj = new GameObject("NetworkObject");
				Object.DontDestroyOnLoad(obj);
				_instance = obj.AddComponent<NetworkObject>();
			}
			return _instance;
		}

		// Runs the co-op links each frame once a battle client exists.
		private void Update()
		{
			Client client = Client.ConfirmInstance();
			if (client != null)
			{
				client.Update();
			}
		}
	}
}
