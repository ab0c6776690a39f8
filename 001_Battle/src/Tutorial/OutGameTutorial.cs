/*
 * Runs the out-of-game tutorial as a chain of tasks read from the OutgameTutorialParam table. A
 * single persistent system object loads the tutorial UI object, finds a start row for a task type
 * and, for each row, adds a task component chosen by the row's command. Each task calls back when
 * done; the system then follows the row's next label until it is 0, keeping isRunning true during
 * the chain. Static helpers turn the shared menu button colliders on or off by object name, and a
 * registered PvP callback is kept for tasks to read.
 */
using UnityEngine;
using System.Collections;

namespace Tutorial
{
	/// <summary>
	/// One instance lives on its own named object that survives scene loads.
	/// </summary>
	public class OutGameTutorialSystem : MonoBehaviour
	{
		protected GameObject _tutorialPackedObject;

		private TASK_DATA _currentTaskData;

		/// <summary>
		/// Cleared in OnDisable, so a disabled or destroyed system lets CreateInstance make a new
		/// one.
		/// </summary>
		static OutGameTutorialSystem _instance;
		public static OutGameTutorialSystem instance
		{
			get
			{
				return _instance;
			}
		}

		/// <summary>
		/// Does nothing while an instance exists, so repeated calls create only one object.
		/// </summary>
		public static void CreateInstance()
		{
			if (_instance == null)
			{
				GameObject gameObject = new GameObject();
				_instance = gameObject.AddComponent<OutGameTutorialSystem>();
				gameObject.name = "OutGameTutorialSystem";
			}
		}

		/// <summary>
		/// Finds the object by name, not through _instance, so a separately created object with
		/// that name would also be destroyed.
		/// </summary>
		public static void DestroyInstance()
		{
			GameObject gameObject = GameObject.Find("OutGameTutorialSystem");
			if (gameObject != null)
			{
				Destroy(gameObject);
			}
		}

		/// <summary>
		/// Each button found by name has its collider set; names not found in the scene are
		/// skipped.
		/// </summary>
		public static void EnableCommonBottun(bool bEnable)
		{
			//共通ボタン
			GameObject WireFrameOff = GameObject.Find("Main_BackBtn");
			if (WireFrameOff != null)
			{
				WireFrameOff.collider.enabled = bEnable;
			}
			//ショップ
			WireFrameOff = GameObject.Find("Btn_Shop_01");
			if (WireFrameOff != null)
			{
				WireFrameOff.collider.enabled = bEnable;
			}

			//メニュー
			WireFrameOff = GameObject.Find("MainMenu_Menu_Tab");
			if (WireFrameOff != null)
			{
				WireFrameOff.collider.enabled = bEnable;
			}

			//ガチャ
			WireFrameOff = GameObject.Find("MainMenu_Btn_Scout");
			if (WireFrameOff != null)
			{
				WireFrameOff.collider.enabled = bEnable;
			}

			//ショップ
			WireFrameOff = GameObject.Find("MainMenu_Btn_Shop");
			if (WireFrameOff != null)
			{
				WireFrameOff.collider.enabled = bEnable;
			}

			//クエスト
			WireFrameOff = GameObject.Find("MainMenu_Btn_Sortis");
			if (WireFrameOff != null)
			{
				WireFrameOff.collider.enabled = bEnable;
			}

			//きずな
			WireFrameOff = GameObject.Find("MainMenu_Btn_Unit");
			if (WireFrameOff != null)
			{
				WireFrameOff.collider.enabled = bEnable;
			}

			//コミュ
			WireFrameOff = GameObject.Find("MainMenu_Btn_Friend");
			if (WireFrameOff != null)
			{
				WireFrameOff.collider.enabled = bEnable;
			}

			//ホーム
			WireFrameOff = GameObject.Find("MainMenu_Btn_Home");
			if (WireFrameOff != null)
			{
				WireFrameOff.collider.enabled = bEnable;
			}
	
		}

		// -----------------------------------------------
		// Use this for initialization
		// -----------------------------------------------
		void Awake()
		{
			GameObject.DontDestroyOnLoad(gameObject);
		}

		// -----------------------------------------------
		private void OnDisable()
		{
			// Lets CreateInstance build a fresh system after this one is disabled.
			_instance = null;
		}

		// -----------------------------------------------
		// チュートリアルオブジェクト
		// -----------------------------------------------
		public GameObject tutorialPackedObject
		{
			get { return _tutorialPackedObject; }
		}

		// -----------------------------------------------
		public void CreateTutorialObject()
		{
			// Also started from Start, so two runs can overlap; the null check after the wait
			// keeps the second from creating another copy once the first has assigned it.
			if (_tutorialPackedObject == null)
			{
				StartCoroutine("CreateObject");
			}
		}

		// -----------------------------------------------
		void Start()
		{
			if (_tutorialPackedObject == null)
			{
				StartCoroutine("CreateObject");
			}
		}

		// -----------------------------------------------
		private IEnumerator CreateObject()
		{
			// The bundle is loaded and waited on only outside editor debug mode and when it is not
			// loaded yet.
			if (AttractInput.AttractUserInput.Singleton.IsEditorDebug() == false &&
				AttractInput.AttractUserInput.Singleton.IsLoaded(264) == false)
			{
				TBassetBundleHandle Hundle = AttractInput.AttractUserInput.Singleton.GetUIBundle().AddBundleLoad(264);			// UIデータロード
				yield return StartCoroutine(Hundle.Wait());
			}

			if (_tutorialPackedObject == null)
			{
				_tutorialPackedObject = AttractInput.AttractUserInput.Singleton.CreateObjectFromTable(264);
			}
		}

		// -----------------------------------------------
		public GameObject InstantiateObject(int id, bool bReset)
		{
			// Needs the packed object from CreateObject; before it exists the call gets null as
			// its source.
			return AttractInput.AttractUserInput.Singleton.SearchInGameUIInstatiate(_tutorialPackedObject, id, bReset);
		}

		// TaskList names a piece by its object name: the UIParam row of that name, placed under the row's parent.
		public GameObject InstantiateObject(string name)
		{
			// Starts at row 1, so row 0 is never matched by name; null when no row has the name.
			for (int i = 1; i < g_db.UIParam.GetSize(); ++i)
			{
				if (g_db.UIParam.get_ObjectName(i) == name)
				{
					return InstantiateObject(i, false);
				}
			}
			return null;
		}

		// -----------------------------------------------
		public void DestroyPackedObject()
		{
			if (_tutorialPackedObject != null)
			{
				Destroy(_tutorialPackedObject);
			}
		}

		// -----------------------------------------------
		// 実行フラグ
		// -----------------------------------------------
		[SerializeField]
		private bool _isRunning = false;

		/// <summary>
		/// True from StartTutorialTask until the chain reaches a next label of 0 or a row has no
		/// known command.
		/// </summary>
		public bool isRunning
		{
			get { return _isRunning; }
		}

		// -----------------------------------------------
		// PvPチュートリアルのコールバック
		// -----------------------------------------------
		public delegate IEnumerator PvPCallbackMethod(int command);

		PvPCallbackMethod _delegatePvP;

		public PvPCallbackMethod delegatePvP
		{
			get { return _delegatePvP; }
		}

		/// <summary>
		/// Only one callback is kept; a new registration replaces the old one.
		/// </summary>
		public void RegisterPvPCallbackMethod(PvPCallbackMethod _func)
		{
			_delegatePvP = _func;
		}

		public void ClearPvPCallbackMethod()
		{
			_delegatePvP = null;
		}

		// -----------------------------------------------
		public bool StartTutorial(int TaskType)
		{
			// Uses the first row with this task type and a start label above 0, and passes that
			// row index on; false and a log line when none matches.
			for (int i = 0; i < g_db.OutgameTutorialParam.GetSize(); ++i)
			{
				if (g_db.OutgameTutorialParam.get_tasktype(i) == TaskType && g_db.OutgameTutorialParam.get_startlabel(i) > 0)
				{
					StartTutorialTask(i);
					return true;
				}
			}
			Debug.Log("OutTutorial Not Found StartTask");
			if (TB_DEBUGDEVICE.DebugDeviceLogPrint.Inst != null)
			{
				TB_DEBUGDEVICE.DebugDeviceLogPrint.Inst.DebugPrintDeviceLog("NOT FOUND TASK :: ");
			}
			return false;
		}

		// -----------------------------------------------
		public void StartTutorialTask(int outTutorialParamLabel)
		{
			// Set before the task is attached, so it is already true during the task's Initialize.
			_isRunning = true;

			_currentTaskData = TASK_DATA.CreateTask(outTutorialParamLabel);

			// The task component is added to this object, so tasks share its lifetime.
			BaseTask newTask = AttachTask(_currentTaskData);
			if (newTask != null)
			{
				newTask.Initialize(TaskFinish, _currentTaskData);
			}
			else
			{
				// A row with an unknown command produces command 0, which has no task, so the
				// chain stops here.
				_isRunning = false;
			}
		}

		// -----------------------------
		private BaseTask AttachTask(TASK_DATA _td)
		{
			// All PvP commands use one PvPTask type; the task reads the exact command from its
			// TASK_DATA.
			switch (_td._command)
			{
				case OUTTUTORIAL_COMMAND.SHOW_MESSAGE:
					return gameObject.AddComponent<ShowMessage>();
				case OUTTUTORIAL_COMMAND.ERASE_MESSAGE:
					return gameObject.AddComponent<EraseMessage>();
				case OUTTUTORIAL_COMMAND.SHOW_TOUCH:
					return gameObject.AddComponent<ShowTouch>();
				case OUTTUTORIAL_COMMAND.ERASE_TOUCH:
					return gameObject.AddComponent<EraseTouch>();
				case OUTTUTORIAL_COMMAND.SHOW_ARROW:
					return gameObject.AddComponent<ShowArrow>();
				case OUTTUTORIAL_COMMAND.ERASE_ARROW:
					return gameObject.AddComponent<EraseArrow>();
				case OUTTUTORIAL_COMMAND.COMPOSE_CHANGE_DEMO:
					return gameObject.AddComponent<ComposeChangeDemo>();
				case OUTTUTORIAL_COMMAND.COMPOSE_WAITTOUCH_ITEM:
					return gameObject.AddComponent<ComposeWaitTouchItem>();
				case OUTTUTORIAL_COMMAND.COMPOSE_WAITTOUCH_LEADER:
					return gameObject.AddComponent<ComposeWaitTouchLeader>();
				case OUTTUTORIAL_COMMAND.ATTACH_TOUCH_STAGE:
					return gameObject.AddComponent<AttachTouchStage>();
				case OUTTUTORIAL_COMMAND.ATTACH_TOUCH_MISSION:
					return gameObject.AddComponent<AttachTouchMission>();
				case OUTTUTORIAL_COMMAND.ATTACH_TOUCH_SUPPORT:
					return gameObject.AddComponent<AttachTouchSupport>();
#region やりにくくなるので詰めません
				case OUTTUTORIAL_COMMAND.PVP_TUTORIAL_4_1:
				case OUTTUTORIAL_COMMAND.PVP_TUTORIAL_4_2:
				case OUTTUTORIAL_COMMAND.PVP_TUTORIAL_5_1:
				case OUTTUTORIAL_COMMAND.PVP_TUTORIAL_5_2:
				case OUTTUTORIAL_COMMAND.PVP_TUTORIAL_5_3:
				case OUTTUTORIAL_COMMAND.PVP_TUTORIAL_5_4:
				case OUTTUTORIAL_COMMAND.PVP_TUTORIAL_5_5:
				case OUTTUTORIAL_COMMAND.PVP_TUTORIAL_5_6:
				case OUTTUTORIAL_COMMAND.PVP_TUTORIAL_8_1:
					return gameObject.AddComponent<PvPTask>();
				// Also reached for COMMANDNULL, which CreateTask returns for unknown commands.
				default:
					return null;
#endregion
			}
		}

		// -----------------------------------------------
		protected void TaskFinish()
		{
			// Reads the next label from the row just finished; 0 ends the chain, otherwise that
			// row starts at once.
			int NextTaskLabel = g_db.OutgameTutorialParam.get_nextLbl(_currentTaskData.row);
			if (NextTaskLabel != 0)
			{
				StartTutorialTask(NextTaskLabel);
			}
			else
			{
				_currentTaskData = null;
				_isRunning = false;
			}
		}
	}

	//=================================================================================
	// コマンド簡易表記
	//=================================================================================
	public class OUTTUTORIAL_COMMAND
	{
		/// <summary>
		/// Values match the command column of OutgameTutorialParam; a command not listed here is
		/// treated as 0 by CreateTask.
		/// </summary>
		public const int COMMANDNULL = 0;
		public const int SHOW_TOUCH = 1;
		public const int ERASE_TOUCH = 2;
		public const int SHOW_ARROW = 3;
		public const int ERASE_ARROW = 4;
		public const int SHOW_MESSAGE = 5;
		public const int ERASE_MESSAGE = 6;
		public const int COMPOSE_CHANGE_DEMO = 7;
		public const int COMPOSE_WAITTOUCH_ITEM = 8;
		public const int COMPOSE_WAITTOUCH_LEADER = 9;
		public const int ATTACH_TOUCH_STAGE = 12;
		public const int ATTACH_TOUCH_MISSION = 14;
		public const int ATTACH_TOUCH_SUPPORT = 16;
		public const int PVP_TUTORIAL_4_1 = 141;
		public const int PVP_TUTORIAL_4_2 = 142;
		public const int PVP_TUTORIAL_5_1 = 151;
		public const int PVP_TUTORIAL_5_2 = 152;
		public const int PVP_TUTORIAL_5_3 = 153;
		public const int PVP_TUTORIAL_5_4 = 154;
		public const int PVP_TUTORIAL_5_5 = 155;
		public const int PVP_TUTORIAL_5_6 = 156;
		public const int PVP_TUTORIAL_8_1 = 181;
	}

	//=================================================================================
	// 生成タスク情報
	//=================================================================================

	[System.Serializable]
	internal class TASK_DATA
	{
		/// <summary>
		/// Kept as read from the table for known commands; the row index is kept alongside it for
		/// the task to use.
		/// </summary>
		public int _command;
		protected int _outTutorialParamLabel;

		public TASK_DATA(int command, int row)
		{
			_command = command;
			_outTutorialParamLabel = row;
		}

		/// <summary>
		/// Reads the command of the given row; each listed command keeps its own value and row.
		/// </summary>
		static public TASK_DATA CreateTask(int outTutorialParamLabel)
		{
			int command = g_db.OutgameTutorialParam.get_command(outTutorialParamLabel);
			switch (command)
			{
				case OUTTUTORIAL_COMMAND.SHOW_MESSAGE:
					return new TASK_DATA(OUTTUTORIAL_COMMAND.SHOW_MESSAGE, outTutorialParamLabel);
				case OUTTUTORIAL_COMMAND.ERASE_MESSAGE:
					return new TASK_DATA(OUTTUTORIAL_COMMAND.ERASE_MESSAGE, outTutorialParamLabel);
				case OUTTUTORIAL_COMMAND.SHOW_TOUCH:
					return new TASK_DATA(OUTTUTORIAL_COMMAND.SHOW_TOUCH, outTutorialParamLabel);
				case OUTTUTORIAL_COMMAND.ERASE_TOUCH:
					return new TASK_DATA(OUTTUTORIAL_COMMAND.ERASE_TOUCH, outTutorialParamLabel);
				case OUTTUTORIAL_COMMAND.SHOW_ARROW:
					return new TASK_DATA(OUTTUTORIAL_COMMAND.SHOW_ARROW, outTutorialParamLabel);
				case OUTTUTORIAL_COMMAND.ERASE_ARROW:
					return new TASK_DATA(OUTTUTORIAL_COMMAND.ERASE_ARROW, outTutorialParamLabel);
				case OUTTUTORIAL_COMMAND.COMPOSE_CHANGE_DEMO:
					return new TASK_DATA(OUTTUTORIAL_COMMAND.COMPOSE_CHANGE_DEMO, outTutorialParamLabel);
				case OUTTUTORIAL_COMMAND.COMPOSE_WAITTOUCH_ITEM:
					return new TASK_DATA(OUTTUTORIAL_COMMAND.COMPOSE_WAITTOUCH_ITEM, outTutorialParamLabel);
				case OUTTUTORIAL_COMMAND.COMPOSE_WAITTOUCH_LEADER:
					return new TASK_DATA(OUTTUTORIAL_COMMAND.COMPOSE_WAITTOUCH_LEADER, outTutorialParamLabel);
				case OUTTUTORIAL_COMMAND.ATTACH_TOUCH_STAGE:
					return new TASK_DATA(OUTTUTORIAL_COMMAND.ATTACH_TOUCH_STAGE, outTutorialParamLabel);
				case OUTTUTORIAL_COMMAND.ATTACH_TOUCH_MISSION:
					return new TASK_DATA(OUTTUTORIAL_COMMAND.ATTACH_TOUCH_MISSION, outTutorialParamLabel);
				case OUTTUTORIAL_COMMAND.ATTACH_TOUCH_SUPPORT:
					return new TASK_DATA(OUTTUTORIAL_COMMAND.ATTACH_TOUCH_SUPPORT, outTutorialParamLabel);
				case OUTTUTORIAL_COMMAND.PVP_TUTORIAL_4_1:
				case OUTTUTORIAL_COMMAND.PVP_TUTORIAL_4_2:
				case OUTTUTORIAL_COMMAND.PVP_TUTORIAL_5_1:
				case OUTTUTORIAL_COMMAND.PVP_TUTORIAL_5_2:
				case OUTTUTORIAL_COMMAND.PVP_TUTORIAL_5_3:
				case OUTTUTORIAL_COMMAND.PVP_TUTORIAL_5_4:
				case OUTTUTORIAL_COMMAND.PVP_TUTORIAL_5_5:
				case OUTTUTORIAL_COMMAND.PVP_TUTORIAL_5_6:
				case OUTTUTORIAL_COMMAND.PVP_TUTORIAL_8_1:
					return new TASK_DATA(command, outTutorialParamLabel);
				// An unknown command gives command 0 and row 0, so AttachTask returns null.
				default:
					return new TASK_DATA(0, 0);
			}
		}

		public int _Command
		{
			get { return _command; }
		}

		public int row
		{
			get { return _outTutorialParamLabel; }
		}
	}

	//==========================================================
	// タスク基底
	//==========================================================
	internal class BaseTask : MonoBehaviour
	{
		/// <summary>
		/// Set in Initialize before the coroutine starts, so subclasses can read it from the start.
		/// </summary>
		public TASK_DATA _param;

		// -------------------------------
		public delegate void EndCallback();
		EndCallback _endCallback;

		public BaseTask()
		{
		}

		// -------------------------------
		public virtual void Initialize(EndCallback _callback, TASK_DATA _td)
		{
			// The data and callback are stored before the coroutine starts, since a task may
			// finish during its first step.
			_param = _td;

			_endCallback = _callback;

			// Started by name with the row index, so the override in a subclass is what runs.
			StartCoroutine("TaskRoutine", _param.row);
		}

		// -------------------------------
		public virtual IEnumerator TaskRoutine(int row)
		{
			// The base version finishes at once, so a task with no override ends and the chain
			// moves to the next row.
			Finished();
			return null;
		}

		// -------------------------------
		protected void Finished()
		{
			// The callback runs before this component is removed, so the next task is attached
			// while this one is still present.
			if (_endCallback != null)
			{
				_endCallback();
			}

			// Removes only this task component; the system object stays.
			Destroy(this);
		}
	}
}
