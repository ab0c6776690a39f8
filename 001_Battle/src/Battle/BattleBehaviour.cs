using UnityEngine;

namespace Battle
{
	/// <summary>
	/// Base of the battle components: the ready flag (TBmonoBehaviour.initialized, set at the end of
	/// a subclass's start-up and polled by its creator) and lookups by object name.
	/// </summary>
	public class BattleBehaviour : brivovio.TBmonoBehaviour
	{
		/// <summary>Set by a view at the end of its Start; its Update does nothing until then.</summary>
		protected bool _updateInitialized;

		/// <summary>Depth-first search below root (root included) for an object with this name.</summary>
		public static GameObject SearchObject(GameObject root, string name)
		{
			if (root == null) return null;
			Transform t = SearchTrnasform(root.transform, name);
			return (t != null) ? t.gameObject : null;
		}

		public static Transform SearchTrnasform(Transform root, string name)
		{
			if (root == null) return null;
			if (root.name == name) return root;
			for (int i = 0; i < root.childCount; i++)
			{
				Transform t = SearchTrnasform(root.GetChild(i), name);
				if (t != null) return t;
			}
			return null;
		}

		/// <summary>New object with the component T, named name, under parent (or at the top).</summary>
		public static T CreateGameObject<T>(string name, GameObject parent) where T : Component
		{
			GameObject obj = new GameObject(name);
			if (parent != null) obj.transform.parent = parent.transform;
			return obj.AddComponent<T>();
		}
	}
}
