/*
 * Gives integer slot numbers for the guild scene's UI object array; GuildCommon passes
 * MAIN_BACKBTN to ui_Array.GetObj to reach the back button. OBJ_MAX, 14, is one past the last
 * slot.
 */
using UnityEngine;

namespace Guild
{
	public class ObjectIndex 
	{

		public const int MAIN_BACKBTN = 0;
		public const int MAIN_HEADER = 1;
		public const int MAIN_STATUSWINDOW = 2;
		public const int GUILDUI_ROOT = 3;
		public const int GUILD_BG = 4;
		public const int SETTING_TOPSET = 5;
		public const int CHAT_SET = 6;
		public const int DLG_SET = 7;
		public const int GUILD_BG_TABLE = 8;
		public const int GUILD_SEEK_BG = 9;
		public const int BTN_CLOSE = 10;
		public const int BTN_CLOSE_002 = 11;
		public const int SEEKTOP_BTNLIST = 12;
		public const int MAINMENUWINDOW = 13;
		public const int OBJ_MAX = 14;

	}//ObjectIndex
}
