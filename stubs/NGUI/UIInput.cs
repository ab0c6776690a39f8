// Stand-in for NGUI's UIInput: the typed value shown on a label, with a character limit and change callbacks (no keyboard).
using System.Collections.Generic;
using UnityEngine;

public class UIInput : MonoBehaviour
{
	public enum KeyboardType { Default, ASCIICapable, NumbersAndPunctuation, URL, NumberPad, PhonePad, NamePhonePad, EmailAddress }

	public static UIInput current;
	public static UIInput selection;

	public UILabel label;
	public int characterLimit;
	public KeyboardType keyboardType = KeyboardType.Default;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	protected string mDefaultText = "";
	protected string mValue = "";

	public bool isSelected { get { return selection == this; } }

	public string defaultText { get { return mDefaultText; } set { mDefaultText = value ?? ""; UpdateLabel(); } }

	public string value
	{
		get { return mValue; }
		set
		{
			string v = value ?? "";
			if (characterLimit > 0 && v.Length > characterLimit) v = v.Substring(0, characterLimit);
			if (v == mValue) return;
			mValue = v;
			UpdateLabel();
			if (current == null)
			{
				current = this;
				EventDelegate.Execute(onChange);
				current = null;
			}
		}
	}

	void UpdateLabel() { if (label != null) label.text = (string.IsNullOrEmpty(mValue) && !isSelected) ? mDefaultText : mValue; }

	protected virtual void OnSelect(bool isSelected)
	{
		if (isSelected) OnSelectEvent(); else OnDeselectEvent();
	}

	protected void OnSelectEvent() { selection = this; UpdateLabel(); }
	protected void OnDeselectEvent() { if (selection == this) selection = null; UpdateLabel(); }
}
