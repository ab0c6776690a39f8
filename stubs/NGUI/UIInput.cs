// Stand-in for NGUI's UIInput: the typed value shown on a label, with a character limit, change and submit callbacks; the keyboard is
// the start's "type" command (Type below).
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
	public List<EventDelegate> onSubmit = new List<EventDelegate>();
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

	// The text is submitted: onSubmit runs with current set to this input.
	public void Submit()
	{
		if (!NGUITools.GetActive(this) || current != null) return;
		current = this;
		EventDelegate.Execute(onSubmit);
		current = null;
	}

	// What a player's touch keyboard does (NGUI's mobile path): touching the input selects it (OnSelect) and opens the keyboard; the
	// keyboard's text becomes the value (onChange); Done submits it (onSubmit) and closes the keyboard, which deselects the input.
	// An input that refuses the selection gets no keyboard and keeps its value.
	public static void Type(GameObject go, string text)
	{
		UIInput input = go.GetComponent<UIInput>();
		go.SendMessage("OnSelect", true, SendMessageOptions.DontRequireReceiver);
		if (input != null && input.isSelected)
		{
			input.value = text;
			input.Submit();
		}
		go.SendMessage("OnSelect", false, SendMessageOptions.DontRequireReceiver);
	}

	protected void OnSelectEvent() { selection = this; UpdateLabel(); }
	protected void OnDeselectEvent() { if (selection == this) selection = null; UpdateLabel(); }
}
