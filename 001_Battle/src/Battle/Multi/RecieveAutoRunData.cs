/*
 * Holds the auto-run value read from key "ar" of a received JSON message, with 0 passed as
 * default.
 */
using LitJson;
using Common;

namespace Battle.Multi
{
	public class RecieveAutoRunData : RecieveData
	{
		public int autoRun {get; private set;}

		public RecieveAutoRunData(JsonData jsonData , int playerID) : base(jsonData, playerID )
		{
			autoRun = JsonParser.GetIntFromJsonData(jsonData,"ar",0);
		}
	}
}
