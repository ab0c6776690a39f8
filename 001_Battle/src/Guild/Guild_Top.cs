using System;
using UnityEngine;

namespace Guild
{
	/// <summary>
	/// The own guild's screen (a member's): fades in over Guild_TopLayout, runs one guild request
	/// at a time for it, and leaves for the seek screen (after leave or disband) or My page.
	/// </summary>
	public class Guild_Top : Guild_Base
	{
		private Guild_TopLayout _topLayout;
		private Action _netEnd;

		// Input is taken while the screen runs and no request is out.
		public bool IsUpdate
		{
			get { return _baseState == BASE_STATE.UPDATE && _netEnd == null; }
		}

		protected override void Initialize()
		{
			GuildSceneManager.instance.CreateFade();
			AttractInput.AttractUserInput.Singleton.Load();
			_topLayout = gameObject.AddComponent<Guild_TopLayout>();
			_layout = _topLayout;
			_baseState = BASE_STATE.FADE_IN;
		}

		protected override void FadeInEnd()
		{
			_topLayout.InitializeTop();
			UIToolCommon.ShopMoveEnavle(true);
			GuildSceneManager.instance.ui_Array.GetObj(ObjectIndex.MAINMENUWINDOW).GetComponent<MenuControl>().InitializeEnd();
			GuildSceneManager.instance.DestroyFade();
		}

		protected override void MainUpdate()
		{
			if (_netEnd != null)
			{
				if (_net.IsRequesting) return;
				if (_net.ErrorCode == "FailedMethod")
				{
					ErrorDlgManager.instance.SetError(string.Empty, 2, 3);
				}
				Action end = _netEnd;
				_netEnd = null;
				end();
				return;
			}
			if (brivovio.TBinput.GetKeyDown(brivovio.TBinput.KEYPAGE.DEFAULT, KeyCode.Escape))
			{
				_topLayout.OnClickBack();
			}
		}

		// send starts one Guild_Net request; end runs once it has answered (check _net.IsError).
		public bool Request(Action send, Action end)
		{
			if (!IsUpdate) return false;
			_netEnd = end;
			send();
			return true;
		}

		public void NextScene(GuildSceneManager.GUILD_SCENE scene)
		{
			_baseState = BASE_STATE.FADE_OUT;
			GuildSceneManager.instance.GuildNextScene(scene);
		}

		protected override void Finish()
		{
			_topLayout.LayoutExit();
			Destroy(this);
		}
	}
}
