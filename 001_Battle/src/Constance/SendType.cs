namespace Constance
{
	/// <summary>How a combo weapon's result is sent in co-op play; S_NONE: not sent (single play).</summary>
	public enum SendType { S_NONE = 0, S_SEND = 1 }
}
