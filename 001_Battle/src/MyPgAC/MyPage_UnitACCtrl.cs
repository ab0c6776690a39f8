using UnityEngine;

namespace MyPgAC
{
	/// <summary>
	/// One unit actor of My page: its model placed by MyPageUnitParam row pos, the face blink, and
	/// the idle motion that MyPageMotionControl plays; each ChangePattern moves on to the row's next
	/// action pattern (MyPageMotionPattern gives its motion state).
	/// </summary>
	public class MyPage_UnitACCtrl
	{
		MyPage_UnitACMgr _mgr;
		GameObject _model;
		MyPageMotionControl _motion;
		int _unitId;
		int _pos;
		int _pattern;
		int[] _patterns;

		public MyPage_UnitACCtrl(MyPage_UnitACMgr mgr)
		{
			_mgr = mgr;
		}

		public void Initilaize(GameObject model, int unit_id, int level, int pos, int exceed)
		{
			_model = model;
			_unitId = unit_id;
			_pos = pos;
			_pattern = 0;
			DBaccessor.MYPAGEUNITPARAM r = g_db.MyPageUnitParam[pos];
			_patterns = new int[] { r.actionPattern1, r.actionPattern2, r.actionPattern3, r.actionPattern4, r.actionPattern5,
				r.actionPattern6, r.actionPattern7, r.actionPattern8, r.actionPattern9, r.actionPattern10 };
			model.transform.localPosition = new Vector3(g_db.MyPageUnitParam.get_posX(pos), g_db.MyPageUnitParam.get_posY(pos), g_db.MyPageUnitParam.get_posZ(pos));
			model.transform.localScale = new Vector3(g_db.MyPageUnitParam.get_scaleX(pos), g_db.MyPageUnitParam.get_scaleY(pos), g_db.MyPageUnitParam.get_scaleZ(pos));
			model.transform.localRotation = Quaternion.Euler(0, g_db.MyPageUnitParam.get_rotationY(pos), 0);
			Battle.ModelObject face = model.GetComponent<Battle.ModelObject>();
			if (face != null)
			{
				BlinkController.CreateObject(model, unit_id, face.SetTextureId);
			}
			model.AddComponent<MyPage_ColliderParam>()._modelNo = pos;
			_motion = model.GetComponentInChildren<MyPageMotionControl>();
			_motion.SetMotionControl(_motion.GetComponent<Animator>());
			_motion.InitializeState(MyPageMotionControl.MOT_STATE.MT_WAIT, pos % 2);
		}

		public int UnitId { get { return _unitId; } }
		public MyPageMotionControl.MOT_STATE State { get; private set; }

		// The next non-zero action pattern of the row, from the first again after the last.
		public void ChangePattern()
		{
			for (int i = 0; i < _patterns.Length; i++)
			{
				int pattern = _patterns[_pattern];
				_pattern = (_pattern + 1) % _patterns.Length;
				if (pattern > 0)
				{
					SetState((MyPageMotionControl.MOT_STATE)g_db.MyPageMotionPattern.get_stateNo(pattern));
					return;
				}
			}
		}

		void SetState(MyPageMotionControl.MOT_STATE state)
		{
			State = state;
			_motion.ChangeMotionState(state, _pos % 2);
		}

		// The motion plays on the Animator; nothing here runs on the shared timer.
		public void OnUpdate(float time)
		{
		}

		// These actors have no animation of their own for a menu change; each is ready at once.
		public bool IsChangeUIRoutine() { return true; }
		public void ChangeUIMode() { _mgr.EndReadyChangeUI(_pos); }

		public void ContactTouch() { SetState(MyPageMotionControl.MOT_STATE.MT_SALUTE); }

		// Every unit salutes; the salute has no length here, so it ends at once.
		public void AllSalute()
		{
			if (State != MyPageMotionControl.MOT_STATE.MT_SALUTE) SetState(MyPageMotionControl.MOT_STATE.MT_SALUTE_WAIT);
			_mgr.AllSaluteEnd(_pos);
		}

		public void ChangeActive(bool active) { _model.SetActive(active); }

		public void Reset(int pos)
		{
			_pattern = 0;
			SetState(MyPageMotionControl.MOT_STATE.MT_WAIT);
		}

		public void CahceObj(GameObject parent) { _model.transform.parent = parent.transform; }

		// No voice is loaded for these actors.
		public void ReleaseVoice()
		{
		}
	}
}
