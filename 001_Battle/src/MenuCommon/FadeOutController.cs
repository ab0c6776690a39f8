using UnityEngine;

namespace MenuCommon
{
	/// <summary>
	/// A full-screen colour cover put on a panel: it goes from clear to its alpha over fadeTime, stays holdTime (an
	/// infinite hold stays until DeleteFade) and then removes itself. Callers wait on IsFadeOut before they change the
	/// screen underneath it.
	/// </summary>
	public class FadeOutController
	{
		private const string FADE_NAME = "FADE_OUT";
		// The size ScreenFade's black screen has: the whole UI area.
		private const int SCREEN_WIDTH = 1290;
		private const int SCREEN_HEIGHT = 778;

		private GameObject _fade;
		private Fader _fader;

		public GameObject CreateFadeOutCustom(string parentPath, int depth, float fadeTime, float holdTime, float alpha, Color color)
		{
			_fade = new GameObject(FADE_NAME);
			GameObject parent = GameObject.Find(parentPath);
			if (parent != null)
			{
				_fade.transform.parent = parent.transform;
				_fade.layer = parent.layer;
			}
			_fade.transform.localPosition = Vector3.zero;
			_fade.transform.localScale = Vector3.one;
			UITexture cover = _fade.AddComponent<UITexture>();
			cover.width = SCREEN_WIDTH;
			cover.height = SCREEN_HEIGHT;
			cover.depth = depth;
			cover.color = color;
			cover.alpha = fadeTime > 0f ? 0f : alpha;
			_fader = _fade.AddComponent<Fader>();
			_fader.Set(cover, fadeTime, holdTime, alpha);
			return _fade;
		}

		// True once the cover has reached its alpha (or is gone: nothing left to wait on).
		public bool IsFadeOut() { return _fader == null || _fader.Covered; }

		public void DeleteFade()
		{
			if (_fade != null) Object.Destroy(_fade);
			_fade = null;
			_fader = null;
		}

		// Runs the cover's alpha and hold time on its object.
		public class Fader : MonoBehaviour
		{
			private UITexture _cover;
			private float _fadeTime, _holdTime, _alpha, _time;

			public bool Covered { get { return _time >= _fadeTime; } }

			public void Set(UITexture cover, float fadeTime, float holdTime, float alpha)
			{
				_cover = cover;
				_fadeTime = fadeTime;
				_holdTime = holdTime;
				_alpha = alpha;
			}

			void Update()
			{
				_time += Time.deltaTime;
				_cover.alpha = _fadeTime > 0f ? _alpha * Mathf.Clamp01(_time / _fadeTime) : _alpha;
				if (_time >= _fadeTime + _holdTime) Destroy(gameObject);
			}
		}
	}
}
