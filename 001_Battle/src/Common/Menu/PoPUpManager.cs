/*
 * Decides whether server-supplied popup dialogs and "new" icons should be shown, and records which
 * ones the player has seen in 200 per-slot flags that are saved to a JSON file. PopUpMgrInitialize
 * allocates and loads those flags and must run before any check or update reaches a flag slot;
 * SetPoPUpDlgData supplies the entry list. The Is... checks and GetPopUpDlgIndex scan that list
 * for an entry that matches a location or icon kind, has not passed its end time (or has end_date
 * 0), and whose flag slot is either unused or holds a pid other than the entry's. The Update...
 * methods write entry pids into their slots and save the file. StartPopUpDlg builds the dialog UI
 * for the first due entry, or fires and clears the end event when there is none.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using LitJson;

namespace Common.Menu
{
	public static class PoPUpManager
	{
		public delegate void PopUpEndEvent();
				
		/// <summary>
		/// Number of persisted flags; slot ids 1 to 200 map to array indexes 0 to 199.
		/// </summary>
		private const int MAX_FLAG_SLOT = 200;

		/// <summary>
		/// Target codes for CheckPopUp only; they are unrelated to the entry type codes below,
		/// which reuse the same numbers.
		/// </summary>
		private const int POPUP_TYPE_DLG = 1;
		private const int POPUP_TYPE_ICON_QUEST = 2;
		private const int POPUP_TYPE_ICON_GACHA = 3;

		/// <summary>
		/// Values of an entry's type field: types 1 to 4 are dialogs and type 5 is an icon.
		/// </summary>
		private const int POPUP_TYPE_MENU = 1;
		private const int POPUP_TYPE_QUEST_START = 2;
		private const int POPUP_TYPE_QUEST_RESULT = 3;
		private const int POPUP_TYPE_GACHA = 4;
		private const int POPUP_TYPE_ICON = 5;

		/// <summary>
		/// Values of icon_disp_id, read only for type-5 entries.
		/// </summary>
		private const int POPUP_ICON_GACHA = 1;
		private const int POPUP_ICON_QUEST = 2;
		
		/// <summary>
		/// Key prefix in the flag file; array index i is stored under the prefix plus i, so slot 1
		/// is stored under index 0.
		/// </summary>
		private static string _saveKey = "PoPUpSaveFalg_";
		/// <summary>
		/// Holds the last recorded pid for each slot; stays null until PopUpMgrInitialize runs.
		/// </summary>
		private static int[] _saveFlg;
		private static PopUpEndEvent _endEventHandler;		
		private static List<REM_STRUCT_dialog_data> _dialogData = null;
		
		public static event PopUpEndEvent _endEvent
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				_endEventHandler += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				_endEventHandler -= value;
			}
		}

		public static List<REM_STRUCT_dialog_data> DialogData{
			get{ return _dialogData; }
			private set{ _dialogData = value; }
		}
		
		public static void SetPoPUpDlgData(List<REM_STRUCT_dialog_data> data)
		{
			DialogData = data;
		}
		
		/// <summary>
		/// Starts from all-zero flags and fills them from the file only when it exists and loads. A
		/// missing key reads as 0, and a non-numeric value makes int.Parse throw.
		/// </summary>
		public static void PopUpMgrInitialize()
		{
			_saveFlg = new int[MAX_FLAG_SLOT];
			string path = Application.persistentDataPath+"/popupflg.json";
			if( JsonParser.IsFileExists(path) )
			{
				JsonData json = null;
				if( JsonParser.FileLoad(path,ref json) )
				{
					for(int i=0; i<MAX_FLAG_SLOT; i++)
					{
						string flagStr = JsonParser.GetStringFromJsonData(json,_saveKey+i.ToString(),string.Empty);
						_saveFlg[i] = flagStr == string.Empty ? 0 : int.Parse( flagStr );
					}
				}
			}
		}
		
		public static void ResetFlg()
		{
		}

		public static bool IsPoPUpDlgData (int id)
		{
		// A location id of 0 never matches a dialog here.
		if(DialogData == null || id == 0)
		{
			return false;
		}
		return CheckPopUp(id, POPUP_TYPE_DLG);
		}
		
		public static bool IsPoPQuestIconData ()
		{
		if(DialogData == null)
		{
			return false;
		}
		return CheckPopUp(0, POPUP_TYPE_ICON_QUEST);
		}
		
		public static bool IsPoPGachaIconData ()
		{
		if (DialogData == null) {
			return false;
		}
		return CheckPopUp (0, POPUP_TYPE_ICON_GACHA);
	}

	/// <summary>
	/// Only types 1 to 4 count as dialogs, so icon entries never appear as dialogs.
	/// </summary>
	static bool IsPopUpDlgType(int type)
	{
		switch(type)
		{
		case POPUP_TYPE_MENU:
		case POPUP_TYPE_QUEST_START:
		case POPUP_TYPE_QUEST_RESULT:
		case POPUP_TYPE_GACHA:
			return true;
		default:
			return false;
		}
	}

	/// <summary>
	/// Slot 0 means the entry has no flag. Any other id outside 1..200 fails both branches in the
	/// checks, so such an entry is never shown.
	/// </summary>
	static bool IsNormalSlot(int slot_id)
		{
			// 通常フラグスロット？
			return (slot_id > 0 && slot_id <= MAX_FLAG_SLOT);
		}

	/// <summary>
	/// Callers must already have checked DialogData for null. The method returns true at the first
	/// qualifying entry.
	/// </summary>
	static bool CheckPopUp(int location_id, int target)
	{
		for(int i=0; i < DialogData.Count; i++)
		{
			DateTime dtSeverTime = UnixTime.NowServerOffetDateTime();
			// end_date is counted in seconds from 1970-01-01 09:00 local time, so end_date 3600
			// ends at 10:00 that day. An entry stays live while its end time is not before server
			// time, and end_date 0 means it never expires.
			DateTime dtPopUpEndtime = new DateTime(1970, 1, 1, 9, 0, 0, DateTimeKind.Local).AddSeconds(DialogData[i].end_date);
			int compareResult = dtPopUpEndtime.CompareTo(dtSeverTime);			
            bool isTarget = false;
			if(target == POPUP_TYPE_DLG)
			{
				isTarget = IsPopUpDlgType(DialogData[i].type);
				if(isTarget && DialogData[i].location_id == location_id)
				{
					if(compareResult >= 0 || DialogData[i].end_date == 0)
					{
						// フラグスロット指定状態？
						if( DialogData[i].flg_slot_id == 0 )
						{
							// 現状表示有り
							return true;
						}
						else if(IsNormalSlot(DialogData[i].flg_slot_id))
						{
							// フラグスロット状態？
							if( _saveFlg[ ( DialogData[i].flg_slot_id - 1 ) ] != DialogData[i].pid )
							{
								//　フラグスロットが違ったら表示。
								return true;
							}
						}
					}
				}
			}
			else if(target == POPUP_TYPE_ICON_QUEST) // クエスト
			{
				// Icon entries match on icon kind alone; location_id is not compared.
				isTarget = (DialogData[i].type == POPUP_TYPE_ICON && DialogData[i].icon_disp_id == POPUP_ICON_QUEST);
				if(isTarget)
				{
					if(compareResult >= 0 || DialogData[i].end_date == 0)
					{
						// フラグスロット指定状態？
						if( DialogData[i].flg_slot_id == 0 )
						{
							// 現状表示有り
							return true;
						}
						else if(IsNormalSlot(DialogData[i].flg_slot_id))
						{
							// フラグスロット状態？
							if( _saveFlg[ ( DialogData[i].flg_slot_id - 1 ) ] != DialogData[i].pid )
							{
								//　フラグスロットが違ったら表示。
								return true;
							}
						}
					}
				}
			}
			else if(target == POPUP_TYPE_ICON_GACHA) // ガチャ
			{
				isTarget = (DialogData[i].type == POPUP_TYPE_ICON && DialogData[i].icon_disp_id == POPUP_ICON_GACHA);
				if(isTarget)
				{
					if(compareResult >= 0 || DialogData[i].end_date == 0)
					{
						// フラグスロット指定状態？
						if( DialogData[i].flg_slot_id == 0 )
						{
							// 現状表示有り
							return true;
						}
						else if(IsNormalSlot(DialogData[i].flg_slot_id))
						{
							// フラグスロット状態？
							if( _saveFlg[ ( DialogData[i].flg_slot_id - 1 ) ] != DialogData[i].pid )
							{
								//　フラグスロットが違ったら表示。
								return true;
							}
						}
					}
				}
			}
		} // for
		return false;
	} // func


		/// <summary>
		/// Applies the same rules as the dialog branch of CheckPopUp, but returns the index of the
		/// first matching entry, or -1 when there is none.
		/// </summary>
		static int GetPopUpDlgIndex(int baseID)
		{
			if(DialogData == null)
				return -1;
			for(int i=0; i < DialogData.Count; i++)
			{
				DateTime dtSeverTime = UnixTime.NowServerOffetDateTime();
				DateTime dtPopUpEndtime = new DateTime(1970, 1, 1, 9, 0, 0, DateTimeKind.Local).AddSeconds(DialogData[i].end_date);
				int compareResult = dtPopUpEndtime.CompareTo(dtSeverTime);
				
				bool isTarget = IsPopUpDlgType(DialogData[i].type);
				if(isTarget && DialogData[i].location_id == baseID)
				{
					if(compareResult >= 0 || DialogData[i].end_date == 0 )
					{
						// フラグスロット指定状態？
						if( DialogData[i].flg_slot_id == 0 )
						{
							// 現状表示有り
							return i;
						}
						else if(IsNormalSlot(DialogData[i].flg_slot_id))
						{
							// フラグスロット状態？
							if( _saveFlg[ ( DialogData[i].flg_slot_id - 1 ) ] != DialogData[i].pid )
							{
								//　フラグスロットが違ったら表示。
								return i;
							}
						}
					}
				}
			}
			return -1;
		}

		/// <summary>
		/// Ignores end dates and accepts any non-icon type. It stores the pid of the first entry
		/// whose slot differs, saves the file, and stops, so any later entries at this location
		/// stay unmarked until the next call.
		/// </summary>
		public static void UpdatePoPUpDlgData(int baseID)
		{
			if(DialogData == null || baseID == 0)
				return;
			
			for(int i=0; i < DialogData.Count; i++)
			{
				if(DialogData[i].location_id == baseID && DialogData[i].type != POPUP_TYPE_ICON && IsNormalSlot(DialogData[i].flg_slot_id))
				{
					if(_saveFlg[ ( DialogData[i].flg_slot_id - 1 ) ] != DialogData[i].pid)
					{
						_saveFlg[ ( DialogData[i].flg_slot_id - 1 ) ] = DialogData[i].pid;
						SaveFlagData();
						break;
					}
					_saveFlg[ ( DialogData[i].flg_slot_id - 1 ) ] = DialogData[i].pid;					
				}
			}
		}
				
		/// <summary>
		/// Writes all 200 slots as strings and replaces the whole file, using the key format that
		/// PopUpMgrInitialize reads.
		/// </summary>
		static void SaveFlagData()
		{
			JsonData json = new LitJson.JsonData();

			for(int i=0; i<MAX_FLAG_SLOT; i++)
			{
				string saveStr = _saveFlg[i].ToString();
				JsonParser.SetDataToJsonData(ref json, _saveKey+i.ToString(), saveStr);
			}
			string path = Application.persistentDataPath + "/popupflg.json";
			JsonParser.FileSave (path, json.ToJson());
		}

		public static void UpdatePoPUpGachaNew()
		{
			UpdateIconFlag(POPUP_ICON_GACHA);
		}
		public static void UpdatePoPUpQuestNew()
		{
			UpdateIconFlag(POPUP_ICON_QUEST);
		}
		/// <summary>
		/// Marks every matching icon entry regardless of its end date, then saves once if at least
		/// one matched.
		/// </summary>
		static void UpdateIconFlag(int icon_type)
		{
			bool isUpdate = false;
			
			if(DialogData == null)
				return;
			
			for(int i=0; i < DialogData.Count; i++)
			{
				if(DialogData[i].type == POPUP_TYPE_ICON && DialogData[i].icon_disp_id == icon_type && IsNormalSlot(DialogData[i].flg_slot_id))
				{
					_saveFlg[ ( DialogData[i].flg_slot_id - 1 )] = DialogData[i].pid;
					isUpdate = true;
				}
			}
			if(isUpdate)
				SaveFlagData();
		}

	public static void StartPopUpDlg (int baseID)
	{
				
		int index = GetPopUpDlgIndex (baseID);
		// When no dialog is due, the end event fires at once so the caller's sequence can
		// continue.
		if (index == -1) {
			EndPopUp ();
			return;
		}

		string resPath = "2D/Prefabs/PopUpDlg";
		string basePath = "2DUI/dlgPanel";

		// If this panel is missing, the new UI stays at the scene root and keeps the prefab's
		// layer.
		GameObject panel = GameObject.Find(basePath);
		UnityEngine.Object ui_prefab = Resources.Load (resPath, typeof(GameObject));
		GameObject ui = UnityEngine.Object.Instantiate (ui_prefab) as GameObject;
		ui.name = ui.name.Replace ("(Clone)", string.Empty);

		// Assigning transform.parent keeps the world transform and so changes the local values;
		// restoring the saved values keeps the prefab's local scale and position under the panel.
		Vector3 originalSize = ui.transform.localScale;
		Vector3 originalPos = ui.transform.localPosition;

		if (panel != null) {
			ui.layer = panel.layer;
			for (int i = 0; i < ui.transform.childCount; ++i) {
				ui.transform.GetChild (i).gameObject.layer = panel.layer;
			}
			ui.transform.parent = panel.transform;
			ui.transform.localScale = originalSize;
			ui.transform.localPosition = originalPos;
		}

		PopUpDlg dlg = ui.AddComponent<PopUpDlg> ();				
		PopUpDlg.PopDlgData data = new PopUpDlg.PopDlgData();		
		data.DlgType = DialogData[index].type;
		data.BannerHttp = DialogData [index].dialog_img;
		data.Header = DialogData[index].title;
		data.MainText = DialogData[index].dialog_msg;
		// button_str needs at least two elements here, otherwise indexing throws.
		data.BtnText1 = DialogData[index].button_str[0];
		data.BtnText2 = DialogData[index].button_str[1];
		data.TransitionID = DialogData[index].transition_id;
		data.OptString = DialogData[index].opt_string;
		
		dlg.SetUpDlgData( data );
	}
		
		/// <summary>
		/// Invokes every subscribed handler once, then drops them all, so each subscription fires
		/// at most once.
		/// </summary>
		public static void EndPopUp()
		{
			if(_endEventHandler != null)
				_endEventHandler();
			_endEventHandler = null;
		}
		
	} // class
}
