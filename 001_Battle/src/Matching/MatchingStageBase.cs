using System.Collections;
using System.Collections.Generic;
using BattleClient;
using UnityEngine;

namespace Matching
{
	/// <summary>
	/// Common part of the room stages (Matching_*): the room screen ("MatchingMemberSlot_Set01": the
	/// member slots, the password and the room's buttons, which each stage sets to its own), the
	/// room data of the client, and the move to the next matching state once the stage has faded out.
	/// </summary>
	public abstract class MatchingStageBase : MatchingBase
	{
		private static readonly int[] NoScreen = new int[0];
		private MatchingManager.MATCHING_STATE _next = MatchingManager.MATCHING_STATE.NONE;

		public override int[] ScreenID { get { return NoScreen; } }

		protected static MatchingManager Manager { get { return MatchingManager.Instance; } }
		protected static Client RoomClient { get { return Client.Instance; } }

		protected override IEnumerator Initialize()
		{
			_objList = new GameObject[0];
			_tweenList = new List<GameObject>();
			_loadEnd = true;
			yield break;
		}

		/// <summary>Leaves this stage for the given matching state.</summary>
		protected void GoTo(MatchingManager.MATCHING_STATE state)
		{
			if (_next != MatchingManager.MATCHING_STATE.NONE) return;
			_next = state;
			// Back at the top the room screen goes.
			if (state == MatchingManager.MATCHING_STATE.TOP && Slots() != null) Destroy(Slots().gameObject);
			Manager.SetNextState(state);
			_statePhase = STATE_PHASE.FADE_OUT;
		}

		/// <summary>The member slots, when the room screen is up.</summary>
		protected static MatchingUnitSlotCtrl Slots()
		{
			GameObject go = GameObject.Find("MatchingMemberSlot_Set01");
			return go != null ? go.GetComponent<MatchingUnitSlotCtrl>() : null;
		}

		/// <summary>The member slots of the room screen (UIParam 468), made and set up when the screen is not up yet.</summary>
		protected static MatchingUnitSlotCtrl OpenSlots()
		{
			MatchingUnitSlotCtrl slots = Slots();
			if (slots != null) return slots;
			GameObject go = AttractInput.AttractUserInput.Singleton.CreateObjectFromTable(ROOM_SLOTS);
			slots = go != null ? go.GetComponent<MatchingUnitSlotCtrl>() : null;
			if (slots != null) slots.Initialize(true);
			return slots;
		}

		private const int ROOM_SLOTS = 468;

		/// <summary>A button of the room screen calls what (null hides it).</summary>
		protected static void SetRoomButton(string name, EventDelegate.Callback what)
		{
			MatchingUnitSlotCtrl slots = Slots();
			Transform button = slots != null ? slots.transform.Find(name) : null;
			if (button == null) return;
			button.gameObject.SetActive(what != null);
			if (what != null) EventDelegate.Set(button.GetComponent<UIButton>().onClick, what);
		}

		/// <summary>The room's password on the room screen.</summary>
		protected static void ShowPassword(int password)
		{
			MatchingUnitSlotCtrl slots = Slots();
			Transform label = slots != null ? slots.transform.Find("Label_Password") : null;
			if (label != null) label.GetComponent<UILabel>().text = "Password " + password;
		}

		/// <summary>Every player shown in the slots is ready, with a guest at least (without slots the entry server decides).</summary>
		protected static bool AllReady()
		{
			MatchingUnitSlotCtrl slots = Slots();
			return slots == null || (slots.IsNotOnlyHost() && AllActiveReady(slots));
		}

		private static bool AllActiveReady(MatchingUnitSlotCtrl slots)
		{
			for (int i = 0; i < MatchingUnitSlotCtrl.UNIT_NUM_MAX; i++)
			{
				MatchingUnitSlotCtrl.MatchUnitSlotSet s = slots.GetUnitSlot(i);
				if (s.IsActive && !s.IsMemberReady()) return false;
			}
			return true;
		}

		/// <summary>The room was closed under us: back to the top with the exit message.</summary>
		public override void BackToMatchingTop(int error_code)
		{
			Manager.CreateCommonDlg(Manager.ExitMessageTable(error_code), null);
			GoTo(MatchingManager.MATCHING_STATE.TOP);
		}

		public override void RPC_TimeOutEvent()
		{
			Manager.StopRPC_timeOut();
			Client.Instance.Send_Disconnect();
			GoTo(MatchingManager.MATCHING_STATE.TOP);
		}

		/// <summary>The room's countdown ran out (the shown count reached 0): the player leaves the room (message 314).</summary>
		protected void LeaveWhenTimeUp()
		{
			if (_statePhase != STATE_PHASE.MAIN || Manager.TimerCount > 0f || !Manager.IsActiveTimer()) return;
			OnClickReturn();
			Manager.CreateCommonDlg(Manager.ExitMessageTable(2), null);
		}

		protected override void OnClickReturn()
		{
			if (_statePhase != STATE_PHASE.MAIN) return;
			Manager.IgnoreExitRoom = true;
			if (Client.Instance.IsAliveMatchingSocket()) Client.Instance.SendExitRoom();
			Manager.StopRPC_timeOut();
			GoTo(MatchingManager.MATCHING_STATE.TOP);
		}

		protected override void SetupReturenButton()
		{
			if (GameObject.Find("FrontPanel/Main_BackBtn") != null) base.SetupReturenButton();
		}
	}
}
