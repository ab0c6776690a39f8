/*
 * Base MonoBehaviour with hierarchy helpers: a search by name, recursive label setup and a rewrite
 * of the number at the end of a sprite name. Its Start coroutine only marks the component
 * initialized, and subclasses can override it.
 */
using System;
using System.Collections;
using UnityEngine;


namespace PresentBox
{
	internal class BaseComponent : MonoBehaviour
	{
		[SerializeField]
		protected bool _initialized;
		/// <summary>
		/// Depth-first, pre-order search that checks obj itself before its children and returns the
		/// first name match, or null if there is none.
		/// </summary>
		public static GameObject SearchObject(GameObject obj, string search_name)
		{
			Transform transform = obj.transform;
			if (transform.name.Equals(search_name))
			{
				return transform.gameObject;
			}
			for (int i = 0; i < transform.childCount; i++)
			{
				Transform child = transform.GetChild(i);
				if (child != null)
				{
					GameObject gameObject = BaseComponent.SearchObject(child.gameObject, search_name);
					if (gameObject)
					{
						return gameObject;
					}
				}
			}
			return null;
		}
		protected static void AttachFont(GameObject obj)
		{
			if (obj)
			{
				UILabel[] components = obj.GetComponents<UILabel>();
				if (components != null && components.Length > 0)
				{
					obj.AddComponent<composeScene.ComposeLabelSetter>();
				}
				Transform transform = obj.transform;
				for (int i = 0; i < transform.childCount; i++)
				{
					BaseComponent.AttachFont(transform.GetChild(i).gameObject);
				}
			}
		}
		/// <summary>
		/// Replaces the last cnt characters of the sprite name with num zero-padded to cnt digits.
		/// With cnt 3 the format is "D03", so "Num_000" with num 42 becomes "Num_042". A name
		/// shorter than cnt makes Remove throw.
		/// </summary>
		protected static void SetupSpriteNum(UISprite sprite, int num, int cnt = 3)
		{
			string text = sprite.spriteName;
			text = text.Remove(text.Length - cnt, cnt);
			string newValue = string.Format("D0{0}", cnt);
			sprite.spriteName = text + num.ToString(newValue);
		}
		public bool initialized
		{
			get
			{
				return this._initialized;
			}
			protected set
			{
				this._initialized = value;
			}
		}
		protected virtual IEnumerator Start()
		{
			this._initialized = true;
			yield break;
		}
	}
}
