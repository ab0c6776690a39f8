/*
 * Init copies the single resultCode int from the response and nothing else.
 */
using LitJson;
using REM.SECURE;
using REM.COMMON;
using static UserInfo;

public class REM_DATA_setunit
{
	public int resultCode;									//!< 登録結果コード

	public REM_DATA_setunit( JsonData j )
	{
		Init(j);
	}

	public void Init( JsonData jsonData )
	{
		this.resultCode = (int)jsonData["resultCode"];
	}
}
