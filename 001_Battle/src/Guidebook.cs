/// <summary>
/// Two record classes load themselves from a parsed LitJson object: each constructor hands the data
/// to Init, which reads fixed keys with explicit casts into public fields, so Init can also refill
/// an existing instance.
/// </summary>
public class REM_STRUCT_rotating_banner
{
	public REM_STRUCT_rotating_banner(LitJson.JsonData data)
	{
		Init(data);
	}

	public void Init(LitJson.JsonData data)
	{
		pid = (int)data["pid"];
		transition_flag = (int)data["transition_flag"];
		opt_string = (string)data["opt_string"];
		priority = (int)data["priority"];
		banner_image = (string)data["banner_image"];
		end_date = (int)data["end_date"];
	}

	public int pid;
	public int transition_flag;
	public string opt_string;
	public int priority;
	public string banner_image;
	public int end_date;
}

public class REM_STRUCT_shopevent_data
{
	public REM_STRUCT_shopevent_data(LitJson.JsonData data)
	{
		Init(data);
	}

	public void Init(LitJson.JsonData data)
	{
		campaign_id = (int)data["campaign_id"];
		// A fresh list on each Init means a second call replaces the earlier ids instead of
		// appending to them.
		target_lid_list = new System.Collections.Generic.List<int>();
		// An empty JSON array leaves the list empty.
		for (int i = 0; i < data["target_lid_list"].Count; ++i)
		{
			target_lid_list.Add((int)data["target_lid_list"][i]);
		}
		limit_num = (int)data["limit_num"];
		draw_message = (string)data["draw_message"];
		details_link = (string)data["details_link"];
		end_date = (int)data["end_date"];
	}

	public int campaign_id;
	public System.Collections.Generic.List<int> target_lid_list;
	public int limit_num;
	public string draw_message;
	public string details_link;
	public int end_date;
}
