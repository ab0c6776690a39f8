using System.Collections.Generic;
using LitJson;

namespace PresentBox
{
	/// <summary>
	/// Reply of every main/present/* call: the whole present list (plus user_info after receiving).
	/// </summary>
	internal class PresentList : REM_RENLANO_Base
	{
		public List<REM_STRUCT_present_data> present_list = new List<REM_STRUCT_present_data>();

		public bool Init(string responseText)
		{
			JsonData data = JsonMapper.ToObject(responseText);
			Init(data);
			if (isProcessSuccess() && JsonDataContainsKey(data[REM_TYPESTRING_DATA], "present_list"))
			{
				foreach (JsonData p in data[REM_TYPESTRING_DATA]["present_list"])
				{
					present_list.Add(new REM_STRUCT_present_data(p));
				}
			}
			return true;
		}
	}
}
