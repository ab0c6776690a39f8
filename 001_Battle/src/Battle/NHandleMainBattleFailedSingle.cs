/*
 * Sends a main/battle/feild request carrying the current battle's result id, then parses the reply
 * and runs one of two caller-supplied callbacks. The constructor builds the request client,
 * registers ResponceMethod as the response handler and keeps the network-level failure callback in
 * the base handler's field. Its dialog end callback starts the game's end process. When the server
 * reports failure, the error code and app result fields are logged before the failure callback
 * runs.
 */
using UnityEngine;
using ZALVANOClient;
using ZALVANOClient.Request;
using ZALVANOClient.Responce;

namespace Battle
{
    internal class NHandleMainBattleFailedSingle : NetworkManager.Handler
    {
        private SuccessMethod onSuccess;
        private FailedMethod onFailed;

        public NHandleMainBattleFailedSingle(
            SuccessMethod successMethod, 
            FailedMethod failedMethod, 
            NetworkManager.FailedMethod failedCallback)
        {
            // The result id is read once, while the handler is being constructed, and is baked
            // into the request then.
            client = CreateWWWClient();
            method = new NetworkManager.Method(ResponceMethod);
            failed = failedCallback;
            onSuccess = successMethod;
            onFailed = failedMethod;

            // The int argument is ignored, so any value passed when the dialog ends starts the
            // game's end process.
            dlgEndCallback = (int d) =>
            {
                TBsingletonMonoBehaviour<game.GameMain>.ConfirmInstance().GameEndProcess();
            };
        }

        private WWWClient CreateWWWClient()
        {
            WWWClient wWWClient = new WWWClient(TBsingletonMonoBehaviour<UserInfo>.Instance, "main/battle/feild");
            RQM_RENLANO_main_battle_feild rQM_RENLANO_main_battle_feild = new RQM_RENLANO_main_battle_feild();
            rQM_RENLANO_main_battle_feild.feild.setResultId(BattleDataInfo.InitBattleDataInfo.GetResultId());
            rQM_RENLANO_main_battle_feild.setRequestData(ref wWWClient);
            return wWWClient;
        }

        private REM_RENLANO_Base ResponceMethod(string responceText)
        {
            REM_RENLANO_main_battle_feild rEM_RENLANO_main_battle_feild = new REM_RENLANO_main_battle_feild();
            rEM_RENLANO_main_battle_feild.Init(responceText);
            if (rEM_RENLANO_main_battle_feild.isProcessSuccess())
            {
                onSuccess();
            }
            else
            {
                Debug.Log("ERROR_CODE:" + rEM_RENLANO_main_battle_feild.error_code);
                Debug.Log("APP_RESULT:" + rEM_RENLANO_main_battle_feild.app_result);
                Debug.Log("APP_RESULT_MESSAGE:" + rEM_RENLANO_main_battle_feild.app_result_message);
                onFailed();
            }
            // The parsed response is returned on both branches, so the caller still receives it
            // after onFailed has run.
            return rEM_RENLANO_main_battle_feild;
        }

        public delegate void SuccessMethod();
        public delegate void FailedMethod();
    }
}
