using UnityEngine;

/// <summary>
/// The rarity plate on a drawn unit's tag (sprite "Icon_UnitRarity_0NN" for rarity NN).
/// </summary>
public class Dogtag : MonoBehaviour
{
	UISprite _sprite;

	public static Dogtag CreateComopnent(GameObject plate)
	{
		Dogtag tag = plate.AddComponent<Dogtag>();
		tag._sprite = plate.GetComponent<UISprite>();
		return tag;
	}

	public void Setup(int unitId)
	{
		_sprite.spriteName = string.Format("Icon_UnitRarity_{0:000}", g_db.UnitParam.get_rarity(unitId));
	}

	public void SetVisibility(bool visible) { gameObject.SetActive(visible); }
}
