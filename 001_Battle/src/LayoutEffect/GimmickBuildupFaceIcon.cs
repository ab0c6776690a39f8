using System;
using System.Collections.Generic;
using UnityEngine;

namespace LayoutEffect
{
	/// <summary>
	/// The material faces of the build-up effect: one face per material unit, erased one a frame
	/// once playing (each erase reported to the face's handler).
	/// </summary>
	public class GimmickBuildupFaceIcon : MonoBehaviour
	{
		readonly List<Action<int>> _faces = new List<Action<int>>();
		UIAtlas _atlas;
		int _count;
		int _erased;
		int _playingIndex = -1;

		public void SetFaceAtlas(UIAtlas atlas) { _atlas = atlas; }

		public void SetupIcon(int unitId, Action<int> eraseHandler) { _faces.Add(eraseHandler); }

		public void SetIconCount(int count) { _count = count; _erased = 0; }

		public void SetPlayingIndex(int index) { _playingIndex = index; }

		public bool IsAllErased() { return _erased >= _count; }

		void Update()
		{
			if (_playingIndex < 0 || _erased >= _count) return;
			Action<int> handler = _erased < _faces.Count ? _faces[_erased] : null;
			_erased++;
			if (handler != null) handler(_erased - 1);
			if (_erased >= _count) _faces.Clear();
		}
	}
}
