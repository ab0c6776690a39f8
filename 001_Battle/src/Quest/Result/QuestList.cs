using System.Collections.Generic;
using LitJson;

namespace Quest.Result
{
	/// <summary>
	/// Reply of every main/quest/* call: the whole quest list (plus user_info after a reward).
	/// </summary>
	internal class QuestList : REM_RENLANO_Base
	{
		public List<REM_STRUCT_quest_info> quest_list = new List<REM_STRUCT_quest_info>();

		public bool Init(string responseText)
		{
			JsonData data = JsonMapper.ToObject(responseText);
			Init(data);
			if (isProcessSuccess() && JsonDataContainsKey(data[REM_TYPESTRING_DATA], "quest_list"))
			{
				foreach (JsonData q in data[REM_TYPESTRING_DATA]["quest_list"])
				{
					quest_list.Add(new REM_STRUCT_quest_info(q));
				}
			}
			return true;
		}
	}
}
