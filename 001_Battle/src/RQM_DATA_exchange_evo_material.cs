/// <summary>
/// Sends the material lid as target_material; the value is never checked, so an unset lid goes out
/// as 0.
/// </summary>
public class RQM_DATA_exchange_evo_material {
	int lid;
	/**
	* コンストラクタ
	*/
	public RQM_DATA_exchange_evo_material() {
		lid = 0;
	}

	/**
	* LID設定
	*/
	public void setLid(int argLid) {
		lid = argLid;
	}
	
	public bool setRequestData( ref WWWClient argClient)
	{
		argClient.AddData("target_material", lid.ToString());
		
		return true;
	}
}
