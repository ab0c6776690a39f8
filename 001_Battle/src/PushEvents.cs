/// <summary>
/// Push notification registration: the id the device got is kept in the local settings.
/// </summary>
public static class PushEvents
{
	public static string GetPushId()
	{
		return LocalSaveData.SystemInfo.GetPushId();
	}
}
