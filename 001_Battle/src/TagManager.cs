using System.Collections;
using UnityEngine;

/// <summary>
/// The rarity tags that burst out in the draw effect: the root's children in order, one per drawn unit,
/// shown one after another (sprite "Icon_UnitRarity_0NN" for rarity NN); then the end handler runs.
/// </summary>
public class TagManager : MonoBehaviour
{
	const float TAG_INTERVAL = 0.1f;
	GameObject[] _tags;

	public void Initialize(GameObject root)
	{
		_tags = new GameObject[root.transform.childCount];
		for (int i = 0; i < _tags.Length; i++) _tags[i] = root.transform.GetChild(i).gameObject;
		ResetAnimation();
	}

	public void PlayAnimation(int[] unitIds, EventDelegate onEnd)
	{
		ResetAnimation();
		StartCoroutine(ShowTags(unitIds, onEnd));
	}

	public void ResetAnimation()
	{
		StopAllCoroutines();
		foreach (GameObject tag in _tags) tag.SetActive(false);
	}

	IEnumerator ShowTags(int[] unitIds, EventDelegate onEnd)
	{
		for (int i = 0; i < unitIds.Length && i < _tags.Length; i++)
		{
			UISprite sprite = _tags[i].GetComponent<UISprite>();
			if (sprite != null) sprite.spriteName = string.Format("Icon_UnitRarity_{0:000}", g_db.UnitParam.get_rarity(unitIds[i]));
			_tags[i].SetActive(true);
			yield return new WaitForSeconds(TAG_INTERVAL);
		}
		if (onEnd != null) onEnd.Execute();
	}
}
