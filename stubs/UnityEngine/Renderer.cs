// Stand-in for UnityEngine's Renderer, MeshRenderer and LineRenderer (engine not available here): materials, visibility
// flag and line points; nothing is drawn. A renderer starts with one blank material (prefab art is not here).
namespace UnityEngine
{
	public class Renderer : Component
	{
		Material[] mats = { new Material((Shader)null) { name = "Default-Material" } };
		bool instanced;

		public bool enabled { get; set; } = true;

		public Material sharedMaterial { get => mats.Length > 0 ? mats[0] : null; set { mats = new[] { value }; instanced = false; } }
		public Material[] sharedMaterials { get => (Material[])mats.Clone(); set { mats = (Material[])value.Clone(); instanced = false; } }

		// Like Unity: the first read gives this renderer its own copies; each read returns a new array of them.
		public Material[] materials
		{
			get
			{
				if (!instanced)
				{
					for (int i = 0; i < mats.Length; i++)
						if (mats[i] != null) mats[i] = new Material(mats[i]) { name = mats[i].name + " (Instance)" };
					instanced = true;
				}
				return (Material[])mats.Clone();
			}
			set { mats = (Material[])value.Clone(); instanced = true; }
		}

		// No mesh here: an empty box at the object's position.
		public Bounds bounds => new Bounds(transform.position, Vector3.zero);
	}

	public class MeshRenderer : Renderer { }

	public class LineRenderer : Renderer
	{
		Vector3[] points = new Vector3[0];

		// The point count comes from art that is not here, so the list grows to the index set.
		public void SetPosition(int index, Vector3 position)
		{
			if (index >= points.Length) System.Array.Resize(ref points, index + 1);
			points[index] = position;
		}
	}
}
