/*
 * A drop item that also carries a user name, unit ID and unit charisma.
 */
using LitJson;
using REM.COMMON;

public class REM_STRUCT_charisma_drop_item : REM_STRUCT_drop_item
{	
	public string user_name;
	public int unit_id;
	public int unit_charisma;

	public REM_STRUCT_charisma_drop_item( JsonData j ) : base(j)
	{
		// The base constructor has already run the base Init on the same data. This call binds to
		// the Init declared here, which hides the base one, so both sets of fields are filled.
		Init( j );
	}

	public void Init( JsonData jsonData )
	{
		this.user_name = (string)jsonData["user_name"];
		this.unit_id = (int)jsonData["unit_id"];
		this.unit_charisma = (int)jsonData["unit_charisma"];
	}
}
