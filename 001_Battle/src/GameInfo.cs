/// <summary>
/// Game-wide state brought up and ticked by BrivoVioInstance. No state of it has readers yet, so
/// Initialize and Update only mark the bring-up.
/// </summary>
public static class GameInfo
{
	private static bool _initialized = false;

	public static void Initialize()
	{
		_initialized = true;
	}

	// Called every frame from BrivoVioInstance.Update, also before Initialize.
	public static void Update()
	{
		if (!_initialized)
		{
			return;
		}
	}
}
