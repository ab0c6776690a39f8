/// <summary>
/// One chat line waiting to be shown: the value LineObject keeps while it shows the line
/// (protectionTime; compared with CoopBattleCmdAccess.TEXT_CHANGE_NONE) and the coloured text.
/// </summary>
public struct TEXT_DATA
{
	public int protectionTime;
	public string text;

	public TEXT_DATA(int protectionTime, string text)
	{
		this.protectionTime = protectionTime;
		this.text = text;
	}
}
