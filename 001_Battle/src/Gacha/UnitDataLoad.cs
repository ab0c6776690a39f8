/*
 * Loads the assets for one unit as a queue of steps, running one step at a time as coroutines
 * started by name. AddLoadCharacter queues a UI-atlas step and then a model step for the same unit
 * id, and starts the UI coroutine. AddModelLoad queues only a model step. Each coroutine peeks at
 * the head of the queue, does its work, fires its callback, dequeues, and calls CheckLoadQueue to
 * start the coroutine for the next head. A new Add call or StopLoad stops the running step, resets
 * the shared unit creator if that step was a model, and empties the queue; isLoadStatus tracks
 * whether a request is still pending.
 */
namespace Gacha
{
    using System.Collections.Generic;
    using UnityEngine;
    using AttractInput;
    using Common.Unit;

	public class UnitDataLoad : MonoBehaviour
	{
		#region End_Callback
		public delegate void CallUI_LoadEnd();
		/// <summary>
		/// Receives the created unit's GameObject, or null when creation produced no unit.
		/// </summary>
		public delegate void CallModel_LoadEnd(GameObject _go);
		#endregion

		#region Struct
		public enum LOAD_DATA_TYPE
		{
			UI = 0,
			MODEL = 1
		}

		/// <summary>
		/// A queue entry; _type picks which coroutine handles it.
		/// </summary>
		public struct ST_LOADDATA
		{
			public LOAD_DATA_TYPE _type;
			public int _loadUnitId;
		}
		#endregion

		#region Declaration
		protected bool _initialize = false;

		/// <summary>
		/// Parent for created models; assigned via _prop_model_d or created on demand in
		/// CharacterModelLoad.
		/// </summary>
		GameObject _go_modelset = null;
		/// <summary>
		/// The head entry is the step currently running. Stays null until the first Add call, which
		/// also makes sure the creator singleton exists.
		/// </summary>
		protected Queue<ST_LOADDATA> _loadQue;

		/// <summary>
		/// Placement area passed to CreateUnitObject; AddModelLoad resets it to zero.
		/// </summary>
		Vector3 _uArea = Vector3.zero;
		CallUI_LoadEnd _call_ui_end = null;
		CallModel_LoadEnd _call_model_end = null;
		private bool _isLoadStatus = false;
		#endregion

		#region Access Method
		/// <summary>
		/// False from any Add call until a model step finishes; StopLoad sets it true.
		/// </summary>
		public bool isLoadStatus
		{
			get { return _isLoadStatus; }
			protected set { _isLoadStatus = value; }
		}

		public GameObject _prop_model_d { set { _go_modelset = value;} }
		#endregion

		#region Unity Base Method
		void Update()
		{

		}
		#endregion

		#region LoadData Method
		public void StopLoad()
		{
			// Only the head entry is running, so peeking it tells which named coroutine to stop. A
			// model head also needs the creator's Rest call.
			if (_loadQue != null && _loadQue.Count > 0)
			{
				ST_LOADDATA data = _loadQue.Peek();

				if (data._type == LOAD_DATA_TYPE.UI)
				{
					StopCoroutine("CharacterUILoad");
				}
				else if (data._type == LOAD_DATA_TYPE.MODEL)
				{
					StopCoroutine("CharacterModelLoad");
					CommonBattleUnitObjectCreator rek = CommonBattleUnitObjectCreator.instance;
					rek.Rest();
				}

				_loadQue.Clear();
			}

			// Set even when nothing was queued.
			isLoadStatus = true;
		}

		/// <summary>
		/// Replaces any pending work. Example: calling with id 12 while the queue holds MODEL 7
		/// stops the model coroutine and calls Rest. The queue becomes [UI 12, MODEL 12] and the UI
		/// coroutine starts; once it dequeues, CheckLoadQueue starts the model load.
		/// </summary>
		public void AddLoadCharacter(int load_id, CallUI_LoadEnd _ui, CallModel_LoadEnd _model, Vector3 v3Area)
		{
			_uArea = v3Area;
			isLoadStatus = false;

			if (_loadQue == null)
			{
				//初回ロード
				_loadQue = new Queue<ST_LOADDATA>();

				CommonBattleUnitObjectCreator rek = CommonBattleUnitObjectCreator.instance;
				if (rek == null)
				{
					// Created here so that CharacterModelLoad later finds an instance to wait on.
					CommonBattleUnitObjectCreator.CreateInstance(null);
				}

				ST_LOADDATA load_data = new ST_LOADDATA();

				load_data._type = LOAD_DATA_TYPE.UI;
				load_data._loadUnitId = load_id;
				_loadQue.Enqueue(load_data);

				// ST_LOADDATA is a struct, so Enqueue stored a copy; reusing load_data leaves the
				// queued UI entry unchanged.
				load_data._type = LOAD_DATA_TYPE.MODEL;
				load_data._loadUnitId = load_id;
				_loadQue.Enqueue(load_data);
			}
			else
			{
				// Stops the coroutine for each pending entry by type, and calls Rest for each
				// MODEL entry.
				while(_loadQue.Count > 0)
				{
					ST_LOADDATA loadData = _loadQue.Dequeue();

					if (loadData._type == LOAD_DATA_TYPE.UI)
					{
						StopCoroutine("CharacterUILoad");
					}
					else if (loadData._type == LOAD_DATA_TYPE.MODEL)
					{
						StopCoroutine("CharacterModelLoad");
						CommonBattleUnitObjectCreator rek = CommonBattleUnitObjectCreator.instance;
						rek.Rest();
					}

				}

				_loadQue.Clear();
				
				ST_LOADDATA load_data = new ST_LOADDATA();

				load_data._type = LOAD_DATA_TYPE.UI;
				load_data._loadUnitId = load_id;
				_loadQue.Enqueue(load_data);

				load_data._type = LOAD_DATA_TYPE.MODEL;
				load_data._loadUnitId = load_id;
				_loadQue.Enqueue(load_data);
			}
			
			// The old request's callbacks are overwritten; its coroutines were stopped above, so
			// they will not run.
			_call_ui_end = _ui;
			_call_model_end = _model;


			// The head is the UI entry, so the UI step runs first and the model step follows
			// through CheckLoadQueue.
			StartCoroutine("CharacterUILoad");
			_initialize = true;
		}

		/// <summary>
		/// Same replacement rules as AddLoadCharacter, but queues only a model step at a zero area
		/// and leaves the UI callback untouched.
		/// </summary>
		public void AddModelLoad(int nUnitId, CallModel_LoadEnd _model)
		{
			_uArea = Vector3.zero;
			isLoadStatus = false;

			if (_loadQue == null)
			{
				//初回ロード
				_loadQue = new Queue<ST_LOADDATA>();

				CommonBattleUnitObjectCreator rek = CommonBattleUnitObjectCreator.instance;
				if (rek == null)
				{
					CommonBattleUnitObjectCreator.CreateInstance(null);
				}

				ST_LOADDATA load_data = new ST_LOADDATA();

				load_data._type = LOAD_DATA_TYPE.MODEL;
				load_data._loadUnitId = nUnitId;
				_loadQue.Enqueue(load_data);
			}
			else
			{
				while (_loadQue.Count > 0)
				{
					ST_LOADDATA loadData = _loadQue.Dequeue();

					if (loadData._type == LOAD_DATA_TYPE.UI)
					{
						StopCoroutine("CharacterUILoad");
					}
					else if (loadData._type == LOAD_DATA_TYPE.MODEL)
					{
						StopCoroutine("CharacterModelLoad");
						CommonBattleUnitObjectCreator rek = CommonBattleUnitObjectCreator.instance;
						rek.Rest();
					}

				}

				_loadQue.Clear();

				ST_LOADDATA load_data = new ST_LOADDATA();

				load_data._type = LOAD_DATA_TYPE.MODEL;
				load_data._loadUnitId = nUnitId;
				_loadQue.Enqueue(load_data);
			}

			_call_model_end = _model;

			StartCoroutine("CharacterModelLoad");
			_initialize = true;
		}

		//ロード処理
		System.Collections.IEnumerator CharacterUILoad()
		{
			// Peeked rather than dequeued, so StopLoad and the Add methods still see this step as
			// running. Loads the texture component, the alpha component and then the atlas bundle
			// itself, skipping any already loaded.
			ST_LOADDATA loadData = _loadQue.Peek();

			int uiLabel = g_db.UnitParam.get_atlasBundleLabel(loadData._loadUnitId);
			int unitTexLabel = g_db.UIParam.get_atlasComponent(uiLabel, 0);
			int unitAlphaLabel = g_db.UIParam.get_atlasComponent(uiLabel, 2);

			// A label of zero or less skips all loading, but the callback still fires and the
			// queue still advances.
			if (uiLabel > 0)
			{
				if (AttractUserInput.Singleton.IsLoaded(unitTexLabel) == false)
				{
					var Handle = AttractUserInput.Singleton.GetUIBundle().AddBundleLoad(unitTexLabel);
					yield return StartCoroutine(Handle.Wait());

					// The texture is registered in the texture list before the bundle object is
					// unloaded.
					Texture2D bundleTex = AttractUserInput.Singleton.GetUIBundle().CreateBundleObjectFromTable(unitTexLabel) as Texture2D;
					AttractUserInput.Singleton.AddTextureList(unitTexLabel, bundleTex);
					AttractUserInput.Singleton.GetUIBundle().BundleObjectUnload(unitTexLabel);
				}

				if (AttractUserInput.Singleton.IsLoaded(unitAlphaLabel) == false)
				{
					var Handle = AttractUserInput.Singleton.GetUIBundle().AddBundleLoad(unitAlphaLabel);
					yield return StartCoroutine(Handle.Wait());

					Texture2D bundleTex = AttractUserInput.Singleton.GetUIBundle().CreateBundleObjectFromTable(unitAlphaLabel) as Texture2D;
					AttractUserInput.Singleton.AddTextureList(unitAlphaLabel, bundleTex);
					AttractUserInput.Singleton.GetUIBundle().BundleObjectUnload(unitAlphaLabel);
				}

				if (AttractUserInput.Singleton.IsLoaded(uiLabel) == false)
				{
					var Handle = AttractUserInput.Singleton.GetUIBundle().AddBundleLoad(uiLabel);
					yield return StartCoroutine(Handle.Wait());

					AttractUserInput.Singleton.SetAtlasMaterial(uiLabel, 3);
				}
			}

			if (_call_ui_end != null)
			{
				_call_ui_end();
			}

			// Dequeued after the callback, so the callback runs while this UI entry is still the
			// head.
			_loadQue.Dequeue();

			if (_loadQue.Count > 0)
			{
				CheckLoadQueue();
			}
		}

		/// <summary>
		/// Starts coroutines by name because StopCoroutine(string) can only stop coroutines that
		/// were started with a string.
		/// </summary>
		void CheckLoadQueue()
		{
			ST_LOADDATA data = _loadQue.Peek();

			if (data._type == LOAD_DATA_TYPE.UI)
			{
				StartCoroutine("CharacterUILoad");
			}
			else if (data._type == LOAD_DATA_TYPE.MODEL)
			{
				StartCoroutine("CharacterModelLoad");
			}
		}

		//モデル取得
		System.Collections.IEnumerator CharacterModelLoad()
		{
			if (_go_modelset == null)
			{
				//モデル格納場所を確保
				_go_modelset = new GameObject();
				_go_modelset.name = "ModelSet";
				_go_modelset.transform.position = Vector3.zero;
			}

			ST_LOADDATA loadData = _loadQue.Peek();

			//生成用意ができるまで待機
			CommonBattleUnitObjectCreator rek = CommonBattleUnitObjectCreator.instance;
			// Polls once per frame until the creator reports it is initialized, then requests
			// creation.
			while(rek.isInitialize == false)
			{
				yield return null;
			}
			
			//生成開始
			CommonBattleUnitObjectCreator.LoadHandle handle = rek.CreateUnitObject(loadData._loadUnitId, _go_modelset, _uArea);
			// LoadUpdate returns true while loading continues; one extra frame is waited after it
			// finishes.
			while (handle.LoadUpdate())
			{
				yield return null;
			}
			yield return null;

			//モデルの配置と表示
			if (handle._handle_battleunit != null)
			{
 				// Fixed Y rotation, and placed at the origin of the ModelSet parent.
 				handle._handle_battleunit.transform.rotation = Quaternion.Euler(new Vector3(0, 174.16f, 0));
				handle._handle_battleunit.transform.localPosition = Vector3.zero;

				handle._handle_battleunit.modelObj.SetRendererVisibility(true);
				handle._handle_battleunit.modelObj.SetVisibility(true);

				//モデル取得の戻り値
				if (_call_model_end != null)
				{
					_call_model_end(handle._handle_battleunit.gameObject);
				}
			}
			else
			{
				// Null is passed so the caller still gets a callback when no unit was created.
				if (_call_model_end != null)
				{
					_call_model_end(null);
				}
			}

			_loadQue.Dequeue();

			if (_loadQue.Count > 0)
			{
				CheckLoadQueue();
			}

			// Set after the next step (if any) has been started, so it can read true while that
			// step is still running.
			isLoadStatus = true;
		}
		#endregion
	}
}
