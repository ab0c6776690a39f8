using UnityEngine;

namespace LayoutEffect
{
	/// <summary>
	/// A drawn unit's tag in the draw effect: it moves in (IsFinished once MOVE_IN_TIME has passed since
	/// Reset), then, while m_Visible, circles with the phase m_TimeCount (0 to GetCyclePeriod).
	/// </summary>
	public class GachaTagObject : MonoBehaviour
	{
		const float MOVE_IN_TIME = 0.5f;
		const float CYCLE_PERIOD = 4f;
		const float RADIUS = 200f;
		public float m_TimeCount;
		public bool m_Visible;
		float _startTime;

		public float GetCyclePeriod { get { return CYCLE_PERIOD; } }

		public bool IsFinished() { return Time.time - _startTime >= MOVE_IN_TIME; }

		public void Reset()
		{
			_startTime = Time.time;
			m_TimeCount = 0f;
			m_Visible = false;
		}

		void Update()
		{
			if (!m_Visible) return;
			float angle = m_TimeCount / CYCLE_PERIOD * 2f * Mathf.PI;
			transform.localPosition = new Vector3(Mathf.Cos(angle) * RADIUS, Mathf.Sin(angle) * RADIUS, 0f);
		}
	}
}
