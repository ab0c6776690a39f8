// Stand-in for UnityEngine's LayerMask (engine not available here): layer names to numbers. Unity's built-in
// layers keep their numbers; a project layer name (no project settings here) gets the next free user layer
// (8..31) the first time it is asked for, so a name always maps to the same number.
using System.Collections.Generic;

namespace UnityEngine
{
	public struct LayerMask
	{
		static readonly List<string> names = new List<string>
			{ "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };

		public int value;

		public static int NameToLayer(string layerName)
		{
			if (string.IsNullOrEmpty(layerName)) return -1;
			int i = names.IndexOf(layerName);
			if (i >= 0) return i;
			if (names.Count >= 32) return -1;
			names.Add(layerName);
			return names.Count - 1;
		}
		public static string LayerToName(int layer) => layer >= 0 && layer < names.Count ? names[layer] : "";

		public static implicit operator int(LayerMask m) => m.value;
		public static implicit operator LayerMask(int v) => new LayerMask { value = v };
	}
}
