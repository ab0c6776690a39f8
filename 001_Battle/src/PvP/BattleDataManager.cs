/*
 * Holds one PvP battle's data as a component: the attacker deck JSON, the defender map JSON and,
 * for replays, the recorded battle JSON. In a live battle the deck and map are stored through the
 * two Setup setters, and ExportReplayData later bundles them with a record under three fixed keys.
 * SetupReplayData and the static AnalizeReplayData read the same keys back through the Extract
 * helpers. The mission id, boss unit, view units and turn limit are all read from the stored
 * defender map. The opponent id and name come from the DataManager given to Initialize, so
 * CreateComponent or Initialize must run before those getters are used.
 */
using UnityEngine;
using System.Collections.Generic;

namespace PvP
{
		public class BattleDataManager : Battle.BattleBehaviour {

				/// <summary>
				/// These keys are used both by ExportReplayData and by the Extract helpers, so a
				/// bundle is only readable when writer and reader agree on every name.
				/// </summary>
				static class JSON_KEY
				{
						public const string ATTACKER_DECK	= "ATK_DECK";
						public const string DEF_MAP_DATA	= "DEF_MAP_DATA";
						public const string RECORD			= "RECORD";
				}

				DataManager			m_pDataManager = null;

				LitJson.JsonData	m_pAttackerJsonData = null;
				LitJson.JsonData	m_pOpponentMapData = null;
				bool m_bIsSpectate = false;
				LitJson.JsonData	m_pRecordData = null;

				public static BattleDataManager CreateComponent( GameObject go, DataManager dataManager)
				{
						return go.AddComponent<BattleDataManager>().Initialize( dataManager );
				}
				// 被攻撃プレイヤーのID
				public string attackedPlayerID {
						get {
								// Reads the DataManager's opponent map, not the map stored by
								// SetupOpponentMapData or SetupReplayData, and gives an empty
								// string when the DataManager has none.
								if (m_pDataManager.OpponentMapData == null)
										return string.Empty;
								return Common.JsonParser.GetStringFromJsonData(m_pDataManager.OpponentMapData, "USER_ID");
						}
				}
				// 被攻撃プレイヤーの名前
				public string attackedPlayerName {
						get {
								if (m_pDataManager.OpponentUserData == null)
										return string.Empty;
								return m_pDataManager.OpponentUserData.Name;
						}
				}
				
				/// <summary>
				/// Falls back to 20 turns when no defender map is stored or its MISSION_ID is
				/// missing or 0 (GetMapMissionId defaults to 0). For example, a map holding
				/// MISSION_ID 12 returns the limit looked up for mission 12.
				/// </summary>
				public int num_limitTurnCount
				{
						get
						{
								// pvpと対戦相手自分部隊マニピュ両方作るの面倒なので、敵データにステージidだけ入ってたらそっちを引っ張ってくるように
									int missionID = 0;
										if (m_pOpponentMapData != null)
											missionID = GetMapMissionId();
									if (missionID == 0)
											return 20;
									return g_db.PvPMissionParam.get_limitTurnCount( missionID );
						}
				}

				// Use this for initialization
				public BattleDataManager Initialize( DataManager dm )
				{
						m_pDataManager = dm;
						
						return this;
				}
				void Start()
				{
						// The base class initialized flag is raised only in Start, one frame step
						// after AddComponent, not in Initialize.
						initialized = true;
				}

				void OnDestroy()
				{
						if (m_pAttackerJsonData != null)
								m_pAttackerJsonData.Clear();
						if (m_pOpponentMapData != null)
								m_pOpponentMapData.Clear();
				}

				/// <summary>
				/// Only validates a replay bundle. All three keys must be present and the record
				/// must pass Battle.Recorder.AnalyzeRecordData. The extracted data is discarded and
				/// no instance state changes, which is why this method can be static.
				/// </summary>
				public static bool AnalizeReplayData( LitJson.JsonData replayData)
				{
						LitJson.JsonData attackerPlatoonData = null;
						LitJson.JsonData defenderMapData = null;
						LitJson.JsonData recordData = null;
						// 攻撃部隊データ抽出
						if (!ExtractAttackerPlatoon( out attackerPlatoonData, replayData ))
								return false;
						// 防衛マップ抽出
						if (!ExtractDefenderMapData(out defenderMapData, replayData))
								return false;
						// 記録データ抽出
						if (!ExtractRecordData(out recordData, replayData))
								return false;

						if( !Battle.Recorder.AnalyzeRecordData( recordData))
								return false;

						return true;
				}

				public bool	isReplay { get { return m_bIsSpectate; } private set { m_bIsSpectate = value; } }

				public bool SetupReplayData( LitJson.JsonData replayData, bool bSpectate )
				{
						// A null value under the key counts as a failure just like a missing key.
						// If the map step succeeds and the record step fails, m_pOpponentMapData
						// has already been replaced while isReplay keeps its old value. The
						// attacker deck is not read here.
						if (!ExtractDefenderMapData(out m_pOpponentMapData, replayData) || m_pOpponentMapData == null)
						{
								Debug.LogError(string.Format("SetupReplayData : {0}", "defender map"));
								return false;
						}
						if (!ExtractRecordData(out m_pRecordData, replayData) || m_pRecordData == null)
						{
								Debug.LogError(string.Format("SetupReplayData : {0}", "record"));
								return false;
						}

						m_bIsSpectate = bSpectate;

						return true;
				}

				public void SetupAttackerPlattoon( LitJson.JsonData attackerJsonData )
				{
						m_pAttackerJsonData = attackerJsonData;
				}
				public void SetupOpponentMapData( LitJson.JsonData opponentMapData )
				{
						m_pOpponentMapData = opponentMapData;
				}
				public LitJson.JsonData GetOpponentMapData()
				{
						return m_pOpponentMapData;
				}
				public int GetMapMissionId()
				{
						return Common.JsonParser.GetIntFromJsonData(m_pOpponentMapData, "MISSION_ID", 0);
				}
				public int GetMapBossUnitId()
				{
						// Returns the UNIT_ID of the first unit whose BOSS value is nonzero. It
						// gives 0 when there is no unit array or no flagged unit. For example,
						// units with BOSS 0, 1, 1 yield the second unit's id.
						LitJson.JsonData unit_array = Common.JsonParser.GetJsonData(m_pOpponentMapData, "UNIT_DATA_ARRAY");
						if (unit_array == null)
								return 0;
						for (int i = 0; i < unit_array.Count; ++i)
						{
								// ボスフラグをチェック
								if (Common.JsonParser.GetIntFromJsonData(unit_array[i], "BOSS", 0) != 0)
								{
										return Common.JsonParser.GetIntFromJsonData(unit_array[i], "UNIT_ID", 0);
								}
						}
						return 0;
				}
				//飛ばし後の写し用ユニットデータに対応
				public int[] GetMapViewUnitIdArray()
				{
						// A missing VIEW_DATA_ARRAY gives null, while a present but empty array
						// gives a zero-length array. An entry without UNIT_ID still adds a 0, so
						// positions match the JSON array.
						LitJson.JsonData unit_array = Common.JsonParser.GetJsonData(m_pOpponentMapData, "VIEW_DATA_ARRAY");
						if (unit_array == null)
								return null;
						List<int> list = new List<int>();
						for (int i = 0; i < unit_array.Count; ++i)
						{
								list.Add(Common.JsonParser.GetIntFromJsonData(unit_array[i], "UNIT_ID", 0));
						}
						return list.ToArray();
				}

				public LitJson.JsonData GetReplayRecordData()
				{
						return m_pRecordData;
				}

				public static bool ExtractAttackerPlatoon( out LitJson.JsonData js, LitJson.JsonData replayData)
				{
						// The out parameter is nulled first because TryGetJsonData takes it by
						// ref. Its bool result is what callers test, so a found key with a null
						// value can still return true.
						js = null; return Common.JsonParser.TryGetJsonData( ref js, replayData, JSON_KEY.ATTACKER_DECK );
				}

				public static bool ExtractDefenderMapData(out LitJson.JsonData js, LitJson.JsonData replayData)
				{
						js = null; return Common.JsonParser.TryGetJsonData(ref js, replayData, JSON_KEY.DEF_MAP_DATA);
				}

				public static bool ExtractRecordData(out LitJson.JsonData js, LitJson.JsonData replayData)
				{
						js = null; return Common.JsonParser.TryGetJsonData(ref js, replayData, JSON_KEY.RECORD);
				}

				public LitJson.JsonData ExportReplayData( LitJson.JsonData recordData )
				{
						// Combines the currently stored attacker deck and defender map with the
						// caller's record. The result is the shape AnalizeReplayData and
						// SetupReplayData expect.
						LitJson.JsonData js = new LitJson.JsonData();

						Common.JsonParser.SetDataToJsonData(ref js, JSON_KEY.ATTACKER_DECK, m_pAttackerJsonData );
						Common.JsonParser.SetDataToJsonData(ref js, JSON_KEY.DEF_MAP_DATA, m_pOpponentMapData );
						Common.JsonParser.SetDataToJsonData(ref js, JSON_KEY.RECORD, recordData );

						return js;
				}
		}
}
