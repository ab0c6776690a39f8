// Stand-in for NGUI's UIPanel, UIRoot and UICamera: clip region state and camera lookup, no drawing or raycasts.
using System.Collections.Generic;
using UnityEngine;

public class UIPanel : UIRect
{
	float mAlpha = 1f;
	public override float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }
	// Clip rectangle in local space: x, y centre and z, w size.
	public Vector4 baseClipRegion = new Vector4(0f, 0f, 300f, 400f);
	public Vector2 clipOffset;

	public Vector4 finalClipRegion { get { return new Vector4(baseClipRegion.x + clipOffset.x, baseClipRegion.y + clipOffset.y, baseClipRegion.z, baseClipRegion.w); } }

	public Vector2 GetViewSize() { return new Vector2(baseClipRegion.z, baseClipRegion.w); }

	// Clip rectangle corners in local space (bottom-left, top-left, top-right, bottom-right).
	public Vector3[] localCorners
	{
		get
		{
			Vector4 r = finalClipRegion;
			float x0 = r.x - r.z * 0.5f, y0 = r.y - r.w * 0.5f, x1 = r.x + r.z * 0.5f, y1 = r.y + r.w * 0.5f;
			return new Vector3[] { new Vector3(x0, y0), new Vector3(x0, y1), new Vector3(x1, y1), new Vector3(x1, y0) };
		}
	}

	// This project's NGUI: the clip rectangle's world corners (same order).
	public Vector3[] clipRange
	{
		get
		{
			Vector3[] c = localCorners;
			for (int i = 0; i < 4; ++i) c[i] = transform.TransformPoint(c[i]);
			return c;
		}
	}

	// This project's NGUI: true when a content rectangle (min..max) fits inside the clip rectangle, i.e. nothing to scroll.
	public bool IsRectRangeBounds(Vector3 min, Vector3 max)
	{
		Vector4 r = finalClipRegion;
		return (max.x - min.x) <= r.z && (max.y - min.y) <= r.w;
	}

	public void RebuildAllDrawCalls() { }

	// Moves the target so that its widgets' bounds lie inside the clip rectangle.
	public void ConstrainTargetToBounds(Transform target, bool immediate)
	{
		Bounds b = NGUIMath.CalculateRelativeWidgetBounds(transform, target, false);
		Vector3 off = CalculateConstrainOffset(b.min, b.max);
		if (off.sqrMagnitude > 0f) target.localPosition += off;
	}

	// How far content spanning min..max (local space) must move to lie inside the clip rectangle.
	public Vector3 CalculateConstrainOffset(Vector2 cmin, Vector2 cmax)
	{
		Vector4 r = finalClipRegion;
		Vector2 min = new Vector2(r.x - r.z * 0.5f, r.y - r.w * 0.5f), max = new Vector2(r.x + r.z * 0.5f, r.y + r.w * 0.5f);
		return new Vector3(Fit(cmin.x, cmax.x, min.x, max.x), Fit(cmin.y, cmax.y, min.y, max.y), 0f);
	}

	// Content larger than the view may overhang on both sides but leaves no gap at an edge.
	static float Fit(float cmin, float cmax, float vmin, float vmax)
	{
		if (cmax - cmin > vmax - vmin) return cmin > vmin ? vmin - cmin : (cmax < vmax ? vmax - cmax : 0f);
		if (cmin < vmin) return vmin - cmin;
		if (cmax > vmax) return vmax - cmax;
		return 0f;
	}
}

public class UIRoot : MonoBehaviour
{
	public int manualHeight = 720;
}

// Event routing is done by the start program (it sends OnPress/OnClick messages); this keeps the camera registry.
public class UICamera : MonoBehaviour
{
	static readonly List<UICamera> list = new List<UICamera>();
	public static GameObject fallThrough;

	public Camera cachedCamera { get { return GetComponent<Camera>(); } }

	protected void Awake() { if (!list.Contains(this)) list.Add(this); }
	protected void OnDestroy() { list.Remove(this); }

	public static UICamera FindCameraForLayer(int layer)
	{
		int mask = 1 << layer;
		for (int i = list.Count - 1; i >= 0; --i)
		{
			UICamera uc = list[i];
			if (uc == null) { list.RemoveAt(i); continue; }
			Camera c = uc.cachedCamera;
			if (c != null && (c.cullingMask & mask) != 0) return uc;
		}
		return null;
	}
}
