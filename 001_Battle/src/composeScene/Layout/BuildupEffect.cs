/*
 * Plays the build-up animation. Initialize creates an empty container under "2DUI", waits a frame,
 * then instantiates the effect prefab hidden and adds a tween controller to the character stand
 * pivot. StartEffect sets up face icons for the non-zero materials, resets the stand transforms,
 * queues the unit id, builds two animation events and starts a coroutine chain that loads the
 * unit's textures and atlas from asset bundles. After loading and a 0.25-second wait, event 0
 * runs; its hook stops the stand tween and, once the shake ends, sets up event 1, whose hook ends
 * the per-frame loop and calls the finish handler. Initialize must run before StartEffect.
 */
using System;
using UnityEngine;

namespace composeScene.Layout
{
	public class BuildupEffect : UnitEffectBase
	{
		public class EventIndex
		{
			public const int EFFECT1 = 0;

			public const int EFFECT2 = 1;

			public const int MAX = 2;
		}

		/// <summary>
		/// Animation event that also drives the face-icon viewer on its target and counts as
		/// finished only once all icons are erased.
		/// </summary>
		private class MaterialViewEvent : LayoutEffect.EffectAnimationEvent
		{
			[SerializeField]
			private LayoutEffect.GimmickBuildupFaceIcon viewerObject;

			protected override void Initialize(int settableEventCount, GameObject rootObj, string tableName, int targetIndex)
			{
				base.Initialize(settableEventCount, rootObj, tableName, targetIndex);
				viewerObject = this._target.GetComponent<LayoutEffect.GimmickBuildupFaceIcon>();
			}

			public void SetIconCount(int count)
			{
				viewerObject.SetIconCount(count);
			}

			public override bool IsFinished()
			{
				return viewerObject.IsAllErased();
			}
		}

		private const int UNKOWN = -1;

		private GameObject sceneObject;

		private GameObject effectObject;

		[SerializeField]
		private LayoutEffect.EffectAnimationEvent[] effectEvent;

		private int execUnitId;

		private int nowLevel;

		private bool effectFlag;

		private LayoutEffect.GimmickBuildupFaceIcon iconViewObject;

		[SerializeField]
		protected Common.TweenController _standTweenerController;

		private int iconToatlCount;

		private int iconEraseCount;

		private UIAtlas faceAtlas;

		/// <summary>
		/// Unit ids waiting for resource loading; StartLoadResource takes one at a time until the
		/// queue is empty.
		/// </summary>
		private System.Collections.Generic.Queue<int> unitIdQueue = new System.Collections.Generic.Queue<int>();

		private bool playEffect;

		private UnitLayoutBase.DefaultHandler execStandTweenFinish;

		protected override GameObject InstanceObject
		{
			get
			{
				return sceneObject;
			}
		}

		public override int[] LODNumbers
		{
			get
			{
				return new int[2] { SCENE_OBJ_ID, BUNDLE_CLIP_ATLAS_ID };
			}
		}

		private const int SCENE_OBJ_ID = 152;

		private const int BUNDLE_CLIP_ATLAS_ID = 153;

		public override System.Collections.IEnumerator Initialize()
		{
			GameObject rootObject = GameObject.Find("2DUI");
			GameObject cacheObject = null;
			cacheObject = new GameObject("Unit_BuildupEffect");
			cacheObject.transform.parent = rootObject.transform;
			cacheObject.transform.localPosition = Vector3.zero;
			cacheObject.transform.localScale = Vector3.one;
			sceneObject = cacheObject;
			yield return null;
			effectObject = CreateObjectFromTableNoParent(152, sceneObject);
			effectObject.SetActive(false);
			iconViewObject = effectObject.GetComponent<LayoutEffect.GimmickBuildupFaceIcon>();
			cacheObject = UnitLayoutBase.SearchObject(effectObject, "Chr_Stand_PosAnm");
			_standTweenerController = cacheObject.AddComponent<Common.TweenController>();
			_standTweenerController.RegisterTweenAnimations(cacheObject, 1, false, true);
			effectEvent = new LayoutEffect.EffectAnimationEvent[2];
		}

		private System.Collections.IEnumerator WaitMethod(float seconds, Action waitAction)
		{
			yield return new WaitForSeconds(seconds);
			if (waitAction != null)
			{
				waitAction();
			}
		}

		/// <summary>
		/// Each non-zero entry in materials adds one icon and reloads the face atlas for it, and
		/// zeros are skipped, so [12, 0, 7] yields two icons. A zero buildUpLimitValue selects
		/// playing index 1 and the plain event table; any other value selects index 0 and the "_02"
		/// table.
		/// </summary>
		public void StartEffect(int upId, int[] materials, int buildUpLimitValue, UnitLayoutBase.DefaultHandler execStandTweenFinish)
		{
			this.execStandTweenFinish = execStandTweenFinish;
			effectObject.SetActive(false);
			int num = 0;
			for (int i = 0; i < materials.Length; i++)
			{
				int num2 = materials[i];
				if (num2 != 0)
				{
					faceAtlas = UnitLayoutBase.LoadFaceAtlas(num2);
					iconViewObject.SetFaceAtlas(faceAtlas);
					iconViewObject.SetupIcon(num2, EraseIcon);
					num++;
				}
			}
			iconViewObject.SetIconCount(num);
			iconViewObject.SetPlayingIndex((buildUpLimitValue == 0) ? 1 : 0);
			iconEraseCount = 0;
			iconToatlCount = num;
			GameObject gameObject = UnitLayoutBase.SearchObject(effectObject, "Chr_Stand_PosAnm");
			gameObject.transform.localPosition = Vector3.zero;
			gameObject.transform.localScale = Vector3.one;
			gameObject = UnitLayoutBase.SearchObject(gameObject, "Chr_Stand");
			gameObject.transform.localPosition = Vector3.zero;
			gameObject.transform.localScale = Vector3.one;
			nowLevel = upId;
			unitIdQueue.Enqueue(upId);
			effectFlag = buildUpLimitValue != 0;
			SetupEffectAnimationEvents();
			StartLoadResource();
		}

		/// <summary>
		/// Moves the next queued id into execUnitId, which the loading coroutine reads.
		/// </summary>
		private void StartLoadResource()
		{
			execUnitId = unitIdQueue.Dequeue();
			StartCoroutine("LoadResourceByUnit");
		}

		/// <summary>
		/// For each of the texture, alpha and atlas labels not yet loaded, waits for the bundle.
		/// The two textures are added to the texture list and their bundle objects unloaded, while
		/// the atlas gets its material. A non-positive atlas label skips loading. When the queue is
		/// empty the stand is set up; otherwise the next id is loaded.
		/// </summary>
		private System.Collections.IEnumerator LoadResourceByUnit()
		{
			int uiLabel = g_db.UnitParam.get_atlasBundleLabel(execUnitId);
			int unitTexLabel = g_db.UIParam.get_atlasComponent(uiLabel, 0);
			int unitAlphaLabel = g_db.UIParam.get_atlasComponent(uiLabel, 2);
			if (uiLabel > 0)
			{
				if (!AttractInput.AttractUserInput.Singleton.IsLoaded(unitTexLabel))
				{
					TBassetBundleHandle handle = AttractInput.AttractUserInput.Singleton.GetUIBundle().AddBundleLoad(unitTexLabel);
					yield return StartCoroutine(handle.Wait());
					Texture2D bundleTex = AttractInput.AttractUserInput.Singleton.GetUIBundle().CreateBundleObjectFromTable(unitTexLabel) as Texture2D;
					AttractInput.AttractUserInput.Singleton.AddTextureList(unitTexLabel, bundleTex);
					AttractInput.AttractUserInput.Singleton.GetUIBundle().BundleObjectUnload(unitTexLabel);
				}
				if (!AttractInput.AttractUserInput.Singleton.IsLoaded(unitAlphaLabel))
				{
					TBassetBundleHandle handle = AttractInput.AttractUserInput.Singleton.GetUIBundle().AddBundleLoad(unitAlphaLabel);
					yield return StartCoroutine(handle.Wait());
					Texture2D bundleTex = AttractInput.AttractUserInput.Singleton.GetUIBundle().CreateBundleObjectFromTable(unitAlphaLabel) as Texture2D;
					AttractInput.AttractUserInput.Singleton.AddTextureList(unitAlphaLabel, bundleTex);
					AttractInput.AttractUserInput.Singleton.GetUIBundle().BundleObjectUnload(unitAlphaLabel);
				}
				if (!AttractInput.AttractUserInput.Singleton.IsLoaded(uiLabel))
				{
					TBassetBundleHandle handle = AttractInput.AttractUserInput.Singleton.GetUIBundle().AddBundleLoad(uiLabel);
					yield return StartCoroutine(handle.Wait());
					AttractInput.AttractUserInput.Singleton.SetAtlasMaterial(uiLabel, 3);
				}
			}
			if (unitIdQueue.Count <= 0)
			{
				SetupResource();
			}
			else
			{
				StartLoadResource();
			}
		}

		private void SetupResource()
		{
			GameObject gameObject = UnitLayoutBase.SearchObject(effectObject, "Chr_Stand");
			SetupStandSprite(gameObject, nowLevel);
			// Cleared here so the delayed PlayEffect starts the events; setting the flag there
			// keeps a second call from running them twice.
			playEffect = false;
			StartCoroutine(WaitMethod(0.25f, delegate
			{
				PlayEffect();
			}));
		}

		/// <summary>
		/// Called by the icon viewer once per erased icon; only the first erasure starts the stand
		/// tween forward.
		/// </summary>
		private void EraseIcon(int faceIndex)
		{
			iconEraseCount++;
			if (iconEraseCount == 1)
			{
				_standTweenerController.PlayFoward(true);
			}
		}

		private void PlayEffect()
		{
			if (!playEffect)
			{
				effectEvent[0].RunEvent(0);
				playEffect = true;
				StartCoroutine("PlayingEffect");
			}
		}

		private void StartWaitShakeAnimation()
		{
			_standTweenerController.Stop();
			StartCoroutine(WaitShakeAnimation());
		}

		/// <summary>
		/// Waits until the stopped tween reports it has ended, then returns pivot and stand to
		/// origin and unit scale before setting up event 1.
		/// </summary>
		private System.Collections.IEnumerator WaitShakeAnimation()
		{
			while (!_standTweenerController.IsStopAnimation())
			{
				yield return null;
			}
			GameObject pivotObj = UnitLayoutBase.SearchObject(effectObject, "Chr_Stand_PosAnm");
			pivotObj.transform.localPosition = Vector3.zero;
			pivotObj.transform.localScale = Vector3.one;
			pivotObj = UnitLayoutBase.SearchObject(pivotObj, "Chr_Stand");
			pivotObj.transform.localPosition = Vector3.zero;
			pivotObj.transform.localScale = Vector3.one;
			effectEvent[1].Setup();
		}

		private void StopEffect()
		{
			playEffect = false;
		}

		/// <summary>
		/// Ticks both events every frame while playEffect holds, including event 1 before its
		/// Setup; after StopEffect clears the flag, it calls the finish handler once.
		/// </summary>
		private System.Collections.IEnumerator PlayingEffect()
		{
			while (playEffect)
			{
				LayoutEffect.EffectAnimationEvent[] array = effectEvent;
				foreach (LayoutEffect.EffectAnimationEvent effectAnimationEvent in array)
				{
					effectAnimationEvent.Update();
				}
				yield return null;
			}
			if (execStandTweenFinish != null)
			{
				execStandTweenFinish();
			}
			// StopCoroutine with a name only affects coroutines started by that name, as
			// PlayEffect does.
			StopCoroutine("PlayingEffect");
		}

		/// <summary>
		/// Rebuilt on every StartEffect: event 0 is hooked at slot 3 to StartWaitShakeAnimation and
		/// event 1 at slot 3 to StopEffect, with slot 4 cleared on both. Together these form the
		/// chain that ends the effect.
		/// </summary>
		private void SetupEffectAnimationEvents()
		{
			string tableName = string.Empty;
			tableName = (effectFlag ? "UpEvt_Buildup_Chr_Set01_02" : "UpEvt_Buildup_Chr_Set01");
			effectEvent[0] = LayoutEffect.EffectAnimationEvent.Create<MaterialViewEvent>(effectObject, 0, tableName, -1);
			effectEvent[1] = LayoutEffect.EffectAnimationEvent.Create<LayoutEffect.EffectAnimationEvent>(effectObject, 0, "UpEvt_Buildup_Chr_Set02", -1);
			effectEvent[0].RegisterEvent(3, StartWaitShakeAnimation);
			effectEvent[0].ClearEvent(4);
			effectEvent[1].RegisterEvent(3, StopEffect);
			effectEvent[1].ClearEvent(4);
		}

		public override void SetActive(bool flag)
		{
			base.SetActive(flag);
		}

		public override void SetVisibility(bool flag)
		{
			if (sceneObject != null)
			{
				sceneObject.SetActive(flag);
			}
		}
	}
}

/// <summary>
/// Adds no members; gives BuildupEffect a second name in the global namespace.
/// </summary>
internal class UnitLayoutBuildupEffect : composeScene.Layout.BuildupEffect
{
}
