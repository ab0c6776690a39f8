/*
 * Parses a skill-use message: the user's registerId, plus unit move records from "ut", converted
 * the same way as ConvertMoveUnitData but also scanned for the user's own record.
 */
using LitJson;
using Common;

namespace Battle.Multi
{
	public class RecieveUseSkillData : RecieveData
	{
		public int registerId {get; private set;}

		public int currentGridX {get; private set;}

		public int currentGridY {get; private set;}

		public MoveUnitData[] moveUnitData {get; private set;}


		public RecieveUseSkillData(JsonData jsonData , int playerID) : base(jsonData, playerID )
		{
			// registerId must be read before the loop, because each record is matched against it.
			registerId = JsonParser.GetIntFromJsonData(jsonData, "rId", 0);

			JsonData moveUnitArray = JsonParser.GetJsonData(jsonData, "ut");
			JsonData data = null;
			if( moveUnitArray != null )
			{
				moveUnitData = new MoveUnitData[moveUnitArray.Count];

				for( int i = 0; i < moveUnitArray.Count; i++ )
				{
					data  = JsonParser.GetJsonData(moveUnitArray, i );
					if( data != null )
					{
						moveUnitData[i] = new MoveUnitData( data );

						//スキルを使用したユニットの座標はスキル発動後の座標を使用する
						if( moveUnitData[i].reinforceId == registerId )
						{
							// Example: registerId 5 with records of reinforceId 3 and 5, the
							// latter at (2, 4), gives (2, 4); with no match or no "ut" both stay
							// 0, and if several match, the last wins.
							currentGridX = moveUnitData[i].posIndexX;
							currentGridY = moveUnitData[i].posIndexZ;
						}
					}
				}
			}
		}
		
		#region implemented abstract members of RecieveData
		public override string ToString ()
		{
			return string.Format ("[RecieveUseSkillData: registerId={0}, gridX={1}, gridY={2}] + {3}", registerId, currentGridX, currentGridY, base.ToString ());
		}
		#endregion
	}
}
