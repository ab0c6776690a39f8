// Stand-in for NGUI's AnimatedAlpha: an animated alpha value applied to the widget or panel on the same object.
using UnityEngine;

public class AnimatedAlpha : MonoBehaviour
{
	public float alpha = 1f;

	void LateUpdate()
	{
		UIRect rect = GetComponent<UIRect>();
		if (rect != null) rect.alpha = alpha;
	}
}
