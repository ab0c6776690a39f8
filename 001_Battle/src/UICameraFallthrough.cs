/*
 * Catches NGUI events that no collider handled by registering its GameObject as
 * UICamera.fallThrough while enabled and clearing that slot when disabled. Each handler clears
 * every flag and then raises the one matching its event, so the flags describe only the latest
 * unhandled input. Flags persist across frames until the next event or a ResetInput call, so
 * readers see stale values unless ResetInput runs after they consume them.
 */
using UnityEngine;

/// <summary>
/// UICamera で処理されなかったイベントを受け取り、最後に発生した入力の種類をフラグとして保持します。
/// </summary>
public class UICameraFallthrough : MonoBehaviour 
{
	public bool onHover { get; private set; }
	public bool onPress { get; private set; }
	public bool onClick { get; private set; }
	public bool onDoubleClick { get; private set; }
	public bool onSelect { get; private set; }
	public bool onDrag { get; private set; }
	public bool onDrop { get; private set; }
	public bool onInput { get; private set; }
	public bool onSubmit { get; private set; }
	public bool onScroll { get; private set; }
	/// <summary>
	/// True unless this frame's press fell through to here, i.e. the touch landed on an NGUI
	/// collider (a button) rather than on empty screen.
	/// </summary>
	public bool IsCollider { get { return !onPress; } }
	
	// Use this for initialization
	void Start () 
	{
		onHover = false;
		onPress = false;
		onClick = false;
		onDoubleClick = false;
		onSelect = false;
		onDrag = false;
		onDrop = false;
		onInput = false;
		onSubmit = false;
		onScroll = false;
	}

	void OnEnable()
	{
		UICamera.fallThrough = this.gameObject;
	}
	void OnDisable()
	{
		UICamera.fallThrough = null;
	}

	/// <summary>
	/// The isOver argument is ignored, so moving off empty screen sets onHover just as moving onto
	/// it does.
	/// </summary>
	void OnHover (bool isOver)
	{
		onHover = true;
		onPress = false;
		onClick = false;
		onDoubleClick = false;
		onSelect = false;
		onDrag = false;
		onDrop = false;
		onInput = false;
		onSubmit = false;
		onScroll = false;
	}

	/// <summary>
	/// The pressed argument is ignored, so both pressing and releasing on empty screen set onPress
	/// and make IsCollider false.
	/// </summary>
	void OnPress (bool pressed)
	{
		onHover = false;
		onPress = true;
		onClick = false;
		onDoubleClick = false;
		onSelect = false;
		onDrag = false;
		onDrop = false;
		onInput = false;
		onSubmit = false;
		onScroll = false;
	}

	void OnClick ()
	{
		onHover = false;
		onPress = false;
		onClick = true;
		onDoubleClick = false;
		onSelect = false;
		onDrag = false;
		onDrop = false;
		onInput = false;
		onSubmit = false;
		onScroll = false;
	}

	/// <summary>
	/// Raises onClick along with onDoubleClick, so a check of onClick alone also matches a double
	/// click; select, drag, drop, input, submit and scroll below do the same.
	/// </summary>
	void OnDoubleClick ()
	{
		onHover = false;
		onPress = false;
		onClick = true;
		onDoubleClick = true;
		onSelect = false;
		onDrag = false;
		onDrop = false;
		onInput = false;
		onSubmit = false;
		onScroll = false;
	}

	void OnSelect (bool selected)
	{
		onHover = false;
		onPress = false;
		onClick = true;
		onDoubleClick = false;
		onSelect = true;
		onDrag = false;
		onDrop = false;
		onInput = false;
		onSubmit = false;
		onScroll = false;
	}

	/// <summary>
	/// The delta is ignored; only the fact that a drag reached empty screen is kept.
	/// </summary>
	void OnDrag (Vector2 delta)
	{
		onHover = false;
		onPress = false;
		onClick = true;
		onDoubleClick = false;
		onSelect = false;
		onDrag = true;
		onDrop = false;
		onInput = false;
		onSubmit = false;
		onScroll = false;
	}

	void OnDrop (GameObject go)
	{
		onHover = false;
		onPress = false;
		onClick = true;
		onDoubleClick = false;
		onSelect = false;
		onDrag = false;
		onDrop = true;
		onInput = false;
		onSubmit = false;
		onScroll = false;
	}

	void OnInput (string text)
	{
		onHover = false;
		onPress = false;
		onClick = true;
		onDoubleClick = false;
		onSelect = false;
		onDrag = false;
		onDrop = false;
		onInput = true;
		onSubmit = false;
		onScroll = false;
	}

	void OnSubmit ()
	{
		onHover = false;
		onPress = false;
		onClick = true;
		onDoubleClick = false;
		onSelect = false;
		onDrag = false;
		onDrop = false;
		onInput = false;
		onSubmit = true;
		onScroll = false;
	}

	void OnScroll (float delta)
	{
		onHover = false;
		onPress = false;
		onClick = true;
		onDoubleClick = false;
		onSelect = false;
		onDrag = false;
		onDrop = false;
		onInput = false;
		onSubmit = false;
		onScroll = true;
	}

	/// <summary>
	/// Resets the input.
	/// </summary>
	public void ResetInput()
	{
		onHover = false;
		onPress = false;
		onClick = false;
		onDoubleClick = false;
		onSelect = false;
		onDrag = false;
		onDrop = false;
		onInput = false;
		onSubmit = false;
		onScroll = false;
	}
}
