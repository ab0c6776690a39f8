using UnityEngine;

namespace Battle.WaveAction
{
	/// <summary>The player's platoon walking off to the left while the stage scrolls (positions only; UpdatePosition puts units back on their cells).</summary>
	public class MovePlayerPlatoon : MonoBehaviour
	{
		public const float EXIT_DISTANCE = 12.0f;

		ObjectBase[] _units;
		float _speed;
		float _moved;

		public static MovePlayerPlatoon CreateGameObjectWithScript(ObjectBase[] units, WaveActionSubPhaseItem.ChildProcessCommonData common)
		{
			MovePlayerPlatoon p = new GameObject("MovePlayerPlatoon").AddComponent<MovePlayerPlatoon>();
			p._units = units;
			return p;
		}

		public void SetSpeed(float speed) { _speed = speed; }

		void Update()
		{
			if (IsEnd()) return;
			float step = _speed * Time.deltaTime;
			_moved += step;
			foreach (ObjectBase u in _units)
			{
				if (u != null) u.SetPosition(u.GetPosition() - new Vector3(step, 0, 0));
			}
		}

		public bool IsEnd() { return _moved >= EXIT_DISTANCE; }

		public void DestroySelfGameObject() { Destroy(gameObject); }
	}

	/// <summary>The move effect between waves (WaveActionEffectParam); the art is a placeholder object that lives until CreateEnd's time has passed.</summary>
	public class MoveEffectPlay : MonoBehaviour
	{
		float _endTime = -1f;

		public static MoveEffectPlay CreateGameObjectWithScript(WaveActionSubPhaseItem.ChildProcessCommonData common)
		{
			return new GameObject("MoveEffectPlay").AddComponent<MoveEffectPlay>();
		}

		public void CreateEnd(float addTime) { _endTime = addTime; }

		void Update()
		{
			if (_endTime < 0f) return;
			_endTime -= Time.deltaTime;
			if (_endTime < 0f) Destroy(gameObject);
		}
	}
}

namespace Battle.WaveAction.MissionStart
{
	/// <summary>"WAVE n/max" banner at the mission start; it goes away once the stage has stopped scrolling.</summary>
	public class MissionStartUI : MonoBehaviour
	{
		public static MissionStartUI CreateGameObjectWithScript(GameObject uiRoot, int wave, int waveMax)
		{
			return WaveMove.WaveMoveUI.CreateBanner<MissionStartUI>("MissionStartUI", uiRoot, wave, waveMax);
		}

		public void SetStageBgMoveEnd() { Destroy(gameObject); }
	}
}

namespace Battle.WaveAction.WaveMove
{
	/// <summary>"WAVE n/max" banner while moving to the next wave.</summary>
	public class WaveMoveUI : MonoBehaviour
	{
		public static WaveMoveUI CreateGameObjectWithScript(GameObject uiRoot, int wave, int waveMax)
		{
			return CreateBanner<WaveMoveUI>("WaveMoveUI", uiRoot, wave, waveMax);
		}

		internal static T CreateBanner<T>(string name, GameObject uiRoot, int wave, int waveMax) where T : Component
		{
			GameObject go = new GameObject(name);
			if (uiRoot != null) go.transform.parent = uiRoot.transform;
			GameObject label = new GameObject("Label");
			label.transform.parent = go.transform;
			label.AddComponent<UILabel>().text = string.Format("WAVE {0}/{1}", wave, waveMax);
			return go.AddComponent<T>();
		}

		public void SetStageBgMoveEnd() { Destroy(gameObject); }

		public void Cancel() { Destroy(gameObject); }
	}
}
