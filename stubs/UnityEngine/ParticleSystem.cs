// Stand-in for UnityEngine's ParticleSystem (engine not available here): no particles, only the play state. It plays
// from when it is made (play on awake); a non-looping system stays alive for duration seconds of unpaused play.
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		public float duration { get; set; } = 5f;
		public bool loop { get; set; }

		bool playing = true, paused;
		float played, since = Time.time; // seconds played before `since`, start of the current run

		float elapsed => played + (playing && !paused ? Time.time - since : 0f);

		public bool IsAlive() => playing && (loop || elapsed < duration);

		public void Play()
		{
			if (paused) paused = false;
			else if (!IsAlive()) { playing = true; played = 0f; }
			else return;
			since = Time.time;
		}
		public void Pause() { if (playing && !paused) { played = elapsed; paused = true; } }
		public void Stop() { playing = false; paused = false; played = 0f; }
		public void Clear() { }
	}
}
