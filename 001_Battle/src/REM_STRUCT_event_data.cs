/*
 * Holds one event's type and end date, both read as ints.
 */
using LitJson;

public class REM_STRUCT_event_data
{
	public int type;
	public int end_date;

	public REM_STRUCT_event_data( JsonData j )
	{
		Init(j);
	}

	public void Init( JsonData jsonData )
	{
		this.type = (int)jsonData["type"];
		this.end_date = (int)jsonData["end_date"];
	}
}
