/*
 * Holds an auto-run value and player ID, both set only by the constructor.
 */
namespace Battle.Multi
{
	internal class SendAutoRunData
	{
		public int autoRun {get; private set;}

		public int playerID {get; private set;}

		public SendAutoRunData(int _autoRun , int _playerID)
		{
			autoRun  = _autoRun;
			playerID = _playerID;
		}
	}
}
