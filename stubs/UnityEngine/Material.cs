// Stand-in for UnityEngine's Material and Shader (engine not available here): named property values, no drawing.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Shader : Object
	{
		/// <summary>
		/// Any name gives a new shader here, even an unknown one; Unity's Shader.Find gives null
		/// for a shader it cannot find.
		/// </summary>
		public static Shader Find(string name) => new Shader { name = name };
	}

	public class Material : Object
	{
		Dictionary<string, object> props = new Dictionary<string, object>();
		Material propsOwner;

		public Material(Shader shader) { this.shader = shader; name = ""; propsOwner = this; }
		public Material(Material source)
		{
			name = source.name; shader = source.shader;
			props = new Dictionary<string, object>(source.props); propsOwner = this;
		}

		public Shader shader { get; set; }
		public Texture mainTexture { get => Get<Texture>("_MainTex"); set => Put("_MainTex", value); }
		public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }

		public void SetFloat(string propertyName, float value) => Put(propertyName, value);
		public float GetFloat(string propertyName) => Get<float>(propertyName);
		public void SetColor(string propertyName, Color value) => Put(propertyName, value);
		public Color GetColor(string propertyName) => props.TryGetValue(propertyName, out var v) ? (Color)v : Color.white;

		T Get<T>(string key) => props.TryGetValue(key, out var v) ? (T)v : default;
		// A member-wise copy (Instantiate) shares the table until its first write.
		void Put(string key, object value)
		{
			if (!ReferenceEquals(propsOwner, this)) { props = new Dictionary<string, object>(props); propsOwner = this; }
			props[key] = value;
		}
	}
}
