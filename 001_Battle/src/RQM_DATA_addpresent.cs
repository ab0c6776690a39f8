/****************************************************************/
/// プレゼント受け取り用のRQMデータクラス
/****************************************************************/
public class RQM_DATA_addpresent
{
	/// <summary>
	/// Nothing is checked before these fields are sent, so every one of them defaults to zero and
	/// goes out as "0" if setParam was never called.
	/// </summary>
	private uint 		m_Type;					// プレゼントの種類
	private uint 		m_ItemId;				// アイテムID
	private uint 		m_ItemNum;				// アイテム数

	private uint 		m_MainMessageId;		// メインメッセージのID
	/// <summary>
	/// The three replacement words are numbers, not text. Each one is sent as a decimal string to
	/// fill a replacement slot in the message chosen by m_MainMessageId.
	/// </summary>
	private uint 		m_ReplacementWord1;		// 置き換え文字列	プレゼント額
	private uint 		m_ReplacementWord2;		// 置き換え文字列	プレゼントしたユーザのexp
	private uint 		m_ReplacementWord3;		// 置き換え文字列	プレゼントしたユーザのTotalログイン数

	public RQM_DATA_addpresent() {
	}

	/// 必要な情報をセット
	public void setParam(uint a_Type, uint a_ItemId, uint a_ItemNum, uint a_MainId, uint a_RW1, uint a_RW2, uint a_RW3) {
		// setParam overwrites all seven fields in one call, and zero is accepted for each one.
		m_Type 				= a_Type;
		m_ItemId 			= a_ItemId;
		m_ItemNum 			= a_ItemNum;

		m_MainMessageId 	= a_MainId;		// メインのメッセージ
		m_ReplacementWord1 	= a_RW1;		// プレゼント額（円）
		m_ReplacementWord2 	= a_RW2;		// プレゼントしたユーザレベル
		m_ReplacementWord3 	= a_RW3;		// プレゼントユーザのTotalログイン数
	}
	
	/// <summary>
	/// This method never fails and always returns true.
	/// </summary>
	public bool setRequestData(ref WWWClient a_WWWClient) {
		a_WWWClient.AddData("type", m_Type.ToString());
		a_WWWClient.AddData("item_id", m_ItemId.ToString());
		a_WWWClient.AddData("item_num", m_ItemNum.ToString());
		a_WWWClient.AddData("main_message_id", m_MainMessageId.ToString());
		a_WWWClient.AddData("replacement_word_1", m_ReplacementWord1.ToString());
		a_WWWClient.AddData("replacement_word_2", m_ReplacementWord2.ToString());
		a_WWWClient.AddData("replacement_word_3", m_ReplacementWord3.ToString());
		return true;
	}
}
