// Stand-in for UnityEngine's Animator, AnimatorStateInfo and RuntimeAnimatorController (engine not available here):
// remembers the state played on each layer and when; with no clips, every state lasts stateLength seconds
// (normalizedTime counts up from the start) and there are no automatic transitions. Parameters are stored.
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
	public class RuntimeAnimatorController : Object { }

	public struct AnimatorStateInfo
	{
		internal int fullHash, shortHash;
		public float normalizedTime { get; internal set; }
		public float length { get; internal set; }
		public int nameHash => fullHash;
		public bool IsName(string name) { int h = Animator.StringToHash(name); return h == fullHash || h == shortHash; }
	}

	public class Animator : Behaviour
	{
		class LayerState { public int full, shortH; public float start, startNorm; }

		public static float stateLength = 1f;

		readonly Dictionary<int, LayerState> layers = new Dictionary<int, LayerState>();
		readonly Dictionary<int, object> parameters = new Dictionary<int, object>();

		public RuntimeAnimatorController runtimeAnimatorController { get; set; }

		public static int StringToHash(string name) => (int)Crc32.Compute(Encoding.UTF8.GetBytes(name ?? ""), 0, Encoding.UTF8.GetByteCount(name ?? ""));

		public void Play(string stateName) => Play(stateName, -1, float.NegativeInfinity);
		public void Play(string stateName, int layer, float normalizedTime)
		{
			if (layer < 0) layer = 0;
			string full = stateName.Contains(".") ? stateName : (layer == 0 ? "Base Layer." : "Layer" + layer + ".") + stateName;
			string shortName = stateName.Substring(stateName.LastIndexOf('.') + 1);
			Set(layer, StringToHash(full), StringToHash(shortName), normalizedTime);
		}
		public void Play(int stateNameHash, int layer, float normalizedTime) => Set(layer < 0 ? 0 : layer, stateNameHash, stateNameHash, normalizedTime);

		// No blending here: a cross-fade switches at once.
		public void CrossFade(string stateName, float transitionDuration) => Play(stateName, -1, float.NegativeInfinity);
		public void CrossFade(string stateName, float transitionDuration, int layer, float normalizedTime) => Play(stateName, layer, normalizedTime);

		// NegativeInfinity (Unity's "keep the time") restarts here, as the state was not playing before.
		void Set(int layer, int full, int shortH, float normalizedTime)
		{
			layers[layer] = new LayerState { full = full, shortH = shortH, start = Time.time, startNorm = float.IsInfinity(normalizedTime) ? 0f : normalizedTime };
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			if (!layers.TryGetValue(layerIndex, out var s)) return new AnimatorStateInfo { length = stateLength };
			return new AnimatorStateInfo
			{
				fullHash = s.full, shortHash = s.shortH, length = stateLength,
				normalizedTime = s.startNorm + (Time.time - s.start) / stateLength,
			};
		}

		public void SetTrigger(string name) => parameters[StringToHash(name)] = true;
		public void SetTrigger(int id) => parameters[id] = true;
		public void SetBool(string name, bool value) => parameters[StringToHash(name)] = value;
		public void SetInteger(string name, int value) => parameters[StringToHash(name)] = value;
	}
}
