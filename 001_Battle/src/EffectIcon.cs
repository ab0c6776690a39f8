using UnityEngine;

/// <summary>
/// The unit's face icon on a drawn unit's tag: a copy of the icon prefab under the tag's icon box,
/// its sprite the unit's faceIconName.
/// </summary>
public class EffectIcon : MonoBehaviour
{
	UISprite _sprite;

	public static EffectIcon CreateObject(GameObject iconPrefab, GameObject box)
	{
		GameObject obj = Object.Instantiate(iconPrefab) as GameObject;
		obj.transform.parent = box.transform;
		obj.transform.localPosition = Vector3.zero;
		obj.transform.localScale = Vector3.one;
		obj.SetActive(true);
		EffectIcon icon = obj.AddComponent<EffectIcon>();
		icon._sprite = obj.GetComponent<UISprite>();
		return icon;
	}

	public void Setup(int unitId) { _sprite.spriteName = g_db.UnitParam.get_faceIconName(unitId); }

	public void SetVisibility(bool visible) { gameObject.SetActive(visible); }
}
