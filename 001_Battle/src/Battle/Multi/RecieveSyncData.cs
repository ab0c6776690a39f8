/*
 * Carries a progress-state check: the state int from "st" (default 0) and the raw "tmp" JSON node
 * kept unparsed; the base class receives -1 as player ID.
 */
using System;
using LitJson;
using Common;

namespace Battle.Multi
{
	/// <summary>
	/// 進行状態確認のときのデータ
	/// </summary>
	[Serializable]
	class RecieveSyncData : RecieveData
	{
		/// <summary>進行状態</summary>
		public int currentState {get; private set;}

		/// <summary>テンポラリデータ(サーバーで作っていない特殊データのために存在している)</summary>
		public JsonData tempData    {get; private set;}

		public RecieveSyncData(JsonData jsonData) : base(jsonData, -1)
		{
			currentState = JsonParser.GetIntFromJsonData(jsonData , "st", 0);
			tempData = JsonParser.GetJsonData(jsonData, "tmp");
		}
	}
}
