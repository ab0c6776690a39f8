/// <summary>
/// Integer codes for how an error end state is closed: none, normal, left-closed or right-closed.
/// </summary>
public class ErrorEndState
{
	public const int ERROREND_NONE = 0; // 無し
	public const int ERROREND_NORMAL = 1; // 通常
	public const int ERROREND_LEFT = 2; // 左閉
	public const int ERROREND_RIGHT = 3; // 右閉
	public const int ERROREND_CENTER= 3;
}
