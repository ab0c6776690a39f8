using UnityEngine;
using brivovio;

namespace uiSound
{
	/// <summary>
	/// Plays one SE a given time after a UI piece appears (UIParam LaterSeconds), then removes itself.
	/// </summary>
	public class UISoundClass : MonoBehaviour
	{
		private int _sound;
		private float _delay;

		public void Initialize(int sound, float delay)
		{
			_sound = sound;
			_delay = delay;
		}

		void Update()
		{
			_delay -= Time.deltaTime;
			if (_delay > 0f) return;
			TBaudio.Play(_sound);
			Destroy(this);
		}
	}
}
