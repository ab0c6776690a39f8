/*
 * Holds only the resultCode int read from the response; the constructor forwards to Init.
 */
using REM.SECURE;
using REM.COMMON;
using JsonData = LitJson.JsonData;


public class REM_DATA_setmembercollectstatus_data
{
	public int resultCode;	//お知らせ設定結果コード

	public REM_DATA_setmembercollectstatus_data( JsonData j )
	{
		Init(j);
	}

	public void Init( JsonData jsonData )
	{
		this.resultCode = (int)jsonData["resultCode"];
	}
}
