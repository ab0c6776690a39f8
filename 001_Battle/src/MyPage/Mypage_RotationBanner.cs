/*
 * Runs the my-page rotating banner strip: it turns the server banner list into the local banner
 * cache, queues image downloads for entries without a texture, builds three linked banner objects,
 * and then moves them by drag, snap-back and a timed auto advance. Mypage_RotationBannerInitialize
 * must run before CreateBannerFirst, which sets the panel and camera state that OnUpdate needs
 * each frame. OnUpdate reads touch, then runs the auto-scroll timer, the center check and the
 * return step in that order, so the center index is current before spent banners are removed.
 * BannerDownLoadRoutine fetches queued images one at a time and reports back through
 * EndBannerDownload.
 */
using UnityEngine;
using brivovio;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;


namespace MyPage
{
	/// <summary>
	/// マイページ：回転バナー管理用スクリプト
	/// </summary>
	public class Mypage_RotationBanner
	{
		#region デバッグパラメータ
		/// <summary>ｘ移動量スケーリング</summary>
		private const float kMoveScaleX = 100.0f;
		/// <summary>Y移動量定数</summary>
		private const float kMoveConstY = 5.0f;
		/// <summary>カメラに対する作成画像比率のスケール設定(汎用変数)</summary>
		private float m_imageScale = 1.5f;
		/// <summary>バナー一つ分の距離ユニット定数</summary>
		private float m_bannerUnitDistance = 130.0f;
		/// <summary>移動対象のバナーの可動フラグ(true = 可動中、false = 不可）</summary>
		public bool EnableMove = false;
		#endregion

		/// <summary>マイページメインへの参照</summary>
		MyPageMain m_myPageMain = null;
		/// <summary>バナー単体画像を一つ一つダウンロードする</summary>
		BannerDownLoadRoutine m_downloadRoutine = null;
		/// <summary>画像一つだけ読みこんだ時取得出来ていない画像があるか</summary>
		bool m_hasMissingTexture = false;
		/// <summary>最新ローカルにあるデータのクラスが管理するリストのキャッシュ用。サーバから最新データのバナーを見つけたら、そのデータを更新</summary>
		List<RotationBannerData.BANNERDATA> m_bannerDataList = null;
		/// <summary>生成したバナーの参照オブジェクトリスト</summary>
		List<GameObject> m_bannerObjects = null;
		/// <summary>先頭に表示しているバナー（カメラに対し、一番中心）のUniqueIndex</summary>
		int m_centerUniqueIndex = 0;
		/// <summary>各バナーの固有番号指定用変数　常時カウントUPしている</summary>
		int m_uniqueCounter = 0;
		/// <summary>移動するパネルTransform格納変数</summary>
		Transform m_panelTransform = null;
		/// <summary>UIPanel参照用変数</summary>
		UIPanel m_panel = null;
		/// <summary>UICameraオブジェクトへの参照</summary>
		UICamera m_uiCamera;
		/// <summary>現在のフレームからカメラに対してタッチした位置</summary>
		Vector3 m_touchPos = Vector3.zero;
		/// <summary>フリック操作用に前フレームのタッチした位置を保管するための変数</summary>
		Vector3 m_prevTouchPos = Vector3.zero;
		/// <summary>タッチ移動中のバナーが動いているかのチェックフラグ</summary>
		bool m_isTouching = false;
		/// <summary>フリック操作がどっち方向かのチェック用変数</summary>
		FLICK_DIRECTION m_flickDirection = FLICK_DIRECTION.LEFT;
		/// <summary>タッチを止めた時から一定時間正常な位置へ戻る処理を行う</summary>
		bool m_isReturning = false;
		/// <summary>正常反回帰するとき、基準位置にもっていくバナー（先頭に来たバナー）</summary>
		Vector3 m_basePosition = Vector3.zero;
		/// <summary>戻る処理の時間</summary>
		float m_returnTime = 0.0f;
		/// <summary>一定時間を、左右移動する間隔</summary>
		float m_autoScrollWait = 0.0f;
		/// <summary>自動移動するとき常時trueにしておくフラグ</summary>
		bool m_isAutoScroll = false;
		/// <summary>先頭バナーから+1した先のもの</summary>
		int m_nextUniqueIndex = 0;

		//============
		//  処理
		//============

		/// <summary>
		/// Mypage_RotationBannerのコンストラクタ
		/// </summary>
		public Mypage_RotationBanner()
		{
		}

		/// <summary>
		/// Set from the sign of each drag step: RIGHT when the finger moved toward larger x, LEFT
		/// otherwise, including no movement.
		/// </summary>
		private enum FLICK_DIRECTION
		{
			LEFT = 0,
			RIGHT = 1,
		}
		/// <summary>
		/// タッチ操作でバナーを動かしている最中か
		/// </summary>
		public bool IsTouching { 
			// True only from a touch that began inside the panel clip rectangle until that touch
			// ends or ReBaseMove runs.
			get { return m_isTouching; } 
		}

		/// <summary>
		/// バナーの管理初期化処理
		/// </summary>
		/// <param name="myPageMain">MypageMainの参照。上にコールバックするために設定したい、参照用変数</param>
		public void Mypage_RotationBannerInitialize(MyPageMain myPageMain)
		{
			// 初期化
			m_autoScrollWait = 5.0f;
			// False lets CheckAutoScroll count down m_autoScrollWait; true pauses the countdown
			// while a drag or an auto advance is running.
			m_isAutoScroll = false;
			m_basePosition = Vector3.zero;
			m_centerUniqueIndex = 0;
			m_nextUniqueIndex = 0;
			m_uniqueCounter = 0;
			// Only this list is moved and searched each frame; banners created elsewhere are not
			// seen unless added here.
			m_bannerObjects = new List<GameObject>();

			m_myPageMain = myPageMain;
			m_downloadRoutine = null;
			m_hasMissingTexture = false;
			// If the camera object is absent, m_uiCamera stays null and OnUpdate returns at once
			// on every frame.
			GameObject obj = GameObject.Find("2DUI/Camera");
			if (obj){
				m_uiCamera = obj.GetComponent<UICamera>();
			}

			// 最新のサーバからデータをもらっているので、ローカルデータとして更新する
			var NewData = new List<RotationBannerData.BANNERDATA>();
			// An empty server list leaves NewData empty, so the check below drops every cached
			// entry.
			if (m_myPageMain.net.RotatingBanner.Count > 0) {
				
				//priorityでソートして、全部登録する
				var tmp = m_myPageMain.net.RotatingBanner;
				// Sorts the server list itself in place, ascending by priority: priorities 3, 1, 2
				// become 1, 2, 3.
				tmp.Sort((x, y) => { return x.priority - y.priority; });

				// Pids are positions in the sorted list, so with four server banners they are 0 to
				// 3, and a cached entry is kept below only if its pid is below four.
				int UniquePID = 0;
				for (int i = 0; i < m_myPageMain.net.RotatingBanner.Count; i++) {

					var ds = new RotationBannerData.BANNERDATA();
					ds._pid = UniquePID++;
					ds._transitionMove = tmp[i].transition_flag;
					ds._transitionURL = tmp[i].opt_string;
					ds._bannerURL = tmp[i].banner_image;
					ds._priority = tmp[i].priority;
					ds._endDate = tmp[i].end_date;
					ds._bannerTexture = null;
					NewData.Add(ds);
				}

			}

			//古いデータを削除しに掛かるチェック
			m_bannerDataList = RotationBannerData.GetList();
			// A cached entry survives only if some new entry has the same pid; otherwise it is
			// removed from the store.
			for (int k = 0; k < m_bannerDataList.Count; k++) {
				bool DelFlag = true;
				foreach (var TMP in NewData) {
					if (TMP._pid == m_bannerDataList[k]._pid) {
						DelFlag = false;
						break;
					}
				}
				if (DelFlag) {
					//いらないデータになるので、古いデータを削除
					RotationBannerData.RemoveList(m_bannerDataList[k]._pid);
				}

			}

			// Every fresh entry is handed to the store, each with a null texture.
			for (int k = 0; k < NewData.Count; k++) {
				RotationBannerData.AddList(NewData[k]);
			}

			//時間が切れたデータを消す
			//消せるアイテム＝期間が切れている、画像を読み終わっている
			RotationBannerData.CheckDate();

			//キャッシュのデータをもらう
			m_bannerDataList = RotationBannerData.GetList();

			// Runs on the list read after the expiry check, so entries removed by CheckDate get no
			// download.
			for (int i = 0; i < m_bannerDataList.Count; i++) {
				if (m_bannerDataList[i]._bannerTexture == null) {
					if (m_downloadRoutine == null) {
						//画像ダウンロード処理開始

						m_downloadRoutine = m_myPageMain.gameObject.AddComponent<BannerDownLoadRoutine>();
						// The routine must know this object before its queue empties, because it
						// then calls EndBannerDownload on it.
						m_downloadRoutine.m_main = this;
						m_downloadRoutine.BannerDownLoadRoutineIni();

					}

					//ダウンロードキューに、ダウンロード情報を挿入
					m_downloadRoutine.AddDownLoadQue(m_bannerDataList[i]._pid, m_bannerDataList[i]._bannerURL);
					// Becomes true when at least one entry had no texture; EndBannerDownload
					// resets it once the queue is empty.
					m_hasMissingTexture = true;
				}
			}
		}

		/// <summary>
		/// 最初にコールされるバナー表示
		/// </summary>
		/// <param name="parent">生成場所としてのオブジェクト</param>
		public void CreateBannerFirst(GameObject parent)
		{
			// The panel and its transform are stored here, so OnUpdate returns early until this
			// method has run.
			m_panel = parent.GetComponent<UIPanel>();	//画面と同等の大きさのパネルを取得
			m_panelTransform = parent.transform;				//配置場所として画面と同等のオブジェクトを取得

			// With no data nothing is created and EnableMove stays false, so touches and auto
			// scroll do nothing.
			if (m_bannerDataList.Count > 0) {

				int UseIndex = 0;
				//配置場所に対してちゃんとデータがある時

				GameObject BannerObj = AttractInput.AttractUserInput.Singleton.CreateObjectFromTableNoParent(334);
				BannerObj.transform.parent = m_panelTransform;
				BannerObj.transform.localScale = Vector3.one;
				BannerObj.transform.localPosition = Vector3.zero;

				RotationBanner rB = BannerObj.AddComponent<RotationBanner>();
				rB.RotationBannerInitialize(m_bannerDataList[UseIndex], this, m_uniqueCounter, UseIndex);

				m_centerUniqueIndex = m_uniqueCounter++;

				m_bannerObjects.Add(BannerObj);

				//右隣バナー作る
				UseIndex = (UseIndex + 1 < m_bannerDataList.Count) ? UseIndex + 1 : 0;

				// The right banner sits one spacing of 328 to the right and shows entry 1, or
				// entry 0 again when the list has a single item.
				GameObject RightBanner = AttractInput.AttractUserInput.Singleton.CreateObjectFromTableNoParent(334);
				RightBanner.transform.parent = m_panelTransform;
				RightBanner.transform.localScale = Vector3.one;
				RightBanner.transform.localPosition = new Vector3(1.0f * 328.0f, 0, 0);

				RotationBanner rB2 = RightBanner.AddComponent<RotationBanner>();
				rB2.RotationBannerInitialize(m_bannerDataList[UseIndex], this, m_uniqueCounter++, UseIndex);

				m_bannerObjects.Add(RightBanner);

				rB.SetSidesObject(false, RightBanner);	//先頭にセット
				rB2.SetSidesObject(true, BannerObj);	//右にセット


				//左隣バナー作る
				UseIndex = m_bannerDataList.Count - 1;

				// The left banner shows the last entry at x -328; with three entries it shows
				// entry 2, and with one entry all three banners show entry 0.
				GameObject LeftBanner = AttractInput.AttractUserInput.Singleton.CreateObjectFromTableNoParent(334);
				LeftBanner.transform.parent = m_panelTransform;
				LeftBanner.transform.localScale = Vector3.one;
				LeftBanner.transform.localPosition = new Vector3(-1.0f * 328.0f, 0, 0);

				RotationBanner rB3 = LeftBanner.AddComponent<RotationBanner>();
				rB3.RotationBannerInitialize(m_bannerDataList[UseIndex], this, m_uniqueCounter++, UseIndex);

				m_bannerObjects.Add(LeftBanner);

				rB.SetSidesObject(true, LeftBanner);	//左にくっつけてもらうのをセット
				rB3.SetSidesObject(false, BannerObj);	//左にくっつけるのをセット

				// Enables OnUpdate only after the three linked banners exist.
				EnableMove = true;

			} else {
				//配置場所に対して、データが全くない
				EnableMove = false;
			}

		}

		/// <summary>
		/// バナー全部ダウンロードが終了したと教えてもらう
		/// </summary>
		public void EndBannerDownload()
		{
			// Clearing the flag is the only effect; no banner is refreshed from here.
			if (m_hasMissingTexture) {
				m_hasMissingTexture = false;
			}
		}

		//------------------
		// 回転バナー処理管理
		//------------------

		/// <summary>
		/// 回転バナーのタッチ処理の計算等をやる
		/// </summary>
		public void OnUpdate()
		{
			// Before CreateBannerFirst or without the UI camera there is nothing to move.
			if (m_uiCamera == null || m_panel == null)
			{
				return;
			}

			if (EnableMove == false)
			{
				return;
			}

			// Only touch 0 is read, so a second finger has no effect.
			TBinput.TouchPhase phase = TBinput.GetTouchPhase(0);

			// タッチ開始時
			if (phase == TBinput.TouchPhase.Began)
			{
				Vector2 touchPos = Vector2.zero;
				TBinput.GetBeganPosition(0, ref touchPos);

                // The screen point is turned into camera world space, the same space as the panel
                // clip rectangle tested below.
                m_touchPos = m_uiCamera.camera.ScreenToWorldPoint(new Vector3(touchPos.x, touchPos.y, 0));

				m_prevTouchPos = m_touchPos;

				// A touch counts only inside the rectangle from clipRange[0] to clipRange[2];
				// otherwise m_isTouching stays false and later Moved phases are ignored.
				if ( m_panel.clipRange[0].x < m_touchPos.x && m_touchPos.x < m_panel.clipRange[2].x &&
					 m_panel.clipRange[0].y < m_touchPos.y && m_touchPos.y < m_panel.clipRange[2].y)
				{
					m_isTouching = true;
					m_autoScrollWait = 5.0f;
					m_isAutoScroll = true;
					m_isReturning = false;
				}
			}
			else if (phase == TBinput.TouchPhase.Moved)
			{
				if (m_isTouching) {
					Vector2 touchPos = Vector2.zero;
					TBinput.GetMovePosition(0, ref touchPos);

                    m_touchPos = m_uiCamera.camera.ScreenToWorldPoint(new Vector3(touchPos.x, touchPos.y, 0));

					// Positive when the finger moved left; UpdateBanners flips the sign so the
					// banners follow the finger.
					float moveSize = m_prevTouchPos.x - m_touchPos.x;
					if (moveSize < 0) {
						m_flickDirection = FLICK_DIRECTION.RIGHT;
					} else {
						m_flickDirection = FLICK_DIRECTION.LEFT;
					}

					// m_prevTouchPos is updated after the move, so each frame only the change
					// since the last frame is applied.
					UpdateBanners(moveSize);

					m_prevTouchPos = m_touchPos;
				}

			}
			else if (phase == TBinput.TouchPhase.Ended || phase == TBinput.TouchPhase.Canceled)
			{
				if (m_isTouching) {
					Vector2 touchPos = Vector2.zero;
					TBinput.GetEndPosition(0, ref touchPos);

                    m_touchPos = m_uiCamera.camera.ScreenToWorldPoint(new Vector3(touchPos.x, touchPos.y, 0));

					float moveSize = m_prevTouchPos.x - m_touchPos.x;
					if (moveSize < 0) {
						m_flickDirection = FLICK_DIRECTION.RIGHT;
					} else {
						m_flickDirection = FLICK_DIRECTION.LEFT;
					}

					// On release the strip eases for one second toward the current center banner,
					// and the five second auto-scroll countdown starts again.
					m_isReturning = true;
					m_returnTime = 1.0f;
					m_autoScrollWait = 5.0f;		//5秒周期で定位置へ
					m_isAutoScroll = false;
				}

				// Cleared in every end or cancel phase, even for touches that began outside the
				// panel.
				m_touchPos = Vector3.zero;
				m_isTouching = false;
				m_prevTouchPos = m_touchPos;
			}

			//一定時間立ったら自動移動
			CheckAutoScroll();

			//現在の位置からカメラ中央より先に来ているBannerはあるかチェック
			UpdateCurrentCenterCheck();

			//touch止めたのち、一定に復帰する計算
			TouchEndReturnBasePoit();
		}

		/// <summary>
		/// 自動移動の待ち時間チェック
		/// </summary>
		void CheckAutoScroll()
		{
			// Counts down only while no drag or auto advance is running.
			if (m_isAutoScroll == false) {
				//自動で動く

				m_autoScrollWait -= Time.deltaTime;
				if (m_autoScrollWait < 0.0f) {

					// The wait is reset before the center lookup, so a missing center banner only
					// delays the next try by five seconds.
					m_autoScrollWait = 5.0f;
					GameObject FirstObj = GetCenterObjInList();

					if (FirstObj) {
						//計算開始

						m_isAutoScroll = true;
						m_isReturning = true;

						//自分のindexから見て、右隣に生成された物を設定
						m_nextUniqueIndex = FirstObj.GetComponent<RotationBanner>().GetRightObjUniqueKey();

						// The auto advance eases toward the right neighbour for 1.5 seconds;
						// TouchEndReturnBasePoit reads m_isAutoScroll to pick that target.
						m_returnTime = 1.5f;
					}

				}
			}

		}
		/// <summary>
		/// 真ん中強制着地するための移動量設定
		/// </summary>
		public void ReBaseMove() {
			// Starts a 1.5 second ease toward the current center and drops any drag in progress.
			m_isReturning = true;
			m_returnTime = 1.5f;

			m_touchPos = Vector3.zero;
			m_isTouching = false;
		}

		/// <summary>
		/// タッチムーブに合わせて、バナー全体を動かす
		/// </summary>
		/// <param name="moveSize">マイナスならRight。プラスならLeft</param>
		void UpdateBanners(float moveSize)
		{
			//左右反転させておく
			moveSize *= -1.0f;

			// The step is scaled by 1.5 * 130 = 195: a 0.2 world-unit drag gives 39 units, while
			// 0.6 gives 117, which is clamped to 100.
			float Moveｚ = moveSize * m_imageScale * m_bannerUnitDistance;

			if (Mathf.Abs(Moveｚ) > 100.0f)
			{
				float tmp = 100.0f;
				if (Moveｚ < 0)
				{
					tmp = -100.0f;
				}
				Moveｚ = tmp;
			}

			Vector3 MoveMent = new Vector3(Moveｚ, 0, 0);

			for (int i = 0; i < m_bannerObjects.Count; ++i)
			{
				if (m_bannerObjects[i]){
					// Every banner moves by the same amount, so their 328 spacing is kept.
					m_bannerObjects[i].transform.localPosition += MoveMent;
				}
			}
				
		}

		/// <summary>
		/// 現在のバナー情報から、カメラ中央に一番近いもののUniqueIndexを見つける
		/// </summary>
		void UpdateCurrentCenterCheck()
		{
			// A banner farther than 1000 from the panel center is never picked; if none is closer,
			// the center index becomes -1.
			float MinDist = 1000;
			int uindex = -1;

			for (int i = 0; i < m_bannerObjects.Count; ++i) {

				if (m_bannerObjects[i]) {
					//カメラは中央になっているので、ローカルの絶対値で比較していく
					float ABS = Mathf.Abs(m_bannerObjects[i].transform.localPosition.x);
					if (MinDist > ABS) {
						MinDist = ABS;
						uindex = m_bannerObjects[i].GetComponent<RotationBanner>().UniqueIndex;
					}
				}
					
			}


			// The center changes once a neighbour's x is closer to 0 than the old center's, for
			// example at -150 versus 178.
			if (m_centerUniqueIndex != uindex) {

				//違うBannerが中央に来た
				Debug.Log("UpdateCenter");

				m_centerUniqueIndex = uindex;
			}
		}

		/// <summary>
		/// 基本位置に戻る処理
		/// </summary>
		void TouchEndReturnBasePoit()
		{
			if (m_isReturning == false)
			{
				return;
			}

			GameObject CenterObj = null;
			float Speed = 0.3f;

			// During an auto advance the target is the right neighbour and the ease is slower;
			// otherwise it is the current center.
			if (m_isAutoScroll) {
				CenterObj = GetCenterRightObjInList();
				Speed = 0.2f;
			} else {
				CenterObj = GetCenterObjInList();
				Speed = 0.3f;
			}


			if (CenterObj == null)
			{
				m_isReturning = false;
				m_returnTime = 0.0f;
				return;
			}
			m_returnTime -= Time.deltaTime;
            // Each frame closes a fixed share of the gap: a center at 100 with speed 0.3 moves all
            // banners by -30, then -21, then -14.7.
            float Size = (m_basePosition.x - CenterObj.transform.localPosition.x) * Speed;

			for (int i = 0; i < m_bannerObjects.Count; ++i)
			{
				if (m_bannerObjects[i])
				{
					m_bannerObjects[i].transform.localPosition = new Vector3
						(
							m_bannerObjects[i].transform.localPosition.x + Size,//調整値
							m_bannerObjects[i].transform.localPosition.y,
							m_bannerObjects[i].transform.localPosition.z
						);
				}
			}

            // The ease stops on time, not on distance, so a small gap can remain; the cleanup then
            // keeps only the center and its linked neighbours.
            if (m_returnTime <= 0.0f)
			{
				m_isReturning = false;
				m_isAutoScroll = false;

				//用済みのオブジェクトを削除
				RemoveBannersObj();
			}


		}

		/// <summary>
		/// 現在管理しているバナーリストの中で、先頭に表示しているものを取得
		/// </summary>
		/// <returns></returns>
		GameObject GetCenterObjInList()
		{
			//detail:http://stackoverflow.com/questions/1850195/finding-an-item-in-a-list-using-a-lambda-expression-and-linq
			var result = from obj in m_bannerObjects
						 where obj != null && obj.GetComponent<RotationBanner>().UniqueIndex == m_centerUniqueIndex
						 select obj;

			// Returns the first match, or null when no live banner carries the center index.
			GameObject[] arrayResult = result.ToArray<GameObject>();

			return arrayResult.Length > 0 ? arrayResult[0] : null;
		}

		/// <summary>
		/// 現在管理しているバナーリストの中で、先頭に表示しているもの＋1で表示しているのものを取得
		/// </summary>
		/// <returns></returns>
		GameObject GetCenterRightObjInList()
		{
			//detail:http://stackoverflow.com/questions/1850195/finding-an-item-in-a-list-using-a-lambda-expression-and-linq
			var result = from obj in m_bannerObjects
						 where obj != null && obj.GetComponent<RotationBanner>().UniqueIndex == m_nextUniqueIndex
						 select obj;

			// Null when m_nextUniqueIndex matches no live banner; TouchEndReturnBasePoit then
			// stops returning.
			GameObject[] arrayResult = result.ToArray<GameObject>();

			return arrayResult.Length > 0 ? arrayResult[0] : null;

		}

		/// <summary>
		/// 使っていないバナーを削除する
		/// </summary>
		void RemoveBannersObj()
		{
			// Banners are collected first and removed afterwards, so m_bannerObjects is not
			// changed while it is being looped over.
			var RemoveObj = new List<GameObject>();

			for (int i = 0; i < m_bannerObjects.Count; ++i) {
				if (m_bannerObjects[i] && CheckEraseEnable(m_bannerObjects[i], m_centerUniqueIndex) ){
					RemoveObj.Add(m_bannerObjects[i]);
				}
			}

			for (int i = 0; i < RemoveObj.Count; ++i) {
				m_bannerObjects.Remove(RemoveObj[i]);
				GameObject.Destroy(RemoveObj[i]);
			}

		}

		/// <summary>
		/// 参照した物が、消していいものかチェックする
		/// </summary>
		/// <param name="bannerObj">参照バナー</param>
		/// <param name="baseIndex">消す判定の基準のバナーのUniqueIndex</param>
		/// <returns>true = 消していいもの　false = 残す</returns>
		bool CheckEraseEnable(GameObject bannerObj, int baseIndex)
		{
			//念のため、nullチェックは済ませておく
			RotationBanner tmp = bannerObj.GetComponent<RotationBanner>();

			// A banner with no RotationBanner component counts as removable.
			if (tmp) {
				if (tmp.UniqueIndex == baseIndex ||
					tmp.GetLeftObjUniqueKey() == baseIndex ||
					tmp.GetRightObjUniqueKey() == baseIndex) {
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// 左右に動かした時に、不足している側を作る
		/// </summary>
		/// <param name="listIndex">作成する基準となるバナーデータリストの添字</param>
		/// <param name="isRight">trueなら右　false = 左</param>
		/// <param name="baseBanner">参照バナー（位置調整用）</param>
		public void CallBannerCreateSides(int listIndex, bool isRight, RotationBanner baseBanner)
		{
			// Places the new banner one spacing of 328 to the right or left of baseBanner's
			// current x, with y at 0.
			GameObject SideObj = AttractInput.AttractUserInput.Singleton.CreateObjectFromTableNoParent(334);
			SideObj.transform.parent = m_panelTransform;
			SideObj.transform.localScale = Vector3.one;
			SideObj.transform.localPosition = isRight ? new Vector3(( baseBanner.transform.localPosition.x + 1*328.0f), 0, 0) : new Vector3((baseBanner.transform.localPosition.x - 1 * 328.0f), 0, 0);

			RotationBanner rB = SideObj.AddComponent<RotationBanner>();

			int UseIndex = 0;
			// The index wraps: with three entries, listIndex 2 to the right gives 0, and listIndex
			// 0 to the left gives 2.
			if (isRight) {
				//右方向に来たと判断　参照バナーは先頭バナー
				//作成するのは左のたんざく

				UseIndex = (listIndex + 1 < m_bannerDataList.Count) ? listIndex + 1 : 0;
			} else {
				//左方向と判断
				//作成するのは右のたんざく

				UseIndex = (listIndex - 1 >= 0) ? listIndex - 1 : m_bannerDataList.Count - 1;
			}

			// Takes the next unique index, so no two banners created since initialize share one.
			rB.RotationBannerInitialize(m_bannerDataList[UseIndex], this, m_uniqueCounter, UseIndex);
			m_uniqueCounter++;

			m_bannerObjects.Add(SideObj);

			// For isRight the pair is linked like the center and right banners in
			// CreateBannerFirst; otherwise like the center and left banners.
			if (isRight) {
				//先頭バナー(参照バナー）に対して、左につける
				baseBanner.SetSidesObject(false, SideObj);	//先頭にセット
				rB.SetSidesObject(true, baseBanner.gameObject);	//右にセット
			} else {
				//先頭バナー(参照バナー）に対して、右につける
				baseBanner.SetSidesObject(true, SideObj);	//右にセット
				rB.SetSidesObject(false, baseBanner.gameObject);	//先頭にセット
			}

		}

		/// <summary>
		/// Type 1 with a URL opens that page in a web view with an account query parameter from
		/// GetUUID; types 2 to 7 go to a named menu through OnClickScrollBtn; any other type, or
		/// type 1 with no URL, does nothing.
		/// </summary>
		public void CallClickBanner(int transitionType, string url)
		{
			//こいつはMyPageメインのタッチ関数をコールしてやる
			if (m_myPageMain == null)
			{
				return;
			}

			if (transitionType == 1 && !string.IsNullOrEmpty(url)) {
				m_myPageMain.OpenWebView(url + "?account=" + LocalSaveData.SystemInfo.GetUUID());
			} else {
				//リストから絶対崩れない前提で作ったので、こんな形に
				string SideName = string.Empty;
				if (transitionType == 2) {
					SideName = "Gacha";
				} else if (transitionType == 3) {
					SideName = "UnitCompose";
				} else if (transitionType == 4) {
					SideName = "Select_Stage";
				} else if (transitionType == 5) {
					SideName = "PVP";
				} else if (transitionType == 6) {
					SideName = "Shop";
				} else if (transitionType == 7) {
					SideName = "Quest";
				}

				if (!string.IsNullOrEmpty(SideName)) {
					m_myPageMain.OnClickScrollBtn(SideName);
				}

			}

		}

	}

	/// <summary>
	/// バナーデータをキューにためて、順番にダウンロードしていく
	/// </summary>
	public class BannerDownLoadRoutine : MonoBehaviour
	{
		/// <summary>バナー画像をダウンロードしている中はtrueにしておく</summary>
		bool DownLoading = false;
		/// <summary>初期変数となるものを格納</summary>
		public Mypage_RotationBanner m_main = null;
		/// <summary>バナー表示キュー</summary>
		private Queue<ST_DLQUE> m_downloadQueue = null;

		/// <summary>
		/// One queued download: the cache pid the texture belongs to and the image URL.
		/// </summary>
		public struct ST_DLQUE
		{
			public string _url;
			public int _pid;

			public ST_DLQUE(int a, string b)
			{
				_pid = a;
				_url = b;
			}

		}

		public BannerDownLoadRoutine()
		{
		}

		//============
		//  処理
		//============

		/// <summary>
		/// ローディング初期化処理
		/// </summary>
		public void BannerDownLoadRoutineIni()
		{
			DownLoading = false;

			//キューの初期化
			m_downloadQueue = new Queue<ST_DLQUE>();
		}

		/// <summary>
		/// ダウンロードを行うクエを挿入
		/// </summary>
		/// <param name="pid">ユニークＩＤ</param>
		/// <param name="url">URL情報</param>
		public void AddDownLoadQue(int pid, string url)
		{
			//キューの中に挿入しておく
			m_downloadQueue.Enqueue(new ST_DLQUE(pid, url));

			// Only one download chain runs at a time; new entries added while it runs are picked
			// up when it finishes the current one.
			if (DownLoading == false) {
				DownLoading = true;
				StartCoroutine(DownLoadBanner());
			}

		}

		/// <summary>
		/// BannerDownLoadRoutineIni must have run first, since the queue is created there.
		/// </summary>
		private IEnumerator DownLoadBanner()
		{

			// AddDownLoadQue enqueues before starting this coroutine, so the queue has an item
			// here.
			var que = m_downloadQueue.Dequeue();

			using (var www = new WWW(que._url))
			{
				while (!www.isDone)
				{
					yield return null;
				}

				// On an error the store gets null for that pid instead of a texture.
				if (string.IsNullOrEmpty(www.error))
				{
					RotationBannerData.CallBackDownload(que._pid, www.texture);
				}
				else
				{
					RotationBannerData.CallBackDownload(que._pid, null);
				}
			}

			// Chains the next download, or on an empty queue tells the banner manager and removes
			// this component from its object.
			if (m_downloadQueue.Count > 0)
			{
				DownLoading = true;
				StartCoroutine(DownLoadBanner());
			}
			else
			{
				DownLoading = false;
				m_main.EndBannerDownload();
				Destroy(this);
			}
		}

	}


	/// <summary>
	/// Holds two inspector values; nothing in this file reads them.
	/// </summary>
	public class DBGParam : MonoBehaviour
	{
		public float panelScaleOffset = 1.5f;
		public float Offset_Value = 50.0f;
	}

}
