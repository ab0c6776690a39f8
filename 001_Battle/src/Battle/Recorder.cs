using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using Battle;

namespace Battle
{
	/// <summary>
	/// レコーダー.
	/// </summary>
	internal class Recorder : BattleBehaviour
	{
		/// <summary>
		/// 動作モード.
		/// </summary>
		[System.Serializable]
		public enum Mode
		{
			NONE	= 0,
			RECORD	= 1,
			PLAY	= 2,
		}

		/// <summary>
		/// ゲームコマンド.
		/// </summary>
		public static class GameCommand
		{
			// ゲームコマンド基本データクラス
			[System.Serializable]
			public class Data
			{
				[SerializeField]
				private int m_commandId = 0;
				public int commandId
				{
					get { return m_commandId; }
					private set { m_commandId = value; }
				}

				[SerializeField]
				private int m_turnCount = 0;
				public int turnCount
				{
					get { return m_turnCount; }
					protected set { m_turnCount = value; }
				}

				[SerializeField]
				private int m_playerId = 0;
				public int playerId
				{
					get { return m_playerId; }
					protected set { m_playerId = value; }
				}

				// -------------------------------------
				/// <summary>
				/// Initializes a new instance of the <see cref="Recorder.GameCommand.Data"/> class.
				/// </summary>
				public Data(int cid)
				{
					this.commandId = cid;
				}

				/// <summary>
				/// Initializes a new instance of the <see cref="Recorder.GameCommand.Data"/> class.
				/// </summary>
				/// <param name="json">Json.</param>
				public Data(JsonData json)
				{
					this.commandId = Common.JsonParser.GetIntFromJsonData(
						json, Recorder.JSON_KEY.COMMAND, 0
					);
				}

				/// <summary>
				/// Jsons the data.
				/// </summary>
				/// <returns>The data.</returns>
				public virtual JsonData ToJsonData()
				{
					JsonData json = new JsonData();
					Common.JsonParser.SetDataToJsonData(
						ref json, Recorder.JSON_KEY.COMMAND, this.commandId
					);

					return json;
				}

				/// <summary>
				/// Runs the command.
				/// </summary>
				/// <returns>The command.</returns>
				/// <param name="accessor">Accessor.</param>
				/// <param name="recorder">Recorder.</param>
				public virtual IEnumerator RunCommand(DataAccessor accessor, Recorder recorder)
				{
					yield break;
				}
			}

			// -------------------------------------
			// スキルコマンドデータ
			public class SkillData : Data
			{
				private int m_uid = 0;
				public int uid
				{
					get { return m_uid; }
					private set { m_uid = value; }
				}

				private int m_gridX = 0;
				public int gridX
				{
					get { return m_gridX; }
					private set { m_gridX = value; }
				}

				private int m_gridY = 0;
				public int gridY
				{
					get { return m_gridY; }
					private set { m_gridY = value; }
				}

				private int m_randomCount = 0;
				public int randomCount
				{
					get { return m_randomCount; }
					private set { m_randomCount = value; }
				}

				// -------------------------------------
				/// <summary>
				/// Initializes a new instance of the <see cref="Recorder.GameCommand.SkillData"/> class.
				/// </summary>
				/// <param name="unitData">Unit data.</param>
				public SkillData(ObjectBase unitData) : this(unitData.uniqueId, unitData.gridPosX, unitData.gridPosY) {}

				/// <summary>
				/// Initializes a new instance of the <see cref="Recorder.GameCommand.SkillData"/> class.
				/// </summary>
				/// <param name="uid">Uid.</param>
				/// <param name="gridX">Grid x.</param>
				/// <param name="gridY">Grid y.</param>
				public SkillData(int uid, int gridX, int gridY) : base(Id.SKILL)
				{
					this.uid	= uid;
					this.gridX	= gridX;
					this.gridY	= gridY;
					// The random generator's current count is stored so replay can check or
					// restore the random stream at the point the skill was issued.
					this.randomCount = SystemInfomation.Instance.RandomNumberGenerator.GetCount();
				}

				/// <summary>
				/// Initializes a new instance of the <see cref="Recorder.GameCommand.SkillData"/> class.
				/// </summary>
				/// <param name="json">Json.</param>
				public SkillData(JsonData json) : base(json)
				{
					this.uid = Common.JsonParser.GetIntFromJsonData(
						json, Recorder.JSON_KEY.UNIQUE_ID, 0
					);

					this.gridX = Common.JsonParser.GetIntFromJsonData(
						json, Recorder.JSON_KEY.GRID_X, 0
					);

					this.gridY = Common.JsonParser.GetIntFromJsonData(
						json, Recorder.JSON_KEY.GRID_Y, 0
					);

					this.randomCount = Common.JsonParser.GetIntFromJsonData(
						json, Recorder.JSON_KEY.RANDOM_COUNT, 0
					);
				}

				/// <summary>
				/// Initializes a new instance of the <see cref="Recorder.GameCommand.SkillData"/> class.
				/// </summary>
				/// <param name="recieveData">Recieve data.</param>
				public SkillData(Battle.Multi.RecieveUseSkillData recieveData) : base(Id.SKILL)
				{
					// Skills built from a multiplayer message take no random count, so randomCount
					// stays 0.
					this.turnCount = recieveData.turnCount;
					this.playerId = recieveData.senderPlayerId;
					this.uid = recieveData.registerId;
					this.gridX = recieveData.currentGridX;
					this.gridY = recieveData.currentGridY;
				}

				/// <summary>
				/// The random stream is restored and the unit walks to where its skill was used; the
				/// input phase plays the skill while IsRunningSkill.
				/// </summary>
				public override IEnumerator RunCommand(DataAccessor accessor, Recorder recorder)
				{
					SystemInfomation.Instance.RandomNumberGenerator.AddCount(this.randomCount);
					accessor.unitUniqueIdAsSkillRun = this.uid;
					yield return recorder.StartCoroutine(InputPhase.Walk(accessor.objectList.GetObject(this.uid), this.gridX, this.gridY));
				}

				/// <summary>
				/// Jsons the data.
				/// </summary>
				/// <returns>The data.</returns>
				public override JsonData ToJsonData()
				{
					JsonData json = base.ToJsonData();
					Common.JsonParser.SetDataToJsonData(
						ref json, Recorder.JSON_KEY.UNIQUE_ID, this.uid
					);

					Common.JsonParser.SetDataToJsonData(
						ref json, Recorder.JSON_KEY.GRID_X, this.gridX
					);

					Common.JsonParser.SetDataToJsonData(
						ref json, Recorder.JSON_KEY.GRID_Y, this.gridY
					);

					Common.JsonParser.SetDataToJsonData(
						ref json, Recorder.JSON_KEY.RANDOM_COUNT, this.randomCount
					);

					return json;
				}
			}

			// -------------------------------------
			// 移動コマンドデータ
			public class MoveData : Data
			{
				/// <summary>
				/// Initializes a new instance of the <see cref="Recorder.GameCommand.MoveData"/> class.
				/// </summary>
				/// <param name="unitObj">Unit object.</param>
				public MoveData(ObjectBase unitObj) : this(unitObj.uniqueId, unitObj.gridPosX, unitObj.gridPosY) {}

				/// <summary>
				/// Initializes a new instance of the <see cref="Recorder.GameCommand.MoveData"/> class.
				/// </summary>
				/// <param name="uid">Uid.</param>
				/// <param name="gridX">Grid x.</param>
				/// <param name="gridY">Grid y.</param>
				public MoveData(int uid, int gridX, int gridY) : base(Id.REGISTER_MOVE)
				{
					this.uid = uid;
					this.gridX = gridX;
					this.gridY = gridY;
				}

				/// <summary>
				/// Initializes a new instance of the <see cref="Recorder.GameCommand.MoveData"/> class.
				/// </summary>
				/// <param name="json">Json.</param>
				public MoveData(JsonData json) : base(json)
				{
					this.uid = Common.JsonParser.GetIntFromJsonData(
						json, Recorder.JSON_KEY.UNIQUE_ID, 0
					);

					this.gridX = Common.JsonParser.GetIntFromJsonData(
						json, Recorder.JSON_KEY.GRID_X, 0
					);

					this.gridY = Common.JsonParser.GetIntFromJsonData(
						json, Recorder.JSON_KEY.GRID_Y, 0
					);
				}

				/// <summary>
				/// Initializes a new instance of the <see cref="Recorder.GameCommand.MoveData"/> class.
				/// </summary>
				/// <param name="recieveData">Recieve data.</param>
				/// <param name="uid">Uid.</param>
				/// <param name="x">The x coordinate.</param>
				/// <param name="y">The y coordinate.</param>
				public MoveData(Battle.Multi.RecieveData recieveData, int uid, int x, int y) : base(Id.REGISTER_MOVE)
				{
					this.turnCount = recieveData.turnCount;
					this.playerId = recieveData.senderPlayerId;
					this.uid = uid;
					this.gridX = x;
					this.gridY = y;
				}

				public int uid { get; private set; }
				public int gridX { get; private set; }
				public int gridY { get; private set; }

				/// <summary>
				/// Jsons the data.
				/// </summary>
				/// <returns>The data.</returns>
				public override JsonData ToJsonData()
				{
					JsonData json = base.ToJsonData();
					Common.JsonParser.SetDataToJsonData(
						ref json, Recorder.JSON_KEY.UNIQUE_ID, this.uid
					);

					Common.JsonParser.SetDataToJsonData(
						ref json, Recorder.JSON_KEY.GRID_X, this.gridX
					);

					Common.JsonParser.SetDataToJsonData(
						ref json, Recorder.JSON_KEY.GRID_Y, this.gridY
					);

					return json;
				}

				/// <summary>
				/// Runs the command.
				/// </summary>
				/// <returns>The command.</returns>
				/// <param name="accessor">Accessor.</param>
				/// <param name="recorder">Recorder.</param>
				public override IEnumerator RunCommand(DataAccessor accessor, Recorder recorder)
				{
					// Replayed moves are collected in m_moveDataList; the input phase moves the unit.
					recorder.m_moveDataList.Add(this);

					yield break;
				}
			}

			// -------------------------------------
			// 入力終了コマンドデータ
			public class EndInputData : Data
			{
				public EndInputData() : base(Id.END_INPUT)
				{
					// END_INPUT keeps the random count reached at the end of input.
					this.randomCount = SystemInfomation.Instance.RandomNumberGenerator.GetCount();
				}

				/// <summary>
				/// Initializes a new instance of the <see cref="Recorder.GameCommand.EndInputData"/> class.
				/// </summary>
				/// <param name="json">Json.</param>
				public EndInputData(JsonData json) : base(json)
				{
					this.randomCount = Common.JsonParser.GetIntFromJsonData(
						json, Recorder.JSON_KEY.RANDOM_COUNT, 0
					);
				}

				/// <summary>
				/// Initializes a new instance of the <see cref="Recorder.GameCommand.EndInputData"/> class.
				/// </summary>
				/// <param name="recieveData">Recieve data.</param>
				public EndInputData(Battle.Multi.RecievePhaseEndData recieveData) : base(Id.END_INPUT)
				{
					this.turnCount = recieveData.turnCount;
					this.playerId = recieveData.senderPlayerId;
					this.randomCount = recieveData.randomCount;
				}

				public int randomCount { get; private set; }

				/// <summary>
				/// Jsons the data.
				/// </summary>
				/// <returns>The data.</returns>
				public override JsonData ToJsonData()
				{
					JsonData json = base.ToJsonData();
					Common.JsonParser.SetDataToJsonData(
						ref json, Recorder.JSON_KEY.RANDOM_COUNT, this.randomCount
					);

					return json;
				}
			}

			// -------------------------------------
			// 自動実行コマンドデータ
			public class AutoRunData : Data
			{
				public AutoRunData(Battle.Multi.RecieveAutoRunData recieveData) : base(Id.AUTO_RUN)
				{
					this.turnCount = recieveData.turnCount;
					this.playerId = recieveData.senderPlayerId;
					this.randomCount = recieveData.randomCount;
				}

				public int randomCount { get; private set; }

				/// <summary>
				/// Runs the command.
				/// </summary>
				/// <returns>The command.</returns>
				/// <param name="accessor">Accessor.</param>
				/// <param name="recorder">Recorder.</param>
				public override IEnumerator RunCommand(DataAccessor accessor, Recorder recorder)
				{
					// Replaying these commands advances the shared random count by the stored
					// amount, so later draws stay in step with the other player.
					accessor.systemInfomation.RandomNumberGenerator.AddCount(this.randomCount);
					recorder.m_autoRunPlayerId = this.playerId;
					yield break;
				}
			}

			// -------------------------------------
			// 撤退要求コマンドデータ
			public class WithdrawalData : Data
			{
				public WithdrawalData() : base(Id.WITHDRAWAL) {}

				/// <summary>
				/// Initializes a new instance of the <see cref="Recorder.GameCommand.WithdrawalData"/> class.
				/// </summary>
				/// <param name="json">Json.</param>
				public WithdrawalData(JsonData json) : base(json) {}

				/// <summary>
				/// Runs the command.
				/// </summary>
				/// <returns>The command.</returns>
				/// <param name="accessor">Accessor.</param>
				/// <param name="recorder">Recorder.</param>
				public override IEnumerator RunCommand(DataAccessor accessor, Recorder recorder) 
				{
					bool			closedDialog	= false;
					bool			isEndGame		= false;

					// 撤退選択ダイアログ表示
					CommonDlgCtrl002 dialog = UIToolCommon.CreateCommonDialog();
					dialog.CommonDlg02_Initialize(
						true,
						CommonDlgCtrl002.ContentsType.RETREAT_QUESTION,
						() => {
							closedDialog = true;					// 終了フラグ
						},
						true,
						false,
						"FADE_SCREEN",
						1
					);

					dialog.SetClickCallC( () => {
						// 終了フラグをON
						isEndGame = true;
					});

					// The loop ends once the dialog has closed, whether or not the C button was
					// clicked.
					while (!closedDialog) {
						yield return null;
					}
				}
			}

			// -------------------------------------
			// 継続可否コマンドデータ
			public class ContinueFlagData : Data
			{
				public ContinueFlagData(Battle.Multi.RecieveContinueLogData data) : base(Id.CONTINUE) {
					turnCount = data.turnCount;
					randomCount = data.randomCount;
					isContinue = data.IsContinueMovie;
					continueKey = data.DispRotationScaleX;
					continueDiamond = data.DispPositionDiffX;
				}

				public int randomCount { get; private set; }
				public bool isContinue { get; private set; }
				public int continueKey { get; private set; }
				public int continueDiamond { get; private set; }

				/// <summary>
				/// Runs the command.
				/// </summary>
				/// <returns>The command.</returns>
				/// <param name="accessor">Accessor.</param>
				/// <param name="recorder">Recorder.</param>
				public override IEnumerator RunCommand(DataAccessor accessor, Recorder recorder)
				{
					accessor.systemInfomation.RandomNumberGenerator.AddCount(this.randomCount);
					yield break;
				}
			}

			public static class Id
			{
				/// <summary>
				/// The values fall in groups of sixteen (17, 33/34, 49, 65/66, 81, 144). They are
				/// stored in logs and must not change.
				/// </summary>
				public const int NONE = 0;					// 無し
				public const int SKILL = 17;				// スキルコマンド
				public const int REGISTER_MOVE = 33;		// 移動コマンド
				public const int END_INPUT = 34;			// 入力終了コマンド
				public const int AUTO_RUN = 49;				// 自動実行コマンド
				public const int FINISHED = 65;				// 完了コマンド
				public const int WITHDRAWAL = 66;			// 撤退要求コマンド
				public const int CONTINUE = 81;				// コンティニューフラグ
				public const int ESCAPE = 144;				// 移動前に戻すコマンド
			}

			/// <summary>
			/// Result codes for command handling: OK is normal, CANCEL rewinds, FINISH ends the
			/// game.
			/// </summary>
			public const int RESULT_OK		= 0;			// 正常終了
			public const int RESULT_CANCEL	= 1;			// キャンセル終了（巻き戻し）
			public const int RESULT_FINISH	= 2;			// 強制終了（ゲーム終了）

			/// <summary>
			/// Converts the data.
			/// </summary>
			/// <returns>The data.</returns>
			/// <param name="json">Json.</param>
			public static Data ConvertData(JsonData json)
			{
				int commandId = Common.JsonParser.GetIntFromJsonData(
					json, Recorder.JSON_KEY.COMMAND, 0
				);

				switch(commandId)
				{
					case Id.REGISTER_MOVE:
						return new GameCommand.MoveData(json);

					case Id.SKILL:
						return new GameCommand.SkillData(json);

					case Id.END_INPUT:
						return new GameCommand.EndInputData(json);

					case Id.WITHDRAWAL:
						return new GameCommand.WithdrawalData(json);

					// FINISHED has no fields of its own and is read as a base Data.
					case Id.FINISHED:
						return new GameCommand.Data(json);
				}

				// Any other ID, including AUTO_RUN and CONTINUE, gives null, which
				// ImportRecordData treats as a failed import.
				return null;
			}
		}

		/// <summary>
		/// Json key set.
		/// </summary>
		public static class JSON_KEY
		{
			public const string RANDOM_SEED		= "RANDOM_SEED";
			public const string COMMAND_ARRAY	= "COMMAND_ARRAY";

			public const string COMMAND	= "COMMAND";

			public const string UNIQUE_ID	= "UNIQUE_ID";
			public const string GRID_X		= "GRID_X";
			public const string GRID_Y		= "GRID_Y";

			public const string RANDOM_COUNT	= "RANDOM_COUNT";
		}

		private const string GAMEOBJECT_NAME = "Recorder";
		private bool m_play_mode = false;
		private bool m_running_skill = false;
		private Queue<GameCommand.Data> m_list = null;
		internal List<GameCommand.MoveData> m_moveDataList = null;

		[SerializeField]
		private int m_prevCommandId = 0;

		[SerializeField]
		private bool m_isMultiReplay = false;

		[SerializeField]
		private int m_commandCount = 0;

		private int m_planEndTurnCount = 0;

		[SerializeField]
		private Mode m_mode = Mode.NONE;
		private JsonData m_jsonData = null;

		[SerializeField]
		private int m_autoRunPlayerId = -1;

		/// <summary>
		/// JSONからランダムシードを取得する
		/// </summary>
		/// <returns>The random seed.</returns>
		/// <param name="json">json</param>
		public static int ConvertRandomSeed(JsonData json)
		{
			return Common.JsonParser.GetIntFromJsonData(
				json,
				JSON_KEY.RANDOM_SEED, 0
			);
		}

		/// <summary>
		/// Imports the record data.
		/// </summary>
		/// <returns>The record data.</returns>
		/// <param name="data">Data.</param>
		public bool ImportRecordData(JsonData data)
		{
			// 実行モード
			m_mode = Mode.PLAY;

			// ランダムシード
			int randomSeed = Common.JsonParser.GetIntFromJsonData(
				data, 
				JSON_KEY.RANDOM_SEED, 0
			);

			if (randomSeed == 0)
			{
				Debug.LogError(string.Format("ImportRecordData : {0}", "random seed"));
				return false;
			}

			BattleDataInfo.InitBattleDataInfo.SetInitRandamSeed(randomSeed);

			// コマンドログ
			m_jsonData = Common.JsonParser.GetJsonData(
				data,
				JSON_KEY.COMMAND_ARRAY
			);

			if (m_jsonData == null)
			{
				Debug.LogError(string.Format("ImportRecordData : {0}", "command array"));
				return false;
			}

			// 受け取ったコマンドログをキューに詰める
			m_list = new Queue<GameCommand.Data>();
			m_moveDataList = new List<GameCommand.MoveData>();
			
			for(int i = 0; i < m_jsonData.Count; i++)
			{
				GameCommand.Data command = GameCommand.ConvertData(m_jsonData[i]);

				if (command != null)
				{
					m_list.Enqueue(command);
				}
				else
				{
					// One unknown command fails the whole import; the queue built so far stays in
					// place with the mode already set to PLAY.
					Debug.LogError(string.Format("ImportRecordData : {0}", "command"));
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Imports the debug record data.
		/// </summary>
		public void ImportDebugRecordData()
		{
			// 実行モード
			m_mode = Mode.PLAY;

			JsonData data = null;
			// The debug import skips the seed and command checks; commands it cannot read are
			// silently dropped.
			string filePath = Application.persistentDataPath + "/battle_record_data.json";

			// 記録ログ読み込み
			if (Common.JsonParser.FileLoad(filePath, ref data))
			{
				// ランダムシード
				BattleDataInfo.InitBattleDataInfo.SetInitRandamSeed(
					Common.JsonParser.GetIntFromJsonData(
						data,
						JSON_KEY.RANDOM_SEED, 0
					)
				);

				// コマンドログ
				m_jsonData = Common.JsonParser.GetJsonData(
					data,
					JSON_KEY.COMMAND_ARRAY
				);

				// 受け取ったコマンドログをキューに詰める
				m_list = new Queue<GameCommand.Data>();
				m_moveDataList = new List<GameCommand.MoveData>();

				for(int i = 0; i < m_jsonData.Count; i++)
				{
					GameCommand.Data command = GameCommand.ConvertData(m_jsonData[i]);

					if (command != null)
					{
						m_list.Enqueue(command);
					}
				}
			}
		}

		/// <summary>
		/// Starts the run play.
		/// Begins the run play.
		/// </summary>
		/// <param name="accessor">Accessor.</param>
		public void StartRunPlay(DataAccessor accessor)
		{
			m_play_mode = true;
			m_running_skill = false;

			StartCoroutine(RunPlay(accessor));
		}

		/// <summary>
		/// Runs the play.
		/// Run the play.
		/// </summary>
		/// <returns>The play.</returns>
		/// <param name="accessor">Accessor.</param>
		private IEnumerator RunPlay(DataAccessor accessor)
		{
			int hcount = 0;

			while(m_play_mode && m_list.Count > 0)
			{
				hcount = 0;

				GameCommand.Data command = m_list.Dequeue();

				if (command == null)
				{
					continue;
				}

				// Commands run strictly one after another; a command's coroutine finishes before
				// the next one is dequeued.
				yield return StartCoroutine(command.RunCommand(accessor, this));

				switch(command.commandId)
				{
					case Recorder.GameCommand.Id.SKILL:
						m_running_skill = true;
						break;

					case Recorder.GameCommand.Id.END_INPUT:
						// hcount is only a stop flag here; any nonzero value leaves the loop after
						// m_prevCommandId is updated.
						hcount = 2;
						m_play_mode = false;
						break;

					// WITHDRAWAL ends replay with yield break, so m_prevCommandId is not updated
					// for it.
					case Recorder.GameCommand.Id.WITHDRAWAL:
						m_play_mode = false;

						if (PvP.DataManager.GetObject().ReplayData.isPlayerDeath == true)
						{
							// ミッションを失敗にする
							PhaseStarter.MissionFailed ();
						}
						else
						{
							// ミッションを成功にする
							PhaseStarter.MissionClear ();
						}
						yield break;
				}

				m_prevCommandId = command.commandId;

				if (hcount != 0)
				{
					break;
				}

				// After a skill, replay waits until something calls ResetRunningSkill; if nothing
				// does, this loop never ends.
				while(m_running_skill)
				{
					// スキルコマンドが動作中は待機
					yield return null;
				}
			}
		}

		/// <summary>
		/// 再現フラグの参照.
		/// Determines whether this instance is running play.
		/// </summary>
		/// <returns><c>true</c> if this instance is running play; otherwise, <c>false</c>.</returns>
		public bool IsRunningPlay()
		{
			return m_play_mode;
		}

		/// <summary>
		/// スキルコマンドフラグの参照.
		/// Determines whether this instance is running skill.
		/// </summary>
		/// <returns><c>true</c> if this instance is running skill; otherwise, <c>false</c>.</returns>
		public bool IsRunningSkill()
		{
			return m_running_skill;
		}

		/// <summary>
		/// スキルコマンドフラグをOFFに戻す
		/// Resets the running skill.
		/// </summary>
		public void ResetRunningSkill()
		{
			m_running_skill = false;
		}

		/// <summary>
		/// マルチのデータをゲームコマンドに変換
		/// </summary>
		/// <returns>The multi command data.</returns>
		/// <param name="data">Data.</param>
		/// <param name="convertData">Convert data.</param>
		public static bool ConvertMultiCommandData(Battle.Multi.RecieveData data, ref Recorder.GameCommand.Data[] convertData)
		{
			switch(data.commandId)
			{
				// These IDs are multiplayer message IDs, not GameCommand.Id values; for example
				// message 34 is a skill use, while GameCommand.Id 34 is END_INPUT. Keep the two
				// numberings apart.
				case 34:	// スキル使用
					// The "as" cast yields null if the message type does not match its ID, and the
					// converter then dereferences it.
					return ConvertMultiSkilLCommand(data as Multi.RecieveUseSkillData, ref convertData);

				case 35:	// フェーズ終了
					return ConvertMultiPhaseEndCommand(data as Multi.RecievePhaseEndData, ref convertData);

				case 64:	// 自動実行
					return ConvertMultiAutoRunCommand(data as Multi.RecieveAutoRunData, ref convertData);

				case 48:	// 継続可否
					return ConvertMultiContinueCommand(data as Multi.RecieveContinueLogData, ref convertData);
			}
			// Any other message ID gives false and leaves convertData untouched.
			return false;
		}

		/// <summary>
		/// スキルコマンドのマルチデータをゲームコマンドに変換
		/// </summary>
		/// <returns><c>true</c>, if command was converted, <c>false</c> otherwise.</returns>
		/// <param name="data">Data.</param>
		/// <param name="convertData">Convert data.</param>
		private static bool ConvertMultiSkilLCommand(Battle.Multi.RecieveUseSkillData data, ref Recorder.GameCommand.Data[] convertData)
		{
			List<GameCommand.Data> array = new List<GameCommand.Data>();
			GameCommand.Data command = null;

			// Moves sent with the skill are queued ahead of the skill itself, so replay registers
			// the unit positions before the skill runs.
			if (data.moveUnitData != null)
			{
				foreach(var elm in data.moveUnitData)
				{
					// The message's z coordinate is stored as gridY.
					command = new GameCommand.MoveData(data, elm.reinforceId, elm.posIndexX, elm.posIndexZ);
					array.Add(command);
				}
			}

			command = new GameCommand.SkillData(data);
			array.Add(command);

			convertData = array.ToArray();

			return true;
		}

		/// <summary>
		/// 入力終了コマンドのマルチデータをゲームコマンドに変換
		/// </summary>
		/// <returns><c>true</c>, if command was converted, <c>false</c> otherwise.</returns>
		/// <param name="data">Data.</param>
		/// <param name="convertData">Convert data.</param>
		private static bool ConvertMultiPhaseEndCommand(Battle.Multi.RecievePhaseEndData data, ref Recorder.GameCommand.Data[] convertData)
		{
			List<GameCommand.Data> array = new List<GameCommand.Data>();
			GameCommand.Data command = null;

			// As with skills, moves come before the END_INPUT that closes the phase.
			if (data.moveUnitData != null)
			{
				foreach(var elm in data.moveUnitData)
				{
					command = new GameCommand.MoveData(data, elm.reinforceId, elm.posIndexX, elm.posIndexZ);
					array.Add(command);
				}
			}

			command = new GameCommand.EndInputData(data);
			array.Add(command);

			convertData = array.ToArray();

			return true;
		}

		/// <summary>
		/// 自動実行コマンドのマルチデータをゲームコマンドに変換
		/// </summary>
		/// <returns><c>true</c>, if command was converted, <c>false</c> otherwise.</returns>
		/// <param name="data">Data.</param>
		/// <param name="convertData">Convert data.</param>
		private static bool ConvertMultiAutoRunCommand(Battle.Multi.RecieveAutoRunData data, ref Recorder.GameCommand.Data[] convertData)
		{
			convertData = new GameCommand.Data[1];
			GameCommand.Data command = new GameCommand.AutoRunData(data);

			convertData[0] = command;

			return true;
		}

		/// <summary>
		/// 継続可否のマルチデータをゲームコマンドに変換
		/// </summary>
		/// <returns><c>true</c>, if command was converted, <c>false</c> otherwise.</returns>
		/// <param name="data">Data.</param>
		/// <param name="convertData">Convert data.</param>
		private static bool ConvertMultiContinueCommand(Battle.Multi.RecieveContinueLogData data, ref Recorder.GameCommand.Data[] convertData)
		{
			convertData = new GameCommand.Data[1];
			GameCommand.Data command = new GameCommand.ContinueFlagData(data);

			convertData[0] = command;

			return true;
		}


		/// <summary>
		/// マルチ時のコマンドデータを設定
		/// </summary>
		/// <param name="accessor">データアクセッサ</param>
		/// <param name="dataList">ゲームコマンドのリスト</param>
		public void SetupPlayDataForMulti(DataAccessor accessor, List<GameCommand.Data> dataList)
		{
			// 実行モード
			m_mode = Mode.PLAY;
			m_isMultiReplay = true;

			// 受け取ったコマンドログをキューに詰める
			m_list = new Queue<GameCommand.Data>();
			m_moveDataList = new List<GameCommand.MoveData>();

			for(int i = 0; i < dataList.Count; i++)
			{
				// Commands are queued in list order; the last entry's turnCount becomes the
				// planned end turn, and an empty list leaves the previous value in place.
				m_list.Enqueue(dataList[i]);

				if (i == dataList.Count - 1)
				{
					m_planEndTurnCount = dataList[i].turnCount;
				}
			}

			m_commandCount	= 0;
		}

		/// <summary>
		/// マルチ用再生開始処理
		/// </summary>
		/// <param name="accessor">データアクセッサ</param>
		/// <param name="currentPlayerId">現在プレイヤーID</param>
		/// <param name="totalTurnCount">現在ターン数</param>
		public void StartRunPlayForMulti(DataAccessor accessor, int currentPlayerId, int totalTurnCount)
		{
			m_play_mode = true;
			m_running_skill = false;

			StartCoroutine(RunPlayForMulti(accessor, currentPlayerId, totalTurnCount));
		}

		/// <summary>
		/// マルチ再生処理本体
		/// </summary>
		/// <returns>再生処理ルーチン</returns>
		/// <param name="accessor">データアクセッサ</param>
		/// <param name="currentPlayerId">現在プレイヤーID</param>
		/// <param name="totalTurnCount">現在ターン数</param>
		private IEnumerator RunPlayForMulti(DataAccessor accessor, int currentPlayerId, int totalTurnCount)
		{
			int hcount = 0;

			while(m_play_mode)
			{
				if (m_list.Count == 0)
				{
					// リプレイ中断
					m_play_mode = false;
					m_mode = Mode.NONE;
					break;
				}

				hcount = 0;

				// m_prevCommandId survives across calls, so a run that ended on a skill makes the
				// next run wait for the skill scene to finish first.
				if (m_prevCommandId == GameCommand.Id.SKILL)
				{
					//シーンが動き続けている場合は止まってくれるまで待機させる
					while(TBsingletonMonoBehaviour<SkillRunScene.SkillRunSceneManager>.Instance.IsSkillSceneRun())
					{
						yield return null;
					}

					ResetRunningSkill();

					//スキルパートは考慮しないといけないかもしれないので一旦待機を挟む
					yield return new WaitForSeconds(1f);
				}

				GameCommand.Data command = GetCommandPeekData();

				// Multi replay stops at the first command that belongs to a later turn or to
				// another player, or that is a CONTINUE entry. That command stays queued for the
				// next StartRunPlayForMulti call or for ConfirmContinueCommand.
				if (command == null ||
					command.turnCount > totalTurnCount ||			// 現在ターン数を超えている
					command.playerId != currentPlayerId ||			// 現在プレイヤーとIDが違う
					command.commandId == GameCommand.Id.CONTINUE)	// 継続可否コマンド
				{
					hcount = 2;
					m_play_mode = false;
					break;
				}

				command = m_list.Dequeue();

				// The queue is trimmed after each dequeue because a multi session can keep one
				// queue alive across many turns.
				m_list.TrimExcess();
				m_commandCount++;

				if (command == null)
				{
					continue;
				}

				// Each command's coroutine runs to completion before its ID is handled, so flags
				// set inside RunCommand are in place by then.
				yield return StartCoroutine(command.RunCommand(accessor, this));

				switch(command.commandId)
				{
					case Recorder.GameCommand.Id.SKILL:
						m_running_skill = true;
						PhaseStarter.StartPhase(Infomation.PhaseID.SKILL, accessor, Infomation.PhaseID.NONE);
						break;

					// AUTO_RUN ends this run but leaves m_play_mode set; ResetMultiAutoRunPlayerId
					// clears it later.
					case Recorder.GameCommand.Id.AUTO_RUN:
						hcount = 1;
						break;

					case Recorder.GameCommand.Id.END_INPUT:
						hcount = 2;
						m_play_mode = false;
						break;
				}

				// The previous ID is recorded only for commands that reach this point; a break
				// above leaves it unchanged.
				m_prevCommandId = command.commandId;

				if (hcount != 0)
				{
					break;
				}
			}
		}


		/// <summary>
		/// マルチ時のコマンドデータをクリアする
		/// </summary>
		public void ResetMultiPlayData()
		{
			m_play_mode = false;
			m_isMultiReplay = false;
			m_mode = Mode.NONE;
		}

		/// <summary>
		/// リストから参照したコマンドを削除する
		/// </summary>
		public void RemoveComamndPeekData()
		{
			m_list.Dequeue ();
		}

		/// <summary>
		/// リストから参照したコマンドを参照する
		/// </summary>
		/// <returns>The command peek data.</returns>
		public GameCommand.Data GetCommandPeekData()
		{
			GameCommand.Data command = null;

			if (m_list.Count > 0)
			{
				command = m_list.Peek();
			}

			return command;
		}

		/// <summary>
		/// マルチ再生フラグチェック
		/// </summary>
		/// <returns><c>true</c>, 状態 <c>false</c> </returns>
		public bool IsMultiReplay()
		{
			return m_isMultiReplay;
		}

		/// <summary>
		/// マルチ自動実行プレイヤーリセット
		/// </summary>
		public void ResetMultiAutoRunPlayerId()
		{
			m_autoRunPlayerId = -1;
			m_play_mode = false;

			// The mode returns to NONE only once the queue is drained; m_play_mode is cleared
			// either way.
			if (m_list.Count == 0)
			{
				m_play_mode = false;
				m_mode = Mode.NONE;
			}
		}

		/// <summary>
		/// マルチ自動実行プレイヤーがセットアップされているかをチェック
		/// </summary>
		/// <returns><c>true</c>, マルチ自動実行プレイヤーがセットアップされている <c>false</c> otherwise.</returns>
		/// <param name="oid">返り値となる自動実行プレイヤーID.</param>
		public bool IsSetupMultiAutoRunPlayerId(ref int oid)
		{
			oid = m_autoRunPlayerId;
			// -1 means no auto-run player is set; AutoRunData.RunCommand sets it and this class's
			// reset puts it back to -1.
			return (m_autoRunPlayerId != -1) ? true : false;
		}

		/// <summary>
		/// 前のコマンドIDを参照
		/// </summary>
		/// <returns>The previous command identifier.</returns>
		public int GetPrevCommandId()
		{
			return m_prevCommandId;
		}

		/// <summary>
		/// 継続可否コマンドを参照し確認したら削除
		/// </summary>
		/// <returns><c>true</c>, フラグがあった場合 <c>false</c>, 見つからなかった場合.</returns>
		/// <param name="flag">返り値のフラグをいれる.</param>
		public bool ConfirmContinueCommand(ref bool flag)
		{
			GameCommand.Data command = GetCommandPeekData();

			if (command != null &&
				command.commandId == GameCommand.Id.CONTINUE)	// 継続可否コマンド
			{
				// A CONTINUE entry is expected to be a ContinueFlagData; a plain Data with that ID
				// would make this cast null.
				GameCommand.ContinueFlagData continueData = command as GameCommand.ContinueFlagData;
				flag = continueData.isContinue;

				BattleDataInfo.InitBattleDataInfo.SetContinueKey(continueData.continueKey);
				BattleDataInfo.InitBattleDataInfo.SetContinueDiamond(continueData.continueDiamond);

				// The entry is removed only after its key and diamond values are stored.
				m_list.Dequeue ();
				m_list.TrimExcess();
				return true;
			}

			flag = false;

			return false;
		}

		/// <summary>
		/// すでに行われた指定ターン数を上回っているのかをチェックする
		/// </summary>
		/// <returns><c>true</c> 上回っている, <c>false</c> otherwise.</returns>
		/// <param name="turncount">Turncount.</param>
		public bool IsOverTurnCount(int turncount)
		{
			// A turn counts as over only when it is beyond the last queued turn; equal to it is
			// not over.
			return (turncount > m_planEndTurnCount) ? true : false;
		}

		/// <summary>
		/// Gets the object of recorder.
		/// </summary>
		/// <returns>The object.</returns>
		public static Recorder GetObject()
		{
			// Finds or creates the single "Recorder" object and its component, so callers always
			// get an instance.
			GameObject gobj = GameObject.Find(GAMEOBJECT_NAME);

			if (gobj == null)
			{
				gobj = new GameObject(GAMEOBJECT_NAME);
			}

			Recorder rec = gobj.GetComponent<Recorder>();

			if ( rec == null )
			{
				rec = gobj.AddComponent<Recorder>();
			}

			return rec;
		}

		/// <summary>
		/// オブジェクト存在チェック
		/// Confirms the object.
		/// </summary>
		/// <returns>The object.</returns>
		public static Recorder ConfirmObject()
		{
			GameObject gobj = GameObject.Find(GAMEOBJECT_NAME);

			// Unlike GetObject, this never creates anything; it returns null if the object is
			// missing.
			return (gobj != null) ? gobj.GetComponent<Recorder>() : null;
		}

		/// <summary>
		/// 再現モードかどうか？
		/// Determines whether this instance is play mode.
		/// </summary>
		/// <returns><c>true</c> if this instance is play mode; otherwise, <c>false</c>.</returns>
		public bool IsPlayMode()
		{
			return (m_mode == Mode.PLAY);
		}

		/// <summary>
		/// 初期化.
		/// Start this instance.
		/// </summary>
		private IEnumerator Start()
		{
			// Recording appends to this array; importing a log replaces it with the log's command
			// array.
			m_jsonData = new JsonData();

			initialized = true;

			yield break;
		}

		/// <summary>
		/// Starts the record.
		/// Begins the record.
		/// </summary>
		public void StartRecord()
		{
			m_mode = Mode.RECORD;
		}

		/// <summary>
		/// ゲームコマンドを登録.
		/// Registers the command data.
		/// </summary>
		/// <param name="commandData">Command data.</param>
		public void RegisterCommandData(GameCommand.Data commandData)
		{
			if (m_mode == Mode.RECORD && commandData != null)
			{
				// Commands are kept only in RECORD mode; null commands are ignored.
				m_jsonData.Add(commandData.ToJsonData());
			}
		}

		/// <summary>
		/// ゲームコマンドを登録
		/// Registers the command data.
		/// </summary>
		/// <param name="commandData">Command data.</param>
		public void RegisterCommandData(int commandData)
		{
			// An ID of 0 (NONE) is never recorded.
			if (m_mode == Mode.RECORD && commandData != 0)
			{
				GameCommand.Data command = new GameCommand.Data(commandData);
				m_jsonData.Add(command.ToJsonData());
			}
		}

		/// <summary>
		/// Exports the record data.
		/// </summary>
		/// <returns>The record data.</returns>
		public JsonData ExportRecordData()
		{
			JsonData json = new JsonData();

			Common.JsonParser.SetDataToJsonData(
				ref json,
				JSON_KEY.RANDOM_SEED,
				BattleDataInfo.InitBattleDataInfo.GetInitRandamSeed()
			);

			// The export holds exactly the two keys that ImportRecordData and AnalyzeRecordData
			// read back.
			Common.JsonParser.SetDataToJsonData(
				ref json,
				JSON_KEY.COMMAND_ARRAY,
				m_jsonData
			);

			return json;
		}

		/// <summary>
		/// 記録集解析結果
		/// Analyzes the record data.
		/// </summary>
		/// <returns><c>true</c>, if record data was analyzed, <c>false</c> otherwise.</returns>
		/// <param name="json">JSONデータ</param>
		public static bool AnalyzeRecordData(JsonData json)
		{
			int randomSeed = 0;

			// A seed of 0 counts as absent, both here and in ImportRecordData, so a log can never
			// be replayed with seed 0.
			if (!Common.JsonParser.TryGetIntFromJsonData(
				ref randomSeed, json,
				JSON_KEY.RANDOM_SEED, 0
			) || randomSeed == 0)
			{
				// シードの値が不正
				Debug.LogError(string.Format("AnalyzeError : {0}", "random seed"));
				return false;
			}

			// コマンドログ
			JsonData commandArray = null;
			
			// An empty command array is rejected, so a valid log holds at least the closing
			// FINISHED entry.
			if (!Common.JsonParser.TryGetJsonData(
				ref commandArray, json, JSON_KEY.COMMAND_ARRAY
			) || commandArray == null || commandArray.Count <= 0)
			{
				// コマンドログが空
				Debug.LogError(string.Format("AnalyzeError : {0}", "command array"));
				return false;
			}

			JsonData commandData = null;
			int commandId = 0;

			for(int i = 0; i < commandArray.Count; i++)
			{
				if (!Common.JsonParser.TryGetJsonData(
					ref commandData, commandArray, i
				) || commandData == null)
				{
					// コマンドログ要素がDataでない
					Debug.LogError(string.Format("AnalyzeError : {0}", "command error"));
					return false;
				}

				if ( ! AnalyzeGameCommand(
					i, commandArray.Count, commandData,
					out commandId
				)){
					Debug.LogError(string.Format("AnalyzeError : {0}", "command error"));
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// ゲームコマンド解析結果
		/// </summary>
		/// <returns><c>true</c>, コマンド OK <c>false</c>, コマンドエラー.</returns>
		/// <param name="index">コマンドログ配列のインデックス</param>
		/// <param name="arrayLength">コマンドログ配列の長さ</param>
		/// <param name="command">コマンドログ</param>
		/// <param name="commandId">返り値コマンドID</param>
		private static bool AnalyzeGameCommand(int index, int arrayLength, JsonData command, out int commandId)
		{
			commandId = Common.JsonParser.GetIntFromJsonData(
				command, JSON_KEY.COMMAND, 0
			);

			// The last entry of the log must be FINISHED and is judged on that alone; any other
			// command in the last place fails the log, and FINISHED anywhere earlier falls to the
			// default case and also fails.
			if (index == arrayLength - 1)
			{
				return (commandId == GameCommand.Id.FINISHED) ? true : false;
			}

			int gridX = 0;
			int gridY = 0;

			switch(commandId)
			{
				case Recorder.GameCommand.Id.REGISTER_MOVE:
					gridX = Common.JsonParser.GetIntFromJsonData(
						command, JSON_KEY.GRID_X, 0
					);

					gridY = Common.JsonParser.GetIntFromJsonData(
						command, JSON_KEY.GRID_Y, 0
					);

					// A move is valid only inside a grid of columns 1 to 8 and rows 1 to 4; zero
					// fails, so a log missing GRID_X or GRID_Y (read as 0) is rejected. For
					// example X=8, Y=4 passes and X=9, Y=1 fails.
					return ((gridX > 0 && gridX <= 8) && (gridY > 0 && gridY <= 4)) ? true: false;

				case Recorder.GameCommand.Id.SKILL:
					gridX = Common.JsonParser.GetIntFromJsonData(
						command, JSON_KEY.GRID_X, 0
					);

					gridY = Common.JsonParser.GetIntFromJsonData(
						command, JSON_KEY.GRID_Y, 0
					);

					// Skills use the same 1..8 by 1..4 grid bounds as moves.
					return ((gridX > 0 && gridX <= 8) && (gridY > 0 && gridY <= 4)) ? true: false;

				case Recorder.GameCommand.Id.END_INPUT:
				case Recorder.GameCommand.Id.WITHDRAWAL:
					return true;

				// AUTO_RUN, CONTINUE, ESCAPE and any unknown ID are not valid entries in a saved
				// log.
				default:
					break;
			}

			return false;
		}
	}
}
