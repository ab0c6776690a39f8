/*
 * Parses the gacha screen as a three-level tree. REM_STRUCT_tab_data holds one tab and a list of
 * REM_STRUCT_gacha_data built from its gacha_list array. Each gacha entry in turn builds two
 * REM_STRUCT_gacha_button_data objects, from button1 and button2. Lists and arrays keep the JSON
 * order, and their sizes follow the JSON arrays.
 */
using System.Collections.Generic;
using LitJson;

public class REM_STRUCT_tab_data
{
	public int id;
	public string tab_name;
	public string tab_image;		// off状態
	public string tab_image2;		// on 状態
	public int tab_priorities;
	public List<REM_STRUCT_gacha_data> gacha_list;

	public REM_STRUCT_tab_data(JsonData j)
	{
		Init(j);
	}
	
	public void Init( JsonData jsonData	)
	{
		// id is read from the key "tab_pid".
		this.id = (int)jsonData["tab_pid"];
		this.tab_name = (string)jsonData["tab_name"];
		this.tab_image = (string)jsonData["tab_image"];
		this.tab_image2 = (string)jsonData["tab_image2"];
		this.tab_priorities = (int)jsonData["tab_priorities"];
		this.gacha_list = new List<REM_STRUCT_gacha_data>();
		for (int i = 0; i < jsonData["gacha_list"].Count; i++)
		{
			REM_STRUCT_gacha_data gacha = new REM_STRUCT_gacha_data( jsonData["gacha_list"][i] );
			gacha_list.Add(gacha);
		}
	}
}

public class REM_STRUCT_gacha_button_data
{
	public int id;
	public int cost_type;
	public int cost;
	public int get_type;
	public int get_num;
	public string MarqueeString;
	public string main_string;
	public string main_string2;
	public List<int> color;
	public string dialog_message;
	public REM_STRUCT_gacha_button_data( JsonData j )
	{
		Init(j);
	}

	public void Init( JsonData jsonData)
	{
		// An empty button object, with Count 0, stands for a missing button. Every int is reset to
		// 0, every string to string.Empty and color to an empty list, so this path never leaves a
		// null string or list. For example, button2 given as {} ends with id 0 and cost 0.
		if(jsonData.Count > 0){
			this.id = (int)jsonData["id"];
			this.cost_type = (int)jsonData["cost_type"];
			this.cost = (int)jsonData["cost"];
			this.get_type = (int)jsonData["get_type"];
			this.get_num = (int)jsonData["get_num"];
			// The field MarqueeString comes from the key "marquee_string".
			this.MarqueeString = (string)jsonData["marquee_string"];
			this.color = new List<int>();
			// One int is added per element of the color array, in order.
			for(int i = 0; i < jsonData["color"].Count; ++i){
				this.color.Add((int)jsonData["color"][i]);
			}
			this.main_string = (string)jsonData["main_string"];
			this.main_string2 = (string)jsonData["main_string2"];
			this.dialog_message = (string)jsonData["dialog_message"];
		}else{
			this.id = 0;
			this.cost_type = 0;
			this.cost = 0;
			this.get_type = 0;
			this.get_num = 0;
			this.MarqueeString = string.Empty;
			this.color = new List<int>();
			this.main_string = string.Empty;
			this.main_string2 = string.Empty;
			this.dialog_message = string.Empty;
		}
	}
}
/// <summary>
/// Holds one gacha entry: IDs, two buttons, start and end dates, banner images and atlases, type,
/// effect, display count, priority and banner URLs.
/// </summary>
public class REM_STRUCT_gacha_data
{
	public int id;
	public int internal_id;
	public REM_STRUCT_gacha_button_data button1;
	public REM_STRUCT_gacha_button_data button2;
	public int start_date;
	public int end_date;
	public string[] banner_image;
	public List<int> banner_atlas;
	public int gachaType;
	public int effect_id;
	public int display_num;
	public int priority;
	public string banner_url;
	public string[] banner_image_url;
	public REM_STRUCT_gacha_data( JsonData j )
	{
		Init(j);
	}

	public void Init( JsonData jsonData)
	{
		this.id = (int)jsonData["id"];
		this.internal_id = (int)jsonData["internal_id"];
		this.button1 = new REM_STRUCT_gacha_button_data (jsonData["button1"]);
		this.button2 = new REM_STRUCT_gacha_button_data (jsonData["button2"]);
		this.start_date = (int)jsonData["start_date"];
		this.end_date = (int)jsonData["end_date"];
		// The array is sized from the JSON array's Count and filled by index, so its length equals
		// that count. An empty array gives a zero-length array, not null.
		this.banner_image = new string[jsonData["banner_image"].Count];
		for(int i = 0; i < jsonData["banner_image"].Count; i++ ) {
			this.banner_image[i] = (string)jsonData["banner_image"][i];
		}
		
		this.banner_atlas = new List<int> ();
		for (int i = 0; i < jsonData["banner_atlas"].Count; i++) {
			this.banner_atlas.Add((int)jsonData["banner_atlas"][i]);
		}

		// This key is camelCase ("gachaType"), unlike the snake_case keys around it.
		this.gachaType = (int)jsonData["gachaType"];
		this.effect_id = (int)jsonData["effect_id"];
		this.display_num = (int)jsonData["display_num"];
		this.priority = (int)jsonData["priority"];
		this.banner_url = (string)jsonData["banner_url"];
		// Built the same way as banner_image: same length as the JSON array, one string per
		// element.
		this.banner_image_url = new string[jsonData["banner_image_url"].Count];
		for(int i = 0; i < jsonData["banner_image_url"].Count; i++ ) {
			this.banner_image_url[i] = (string)jsonData["banner_image_url"][i];
		}
	}
}
