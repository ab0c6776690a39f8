using UnityEngine;

/// <summary>
/// Sets single components of a transform's position, rotation or scale, keeping the others.
/// </summary>
public static class TBtransform
{
	public static void SetLocalPositionX(Transform t, float x)
	{
		Vector3 v = t.localPosition; v.x = x; t.localPosition = v;
	}

	public static void SetLocalPositionY(Transform t, float y)
	{
		Vector3 v = t.localPosition; v.y = y; t.localPosition = v;
	}

	public static void SetLocalPositionXYZ(Transform t, float x, float y, float z)
	{
		t.localPosition = new Vector3(x, y, z);
	}

	public static void SetPositionXYZ(Transform t, float x, float y, float z)
	{
		t.position = new Vector3(x, y, z);
	}

	public static void SetLocalScaleX(Transform t, float x)
	{
		Vector3 v = t.localScale; v.x = x; t.localScale = v;
	}

	public static void SetLocalScaleY(Transform t, float y)
	{
		Vector3 v = t.localScale; v.y = y; t.localScale = v;
	}

	// Euler angles in degrees, applied in local space.
	public static void SetRotationXYZ(Transform t, float x, float y, float z)
	{
		t.localRotation = Quaternion.Euler(new Vector3(x, y, z));
	}

	public static void SetRotationZ(Transform t, float z)
	{
		Vector3 e = t.localRotation.eulerAngles; e.z = z; t.localRotation = Quaternion.Euler(e);
	}
}
