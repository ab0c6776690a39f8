/*
 * Reads one banner: its resource name, two text lines, atlas number and play mode.
 */
using LitJson;

public class REM_STRUCT_banner_data
{
	public string resource;
	public string info_first;
	public string info_second;
	public int banner_atlas;
	public int play_mode;

	public REM_STRUCT_banner_data(JsonData j)
	{
		Init(j);
	}

	public void Init(JsonData jsonData)
	{
		this.resource = (string)jsonData["resource"];
		// "text" must be an array with at least two strings; element 0 goes to info_first and
		// element 1 to info_second.
		this.info_first = (string)jsonData["text"][0];
		this.info_second = (string)jsonData["text"][1];
		this.banner_atlas = (int)jsonData["banner_atlas"];
		this.play_mode = (int)jsonData["play_mode"];
	}
}
