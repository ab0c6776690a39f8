// Stand-in web API's handlers for the main/appli and main/character paths: answers built from the server state.
using System.Collections.Generic;
using LitJson;

namespace GameServer
{
	public static partial class Api
	{
		// main/appli/get: the server's own URLs plus the service flags kept in state "appli".
		static JsonData AppliGet(string path, Dictionary<string, string> fields, ServerState st)
		{
			JsonData d = Obj();
			d["access_url"] = st.BaseUrl;
			d["resource_url"] = st.FilesUrl;
			JsonData web = Obj();
			foreach (string name in new[] { "info", "tokutei", "help", "credit", "pvp_reward", "pvp_ranking", "pvp_rule", "bridge", "succession", "settlement" })
				web[name] = st.FilesUrl + "/web/" + name + ".html";
			d["webview_url"] = web;
			foreach (string key in st.Data["appli"].Keys) d[key] = st.Data["appli"][key];
			return d;
		}

		// main/character/get_user_info: user_info, unit_list and deck_data (read by REM_RENLANO_Base.Init).
		static JsonData CharacterGetUserInfo(string path, Dictionary<string, string> fields, ServerState st)
		{
			JsonData d = Obj();
			d["user_info"] = st.Data["user"];
			d["unit_list"] = st.Data["units"];
			d["deck_data"] = st.Data["decks"];
			return d;
		}
	}
}
