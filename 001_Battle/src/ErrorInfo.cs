/// <summary>
/// Error kinds that callers pass to ErrorDlgManager.SetError.
/// </summary>
public static class ErrorInfo
{
	public enum PARAM_TYPE
	{
		HTTP_ERROR = 2,
	}
}
