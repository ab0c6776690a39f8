using UnityEngine;

/// <summary>
/// Resident SNS hook. CreateInstance reuses the live one, so only one survives scene loads.
/// </summary>
public class SNSApi : MonoBehaviour
{
	private static SNSApi _instance = null;

	public static SNSApi CreateInstance()
	{
		if (_instance == null)
		{
			GameObject obj = new GameObject("SNSApi");
			Object.DontDestroyOnLoad(obj);
			_instance = obj.AddComponent<SNSApi>();
		}
		return _instance;
	}
}
