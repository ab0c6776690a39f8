using System;
using UnityEngine;

namespace Gacha
{
	/// <summary>
	/// The tutorial's gacha list (main/gacha/get_tutorial_list): its tabs go to the scene like a normal
	/// list, and whether the tutorial draw was made already (finish_gacha_flag) to GachaSceneManager.
	/// </summary>
	internal class NHandleTutorialGacha : NetworkManager.Handler
	{
		public Action<string, int> _callBackEnd = null;

		public NHandleTutorialGacha(MonoBehaviour mono, Action<string, int> retCll)
		{
			_callBackEnd = retCll;
			WWWClient wwwClient = new WWWClient(mono, "main/gacha/get_tutorial_list");
			RQM_RENLANO_main_gacha_gettutoriallist rqclient = new RQM_RENLANO_main_gacha_gettutoriallist();
			rqclient.setRequestData(ref wwwClient);
			this.client = wwwClient;
			this.method = new NetworkManager.Method(this.ResponceMethod);
			this.failed = new NetworkManager.FailedMethod(this.FailedMethod);
		}

		private REM_RENLANO_Base ResponceMethod(string text)
		{
			REM_RENLANO_main_gacha_gettutoriallist remockclient = new REM_RENLANO_main_gacha_gettutoriallist();
			remockclient.Init(text);
			if (remockclient.isProcessSuccess())
			{
				GachaSceneManager.Instance.gacha_PickupList = remockclient.gacha_list.getList();
				GachaSceneManager.Instance.finishTutorialGacha = remockclient.finish_gacha_flag != 0;
			}
			if (_callBackEnd != null) _callBackEnd(remockclient.error_code, remockclient.control_code);
			return remockclient;
		}

		private void FailedMethod()
		{
			if (_callBackEnd != null) _callBackEnd(string.Empty, -1);
		}
	}
}
