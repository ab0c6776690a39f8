/*
 * Maps a present or reward record's type code and id to display data read from the g_db tables: a
 * name, a "name×amount" title, and an icon atlas plus sprite name. GetTitleMessage builds on
 * GetItemName, and the sprite methods follow the same type codes so that each name stays paired
 * with its icon. GetSpriteSettingDataFromQuest picks the icon from a quest's settings instead of a
 * record. Unknown codes give empty strings and a null atlas rather than throwing.
 */
using System;


namespace Common.Item
{
	internal static class Converter
	{
		public static string GetItemName(int item_type, int item_id)
		{
			// Only type 2 uses item_id as an ItemParam key. Types 1, 4, 5 and 10 read fixed
			// ItemParam entries and ignore item_id, type 3 treats item_id as a unit id and
			// resolves its profile to a character name, and type 6 returns a fixed notice text.
			switch (item_type)
			{
				case 1:
					return g_db.ItemParam.get_Name(31);
				case 2:
					return g_db.ItemParam.get_Name(item_id);
				case 3:
					return g_db.CharacterProfile.get_charName(g_db.UnitParam.profile(item_id));
				case 4:
					return g_db.ItemParam.get_Name(32);
				case 5:
					return g_db.ItemParam.get_Name(33);
				case 6:
					return "お知らせ";
				case 10:
					return g_db.ItemParam.get_Name(30);
				default:
					return string.Empty;
			}
		}
		public static string GetTitleMessage(int item_type, int item_id, int amount)
		{
			string itemName = Converter.GetItemName(item_type, item_id);
			switch (item_type)
			{
				case 1:
				case 2:
				case 3:
				case 4:
				case 5:
				case 10:
					// For example, an item named A with amount 5 gives "A×5".
					return string.Format("{0}×{1}", itemName, amount);
				// Type 6 carries no count, so the amount is left out.
				case 6:
					return itemName;
				default:
					return string.Empty;
			}
		}
		public static void GetSpriteSettingData(int item_type, int item_id, ref UIAtlas atlas, ref string sprite_name)
		{
			switch (item_type)
			{
				case 1:
					atlas = AttractInput.AttractUserInput.Singleton.GetAtlas(343);
					sprite_name = g_db.ItemParam.get_IconSpriteName(31);
					return;
				case 2:
					atlas = AttractInput.AttractUserInput.Singleton.GetAtlas(343);
					sprite_name = g_db.ItemParam.get_IconSpriteName(item_id);
					return;
				case 3:
					atlas = AttractInput.AttractUserInput.Singleton.GetAtlas(g_db.UnitParam.get_faceAtlasLabel(item_id));
					sprite_name = g_db.UnitParam.get_faceIconName(item_id);
					return;
				case 4:
					atlas = AttractInput.AttractUserInput.Singleton.GetAtlas(343);
					sprite_name = g_db.ItemParam.get_IconSpriteName(32);
					return;
				case 5:
					atlas = AttractInput.AttractUserInput.Singleton.GetAtlas(343);
					sprite_name = g_db.ItemParam.get_IconSpriteName(33);
					return;
				case 6:
					atlas = AttractInput.AttractUserInput.Singleton.GetAtlas(343);
					sprite_name = "Chr_Face_nayu";
					return;
				case 10:
					atlas = AttractInput.AttractUserInput.Singleton.GetAtlas(343);
					sprite_name = g_db.ItemParam.get_IconSpriteName(30);
					return;
				default:
					atlas = null;
					sprite_name = string.Empty;
					return;
			}
		}
		public static void GetSpriteSettingDataFromQuest(int quest_id, ref int item_type, ref UIAtlas atlas, ref string sprite_name)
		{
			int showIconUnitId = g_db.QuestParam.get_showIconUnitId(quest_id);
			int showIconItemId = g_db.QuestParam.get_showIconItemId(quest_id);
			// A unit icon takes precedence over an item icon, and item_type reports which one was
			// used: 3 for a unit, 4 for an item, 0 for neither.
			if (showIconUnitId != 0)
			{
				atlas = AttractInput.AttractUserInput.Singleton.GetAtlas(g_db.UnitParam.get_faceAtlasLabel(showIconUnitId));
				sprite_name = g_db.UnitParam.get_faceIconName(showIconUnitId);
				item_type = 3;
				return;
			}
			if (showIconItemId != 0)
			{
				atlas = AttractInput.AttractUserInput.Singleton.GetAtlas(343);
				sprite_name = g_db.ItemParam.get_IconSpriteName(showIconItemId);
				item_type = 4;
				return;
			}
			atlas = null;
			sprite_name = string.Empty;
			item_type = 0;
		}
	}
}
