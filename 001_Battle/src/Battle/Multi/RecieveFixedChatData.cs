/*
 * Reads a fixed-phrase ID from key "FixedPhraseID" (default 0); the base class gets -1 instead of
 * a caller's player ID.
 */
using LitJson;
using Common;

namespace Battle.Multi
{
	/// <summary>
	/// フキダシを受け取るデータ
	/// </summary>
	public class RecieveFixedChatData : RecieveData
	{
		public int fixedChatId { get; private set; }

		public RecieveFixedChatData(JsonData jsonData) : base(jsonData, -1 )
		{
			fixedChatId = JsonParser.GetIntFromJsonData(jsonData , "FixedPhraseID" , 0 );
		}
	}
}
