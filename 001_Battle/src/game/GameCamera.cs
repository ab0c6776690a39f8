/*
 * A singleton camera that plays animator motions chosen by number, applying a priority rule, and
 * casts rays from screen points against one physics layer. Start waits for BrivoVioInstance to
 * report initialized before it caches the Camera and Animator and starts motion 0. Calling
 * SetMotion, IsMotionStop or GetMainCameraRayHitTest before then fails on null components.
 */
using UnityEngine;
using System.Collections;
using brivovio;

namespace game
{
	/// <summary>
	/// ゲームカメラ
	/// </summary>
	public class GameCamera : TBsingletonMonoBehaviour<GameCamera>
	{
		Camera 				mainCamera;

		protected Animator 	_animator;
		protected int 		_motionNo;

		//--------------------------------
		public static void SetMotion(int no)
		{
			// A new motion plays when the camera is idle in motion 0's state, when motion 0 is
			// requested, or when the requested priority is not lower than the current one.
			// Example: with priorities 3 current and 2 requested, nothing happens unless idle.
			if (IsMotionStop () || no == 0 || g_db.CameraMotion.get_priority(Instance._motionNo) <= g_db.CameraMotion.get_priority(no)) {
				string motName = g_db.CameraMotion.get_motName(no);
				// Restarts the named state from its beginning.
				Instance._animator.Play (motName, -1, 0.0f);
				Instance._motionNo = no;
			}
		}
		public static bool IsMotionStop()
		{
			// Only base layer 0 is checked.
			AnimatorStateInfo	as1info = Instance._animator.GetCurrentAnimatorStateInfo (0);
			bool				res     = as1info.IsName (g_db.CameraMotion.get_motName(0));

			return		( res == true ) ? true : false;
		}
		void StopMotion()
		{
			SetMotion (0);
		}
		//--------------------------------
		IEnumerator Start()
		{
			while (TBsingletonMonoBehaviour<BrivoVioInstance>.Instance == null || !TBsingletonMonoBehaviour<BrivoVioInstance>.Instance.IsInitialize()) {
				yield return null;
			}
			mainCamera = GetComponent<Camera> ();
			_animator = GetComponent<Animator> ();

			_motionNo = 0;
			_animator.Play (g_db.CameraMotion.get_motName(0));
		}

		//--------------------
		void Update()
		{
			Vector2 vec2;
			vec2 = new Vector2();
			if (TBinput.GetTap(0, ref vec2)) {
			} else if(TBinput.GetTouchCount() == 1) {
			}
		}

		//==============================
		public bool GetMainCameraRayHitTest(Vector3 screenPosition, int GroundLayer, out Vector3 HitPoint)
		{
			Ray screenRay = mainCamera.ScreenPointToRay(screenPosition);
			RaycastHit hitInfo = new RaycastHit();
			
			// GroundLayer is a layer index from 0 to 31, turned into a single-bit mask. Layer 8,
			// for example, gives 256.
			int layerMask = 1 << GroundLayer;
			if(Physics.Raycast(screenRay, out hitInfo, Mathf.Infinity, layerMask))
			{
				Vector3 retPos = new Vector3(hitInfo.point.x, hitInfo.point.y, hitInfo.point.z);
				HitPoint = retPos;
				return true;
			}
			// A miss returns false with a zero point.
			HitPoint = Vector3.zero;
			return false;
		}
		
		//=============================
	}
}
