// Missing own classes: the PvP menu's component family (search, fonts, fixed messages, sprite numbers, ready flags, active state, buttons).
using System;
using System.Collections;
using UnityEngine;

namespace PvP.Menu
{
	/// <summary>
	/// Shared helpers for the PvP menu components: hierarchy search, label fonts, fixed message
	/// texts, digit-sprite numbers and a date range format.
	/// </summary>
	class BaseComponent : MonoBehaviour
	{
		public struct FixedMessageData
		{
			public string objectName;
			public int messageId;
			public FixedMessageData(string objectName, int messageId) { this.objectName = objectName; this.messageId = messageId; }
		}

		[SerializeField] protected bool _isInitialized;

		public bool isInitialized { get { return _isInitialized; } protected set { _isInitialized = value; } }
		public bool IsReady { get; protected set; }

		/// <summary>
		/// Start is a coroutine, so subclasses can wait across frames before marking themselves
		/// initialized.
		/// </summary>
		protected virtual IEnumerator Start()
		{
			_isInitialized = true;
			yield break;
		}

		/// <summary>
		/// Depth-first search that includes obj itself and returns the first match in child order,
		/// or null.
		/// </summary>
		public static GameObject SearchObject(GameObject obj, string name)
		{
			if (obj.name == name) return obj;
			for (int i = 0; i < obj.transform.childCount; ++i)
			{
				GameObject found = SearchObject(obj.transform.GetChild(i).gameObject, name);
				if (found != null) return found;
			}
			return null;
		}

		public static void AttachFont(GameObject obj)
		{
			if (obj == null) return;
			// Adds a ComposeLabelSetter to every object carrying a UILabel, recursing through all
			// children.
			if (obj.GetComponents<UILabel>().Length > 0) obj.AddComponent<composeScene.ComposeLabelSetter>();
			for (int i = 0; i < obj.transform.childCount; ++i) AttachFont(obj.transform.GetChild(i).gameObject);
		}

		protected void SetupFixedMessage(ref FixedMessageData data)
		{
			SetupFixedMessage(gameObject, data);
		}

		protected void SetupFixedMessageArray(FixedMessageData[] array)
		{
			SetupFixedMessageArray(gameObject, array);
		}

		protected void SetupFixedMessageArray(GameObject root, FixedMessageData[] array)
		{
			foreach (FixedMessageData data in array) SetupFixedMessage(root, data);
		}

		static void SetupFixedMessage(GameObject root, FixedMessageData data)
		{
			GameObject obj = SearchObject(root, data.objectName);
			// Missing objects and objects without a UILabel are skipped.
			if (obj != null && obj.GetComponent<UILabel>() != null) obj.GetComponent<UILabel>().text = g_db.UIMessageTable.get_message(data.messageId);
		}

		// A number set is a row of digit sprites, its children in order from the ones digit up; each sprite
		// name ends in its digit (prefix + digit). Leading zeros are hidden; digits limits the shown places.
		public static void SetNumber(GameObject root, int value, int digits = 0, string spritePrefix = null)
		{
			SetDigits(root, value, digits, spritePrefix, false);
		}

		// The same, left-aligned: the first child holds the highest digit shown.
		public static void SetLeftNumber(GameObject root, int value, int digits)
		{
			SetDigits(root, value, digits, null, true);
		}

		static void SetDigits(GameObject root, int value, int digits, string prefix, bool left)
		{
			var sprites = new System.Collections.Generic.List<UISprite>();
			for (int i = 0; i < root.transform.childCount; ++i)
			{
				UISprite s = root.transform.GetChild(i).GetComponent<UISprite>();
				if (s != null) sprites.Add(s);
			}
			// Uses digits when it is between 1 and the sprite count, and otherwise all sprites;
			// for example, five sprites with digits 3 gives 3 places.
			int places = (digits > 0 && digits < sprites.Count) ? digits : sprites.Count;
			// The sign is dropped, so -42 shows as 42.
			string text = Math.Abs(value).ToString();
			// A value with too many digits shows as all nines: 12345 in 3 places shows 999.
			if (text.Length > places) text = new string('9', places);
			for (int i = 0; i < sprites.Count; ++i)
			{
				UISprite s = sprites[i];
				// Right-aligned, 42 on four sprites gives child 0 '2' and child 1 '4' and hides
				// children 2 and 3. Left-aligned, child 0 gets '4' and child 1 gets '2'.
				int at = left ? i : text.Length - 1 - i;		// index into text
				bool shown = i < places && at >= 0 && at < text.Length;
				s.gameObject.SetActive(shown);
				if (!shown) continue;
				string name = s.spriteName ?? string.Empty;
				// Without a prefix, the current sprite name minus its last character is kept, so
				// "num_7" becomes "num_" plus the new digit.
				string head = prefix ?? (name.Length > 0 ? name.Substring(0, name.Length - 1) : string.Empty);
				s.spriteName = head + text[at];
			}
		}

		public static string ConvertEventSchedule(DateTime start, DateTime end)
		{
			// Both times use the yyyy/MM/dd HH:mm format, joined by a full-width tilde.
			return string.Format("{0:yyyy/MM/dd HH:mm}～{1:yyyy/MM/dd HH:mm}", start, end);
		}
	}

	class BaseUIComponent : BaseComponent
	{
		[SerializeField] protected bool _active;

		/// <summary>
		/// _active is a logical flag only; SetVisibility is the method that shows or hides the
		/// GameObject.
		/// </summary>
		public virtual void SetActive(bool flag) { _active = flag; }
		public virtual bool IsActive() { return _active; }
		public virtual void SetVisibility(bool flag) { gameObject.SetActive(flag); }
	}

	class BaseUIButton : BaseUIComponent
	{
		public delegate void DefaultClickMethod(int uniqueKey);

		DefaultClickMethod _defaultCallback;
		UIButton _uiButton;
		int _uniqueKey = -1;

		protected override IEnumerator Start()
		{
			_uiButton = GetComponent<UIButton>();
			// UIButtonMessage calls OnClickButton on this object by name when the button is
			// clicked.
			UIButtonMessage msg = gameObject.AddComponent<UIButtonMessage>();
			msg.target = gameObject;
			msg.functionName = "OnClickButton";
			_active = true;
			_isInitialized = true;
			yield break;
		}

		public override void SetActive(bool flag)
		{
			// Also enables or disables the UIButton once Start has found it.
			if (_uiButton != null) _uiButton.isEnabled = flag;
			base.SetActive(flag);
		}

		protected virtual void OnClickButton()
		{
			// With no callback registered, a click does nothing.
			if (_defaultCallback != null) _defaultCallback(_uniqueKey);
		}

		public void RegisterDefaultClickCallback(DefaultClickMethod method) { _defaultCallback = method; }
	}
}
