namespace Battle.Action
{
	/// <summary>A running unit action (heal, damage); callers poll IsEnd.</summary>
	public class Process
	{
		public bool IsEnd { get; set; }

		public Process(bool isEnd) { IsEnd = isEnd; }
	}
}
