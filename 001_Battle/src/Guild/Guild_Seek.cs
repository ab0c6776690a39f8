/*
 * Runs the guild-seek screen. Initialize opens a fade, adds the seek layout and requests the guild
 * affiliation, and fade-in lasts until both the layout fade and that request finish.
 * CheckMyGuildInfo then uses the result to show the seek or pending-wait screen, move to the guild
 * top scene, or enter the network-error state. The public request methods set the state to NET.
 * MainUpdate then polls until the request ends, returns to UPDATE or NETERROR, and fires the
 * one-shot end callbacks.
 */
using UnityEngine;

namespace Guild
{
	public class Guild_Seek : Guild_Base
	{

		[SerializeField] SEEK_STATE	_seekState;
	
		protected enum SEEK_STATE
		{
			NONE = 0,

			INIT,
			UPDATE,
			NET,
			NETERROR,
			END,
		}

		private Guild_SeekLayout	_layout;

		private NetEndMenu			_netEndMenu;

		public bool IsUpdate
		{
			get { return _seekState == SEEK_STATE.UPDATE; }
		}

		public NetEndLayout	_requestEndLayout;
		public CallInputEscape	_inputEscape;

	
		protected override void Initialize()
		{
			GuildSceneManager.instance.CreateFade();

			AttractInput.AttractUserInput.Singleton.Load();

			this._seekState = SEEK_STATE.INIT;

			// シーン生成
			this._layout = this.gameObject.AddComponent<Guild_SeekLayout>();
	
			// サーバー情報を取りに行く開始
			this._net.RequestAffiliationGuild();

			this._baseState = BASE_STATE.FADE_IN;
		}



		protected override bool IsFadeInEnd()
		{
			// The affiliation request must also have finished, so that CheckMyGuildInfo in
			// FadeInEnd reads a completed response rather than a pending one.
			return this._layout.isFadeEnd && !this._net.IsRequesting;
		}
		protected override void FadeInEnd()
		{
			// 所属確認判定
			this.CheckMyGuildInfo();

			// Only the two UPDATE outcomes unlock the shop and menu and remove the fade. The error
			// path has already removed the fade, and State 2 hands off to another scene.
			if( this._seekState == SEEK_STATE.UPDATE )
			{
				// ショップ移動解放
				UIToolCommon.ShopMoveEnavle( true );

				// メニュー解放
				var o = GuildSceneManager.instance.ui_Array.GetObj( 13 );
				o.GetComponent< MenuControl >().InitializeEnd();

				// ロード解除
				GuildSceneManager.instance.DestroyFade();
			}
		}

		public void CheckMyGuildInfo()
		{
			if( this._net.IsError )
			{
				// ロード解除
				GuildSceneManager.instance.DestroyFade();

				// ネットエラーにしますよ
				AttractInput.AttractUserInput.Singleton.StopLoading();

				this._seekState = SEEK_STATE.NETERROR;
				// The error dialog is shown only for this error code; any other error just leaves
				// the state at NETERROR.
				if( this._net.ErrorCode == "FailedMethod" )
				{
					ErrorDlgManager.instance.SetError( string.Empty, 2, 3 );
				}
			}
			else
			{
				// ギルド状態
				if( this._net.State == 0 )
				{
					// 募集中
					this._seekState = SEEK_STATE.UPDATE;

					// ギルド探し画面生成
					this._layout.InitializeSeekGuild();
				}
				else if( this._net.State == 1 )
				{
					// 投票結果待ち
					this._seekState = SEEK_STATE.UPDATE;

					this._layout.InitializePendingWait();
				}
				else if( this._net.State == 2 )
				{
					// State 2 ends this scene. A State value other than 0, 1 or 2 leaves
					// _seekState unchanged.
					this._seekState = SEEK_STATE.END;
					this._baseState = BASE_STATE.FADE_OUT;
					GuildSceneManager.instance.GuildNextScene( GuildSceneManager.GUILD_SCENE.LAYOUT_TOP );
				}
			}
		}

		protected override void MainUpdate()
		{
			switch( this._seekState )
			{
			case SEEK_STATE.UPDATE:
			
				// 入力受付
				if( brivovio.TBinput.GetKeyDown( brivovio.TBinput.KEYPAGE.DEFAULT, KeyCode.Escape ) && this._inputEscape != null )
				{
					this._inputEscape();
				}

				break;
			case SEEK_STATE.NET:

				// NET stays in place until the request stops, so input is ignored while a request
				// is running.
				if( !this._net.IsRequesting )
				{
					// 通信完了
					if( this._net.IsError )
					{
						if( this._net.ErrorCode == "FailedMethod" )
						{
							ErrorDlgManager.instance.SetError( string.Empty, 2, 3 );
						}

						this._seekState = SEEK_STATE.NETERROR;
					}
					else
					{
						this._seekState = SEEK_STATE.UPDATE;
					}

					// 終了コールバック
					if( this._netEndMenu != null )
					{
						this._netEndMenu();
						// Each callback is cleared after it runs, so it fires once per request.
						// Because it runs after the state is set, CheckMyGuildInfo from ResetTop
						// can override that state.
						this._netEndMenu = null;
					}
					if( this._requestEndLayout != null )
					{
						this._requestEndLayout();
						this._requestEndLayout = null;
					}
				}

				break;
			}
		}



		protected override bool IsFadeOutEnd()
		{
			// Fade-out counts as finished at once, so nothing waits on the next scene's fade here.
			return true;
		}

		protected override void FadeOutEnd()
		{

		}


		protected override void Finish()
		{
			// レイアウト終了処理
			this._layout.LayoutExit();

			// シーン削除
			Destroy( this );
		}





		#region デバッグ用、ネットエラー時のリトライ
		public void ClearNetError()
		{
			this._seekState = SEEK_STATE.UPDATE;
			AttractInput.AttractUserInput.Singleton.IsInput = false;
		}
		#endregion




		// スタートに戻る
		public void ReturnMyPage()
		{
			this._seekState = SEEK_STATE.END;
			this._baseState = BASE_STATE.FADE_OUT;
			GuildSceneManager.instance.GuildNextScene( GuildSceneManager.GUILD_SCENE.GUILD_END );
		}

		// トップ見なおし
		public void ResetTop()
		{
			this._seekState = SEEK_STATE.NET;

			// When the refreshed affiliation arrives, the screen is rebuilt from it through
			// CheckMyGuildInfo.
			this._netEndMenu = new NetEndMenu( this.CheckMyGuildInfo );
			this._net.RequestAffiliationGuild();
		}

		// ギルド生成要求
		public void GuildCreateRequeset( Guild_Net.NewGuildParam param )
		{
			this._seekState = SEEK_STATE.NET;
			this._net.RequestCreateGuild( param );
		}

		// ギルド検索要求
		public void GuildSearchRequeset( Guild_Net.SearchGuildParam param )
		{
			this._seekState = SEEK_STATE.NET;
			this._net.RequestSearchGuild( param );
		}

		// 加入希望要求
		public void GuildApplicationHopeRequeset( int guildId )
		{
			this._seekState = SEEK_STATE.NET;
			this._net.RequestGuildApplicationHope( guildId );
		}




		//通信終了時コールバック
		public delegate void NetEndMenu();
		public delegate void NetEndLayout();
		public delegate void CallInputEscape();

	}
}
