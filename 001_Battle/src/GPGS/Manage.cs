using UnityEngine;

namespace GPGS
{
	/// <summary>
	/// Resident Google Play Games service holder. CreateInstance reuses the live one.
	/// </summary>
	public class Manage : MonoBehaviour
	{
		private static Manage _instance = null;

		public static Manage CreateInstance()
		{
			if (_instance == null)
			{
				GameObject obj = new GameObject("GPGS");
				Object.DontDestroyOnLoad(obj);
				_instance = obj.AddComponent<Manage>();
			}
			return _instance;
		}
	}
}
