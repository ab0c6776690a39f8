using System.Collections.Generic;
using UnityEngine;
using brivovio;
using UIGameBundle;

/// <summary>
/// Builds UI pieces from g_db.UIParam rows: each row names a bundle and the object in it, the
/// object's parent path, its offset, and an SE to play when it appears (at once, or after
/// LaterSeconds through UISoundClass). Objects come from the loaded UI bundle
/// (AssetBundleUIwrapper); a row whose bundle is not loaded is built from the raw prefab
/// "2D/Prefabs/<ObjectName>" as the editor does. Also the Rodin font, unit type colours, digit
/// splitting and placeholder replacement in messages.
/// </summary>
public class UITool
{
	// UIParam.bundleType; the values are those of the switch in AssetBundleUIwrapper.AddBundleLoad.
	public enum UIPRAM_BUNDLETYPE
	{
		OBJECT = 0,
		TEXTURE = 1,
		RES = 2,
		ATLAS = 3,
		SHADER = 4,
		ATLAS_ADD = 5,
		CULLOFF_ATLAS = 7,
	}

	private const string RAW_PREFAB_PATH = "2D/Prefabs/";
	// Placeholder in UIMessageTable texts, replaced in order by ExchangeMessageString.
	private const string REPLACE_MARK = "➡";

	private AssetBundleUIwrapper _uiBundle;
	private Font _rodinFont;

	public UITool()
	{
		_uiBundle = new AssetBundleUIwrapper(this);
		_uiBundle.Initialize();
	}

	public AssetBundleUIwrapper GetUIBundle() { return _uiBundle; }

	public void OnUpdate() { _uiBundle.OnUpdate(); }
	public void Release() { _uiBundle.Release(); }
	public void BundleAllRelease() { _uiBundle.AllRelease(); }
	public void AllUIDataUnload() { _uiBundle.AllUIDataUnload(); }
	public void AllCharacterDataUnload() { _uiBundle.AllCharacterDataUnload(); }

	public bool IsEditorDebug() { return false; }

	public bool IsLoaded(int id) { return _uiBundle.IsLoaded(id) || _uiBundle.IsGameObjectListLoaded(id); }

	public Vector3 OffsetValueFromTable(int id)
	{
		return new Vector3(g_db.UIParam.get_offsetX(id), g_db.UIParam.get_offsetY(id), g_db.UIParam.get_offsetZ(id));
	}

	#region objects from the table

	public GameObject CreateObjectFromTable(int id) { return CreateObjectFromTable(id, OffsetValueFromTable(id)); }

	public GameObject CreateObjectFromTable(int id, Vector3 pos) { return Place(Create(id), GameObject.Find(g_db.UIParam.get_parentName(id)), pos, id); }

	public GameObject CreateObjectFromTableInGame(int id) { return CreateObjectFromTable(id); }

	public GameObject CreateObjectFromTableInGame(int id, Vector3 pos) { return CreateObjectFromTable(id, pos); }

	public GameObject CreateObjectFromTableNoParent(int id) { return Place(Create(id), null, OffsetValueFromTable(id), id); }

	// Put on the dialog panel, in front of every screen.
	public GameObject CreateMostFrontPanel(int id, Vector3 pos) { return Place(Create(id), GameObject.Find("2DUI/dlgPanel"), pos, id); }

	public GameObject EditorCreateTableObject(int id) { return CreateObjectFromTable(id); }

	// The raw prefab of the row (not instantiated).
	public GameObject EditorRawGameObject(int id) { return Resources.Load<GameObject>(RAW_PREFAB_PATH + g_db.UIParam.get_ObjectName(id)); }

	private GameObject Create(int id)
	{
		GameObject obj = null;
		GameObject created = _uiBundle.GetGameObjectFromBundleList(id);
		if (created != null) obj = Object.Instantiate(created) as GameObject;
		else if (_uiBundle.IsLoaded(id)) obj = _uiBundle.CreateBundleGameObjectFromTable(id);
		else
		{
			GameObject raw = EditorRawGameObject(id);
			if (raw != null) obj = Object.Instantiate(raw) as GameObject;
		}
		if (obj == null) return null;
		obj.name = obj.name.Replace("(Clone)", string.Empty);
		obj.SetActive(true);
		return obj;
	}

	private GameObject Place(GameObject obj, GameObject parent, Vector3 pos, int id)
	{
		if (obj == null) return null;
		if (parent != null)
		{
			Vector3 scale = obj.transform.localScale;
			obj.transform.parent = parent.transform;
			obj.transform.localScale = scale;
			obj.layer = parent.layer;
		}
		obj.transform.localPosition = pos;
		int se = g_db.UIParam.get_playSound(id);
		if (se > 0)
		{
			float later = g_db.UIParam.get_LaterSeconds(id);
			if (later == 0) TBaudio.Play(se);
			else if (later > 0) obj.AddComponent<uiSound.UISoundClass>().Initialize(se, later);
		}
		return obj;
	}

	// A sprite from the atlas of row spriteIndex under the object at path2D.
	public GameObject CreateSprite(int spriteIndex, string spriteName, string path2D)
	{
		GameObject obj = new GameObject(spriteName);
		GameObject parent = GameObject.Find(path2D);
		if (parent != null)
		{
			obj.transform.parent = parent.transform;
			obj.layer = parent.layer;
		}
		obj.transform.localScale = Vector3.one;
		UISprite sprite = obj.AddComponent<UISprite>();
		GameObject atlas = _uiBundle.GetAtlasBundle(spriteIndex);
		if (atlas != null) sprite.atlas = atlas.GetComponent<UIAtlas>();
		sprite.spriteName = spriteName;
		return obj;
	}

	#endregion

	#region textures and atlases

	public void AddTextureList(int id, Texture2D tex) { _uiBundle.AddTextureList(id, tex); }
	public void GetTextureList(int id, out Texture2D tex) { _uiBundle.GetTextureList(id, out tex); }

	// A loaded atlas row's material would get its textures here; materials are rendering only,
	// which this build does not do, so there is nothing to set.
	public void SetAtlasMaterial(int id, int bundleType)
	{
	}

	#endregion

	#region fonts, colours, text

	public Font RetRodinFont()
	{
		if (_rodinFont == null)
		{
			TBassetBundleHandle font = BrivoVioInstance.GetFontData();
			if (font != null && font.IsDone()) _rodinFont = font.GetBundleObj(null) as Font;
		}
		return _rodinFont;
	}

	// Labels on obj and below without a font of their own get the Rodin font.
	public void SettingRodinFont(GameObject obj)
	{
		Font font = RetRodinFont();
		if (font == null) return;
		foreach (UILabel label in obj.GetComponentsInChildren<UILabel>(true))
		{
			if (label.trueTypeFont == null) label.trueTypeFont = font;
		}
	}

	// The colour of unit type typeNum from UnitType; white for no type (below 0).
	public Color UnitTypeColor(int typeNum)
	{
		if (typeNum < 0) return Color.white;
		return new Color32((byte)g_db.UnitType.get_color(typeNum, 0), (byte)g_db.UnitType.get_color(typeNum, 1),
			(byte)g_db.UnitType.get_color(typeNum, 2), (byte)g_db.UnitType.get_color(typeNum, 3));
	}

	// Buttons on obj and below are switched on or off together.
	public void SetButtonObjectValue(GameObject obj, bool enable)
	{
		foreach (UIButton b in obj.GetComponentsInChildren<UIButton>(true)) b.isEnabled = enable;
		foreach (UIImageButton b in obj.GetComponentsInChildren<UIImageButton>(true)) b.isEnabled = enable;
	}

	public GameObject SearchObject(GameObject parent, string name)
	{
		if (parent.name == name) return parent;
		for (int i = 0; i < parent.transform.childCount; i++)
		{
			GameObject found = SearchObject(parent.transform.GetChild(i).gameObject, name);
			if (found != null) return found;
		}
		return null;
	}

	// Digits of num, ones first: 305 gives {5, 0, 3}; 0 gives {0}.
	public int[] NumberNumData(int num)
	{
		List<int> digits = new List<int>();
		do
		{
			digits.Add(num % 10);
			num /= 10;
		} while (num > 0);
		return digits.ToArray();
	}

	public string ExchangeMessageString(string message, int[] nums)
	{
		string[] strs = new string[nums.Length];
		for (int i = 0; i < nums.Length; i++) strs[i] = nums[i].ToString();
		return ExchangeMessageString(message, strs);
	}

	// Each placeholder mark, from the left, takes the next string; marks beyond the list stay.
	public string ExchangeMessageString(string message, string[] strs)
	{
		string result = message;
		foreach (string s in strs)
		{
			int index = result.IndexOf(REPLACE_MARK);
			if (index < 0) break;
			result = result.Substring(0, index) + s + result.Substring(index + REPLACE_MARK.Length);
		}
		return result;
	}

	#endregion
}
