/*
 * Plays the acquisition effect for a newly obtained unit. Initialize builds the character and door
 * gimmicks from table entries. StartEffect queues the unit ID and starts coroutines that load its
 * texture, alpha and UI bundles, build the textures and atlas material, wait for the voice
 * controller, and then set up the stand sprite, rarity stars and a chain of four animation events.
 * PlayEffect runs the first event and updates all events each frame; their callbacks lead through
 * the door, rarity display and an optional tap wait into a fade-out that calls the caller's finish
 * handler. PlayEffect needs the events that loading creates, so it must wait until IsLoaded is
 * true.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Common.Unit;
using brivovio;
using AttractInput;

namespace LayoutEffect
{
	/// <summary>
	/// 新規取得ユニット演出クラス.
	/// </summary>
	public class EffectAcquireUnit : composeScene.UnitLayoutBase
	{
		private const int INVALID_VOICE_INDEX = -1;
		//  演出表示用オブジェクト
		[SerializeField]
		private GameObject _effectObj = null;
		//  扉演出オブジェクト
		[SerializeField]
		private GameObject _effectObjDoor = null;
		//  キャラ表示用オブジェクト
		[SerializeField]
		private GameObject _effectChrObj = null;
		//  レアリティ演出用ギミック
		private GimmickRarityStar _rarityStar = null;
		//  基礎レアリティ
		private int _defRarity;
		//  現在レアリティ
		private int _nowRarity;
		/// <summary>
		/// 演出シーケンス.
		/// </summary>
		[SerializeField]
		private EffectAnimationEvent[] _animationEvents = null;
		/// <summary>
		/// Alpha of the "Com_White" child of the character object. SetupResource resets it to 1 on
		/// each load.
		/// </summary>
		private AnimatedAlpha _whiteMaskalpha = null;
		//  読み込み用ユニットID
		private int _loadingUnitId;
		//  画面暗転用コントローラ
		private MenuCommon.FadeOutController _fadeOutController = null;
		/// <summary>
		/// Object created by AcquireFadeOut. It is destroyed when the fade completes or when Cancel
		/// runs.
		/// </summary>
		private GameObject _fadeOut = null;
		private UnitVoiceController _unitVoiceController = null;
		/// <summary>
		/// Handle of the voice started by PlayVoice. AcquireFadeOut stops this voice if it is still
		/// playing.
		/// </summary>
		private brivovio.TBaudio.Handle _handle;
		/// <summary>
		/// Caller hook that ExecuteInitialize invokes from index 3 of event 0.
		/// </summary>
		private LayoutEffect.EffectAnimationEvent.AccessHandler _initializeHandle;
		/// <summary>
		/// Caller hook that ExecuteOpenDoor invokes from index 3 of event 1.
		/// </summary>
		private LayoutEffect.EffectAnimationEvent.AccessHandler _openDoorHandler;
		/// <summary>
		/// Caller hook that FinishedEffect invokes when the fade-out ends. Cancel does not invoke
		/// it.
		/// </summary>
		private LayoutEffect.EffectAnimationEvent.AccessHandler _finishHandler;
		//  演出用ギミックオブジェクト
		private GimmickBase _animationObjAccessor;
		//  エフェクト管理フラグ
		[SerializeField]
		private bool _isAcquireKizuna = false;
		//  エフェクト終了推移状態
		private bool _isEffectFinished = false;
		/// <summary>
		/// Holds three slots per queued unit: texture, alpha and UI bundle. A null handle means
		/// that bundle needs no load. The array is set to null once the build step has run.
		/// </summary>
		protected composeScene.UnitLayoutBase.PairHandleLabel[] _loadUnitHandle;
		//  演出中断要求
		private bool _isRequestCancel;
		/// <summary>
		/// Every ID in this queue is loaded by each LoadUnitResourceParallel run.
		/// </summary>
		private Queue<int> _loadingUnit = new Queue<int>();
		/// <summary>
		/// PlayVoice treats 21 as "no voice", so nothing plays until SetVoiceIndex gives another
		/// value.
		/// </summary>
		private int _voiceIndex = 21;
		/// <summary>
		/// 読み込み中ユニットID取得.
		/// </summary>
		public int LoadingUnitId
		{
			get
			{
				return _loadingUnitId;
			}
		}
		/// <summary>
		/// 全ユニットロード結果取得.
		/// </summary>
		override public int[] LODNumbers
		{
			get
			{
				// Fixed table numbers; 114 and 115 are the entries Initialize builds as the
				// character and door objects.
				return new int[] { 341, 342, 343, 354, 355, 356, 114, 115, 117, 4306 };
			}
		}
		/// <summary>
		/// 演出中断要求取得/設定.
		/// </summary>
		public bool IsRequestCancel
		{
			get
			{
				return _isRequestCancel;
			}
			set
			{
				_isRequestCancel = value;
			}
		}
		/// <summary>
		/// 演出終了状態取得.
		/// </summary>
		public bool IsEffectFinished
		{
			get
			{
				return _isEffectFinished;
			}
		}

		/// <summary>
		/// 演出生成.
		/// </summary>
		/// <param name="p_parent">親.</param>
		public static EffectAcquireUnit CreateEffect(GameObject p_parent)
		{
			// The parent becomes the effect root, so Initialize will not create its own root
			// object.
			EffectAcquireUnit instance = p_parent.AddComponent<EffectAcquireUnit>();
			instance._effectObj = p_parent;
			return instance;
		}

		/// <summary>
		/// 初期化.
		/// </summary>
		public override IEnumerator Initialize()
		{
			// The "2DUI" object is used only as the parent of a new root when no root was given.
			GameObject bootChild = GameObject.Find("2DUI");
			GameObject self = null;
			_loadUnitHandle = null;
			if (_effectObj == null) {
				self = new GameObject("Effect_AcquireUnit");
				self.transform.parent = bootChild.transform;
				self.transform.localPosition = Vector3.zero;
				self.transform.localScale = Vector3.one;
				_effectObj = self;
			}
			  
			//  各種ギミックを生成
			_effectChrObj = CreateObjectFromTableNoParent(114, _effectObj);
			_rarityStar = _effectChrObj.GetComponent<GimmickRarityStar>();
			_rarityStar.Initialize();
			_effectChrObj.SetActive(false);
			// Raises an exception if the character object has no "Com_White" child.
			_whiteMaskalpha = _effectChrObj.transform.FindChild("Com_White").gameObject.GetComponent<AnimatedAlpha>();
			_effectObjDoor = CreateObjectFromTableNoParent(115, _effectObj);
			_animationObjAccessor = _effectObjDoor.GetComponent<GimmickBase>();

			//  演出シーケンス生成
			_animationEvents = new EffectAnimationEvent[4];

			yield return null;
		}

		/// <summary>
		/// 演出中断処理.
		/// </summary>
		public void Cancel()
		{
			// StopCoroutine by name stops only coroutines started with a string name, and every
			// coroutine here is started that way.
			StopCoroutine ("LoadUnitResourceParallel");
			StopCoroutine ("LoadUnitResourceParallelAfterBuildWait");
			StopCoroutine ("PlayingEffect");
			StopCoroutine ("WaitTouch");
			StopCoroutine ("AcquireFadeOut");
			foreach (var events in _animationEvents) {
				if (events != null) {
					events.Cancel ();
				}
			}

			if (_fadeOut != null) {
				GameObject.Destroy (_fadeOut);
			}
			_fadeOutController = null;

			_animationObjAccessor.StopSoundAll ();
			_rarityStar.Cancel ();
			// Cancel restores the same rarity display and flags as FinishedEffect, but the finish
			// handler is not called.
			_rarityStar.IsRarityShow = true;
			this.IsRequestCancel = false;
			_isEffectFinished = true;
		}

		/// <summary>
		/// 演出開始.
		/// </summary>
		/// <param name="p_requestID">演出対象ユニットID.</param>
		public void StartEffect(int p_requestID, bool p_acq_kizuna = true)
		{
			StartLoadResource (p_requestID, p_acq_kizuna);
		}

		/// <summary>
		/// 演出用データ読み込み開始.
		/// 演出専用リソースは同時に読み込みを行います(リストに追加するだけ)
		/// </summary>
		/// <param name="id">Identifier.</param>
		public void StartLoadResource(int id,bool acq_kizuna = true)
		{
			// A new voice controller is created for each request.
			// LoadUnitResourceParallelAfterBuildWait waits until it reports Initialized.
			_unitVoiceController = UnitVoiceController.CreateController(_effectObj, id, null);
			_loadingUnitId = id;
			_isAcquireKizuna = acq_kizuna;
			_loadingUnit.Enqueue (id);
			// IsLoaded stays false until the voice controller is ready and SetupResource has run.
			IsLoaded = false;
			StartCoroutine ("LoadUnitResourceParallel");
		}

		private IEnumerator LoadUnitResourceParallel()
		{
			// Snapshot of the queue. For two queued units the handle array has 6 slots, and the
			// second unit uses slots 3 to 5.
			int[] loadRes = _loadingUnit.ToArray ();
			_loadUnitHandle = new composeScene.UnitLayoutBase.PairHandleLabel[loadRes.Length * 3];
			int index = 0;
			while (index < loadRes.Length)
			{
				int loadingUnitId = loadRes[index];
				// A label of 0 or less means the unit has no UI set, so all three of its slots get
				// null handles.
				int uiLabel = g_db.UnitParam.get_atlasBundleLabel(loadingUnitId);

				int ridx = index * 3;
				//  ユニットの2DUIセットを登録
				if (uiLabel > 0)
				{
					// Components 0 and 2 of the atlas give the texture and alpha bundle labels.
					int unitTexLabel = g_db.UIParam.get_atlasComponent(uiLabel, 0);
					int unitAlphaLabel = g_db.UIParam.get_atlasComponent(uiLabel, 2);

					// ユニットテクスチャBundle
					if (!AttractUserInput.Singleton.IsLoaded(unitTexLabel))
					{
						// _label is set only when a load is requested, and the build step reads
						// labels only from non-null handles.
						_loadUnitHandle[ridx]._label = unitTexLabel;
						_loadUnitHandle[ridx]._tbhandle = AttractUserInput.Singleton.GetUIBundle().AddBundleLoad(unitTexLabel);
					}
					else
					{
						//  すでにロード済みはハンドルを殺しておく
						_loadUnitHandle[ridx]._tbhandle = null;
					}
					ridx++;

					// ユニットテクスチャBundle alpha
					if (!AttractUserInput.Singleton.IsLoaded(unitAlphaLabel))
					{
						_loadUnitHandle[ridx]._label = unitAlphaLabel;
						_loadUnitHandle[ridx]._tbhandle = AttractUserInput.Singleton.GetUIBundle().AddBundleLoad(unitAlphaLabel);
					}
					else
					{
						//  すでにロード済みはハンドルを殺しておく
						_loadUnitHandle[ridx]._tbhandle = null;
					}
					ridx++;

					// ユニットUIBundle
					if (!AttractUserInput.Singleton.IsLoaded(uiLabel))
					{
						_loadUnitHandle[ridx]._label = uiLabel;
						_loadUnitHandle[ridx]._tbhandle = AttractUserInput.Singleton.GetUIBundle().AddBundleLoad(uiLabel);
					}
					else
					{
						//  すでにロード済みはハンドルを殺しておく
						_loadUnitHandle[ridx]._tbhandle = null;
					}
				}
				else
				{
					_loadUnitHandle[ridx]._tbhandle = null;
					_loadUnitHandle[ridx + 1]._tbhandle = null;
					_loadUnitHandle[ridx + 2]._tbhandle = null;
				}
				index++;
			}
			// Polls once per frame until every requested bundle reports done.
			while (LoadUnitResourceParallelIsLoaded() == false)
			{
				yield return null;
			}

			LoadUnitResourceParallelAfterBuild();
			StartCoroutine ("LoadUnitResourceParallelAfterBuildWait");
		}

		private bool LoadUnitResourceParallelIsLoaded()
		{
			// No pending handles counts as loaded.
			if( _loadUnitHandle == null ){
				return true;
			}
			bool isDone = true;
			for (int i = 0; i < _loadUnitHandle.Length && isDone; i++)
			{
				// The loop stops at the first handle that is not yet done.
				isDone &= ((_loadUnitHandle[i]._tbhandle == null) || _loadUnitHandle[i]._tbhandle.IsDone());
			}
			return isDone;
		}

		private void LoadUnitResourceParallelAfterBuild()
		{
			if( _loadUnitHandle == null ){
				return;
			}
			// In each group of three, the first two bundles become Texture2D entries in the
			// texture list and are then unloaded. The third bundle gets its atlas material set
			// with 3.
			int n = _loadUnitHandle.Length / 3;
			for (int i = 0; i < n; i++)
			{
				int j = i * 3;
				if (_loadUnitHandle[j]._tbhandle != null)
				{
					int label = _loadUnitHandle[j]._label;
					Texture2D texture = AttractUserInput.Singleton.GetUIBundle().CreateBundleObjectFromTable(label) as Texture2D;
					AttractUserInput.Singleton.AddTextureList(label, texture);
					AttractUserInput.Singleton.GetUIBundle().BundleObjectUnload(label);
				}
				j++;
				if (_loadUnitHandle[j]._tbhandle != null)
				{
					int label = _loadUnitHandle[j]._label;
					Texture2D texture = AttractUserInput.Singleton.GetUIBundle().CreateBundleObjectFromTable(label) as Texture2D;
					AttractUserInput.Singleton.AddTextureList(label, texture);
					AttractUserInput.Singleton.GetUIBundle().BundleObjectUnload(label);
				}
				j++;
				if (_loadUnitHandle[j]._tbhandle != null)
				{
					int label = _loadUnitHandle[j]._label;
					AttractUserInput.Singleton.SetAtlasMaterial(
										label, 
										3);
				}
			}
			// Clearing the array makes later load checks and build calls return at once.
			_loadUnitHandle = null;
		}

		private IEnumerator LoadUnitResourceParallelAfterBuildWait()
		{
			// With no voice controller the wait is skipped.
			while (_unitVoiceController != null && _unitVoiceController.Initialized == false) {
				yield return null;
			}
			//  ロード完了
			IsLoaded = true;
			//  リソースセッティング
			SetupResource ();
		}

		/// <summary>
		/// 演出用リソースを設定
		/// </summary>
		private void SetupResource()
		{
			//  キャラ立ち絵設定
			SetupStandSprite(
				SearchObject(_effectChrObj, "Chr_Stand"), 
				_loadingUnitId);

			//  レアリティ設定
			_defRarity = g_db.UnitParam.get_rarity(_loadingUnitId);
			_nowRarity = g_db.UnitParam.get_limitRarity(_loadingUnitId);
			_rarityStar.IsRarityShow = false;
			_rarityStar.IsAcquireShow = _isAcquireKizuna;
			_rarityStar.SetRarity(_defRarity, _nowRarity);
			// Index 0 is chosen for a base rarity of 4 or higher, and index 1 otherwise. For
			// example, rarity 3 gives 1.
			_rarityStar.SetPlayingIndex( (_defRarity >=4)? 0: 1);

            // The white mask starts fully opaque on every setup.
            _whiteMaskalpha.alpha = 1f;

			//  演出シーケンスセットアップ
			SetupEffectAnimationEvents (_defRarity);
		}

		/// <summary>
		/// 演出シーケンス設定
		/// </summary>
		/// <param name="current_rarity"></param>
		private void SetupEffectAnimationEvents(int current_rarity)
		{
			string name = string.Empty;
			//  通常演出シーケンス

			//  扉オープン
			name = (current_rarity >= 4)? "UpEvt_HangerDoor_Set_01_In": "UpEvt_HangerDoor_Set_01_In02";
			_animationEvents [0] = EffectAnimationEvent.Create (_effectObjDoor, 2, name, -1);

			//  扉クローズ
			name = (current_rarity >= 4)? "UpEvt_HangerDoor_Set_01_Out": "UpEvt_HangerDoor_Set_01_Out02";
			_animationEvents [1] = EffectAnimationEvent.Create (_effectObjDoor, 3, name, -1);

			//  レアリティ
			name = (current_rarity >= 4)? "ClassupEvt_Chr_Set03": "ClassupEvt_Chr_Set03_02";
			// ShowRarityEvent takes its finished state from the GimmickRarityStar on the character
			// object.
			_animationEvents [2] = EffectAnimationEvent.Create<ShowRarityEvent> (_effectChrObj, 4, name, -1);

			//  ループエフェクト
			name = "UpEvt_Class_Chr_Set03_03";
			_animationEvents [3] = EffectAnimationEvent.Create (_effectChrObj, 5, name, -1);

			//  実行ハンドル設定
			//  初期化(扉表示)
			_animationEvents [0].RegisterEvent (3, _animationEvents [2].Setup);
			
			//  扉クローズを予約
			_animationEvents [0].RegisterEvent (3, _animationEvents [1].Play);
			_animationEvents [0].ClearEvent (4);

			//  クローズ(開始のみハンドルを設定)
			_animationEvents [1].ClearEvent (0);
			_animationEvents [1].ClearEvent (1);

			//  クローズ演出開始を予約
			_animationEvents [1].RegisterEvent (3, _animationEvents [2].Play);

			//  レアリティエフェクトを再生
			_animationEvents [2].ClearEvent (0);
			_animationEvents [2].ClearEvent (1);
			// Index 3 of the rarity event is reset to its own Stop, and the branch below adds the
			// follow-up handlers to it.
			_animationEvents [2].ResetEvent (3, _animationEvents [2].Stop);
			_animationEvents [2].ClearEvent (4);
			// When _isAcquireKizuna is false, the effect waits for a tap; rarity 4 or higher also
			// sets up the loop event. When it is true, the stars stop and the fade-out starts at
			// once.
			if( _isAcquireKizuna == false ) {
				//  既に絆持ちならタップまち
				_animationEvents [2].RegisterEvent (3, StartWaitTouch);
				//  未取得のみ、ループ再生開始
				if ( current_rarity >= 4) {
					_animationEvents [2].RegisterEvent (3, _animationEvents [3].Setup );
					_animationEvents [3].ClearEvent (3);
				}
			}else{
				_animationEvents [2].RegisterEvent (3,
					() => {_rarityStar.StopAnimation();});
				_animationEvents [2].RegisterEvent (3, StartAcquireFadeOut);
			}

			// The caller hooks go at index 3 of events 0 and 1, together with the voice playback.
			_animationEvents [0].RegisterEvent (3, ExecuteInitialize);
			_animationEvents [1].RegisterEvent (3, ExecuteOpenDoor);
			_animationEvents [1].RegisterEvent (3, PlayVoice);
		}

		/// <summary>
		/// 入手ボイスのインデックス指定
		/// </summary>
		/// <param name="index">Index.</param>
		public void SetVoiceIndex(int index)
		{
			_voiceIndex = index;
		}


		/// <summary>
		/// 入手ボイス再生
		/// </summary>
		private void PlayVoice()
		{
			// Playback is skipped without a controller or while the index is still 21.
			if (_unitVoiceController != null && _voiceIndex != 21) {
				_handle = _unitVoiceController.Play (_voiceIndex);
			}
		}

		/// <summary>
		/// ユニットイベントシーケンス実行
		/// view毎のUpdate内に実装します
		/// </summary>
		public void UpdateEvent()
		{
			foreach (var events in _animationEvents) {
				if (events != null) {
					events.Update ();
				}
			}
		}

		/// <summary>
		/// 演出開始
		/// </summary>
		public void PlayEffect()
		{
			// Running index 0 of the first event starts the whole chain, which goes on through the
			// registered handlers.
			_animationEvents [0].RunEvent (0);
			_effectObj.SetActive (true);
			_rarityStar.IsRarityShow = false;

			_isEffectFinished = false;
			// IsRequestCancel stays true while playing and is cleared by FinishedEffect or Cancel.
			IsRequestCancel = true;
			// viewに演出実行をしてもらう用のコルーチンを回す
			StartCoroutine ("PlayingEffect");
		}

		/// <summary>
		/// 演出はここに入ってます
		/// また、演出タイミングの管理はイベントシーケンスで実行されます
		/// </summary>
		/// <returns>The effect.</returns>
		private IEnumerator PlayingEffect()
		{
			// Ends after FinishedEffect or Cancel sets _isEffectFinished.
			while (_isEffectFinished == false) {
				foreach (var ev in _animationEvents) {
					if (ev != null) {
						ev.Update ();
					}
				}
				yield return null;
			}
			StopCoroutine ("PlayingEffect");
			yield break;
		}

		/// <summary>
		/// タッチ監視実行
		/// </summary>
		private void StartWaitTouch()
		{
			Debug.Log ("StartWaitTouch");
			StartCoroutine ("WaitTouch");
		}

		/// <summary>
		/// タッチ監視
		/// </summary>
		/// <returns>The touch.</returns>
		private IEnumerator WaitTouch()
		{
			while(true){
				// Only a left-button press or a touch ends the wait. It then starts the fade-out
				// once.
				if( Input.GetMouseButtonDown(0) ){
					break;
				}

				yield return null;
			}

			StartAcquireFadeOut ();
		}

		/// <summary>
		/// 終了フェードアウト実行
		/// </summary>
		private void StartAcquireFadeOut()
		{
			Debug.Log ("StartAcquireFadeOut");
			_rarityStar.StopAnimation ();
			StartCoroutine ("AcquireFadeOut");
		}

		/// <summary>
		/// フェードアウト
		/// </summary>
		/// <returns>The effect.</returns>
		private IEnumerator AcquireFadeOut()
		{
			_fadeOutController = new MenuCommon.FadeOutController ();
			// White for a base rarity of 4 or higher, black otherwise. For example, rarity 3 fades
			// to black.
			Color fadeColor = (_defRarity >= 4)? Color.white: Color.black;
			_fadeOut = _fadeOutController.CreateFadeOutCustom(
				"2DUI/dlgPanel", 1, 
				0.5f, float.PositiveInfinity, 1.0f, 
				fadeColor);
			// Also ends if Cancel has cleared the controller.
			while (_fadeOutController != null && _fadeOutController.IsFadeOut ()==false) {
				yield return null;
			}
			_effectChrObj.SetActive (false);
			if (TBaudio.IsPlaying (_handle)) {
				TBaudio.Stop (_handle);
			}
			GameObject.Destroy (_fadeOut);
			FinishedEffect ();
		}

		//  演出の終了
		private void FinishedEffect()
		{
			// The handler runs before the flags change, so during it IsEffectFinished still reads
			// false.
			if (_finishHandler != null) {
				_finishHandler.Invoke ();
			}
			_rarityStar.IsRarityShow = true;
			_isEffectFinished = true;
			IsRequestCancel = false;
		}

		public void SetInitializeHandle(LayoutEffect.EffectAnimationEvent.AccessHandler handle)
		{
			_initializeHandle = handle;
		}

		private void ExecuteInitialize()
		{
			if (_initializeHandle != null) {
				_initializeHandle.Invoke ();
			}
		}

		public void SetOpenDoorHandle(LayoutEffect.EffectAnimationEvent.AccessHandler handle)
		{
			_openDoorHandler = handle;
		}

		private void ExecuteOpenDoor()
		{
			if (_openDoorHandler != null) {
				_openDoorHandler.Invoke ();
			}
		}

		public void SetFinishedHandle(LayoutEffect.EffectAnimationEvent.AccessHandler handle)
		{
			_finishHandler = handle;
		}

		/// <summary>
		/// 登録されているEffectAnimationEventを取得
		/// </summary>
		/// <param name="index">Index.</param>
		public EffectAnimationEvent GetAnimationEvent(int index)
		{
			// Valid indexes are 0 to 3. Before setup every slot returns null, and other indexes
			// throw.
			return _animationEvents [index];
		}

		/// <summary>
		/// Animation event whose finish follows the rarity star gimmick on its target.
		/// </summary>
		private class ShowRarityEvent : EffectAnimationEvent
		{
			[SerializeField]
			private GimmickRarityStar _gimmick;

			protected override void Initialize (int index, GameObject target, string eventName, int groupIdex)
			{
				base.Initialize (index, target, eventName, groupIdex);
				_gimmick = _target.GetComponent<GimmickRarityStar> ();
			}

			public override bool IsFinished ()
			{
				return _gimmick.IsFinished();
			}
		}
			
		/// <summary>
		/// Shows or hides both the character object and the door object.
		/// </summary>
		override public void SetVisibility(bool visibility)
		{
			_effectChrObj.SetActive(visibility);
			_effectObjDoor.SetActive(visibility);
		}

		/// <summary>
		/// Index names for the four animation event slots. MAX matches the array size.
		/// </summary>
		public struct EventIndex
		{
			public const int DOOR_CLOSE = 0;
			public const int DOOR_OPEN = 1;
			public const int EFFECT3 = 2;
			public const int LOOP_EFFECT = 3;
			public const int MAX = 4;
		};
	}
}
