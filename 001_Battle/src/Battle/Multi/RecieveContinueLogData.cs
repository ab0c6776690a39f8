/*
 * Parses a received JSON message into a continue flag from "cf" and two ints from "ck" and "cd",
 * passing false or 0 as defaults, after handing the message and player ID to the base class.
 */
namespace Battle.Multi
{
	class RecieveContinueLogData:RecieveData
	{
		/// <summary>继续表演フラグ</summary>
		public bool IsContinueMovie     {get; private set;}
		/// <summary>表示方向(X)</summary>
		public int  DispRotationScaleX  {get; private set;}
		/// <summary>位置移動(X)</summary>
		public int  DispPositionDiffX   {get; private set;}

		public RecieveContinueLogData(LitJson.JsonData jsonData, int playerID ) : base(jsonData, playerID)
		{
			IsContinueMovie    = Common.JsonParser.GetBooleanFromJsonData(jsonData, "cf", false);
			DispRotationScaleX = Common.JsonParser.GetIntFromJsonData(jsonData, "ck", 0);
			DispPositionDiffX  = Common.JsonParser.GetIntFromJsonData(jsonData, "cd", 0);
		}
	}
}
