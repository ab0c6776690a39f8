/*
 * Fetches application settings from the main/appli/get endpoint and publishes them into the static
 * AppInfo fields. The constructor builds the request client and registers ResponceMethod and
 * FailedMethod as the handler's callbacks. When a reply arrives, ResponceMethod parses it and
 * copies the URLs and flags only if the server reports success. In every case it stores a
 * NetworkManager.ResultData in AppInfo.NetResult, so callers can read the outcome there.
 */
using SmartBeat;

class NHandleAppInfo : NetworkManager.Handler
{
    UnityEngine.MonoBehaviour _mono;
    /// <summary>
    /// 通信を発行するmonobehaviour
    /// </summary>
    public NHandleAppInfo(UnityEngine.MonoBehaviour mono, NetworkManager.ConfirmNetworkErrorMethod confirm)
    {
        // _mono must be set before CreateWWWClient runs, because the client is built on that
        // MonoBehaviour.
        _mono = mono;
        client = this.CreateWWWClient();
        method = new NetworkManager.Method(this.ResponceMethod);
        failed = new NetworkManager.FailedMethod(this.FailedMethod);
		confirmErrorMethod = confirm;
    }
    private WWWClient CreateWWWClient()
    {
        WWWClient client = new WWWClient(_mono, "main/appli/get");
        RQM_RENLANO_main_appli_get recvStamp = new RQM_RENLANO_main_appli_get();
        recvStamp.setRequestData(ref client);
        return client;
    }
    /// <summary>
    /// レスポンスが帰ってきた時の処理
    /// </summary>
    /// <param name="responceData"></param>
    /// <returns></returns>
    private REM_RENLANO_Base ResponceMethod(string responceData)
    {
        REM_RENLANO_main_appli_get rcv = new REM_RENLANO_main_appli_get();
        rcv.Init(responceData);
        //正常終了
        if (rcv.isProcessSuccess())
        {
			AppInfo.access_url = rcv.access_url;
			AppInfo.resource_url = rcv.resource_url;
			AppInfo.info = rcv.info;
			AppInfo.tokutei = rcv.tokutei;
			AppInfo.help = rcv.help;
			AppInfo.credit = rcv.credit;
			AppInfo.pvp_reward = rcv.pvp_reward;
			AppInfo.pvp_ranking = rcv.pvp_ranking;
			AppInfo.pvp_rule = rcv.pvp_rule;
            AppInfo.bridge = rcv.bridge;
            AppInfo.succession = rcv.succession;
            AppInfo.shikinKessai = rcv.settlement;
			AppInfo.appupdate = rcv.update_url;
			AppInfo.maintenance = rcv.mentenance_url;
			// Any nonzero flg_smartbeat turns SmartBeat use on, while env_examination counts only
			// when it is exactly 1.
			AppInfo.use_smartbeat = rcv.flg_smartbeat != 0;         //!< フラグをもとにスマートビート使用設定
			AppInfo.app_examination = (rcv.env_examination == 1);
			AppInfo.use_matching_port = rcv.use_matching_port;

			// Applies the flag to the SmartBeat library at once, so a later reply can switch it
			// back off.
			if (AppInfo.use_smartbeat)
			{
				SmartBeat.SmartBeat.enable();
			}
			else
			{
				SmartBeat.SmartBeat.disable();
			}

			//サービスフラグ
			if(rcv.server_state == 1)
			{
				// Only a state of exactly 1 sets the flag; 0 or any other value clears it. The
				// wallet and free-scenario checks below follow the same rule.
				AppInfo.app_endService = true;
			}
			else
			{
				AppInfo.app_endService = false;
			}
			
			//課金フラグ
			if(rcv.wallet_state == 1)
			{
				AppInfo.app_endPurchase = true;
			}
			else
			{
				AppInfo.app_endPurchase = false;
			}

            //フリーストーリーフラグ
            if (rcv.free_scenario == 1)
            {
                AppInfo.app_FreeScenarioOpen = true;
            }
            else
            {
                AppInfo.app_FreeScenarioOpen = false;
            }

            //フレンドID
            AppInfo.friendId = rcv.friend_id;

            //有償ダイヤ｜消費数
            AppInfo.paidDiaNum = rcv.diamond_paid;

            //払い戻しURL
            AppInfo.refundURL = rcv.refund_url;

            //タグ名
            AppInfo.tagName = rcv.tag_name;

            //よく使うアプリケーション情報をローカルストレージに保存
            LocalSaveData.SystemInfo.SetAppliServiceEnd(AppInfo.app_endService, AppInfo.app_endPurchase, AppInfo.app_FreeScenarioOpen);
		}
		else
		{
			//アプデ案内
			if(!string.IsNullOrEmpty(rcv.update_url))
			{
				// On failure only non-empty update and maintenance URLs are copied, so update or
				// maintenance guidance can still be shown; every other AppInfo value keeps what it
				// held before.
				AppInfo.appupdate = rcv.update_url;
			}
			
			//メンテ案内
			if(!string.IsNullOrEmpty(rcv.mentenance_url))
			{
				AppInfo.maintenance = rcv.mentenance_url;
			}
		}
		
		AppInfo.NetResult = new NetworkManager.ResultData(rcv);
        return rcv;
    }

    private void FailedMethod()
    {
        // A transport failure stores an empty ResultData, replacing the result of any earlier
        // call.
        AppInfo.NetResult = new NetworkManager.ResultData();
    }
}
