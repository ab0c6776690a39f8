/*
 * Reads the accumulated support points (key "total_point") and the support request count; both
 * keys must be present as ints.
 */
using REM.SECURE;
using REM.COMMON;
using JsonData = LitJson.JsonData;


public	class REM_DATA_support_point
{
	public int TotalSupportPoint;
	public int SuportRequestNum;

	public REM_DATA_support_point( JsonData jsonData )
	{
		Init( jsonData );
	}

	public void Init( JsonData j )
	{
		this.TotalSupportPoint = (int)j[ "total_point" ];		// サポートポイントの累計
		this.SuportRequestNum = (int)j[ "support_request_num" ];
	}
}
