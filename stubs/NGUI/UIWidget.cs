// Stand-in for NGUI's widgets (UIRect, UIWidget, UISprite, UILabel, UITexture) and UIAtlas: plain state, no drawing.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	public abstract float alpha { get; set; }
}

public class UIWidget : UIRect
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

	public Color color = Color.white;
	public Pivot pivot = Pivot.Center;
	public int depth;
	public int width = 100;
	public int height = 100;

	public override float alpha { get { return color.a; } set { Color c = color; c.a = value; color = c; } }

	public Vector2 localSize { get { return new Vector2(width, height); } }
	public Vector2 pivotOffset
	{
		get
		{
			int p = (int)pivot;
			return new Vector2((p % 3) * 0.5f, 1f - (p / 3) * 0.5f);
		}
	}

	public virtual Texture mainTexture { get { return null; } set { } }

	// Corners in local space: bottom-left, top-left, top-right, bottom-right.
	public Vector3[] localCorners
	{
		get
		{
			Vector2 po = pivotOffset;
			float x0 = -po.x * width, y0 = -po.y * height, x1 = x0 + width, y1 = y0 + height;
			return new Vector3[] { new Vector3(x0, y0), new Vector3(x0, y1), new Vector3(x1, y1), new Vector3(x1, y0) };
		}
	}

	public Vector3[] worldCorners
	{
		get
		{
			Vector3[] c = localCorners;
			for (int i = 0; i < 4; ++i) c[i] = transform.TransformPoint(c[i]);
			return c;
		}
	}

	public void SetDirty() { }
	public virtual void MakePixelPerfect() { }

	// Sizes a BoxCollider on the object to the widget's rectangle.
	public void ResizeCollider()
	{
		BoxCollider box = GetComponent<BoxCollider>();
		if (box == null) return;
		Vector3[] c = localCorners;
		box.center = new Vector3((c[0].x + c[2].x) * 0.5f, (c[0].y + c[2].y) * 0.5f, box.center.z);
		box.size = new Vector3(width, height, box.size.z);
	}
}

public class UISprite : UIWidget
{
	public UIAtlas atlas;
	public string spriteName;
	float mFill = 1f;
	public float fillAmount { get { return mFill; } set { mFill = Mathf.Clamp01(value); } }

	// Names that some callers use for spriteName and atlas.
}

public class UILabel : UIWidget
{
	public string text = "";
	// Name that some callers use for text.
	public Font trueTypeFont;
	// This project's code assigns a Font here too.
	public Font bitmapFont;
}

public class UITexture : UIWidget
{
	Texture mTexture;
	public override Texture mainTexture { get { return mTexture; } set { mTexture = value; } }

	public override void MakePixelPerfect()
	{
		if (mTexture != null) { width = mTexture.width; height = mTexture.height; }
	}
}

// Stand-in for NGUI's atlas: a reference only (art is not loaded here).
public class UIAtlas : MonoBehaviour { }
