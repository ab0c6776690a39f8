/// <summary>
/// 共闘通信用のタイマー構造体
/// </summary>
public static class COOP_RPC_TIMER
{
	/// <summary> 通信エラー時リトライまでのウェイト時間</summary>
	public static int RETRY_WAIT_TIME				{ get{ return g_db.BattleAdjustmentParam.get_intValue(PARAM_INDEX_INFO.CoopCmdRetryWait     ); } }
	/// <summary> 切断エラー時、表示する時間</summary>
	public static int ERROR_DISPLAY_TIME			{ get{ return g_db.BattleAdjustmentParam.get_intValue(PARAM_INDEX_INFO.CoopErrDispCount     ); } }
	/// <summary>定型文送信間隔時間</summary>
	public static int FIXED_CHAT_INTERVAL_COUNT     { get{ return g_db.BattleAdjustmentParam.get_intValue(PARAM_INDEX_INFO.CoopSendMessageTime  ); } }
	/// <summary>初期ウェイト時間</summary>
	public static int INIT_WAIT_TIME      { get{ return g_db.BattleAdjustmentParam.get_intValue(PARAM_INDEX_INFO.CoopCmdInitWait      ); } }
	
	/// <summary>
	/// ウェイト送信時間(制限)
	/// </summary>
	public static class WAIT_PHAZESTART_NOTICE_LIMIT_TIME
	{
		/// <summary>時間切れ</summary>
		public static int OVER_TIME               { get{ return g_db.BattleAdjustmentParam.get_intValue(PARAM_INDEX_INFO.CoopNoticeExpired ); } }
		/// <summary>撤退(ロビーに戻る・フレンド申請)</summary>
		public static int RETIRE                  { get{ return g_db.BattleAdjustmentParam.get_intValue(PARAM_INDEX_INFO.CoopNoticeRetired ); } }
		/// <summary>撤退(ARIAに戻る)</summary>
		public static int RETIRE_TO_ARIA          { get{ return g_db.BattleAdjustmentParam.get_intValue(PARAM_INDEX_INFO.CoopNoticeRetToAria ); } }
		
		/// <summary>終了・切断</summary>
		public static int CUT_CONTENTS            { get{ return g_db.BattleAdjustmentParam.get_intValue(PARAM_INDEX_INFO.CoopNoticeFinish  ); } }
		/// <summary>キック・切断</summary>
		public static int CUT_KICKOUT             { get{ return g_db.BattleAdjustmentParam.get_intValue(PARAM_INDEX_INFO.CoopNoticeKickout ); } }
		/// <summary>EXキック・切断</summary>
		public static int CUT_EX_KICKOUT          { get{ return g_db.BattleAdjustmentParam.get_intValue(PARAM_INDEX_INFO.CoopNoticeExKickout); } }
	}
}
