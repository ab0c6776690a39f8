using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using brivovio;

namespace Menu.Result
{
	/// <summary>
	/// Root of the "Result" scene that a cleared battle moves to. Runs the result steps in order:
	/// battle end (main/battle/end for the battle's result id; the screen shows user and unit exp),
	/// drops, each unit's level-up dialog (Result_UnitLevelUpDlgCtrl), the rank-up (Result_PlayerRankUp),
	/// freeing the battle's art (Result_UnloadPrevFriend), a friend request to the support player who
	/// is no friend yet (main/friend/apply_friend), and the end (main/battle/end_ok in co-op), then My page.
	/// Layouts: UIParam 743 (the result screen), 744 (the unit level-up dialog).
	/// </summary>
	public class ResultMain : TBsingletonMonoBehaviour<ResultMain>
	{
		public enum RESULTLAYOUT_STATE
		{
			NONE = -1,
			BATTLE_END,
			DROP,
			UNIT_LEVELUP,
			RANKUP,
			UNLOAD_PREV_FRIEND,
			FRIEND_INVITE,
			END,
		}

		const int RESULT_SCREEN = 743, LEVELUP_DIALOG = 744, FRIEND_MESSAGE = 185;

		// UIParam ids the result loaded, freed by Result_UnloadPrevFriend before the friend step.
		public List<int> UnloadResourceList = new List<int>();

		Result_Network m_net;
		RESULTLAYOUT_STATE m_state = RESULTLAYOUT_STATE.NONE;
		RESULTLAYOUT_STATE m_next = RESULTLAYOUT_STATE.NONE;
		GameObject m_screen;
		GameObject m_dialog;
		Result_PlayerRankUp m_rankUp;
		int m_levelUpIndex;

		void Awake()
		{
			if (GameObject.Find("AttractUserInput") == null)
			{
				(Instantiate(Resources.Load("Prefabs/AttractUserInput"), Vector3.zero, Quaternion.identity) as GameObject).name = "AttractUserInput";
			}
			if (GameObject.Find("2DUI") == null)
			{
				(Instantiate(Resources.Load("Prefabs/2DUI")) as GameObject).name = "2DUI";
			}
		}

		IEnumerator Start()
		{
			while (!BrivoVioInstance.Instance.IsInitialize())
			{
				yield return null;
			}
			AttractInput.AttractUserInput.Singleton.Initialize();
			m_net = gameObject.AddComponent<Result_Network>();
			m_net.Initialize(this);
			SetNextLayout(RESULTLAYOUT_STATE.BATTLE_END);
		}

		public void SetNextLayout(RESULTLAYOUT_STATE state)
		{
			m_next = state;
		}

		void Update()
		{
			if (m_next != RESULTLAYOUT_STATE.NONE)
			{
				m_state = m_next;
				m_next = RESULTLAYOUT_STATE.NONE;
				StartStep();
			}
			else if (m_state == RESULTLAYOUT_STATE.RANKUP && m_rankUp == null)
			{
				SetNextLayout(RESULTLAYOUT_STATE.UNLOAD_PREV_FRIEND);
			}
		}

		void StartStep()
		{
			switch (m_state)
			{
			case RESULTLAYOUT_STATE.BATTLE_END:
				m_net.RequestBattleEnd(CallFailed, BattleDataInfo.InitBattleDataInfo.GetResultId());
				break;
			case RESULTLAYOUT_STATE.DROP:
				m_screen.transform.Find("Exp_Set").gameObject.SetActive(false);
				m_screen.transform.Find("Drop_Set").gameObject.SetActive(true);
				break;
			case RESULTLAYOUT_STATE.UNIT_LEVELUP:
				m_screen.SetActive(false);
				m_levelUpIndex = 0;
				NextLevelUp();
				break;
			case RESULTLAYOUT_STATE.RANKUP:
				int levelUp = m_net.user_Response.after.getUserInfo().rank - m_net.user_Response.before.getUserInfo().rank;
				if (levelUp > 0)
				{
					m_rankUp = new GameObject("Result_PlayerRankUp").AddComponent<Result_PlayerRankUp>();
					m_rankUp.Initialize(m_rankUp.gameObject, levelUp, m_net.user_Response);
				}
				break;
			case RESULTLAYOUT_STATE.UNLOAD_PREV_FRIEND:
				gameObject.AddComponent<Result_UnloadPrevFriend>();
				break;
			case RESULTLAYOUT_STATE.FRIEND_INVITE:
				REM_STRUCT_other_user support = m_net.user_Response.friend.Find(u => u.is_friend == 0);
				if (support == null)
				{
					SetNextLayout(RESULTLAYOUT_STATE.END);
					break;
				}
				// Yes (right) sends the request and ends when it is answered; No ends at once.
				CommonDlgCtrl002 dlg = UIToolCommon.CreateCommonDialog();
				dlg.CommonDlg02_Initialize(false, FRIEND_MESSAGE, () => { if (dlg._inputBtnType != CommonDlgCtrl001.INPUTBTN_TYPE.RIGHT) SetNextLayout(RESULTLAYOUT_STATE.END); });
				dlg.SetOverWriteMainText(g_db.UIMessageTable.get_message(FRIEND_MESSAGE).Replace("➡", support.name));
				dlg.SetClickCallR(() => m_net.RequestFriend(() => SetNextLayout(RESULTLAYOUT_STATE.END), FriendFailed, support.character_id));
				break;
			case RESULTLAYOUT_STATE.END:
				if (BattleDataInfo.InitBattleDataInfo.battleMode == Battle.Mode.MULTI)
				{
					m_net.RequestBattleEndOK(() => Common.Menu.CommonMoveScene.MoveScene("Mypage"), CallFailed, BattleDataInfo.InitBattleDataInfo.GetResultId());
				}
				else
				{
					Common.Menu.CommonMoveScene.MoveScene("Mypage");
				}
				break;
			}
		}

		// main/battle/end answered: the screen with the user's and the units' exp, and the drops behind it.
		public void CallBattleEndSuccess()
		{
			m_screen = AttractInput.AttractUserInput.Singleton.CreateObjectFromTable(RESULT_SCREEN);
			UnloadResourceList.Add(RESULT_SCREEN);
			Transform exp = m_screen.transform.Find("Exp_Set");
			var before = m_net.user_Response.before.getUserInfo();
			var after = m_net.user_Response.after.getUserInfo();
			UIToolCommon.SetLabelText(exp.Find("Label_UserExp"), "EXP +" + (after.exp - before.exp));
			List<UnitDataInfo.UnitClassData> units = m_net.unit_Response.after.getList();
			for (int i = 0; i < 5; i++)
			{
				Transform row = exp.Find("Unit0" + (i + 1));
				row.gameObject.SetActive(i < units.Count);
				if (i >= units.Count) continue;
				UnitDataInfo.UnitClassData old = BeforeOf(units[i]);
				UIToolCommon.SetLabelText(row.Find("Label_Level"), "Lv " + old.Level + " > " + units[i].Level);
				UIToolCommon.SetLabelText(row.Find("Label_Exp"), "EXP " + units[i].Exp);
			}
			Transform drop = m_screen.transform.Find("Drop_Set");
			List<REM_STRUCT_drop_item> drops = new List<REM_STRUCT_drop_item>(m_net.drop_Response.drop);
			drops.AddRange(m_net.drop_Response.challenge);
			if (m_net.bonus_FirstMissionClear.first_mission_clear_bonus.amount > 0)
			{
				drops.Add(m_net.bonus_FirstMissionClear.first_mission_clear_bonus);
			}
			for (int i = 0; i < 5; i++)
			{
				Transform row = drop.Find("Drop0" + (i + 1));
				row.gameObject.SetActive(i < drops.Count);
				if (i < drops.Count) UIToolCommon.SetLabelText(row.Find("Label_Item"), DropName(drops[i]) + " x" + drops[i].amount);
			}
			drop.gameObject.SetActive(false);
			UIButtonMessage next = m_screen.transform.Find("Btn_Next").GetComponent<UIButtonMessage>();
			next.target = gameObject;
			next.functionName = "OnClickNext";
		}

		static string DropName(REM_STRUCT_drop_item item)
		{
			// type 1: an item of ItemParam; otherwise a unit (UnitParam id).
			return item.type == 1 ? g_db.ItemParam.get_Name(item.id) : "Unit " + item.id;
		}

		UnitDataInfo.UnitClassData BeforeOf(UnitDataInfo.UnitClassData now)
		{
			UnitDataInfo.UnitClassData found = m_net.unit_Response.before.getList().Find(u => u.UniqueUnitId == now.UniqueUnitId);
			return found ?? now;
		}

		// The result screen's button and the level-up dialog's close button.
		public void OnClickNext()
		{
			switch (m_state)
			{
			case RESULTLAYOUT_STATE.BATTLE_END:
				SetNextLayout(RESULTLAYOUT_STATE.DROP);
				break;
			case RESULTLAYOUT_STATE.DROP:
				SetNextLayout(RESULTLAYOUT_STATE.UNIT_LEVELUP);
				break;
			case RESULTLAYOUT_STATE.UNIT_LEVELUP:
				Destroy(m_dialog);
				NextLevelUp();
				break;
			}
		}

		// The next unit whose level rose gets its dialog; after the last, the rank-up.
		void NextLevelUp()
		{
			List<UnitDataInfo.UnitClassData> units = m_net.unit_Response.after.getList();
			while (m_levelUpIndex < units.Count)
			{
				UnitDataInfo.UnitClassData now = units[m_levelUpIndex++], old = BeforeOf(now);
				if (now.Level > old.Level)
				{
					m_dialog = AttractInput.AttractUserInput.Singleton.CreateObjectFromTable(LEVELUP_DIALOG);
					m_dialog.AddComponent<Result_UnitLevelUpDlgCtrl>().Initialize(now.UnitId, old, now);
					UIButtonMessage close = m_dialog.transform.Find("Btn_Close").GetComponent<UIButtonMessage>();
					close.target = gameObject;
					close.functionName = "OnClickNext";
					return;
				}
			}
			SetNextLayout(RESULTLAYOUT_STATE.RANKUP);
		}

		void CallFailed(string errorcode, int control_code)
		{
			ErrorDlgManager.instance.SetError(errorcode, (int)ErrorInfo.PARAM_TYPE.HTTP_ERROR, 0, b => Common.Menu.CommonMoveScene.MoveScene("Mypage"));
		}

		// A refused request (already a friend, the list full) is shown and the result ends.
		void FriendFailed(string errorcode, int control_code)
		{
			ErrorDlgManager.instance.SetError(errorcode, (int)ErrorInfo.PARAM_TYPE.HTTP_ERROR, 0, b => SetNextLayout(RESULTLAYOUT_STATE.END));
		}
	}
}
