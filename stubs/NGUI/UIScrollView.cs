// Stand-in for NGUI's scrolling and layout parts (UIProgressBar, UISlider, UIScrollBar, UIScrollView, UIDragScrollView, UIGrid, UICenterOnChild): plain state and real layout.
// Drags come as NGUI sends them to the touched object (OnPress(true), OnDrag(delta in screen pixels), OnPress(false)); a pixel is one
// local unit (no UIRoot scaling here).
using System.Collections.Generic;
using UnityEngine;

public class UIProgressBar : MonoBehaviour
{
	public delegate void OnDragFinished();

	public enum FillDirection { LeftToRight, RightToLeft, BottomToTop, TopToBottom }

	public static UIProgressBar current;
	public FillDirection fillDirection = FillDirection.LeftToRight;
	public OnDragFinished onDragFinished;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	protected float mValue = 1f;

	public float value
	{
		get { return mValue; }
		set
		{
			float v = Mathf.Clamp01(value);
			if (mValue == v) return;
			mValue = v;
			if (current == null)
			{
				current = this;
				EventDelegate.Execute(onChange);
				current = null;
			}
		}
	}

	// The bar's length in pixels along its fill direction: its widget's size (NGUI's default widget size without one).
	protected virtual float barLength
	{
		get
		{
			UIWidget w = GetComponent<UIWidget>();
			bool horizontal = fillDirection == FillDirection.LeftToRight || fillDirection == FillDirection.RightToLeft;
			return w == null ? 100f : horizontal ? w.width : w.height;
		}
	}

	// The thumb follows the finger: the value moves by the drag along the bar over its length.
	protected void OnDrag(Vector2 delta)
	{
		float d = fillDirection == FillDirection.LeftToRight ? delta.x : fillDirection == FillDirection.RightToLeft ? -delta.x
			: fillDirection == FillDirection.BottomToTop ? delta.y : -delta.y;
		float len = barLength;
		if (len > 0f) value = mValue + d / len;
	}

	protected void OnPress(bool pressed) { if (!pressed && onDragFinished != null) onDragFinished(); }
}

public class UISlider : UIProgressBar { }

public class UIScrollBar : UISlider
{
	float mSize = 1f;
	public float barSize { get { return mSize; } set { mSize = Mathf.Clamp01(value); } }
	// This project's NGUI: the bar's size as a fraction of its track, and its position (0..1).
	public float _fillAmount { get { return barSize; } set { barSize = value; } }
	public float location { get { return value; } set { this.value = value; } }
	// NGUI 2 name of value.
	public float scrollValue { get { return value; } set { this.value = value; } }

	// The bar moves over the part of the track that it does not cover.
	protected override float barLength { get { return base.barLength * (1f - barSize); } }
}

// The panel on the same object scrolls: moving the content shifts the panel and keeps the clip rectangle in place.
// A drag moves the content with the finger along the allowed axes; on release the content springs back inside the view
// (at once here) and onDragFinished runs.
public class UIScrollView : MonoBehaviour
{
	public enum Movement { Horizontal, Vertical, Unrestricted, Custom }
	public delegate void OnDragNotification();

	public Movement movement = Movement.Horizontal;
	public bool disableDragIfFits;
	public bool restrictWithinPanel = true;
	public Vector2 relativePositionOnReset = Vector2.zero;
	public OnDragNotification onDragFinished;

	public bool canMoveHorizontally { get { return movement == Movement.Horizontal || movement == Movement.Unrestricted; } }
	public bool canMoveVertically { get { return movement == Movement.Vertical || movement == Movement.Unrestricted; } }

	public void MoveRelative(Vector3 relative)
	{
		transform.localPosition += relative;
		UIPanel p = GetComponent<UIPanel>();
		if (p != null) p.clipOffset = new Vector2(p.clipOffset.x - relative.x, p.clipOffset.y - relative.y);
	}

	// Scrolls so that relativePositionOnReset (0 = left/top, 1 = right/bottom) of the content is shown.
	public void ResetPosition()
	{
		UIPanel p = GetComponent<UIPanel>();
		if (p == null) return;
		Bounds b = NGUIMath.CalculateRelativeWidgetBounds(transform, transform);
		Vector4 r = p.finalClipRegion;
		Vector3 move = Vector3.zero;
		if (canMoveHorizontally) move.x = Mathf.Lerp(b.min.x + r.z * 0.5f, b.max.x - r.z * 0.5f, relativePositionOnReset.x) - r.x;
		if (canMoveVertically) move.y = Mathf.Lerp(b.max.y - r.w * 0.5f, b.min.y + r.w * 0.5f, relativePositionOnReset.y) - r.y;
		MoveRelative(-move);
	}

	public bool RestrictWithinBounds(bool instant)
	{
		UIPanel p = GetComponent<UIPanel>();
		if (p == null) return false;
		Bounds b = NGUIMath.CalculateRelativeWidgetBounds(transform, transform);
		Vector3 c = p.CalculateConstrainOffset(b.min, b.max);
		if (!canMoveHorizontally) c.x = 0f;
		if (!canMoveVertically) c.y = 0f;
		if (c.sqrMagnitude <= 0.1f) return false;
		MoveRelative(c);
		return true;
	}

	public void Press(bool pressed)
	{
		if (pressed || !enabled) return;
		if (restrictWithinPanel) RestrictWithinBounds(true);
		if (onDragFinished != null) onDragFinished();
	}

	public void Drag(Vector2 delta)
	{
		if (!enabled || !NGUITools.GetActive(gameObject)) return;
		if (disableDragIfFits)
		{
			UIPanel p = GetComponent<UIPanel>();
			Bounds b = NGUIMath.CalculateRelativeWidgetBounds(transform, transform);
			if (p != null && p.IsRectRangeBounds(b.min, b.max)) return;
		}
		MoveRelative(new Vector3(canMoveHorizontally ? delta.x : 0f, canMoveVertically ? delta.y : 0f, 0f));
	}

	// A drag on the view itself (its background) scrolls it too.
	protected void OnPress(bool pressed) { Press(pressed); }
	protected void OnDrag(Vector2 delta) { Drag(delta); }
}

// On a list item: its drags scroll the view it sits in.
public class UIDragScrollView : MonoBehaviour
{
	public UIScrollView scrollView;

	UIScrollView view { get { return scrollView != null ? scrollView : (scrollView = NGUITools.FindInParents<UIScrollView>(gameObject)); } }
	protected void OnPress(bool pressed) { if (view != null && enabled) view.Press(pressed); }
	protected void OnDrag(Vector2 delta) { if (view != null && enabled) view.Drag(delta); }
}

// Lays its children out in cells; Update repositions when asked, then switches the grid off.
public class UIGrid : MonoBehaviour
{
	public enum Arrangement { Horizontal, Vertical }
	public delegate void OnReposition();

	public Arrangement arrangement = Arrangement.Horizontal;
	public int maxPerLine;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool animateSmoothly;
	public bool sorted;
	public bool hideInactive = true;
	public bool keepWithinPanel;
	public OnReposition onReposition;

	protected bool mReposition;
	protected bool mInitDone;
	protected UIPanel mPanel;

	public bool repositionNow { set { if (value) { mReposition = true; enabled = true; } } }

	protected virtual void Init()
	{
		mInitDone = true;
		mPanel = NGUITools.FindInParents<UIPanel>(gameObject);
	}

	protected virtual void Start()
	{
		if (!mInitDone) Init();
		bool smooth = animateSmoothly;
		animateSmoothly = false;
		Reposition();
		animateSmoothly = smooth;
		enabled = false;
	}

	protected virtual void Update()
	{
		if (mReposition) Reposition();
		enabled = false;
	}

	public virtual void Reposition()
	{
		if (Application.isPlaying && !mInitDone && NGUITools.GetActive(this)) { mReposition = true; return; }
		if (!mInitDone) Init();
		mReposition = false;

		Transform t = transform;
		List<Transform> list = new List<Transform>();
		for (int i = 0; i < t.childCount; ++i)
		{
			Transform c = t.GetChild(i);
			if (c != null && (!hideInactive || NGUITools.GetActive(c.gameObject))) list.Add(c);
		}
		if (sorted) list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));

		int x = 0, y = 0;
		foreach (Transform c in list)
		{
			float z = c.localPosition.z;
			Vector3 pos = arrangement == Arrangement.Horizontal ? new Vector3(cellWidth * x, -cellHeight * y, z) : new Vector3(cellWidth * y, -cellHeight * x, z);
			if (animateSmoothly && Application.isPlaying) SpringPosition.Begin(c.gameObject, pos, 15f);
			else c.localPosition = pos;
			if (++x >= maxPerLine && maxPerLine > 0) { x = 0; ++y; }
		}

		if (keepWithinPanel && mPanel != null) mPanel.ConstrainTargetToBounds(t, true);
		if (onReposition != null) onReposition();
	}
}

// Reports which child sits nearest the centre of the panel's clip rectangle; when a drag of its scroll view ends it moves the
// content so that this child sits right in the centre (at once here, NGUI springs there).
public class UICenterOnChild : MonoBehaviour
{
	protected void Start() { Recenter(); }

	void OnDragFinished() { if (enabled) Recenter(); }

	public void Recenter()
	{
		UIScrollView sv = NGUITools.FindInParents<UIScrollView>(gameObject);
		if (sv == null) return;
		sv.onDragFinished = OnDragFinished;
		GameObject c = centeredObject;
		if (c == null) return;
		Transform pt = sv.transform;
		Vector3[] r = sv.GetComponent<UIPanel>().clipRange;
		Vector3 offset = pt.InverseTransformPoint(c.transform.position) - pt.InverseTransformPoint((r[0] + r[2]) * 0.5f);
		sv.MoveRelative(new Vector3(sv.canMoveHorizontally ? -offset.x : 0f, sv.canMoveVertically ? -offset.y : 0f, 0f));
	}

	public GameObject centeredObject
	{
		get
		{
			UIPanel p = NGUITools.FindInParents<UIPanel>(gameObject);
			if (p == null) return null;
			Vector3[] c = p.clipRange;
			Vector3 centre = (c[0] + c[2]) * 0.5f;
			GameObject best = null;
			float bestDist = float.MaxValue;
			Transform t = transform;
			for (int i = 0; i < t.childCount; ++i)
			{
				Transform ch = t.GetChild(i);
				if (!ch.gameObject.activeInHierarchy) continue;
				float d = (ch.position - centre).sqrMagnitude;
				if (d < bestDist) { bestDist = d; best = ch.gameObject; }
			}
			return best;
		}
	}
}
