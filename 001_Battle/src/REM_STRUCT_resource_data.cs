using LitJson;

/// <summary>
/// リソース情報
/// </summary>
public class REM_STRUCT_resource_data
{

	public string data_path;

	public int version;

	public int size;

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public REM_STRUCT_resource_data(JsonData data)
	{
		Init(data);
	}

	/// <summary>
	/// 初期化処理
	/// </summary>
	public void Init(JsonData stData) 
	{
		// The JSON key is "data", not "data_path".
		data_path = (string)stData[ "data" ];
		
		version = (int)stData[ "version" ];
		
		size = (int)stData[ "size" ];
	}
}
