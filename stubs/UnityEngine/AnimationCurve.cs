// Stand-in for UnityEngine's AnimationCurve and Keyframe (engine not available here): sorted keys, Hermite evaluation, clamped ends.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Keyframe
	{
		public float time, value, inTangent, outTangent;

		public Keyframe(float time, float value) : this(time, value, 0f, 0f) { }
		public Keyframe(float time, float value, float inTangent, float outTangent)
		{
			this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent;
		}
	}

	public class AnimationCurve
	{
		readonly List<Keyframe> _keys = new List<Keyframe>();

		public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

		public Keyframe[] keys
		{
			get => _keys.ToArray();
			set { _keys.Clear(); if (value != null) foreach (var k in value) AddKey(k); }
		}
		public int length => _keys.Count;
		public Keyframe this[int index] => _keys[index];

		// Keeps the keys sorted by time; a key at a time that already has one is refused (-1).
		public int AddKey(Keyframe key)
		{
			int i = 0;
			while (i < _keys.Count && _keys[i].time < key.time) i++;
			if (i < _keys.Count && _keys[i].time == key.time) return -1;
			_keys.Insert(i, key);
			return i;
		}
		public int AddKey(float time, float value) => AddKey(new Keyframe(time, value));
		public void RemoveKey(int index) => _keys.RemoveAt(index);

		public float Evaluate(float time)
		{
			int n = _keys.Count;
			if (n == 0) return 0f;
			// A time outside the keys always clamps to the first or last value. Unity's curve can
			// also loop or ping-pong there through preWrapMode and postWrapMode, which this stub
			// lacks.
			if (time <= _keys[0].time) return _keys[0].value;
			if (time >= _keys[n - 1].time) return _keys[n - 1].value;
			int i = 1;
			while (_keys[i].time < time) i++;
			Keyframe a = _keys[i - 1], b = _keys[i];
			if (float.IsInfinity(a.outTangent) || float.IsInfinity(b.inTangent)) return a.value;
			float dt = b.time - a.time, s = (time - a.time) / dt, s2 = s * s, s3 = s2 * s;
			return (2f * s3 - 3f * s2 + 1f) * a.value + (s3 - 2f * s2 + s) * a.outTangent * dt
				+ (-2f * s3 + 3f * s2) * b.value + (s3 - s2) * b.inTangent * dt;
		}
	}
}
