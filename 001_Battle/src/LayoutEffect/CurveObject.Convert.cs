namespace LayoutEffect
{
	using UnityEngine;

	internal partial class CurveObject
	{
		// A point of the position curve as the picture's local position (x, y on the panel) and its
		// drawing depth (z toward the viewer is negative: the nearer, the higher the depth).
		protected void ConvertPoiont(Vector3 position, out Vector3 localPosition, out int depth)
		{
			localPosition = new Vector3(position.x, position.y, 0f);
			depth = Mathf.RoundToInt(-position.z);
		}
	}
}
