/*
 * Parses a received unit move: the registration ID from "rId" and grid coordinates from "x" and
 * "z", each with 0 as default; the JSON "z" value fills gridY. ToString puts these fields first,
 * then " + " and the base class's text.
 */
using LitJson;
using Common;

namespace Battle.Multi
{
	/// <summary>
	/// ユニットの移動を受け取るデータ
	/// </summary>
	public class RecieveMoveUnitData : RecieveData
	{
		public int registerId {get; private set;}

		public int gridX {get; private set;}

		public int gridY {get; private set;}

		
		public RecieveMoveUnitData(JsonData jsonData, int playerID) : base(jsonData, playerID )
		{
			registerId = JsonParser.GetIntFromJsonData(jsonData, "rId" , 0);
			gridX = JsonParser.GetIntFromJsonData(jsonData, "x", 0);
			gridY = JsonParser.GetIntFromJsonData(jsonData, "z", 0);
		}
		#region implemented abstract members of RecieveData

		public override string ToString ()
		{
			return string.Format ("[RecieveMoveUnitData: registerId={0}, gridX={1}, gridY={2}] + {3}", registerId, gridX, gridY, base.ToString ());
		}

		#endregion
	}
}
