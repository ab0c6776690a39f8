/*
 * Base menu layout whose load and initialize coroutines only set flags. Its frame-in and frame-out
 * play an optional tween forward or backward, then poll every frame until the tween stops before
 * invoking the callback.
 */
namespace PvP.Menu
{
	using System;
	using UnityEngine;
	using System.Collections;
	using System.Collections.Generic;
	
	internal class LayoutBase : BaseUIComponent 
	{
		#region 변수

		[SerializeField] protected bool _isLoaded;											// 리소스 로드 유무 
		[SerializeField] protected Common.TweenController _tweenController;					// 겉처기 모션 관리 자

		#endregion 변수


		#region 프로퍼티

		// 로딩 유무 
		public bool IsLoaded	{ get { return _isLoaded; }}

		#endregion 프로퍼티


		#region 함수

		/// <summary>
		/// Finishes in one step after setting the flag; overrides can yield across several frames
		/// while loading.
		/// </summary>
		public virtual IEnumerator LoadResource()
		{
			_isLoaded = true;
			yield break;
		}

		public virtual IEnumerator Initialize()
		{
			_isInitialized = true;
			yield break;
		}

		// 겉처기 진행(메뉴 위치로 이동)
		public virtual void StartFrameIn(Action callback = null) 
		{
			if (_tweenController != null)				
			{
				_tweenController.PlayFoward(false);
			}
			
			StartCoroutine(ConfirmFrameControl(callback));	
		}

		// 겉처기 진행(메뉴 위치 리턴)
		public virtual void StartFrameOut(Action callback = null) 
		{
			if (_tweenController != null)				
			{
				_tweenController.PlayReverse(false);
			}

			StartCoroutine(ConfirmFrameControl(callback));	
		}

		/// <summary>
		/// If the animation is already stopped, the callback runs inside StartCoroutine, before the
		/// StartFrame call returns.
		/// </summary>
		protected IEnumerator ConfirmFrameControl(Action callback)
		{
			while (IsStopedAnimation() == false)
			{
				yield return null;
			}
			
			if (callback != null) 
			{
				callback();
			}			
		}

		public virtual bool IsStopedAnimation() 
		{
			if (_tweenController != null) 
			{
				return _tweenController.IsStopAnimation();				
			}
			
			// Without a tween controller there is nothing to wait for.
			return true;
		}
		
		#endregion 함수
	}
}
