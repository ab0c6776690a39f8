/*
 * Parses one server-defined dialog: IDs, type, title, a variable list of button labels, message
 * and image strings, transition and icon IDs, an end date and an extra option string.
 */
using System.Collections.Generic;
using LitJson;

public class REM_STRUCT_dialog_data
{	
	public int pid;
	public int type;
	public int flg_slot_id;
	public string title;
	public List<string> button_str;
	public int location_id;
	public string dialog_msg;
	public string dialog_img;
	public int transition_id;
	public int icon_disp_id;
	public int end_date;
	public string opt_string;

	public REM_STRUCT_dialog_data( JsonData j )
	{
		Init( j );
	}

	public void Init( JsonData jsonData )
	{
		this.pid = (int)jsonData["pid"];
		this.type = (int)jsonData["type"];
		this.flg_slot_id = (int)jsonData["flg_slot_id"];
		this.title = (string)jsonData["title"];
		// The button list is rebuilt on every Init and its length follows the JSON array. For
		// example, an array of two labels gives two entries, and an empty array gives an empty
		// list.
		this.button_str = new List<string>();
		for (int i = 0; i < jsonData["button_str"].Count; i++)
		{
			string button = (string)jsonData["button_str"][i];
			this.button_str.Add(button);
		}
		this.location_id = (int)jsonData["location_id"];
		this.dialog_msg = (string)jsonData["dialog_msg"];
		this.dialog_img = (string)jsonData["dialog_img"];
		this.transition_id = (int)jsonData["transition_id"];
		this.icon_disp_id = (int)jsonData["icon_disp_id"];
		this.end_date = (int)jsonData["end_date"];
		this.opt_string = (string)jsonData["opt_string"];
	}
}
