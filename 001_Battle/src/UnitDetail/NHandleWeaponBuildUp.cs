using UnityEngine;
using System.Collections.Generic;

namespace UnitDetail {
	/// <summary>
	/// Sends the weapon build-up request for one unit to main/unit/buildup_weapon and applies the
	/// result. Construction, request building and the deck-id clamp match the lock handler. On
	/// success it logs the unit's weapon stats before and after, rebuilds the local unit list,
	/// replaces the user info and then passes the build-up data to the success callback. Server
	/// errors and transport failures both reach the failure callback.
	/// </summary>
	public class NHandleWeaponBuildUp : NetworkManager.Handler {
		public delegate void SuccessMess( REM_DATA_buildup_weapon data );
		public delegate void CallFailed(NetworkManager.ResultData res);

		private CallFailed mCallFailed;
		private SuccessMess mSuccessMess;
		private int mID;
		public NHandleWeaponBuildUp( MonoBehaviour mono, SuccessMess success,CallFailed _CallFailed,int id)
		{
				mSuccessMess = success;
				mCallFailed = _CallFailed;
				mID = id;
				this.client = CreateWWWClient( mono );
				this.method = new NetworkManager.Method(ResponceMethod);
				this.failed = new NetworkManager.FailedMethod(FailedMethod);
		}

				private  WWWClient CreateWWWClient( MonoBehaviour mono){
				WWWClient wWW = new WWWClient(mono, "main/unit/buildup_weapon");
				RQM_RENLANO_main_unit_buildup_weapon request = new RQM_RENLANO_main_unit_buildup_weapon();
				request.buildup_weapon.setBaseUniqueUnitId(mID);
				// Same clamp as the lock request: the zero-based deck plus one, reset to 1 when
				// outside 1 to 5. For example, deck index 5 gives 6, which becomes 1.
				int deck = TBsingletonMonoBehaviour<UserInfo>.Instance.GetPrimaryDeck() + 1;
				deck = (deck > 5 || deck <= 0) ? 1 : deck;
			
				request.setprimarydeck.setDeckId ( deck );

				List<int> list = UnitDataInfo.GetAlreadyList();
				if(list.Count > 0)
				request.setalreadyread.setUniqueUnitIdList(list);
				
				request.setRequestData( ref wWW );
				return wWW;

		}
		private REM_RENLANO_Base ResponceMethod(string text)
		{
				REM_RENLANO_main_unit_buildup_weapon res = new REM_RENLANO_main_unit_buildup_weapon();
				res.Init(text);
			if (res.isProcessSuccess())
			{
				// Logs weapon level and the attack, defence and critical ratios from the
				// response's before-unit; the next statement logs the after-unit for comparison.
				Debug.Log("before_unit_weapon_level:" + res.buildup_unit.getBeforeUnit().WeaponLevel + "\n" + "before_unit_atkRatio:" + res.buildup_unit.getBeforeUnit().AtkRatio
					+ "\n" + "before_unit_defRatio:" + res.buildup_unit.getBeforeUnit().DefRatio
					+ "\n" + "before_unit_criticalRatio:" + res.buildup_unit.getBeforeUnit().CriticalRatio);
				Debug.Log("after_unit_weapon_level:" + res.buildup_unit.getAfterUnit().WeaponLevel + "\n" + "after_unit_atkRatio:" + res.buildup_unit.getAfterUnit().AtkRatio
					+ "\n" + "after_unit_defRatio:" + res.buildup_unit.getAfterUnit().DefRatio
					+ "\n" + "after_unit_criticalRatio:" + res.buildup_unit.getAfterUnit().CriticalRatio);

				// The unit list is wiped and refilled from the response before any callback runs,
				// so the caller sees the upgraded unit.
				UnitDataInfo.AllClearList();
				List<UnitDataInfo.UnitClassData> renew_list = res.unit_list.getList();
				for (int i = 0; i < renew_list.Count; ++i)
				{
					UnitDataInfo.SetUnitDataList(renew_list[i]);
				}
				// The user info is also replaced from this response, so values the build-up
				// changed are already updated when the success callback reads them.
				TBsingletonMonoBehaviour<UserInfo>.Instance.SetUserData( res.user_info.getUserInfo() );
				
				// Unlike the lock handler, the success callback runs last and receives
				// res.buildup_unit with its before and after unit data.
				if( mSuccessMess != null)
				mSuccessMess(res.buildup_unit);

			}
			else
			{ 
				Debug.Log("ERROR_CODE:" + res.error_code);	
				Debug.Log("APP_RESULT:" + res.app_result);
				Debug.Log("APP_RESULT_MESSAGE:" + res.app_result_message);
					if(mCallFailed != null)
						mCallFailed(new NetworkManager.ResultData(res));
			}
			return res;
		}
		private void FailedMethod(){
			if(mCallFailed != null)
			mCallFailed(new NetworkManager.ResultData());
		}
	}
}
