/*
 * Parses the dealer's phase-end message: an end type cast straight from the int at "peType"
 * (default -1), and an optional array of unit move records. ConvertMoveUnitData is public and
 * static, so other parsers can reuse the array conversion.
 */
using LitJson;
using Common;

namespace Battle.Multi
{
	/// <summary>
	/// ディーラーが送ってくるターン終了のデータ
	/// </summary>
	public class RecievePhaseEndData : RecieveData
	{
		/// <summary>終了タイプ</summary>
		public PhazeEndType endType {get; private set;}

		/// <summary>ユニットの移動情報</summary>
		public MoveUnitData[] moveUnitData {get; private set;}

		public RecievePhaseEndData(JsonData jsonData, int playerId) : base(jsonData, playerId)
		{
			endType = (PhazeEndType) JsonParser.GetIntFromJsonData(jsonData, "peType", -1);
			moveUnitData = ConvertMoveUnitData(jsonData);
		}

		#region implemented abstract members of RecieveData
		public override string ToString ()
		{
			return string.Format ("[RecievePhaseEndData: endType={0}] + {1}", endType, base.ToString());
		}
		#endregion

		/// <summary>
		/// Returns null when "ut" is absent; otherwise an array as long as "ut", where any slot
		/// whose element comes back null stays null, so callers must check both the array and each
		/// entry.
		/// </summary>
		public static MoveUnitData[] ConvertMoveUnitData( JsonData jsonData )
		{
			MoveUnitData[] retMoveUnitData = null;

			JsonData moveUnitData = JsonParser.GetJsonData( jsonData , "ut");
			JsonData data = null;

			if( moveUnitData != null )
			{
				retMoveUnitData = new MoveUnitData[moveUnitData.Count];

				for( int i = 0; i < moveUnitData.Count; i++ )
				{
					data  = JsonParser.GetJsonData( moveUnitData, i );
					if( data != null )
					{
						retMoveUnitData[i] = new MoveUnitData( data );
					}
				}
			}
			return retMoveUnitData;
		}
	}
}
