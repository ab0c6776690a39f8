using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Matching
{
	/// <summary>
	/// Guest: enters the password of the room to join (OnInputPassword, from the number input of its
	/// join screen), then goes on to join it. An invite from guild chat skips this stage (MatchingManager.Start).
	/// </summary>
	public class Matching_GuestType : MatchingStageBase
	{
		private const int PASSWORD_WINDOW = 469;
		private static readonly int[] Screen = { PASSWORD_WINDOW };

		public override int[] ScreenID { get { return Screen; } }

		protected override IEnumerator Initialize()
		{
			_objList = new GameObject[] { AttractInput.AttractUserInput.Singleton.CreateObjectFromTable(PASSWORD_WINDOW) };
			_tweenList = new List<GameObject>();
			_loadEnd = true;
			yield break;
		}

		protected override void PostFadeIn()
		{
			Manager.MatchRole = MatchingManager.MTYPE.GUEST;
			Manager.MatchType = MatchingManager.MATCH_TYPE.FRIEND;
			EventDelegate.Set(_objList[0].transform.Find("Btn_Join").GetComponent<UIButton>().onClick, OnClickJoin);
		}

		/// <summary>Join button: the typed password.</summary>
		private void OnClickJoin()
		{
			int password;
			if (int.TryParse(_objList[0].transform.Find("Input_Password").GetComponent<UIInput>().value, out password)) OnInputPassword(password);
		}

		protected override void Main()
		{
		}

		public void OnInputPassword(int password)
		{
			if (_statePhase != STATE_PHASE.MAIN) return;
			Matching_GuestMatching.Password = password;
			GoTo(MatchingManager.MATCHING_STATE.GUEST_MATCHING);
		}
	}
}
