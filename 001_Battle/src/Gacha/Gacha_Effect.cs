/*
 * Runs a gacha reveal effect in which a flick locks on to tanks, missiles fly and the acquired
 * units are tagged and shown. Start resets the base state and launches Initialize, which loads
 * shared UI bundles, builds eight effect objects under the 2DUI root and caches the tank, missile
 * and acquire parts. StartEffect queues the units, requests their per-unit atlas bundles, sorts
 * the units by rarity inside a callback and then calls SetupResource. SetupAnimationEvents chains
 * five animation events so that each stage sets up the next, and the touch coroutines WaitTouch
 * and ConfirmFlick link the first stage to the third. PlayingEffect updates every event each frame
 * until StopEffect clears _isPlaying; Finished then calls the caller's handler and unloads the UI
 * bundles, and SkipEffects goes straight to Finished.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
namespace Gacha
{
	/// <summary>
	/// Holds all effect state from one StartEffect to its Finished call. The same fields are reused
	/// on the next run, so StartEffect resets the per-run ones.
	/// </summary>
	public class Gacha_Effect : Gacha_Base
	{
		/// <summary>
		/// Callback type for _finishHandler, called with no arguments when a run ends.
		/// </summary>
		public delegate void DefaultHandler();

		private const int TANK_COUNT = 10;
		private const int MISSILE_COUNT = 10;
		private const int DEFAULT_INDEX = 0;
		/// <summary>
		/// Finger travel in screen units for a full flick; ConfirmFlick divides by the same 200.
		/// </summary>
		private const float FLICK_DISTANCE = 200f;

		private GameObject _effectRoot;
		/// <summary>
		/// Indexed by the OBJECT_INDEX constants, in the same order as EffectObjectIds.
		/// </summary>
		private GameObject[] _effectObjects;
		/// <summary>
		/// Set by StartEffect. A value of 1 selects the plain asset names; any other value selects
		/// the variants ending in b.
		/// </summary>
		private int _gachaEffectId;
		private GameObject _tankContainer;
		private GimmickBase _missileGimmick;
		private TagManager _tagManager;
		[SerializeField]
		private AcquireTagManager _acquireTagManager;
		/// <summary>
		/// Unit ids of the current run in rarity-sorted order, passed to the rarity tag animation.
		/// </summary>
		private int[] _unitIds;
		private LayoutEffect.EffectAcquireUnit _effectAcquireUnit;
		private UIButton _skipButton;
		[SerializeField]
		private LayoutEffect.EffectAnimationEvent[] _animationEvents;
		/// <summary>
		/// True while PlayingEffect should keep updating; StopEffect clears it to end the loop.
		/// </summary>
		private bool _isPlaying;
		private Gacha_Effect.DefaultHandler _finishHandler;
		[SerializeField]
		private bool _isResourceLoaded;
		[SerializeField]
		private bool _isRunning;
		[SerializeField]
		private bool _isDebugMode;
		[SerializeField]
		private int _debugGachaEffectId;
		/// <summary>
		/// One slot per UiParamIds entry while LoadParallel runs, set back to null once the loaded
		/// results are applied.
		/// </summary>
		protected Gacha_Effect.PairHandleLabel[] _loadHandle;
		/// <summary>
		/// Three slots per queued unit, filled by LoadStandResourceParallel.
		/// </summary>
		protected Gacha_Effect.PairHandleLabel[] _loadResHandle;
		[SerializeField]
		private float _flickRatio;
		[SerializeField]
		private bool _isFlickEventStarted;
		/// <summary>
		/// Index from which ConfirmFlick creates the next target markers.
		/// </summary>
		private int _lockedTankIndex;
		private UISprite[] _tankSprites = new UISprite[10];
		[SerializeField]
		private GameObject[] _targetMarkers = new GameObject[10];
		private GameObject[] _missileObjects = new GameObject[10];
		private UISprite[] _acquireTankSprites = new UISprite[10];
		[SerializeField]
		private Gacha_Effect.EventID _startEventId = Gacha_Effect.EventID.NONE;
		/// <summary>
		/// Filled by StartEffect and emptied by LoadStandResourceParallel once its load requests
		/// are issued.
		/// </summary>
		private Queue<GachaEffectDef.UNIT_DATA> _unitDataQueue = new Queue<GachaEffectDef.UNIT_DATA>();
		[SerializeField]
		private float _smokeInterval = 0.1f;
		[SerializeField]
		private int _debugUnitCount = 5;
		[SerializeField]
		private Vector2 _touchStartPosition = Vector2.zero;
		[SerializeField]
		private Vector2 _touchCurrentPosition = Vector2.zero;
		
		/// <summary>
		/// Every UI bundle id loaded by LoadParallel and unloaded by ReleaseUIResources. Each
		/// access builds a new array.
		/// </summary>
		public int[] UiParamIds
		{
			get
			{
				return new int[]
				{
					341,
					342,
					343,
					354,
					355,
					356,
					179,
					180,
					181,
					167,
					191,
					192,
					197,
					198,
					153,
					457,
					458,
					459,
					460,
					461,
					462
				};
			}
		}
		
		/// <summary>
		/// Order matters: position i here becomes _effectObjects[i], matching OBJECT_INDEX.
		/// </summary>
		private int[] EffectObjectIds
		{
			get
			{
				return new int[]
				{
					179,
					180,
					181,
					191,
					192,
					198,
					153,
					167
				};
			}
		}
		
		/// <summary>
		/// Indexed by the variant flag in StartEffect: 0 for effect id 1, and 1 for any other id.
		/// </summary>
		private static string[] TankSpriteNames
		{
			get
			{
				return new string[]
				{
					"Chr_Tank_000",
					"Chr_Tank_001"
				};
			}
		}
		
		public LayoutEffect.EffectAcquireUnit AcquireUnit
		{
			get
			{
				return this._effectAcquireUnit;
			}
		}
		
		/// <summary>
		/// In debug mode it first creates the input and compose manager objects if they are absent,
		/// then waits until they and the BrivoVio instance report ready. After that it resets the
		/// base state and starts Initialize.
		/// </summary>
		private IEnumerator Start()
		{
			if (this._isDebugMode)
			{
				GameObject audio = GameObject.Find("AttractUserInput");
				if (audio == null)
				{
					GameObject right = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/AttractUserInput"), new Vector3(0f, 0f, 0f), Quaternion.identity) as GameObject;
					right.name = "AttractUserInput";
				}
				if (TBsingletonMonoBehaviour<ComposeMgr.UnitComposeManager>.Instance == null)
				{
					GameObject target = new GameObject();
					target.name = "UnitComposeManager";
					target.AddComponent<ComposeMgr.UnitComposeManager>();
				}
				while (TBsingletonMonoBehaviour<brivovio.BrivoVioInstance>.Instance == null || !TBsingletonMonoBehaviour<brivovio.BrivoVioInstance>.Instance.IsInitialize())
				{
					yield return null;
				}
				while (AttractInput.AttractUserInput.Singleton == null)
				{
					yield return null;
				}
				while (!TBsingletonMonoBehaviour<ComposeMgr.UnitComposeManager>.Instance.isRequestEnd)
				{
					yield return null;
				}
			}
			// Cleared before Initialize runs, so isBuilt only turns true once building completes.
			base.isBuilt = false;
			this._initEnd = false;			
			this._statePhase = Gacha_Base.STATE_PHASE.INIT;
			this._loadHandle = null;
			this._loadResHandle = null;
			this.StartCoroutine("Initialize");
			yield break;
		}
		
		/// <summary>
		/// In editor debug mode no bundles are loaded and the flag is set at once; otherwise
		/// LoadParallel sets it when done.
		/// </summary>
		public void LoadResource()
		{
			if (AttractInput.AttractUserInput.Singleton.IsEditorDebug())
			{
				this._isResourceLoaded = true;
				return;
			}
			this._isResourceLoaded = false;
			base.StartCoroutine("LoadParallel");
		}
		
		/// <summary>
		/// Issues a load for each UI id that is not already loaded, polls until all handles finish,
		/// then applies the results.
		/// </summary>
		private IEnumerator LoadParallel()
		{
			// Both ids are in UiParamIds and are unloaded before the pass, so the loop below
			// checks their loaded state afresh.
			this.ReleaseUIResources(459);
			this.ReleaseUIResources(462);
			this._loadHandle = new Gacha_Effect.PairHandleLabel[this.UiParamIds.Length];
			for (int i = 0; i < this.UiParamIds.Length; i++)
			{
				int num = this.UiParamIds[i];
				if (!AttractInput.AttractUserInput.Singleton.IsLoaded(num))
				{
					this._loadHandle[i]._label = num;
					this._loadHandle[i]._tbhandle = AttractInput.AttractUserInput.Singleton.GetUIBundle().AddBundleLoad(num);
				}
				else
				{
					// A label of -1 with a null handle marks an id that needs no load and no
					// after-build step.
					this._loadHandle[i]._label = -1;
					this._loadHandle[i]._tbhandle = null;
				}
			}
			while (!this.LoadParallelIsLoaded())
			{
				yield return null;
			}
			this.LoadParallelAfterBuild();
			yield break;
		}
		
		/// <summary>
		/// True when no batch is pending or when every non-null handle reports done. The loop stops
		/// at the first unfinished handle.
		/// </summary>
		private bool LoadParallelIsLoaded()
		{
			if (this._loadHandle == null)
			{
				return true;
			}
			bool flag = true;
			for (int i = 0; i < this._loadHandle.Length && flag; i++)
			{
				flag &= (this._loadHandle[i]._tbhandle == null || this._loadHandle[i]._tbhandle.IsDone());
			}
			return flag;
		}
		
		/// <summary>
		/// Applies each finished bundle according to its table type, then clears leftover scene
		/// objects and marks the resources loaded.
		/// </summary>
		private void LoadParallelAfterBuild()
		{
			if (this._loadHandle == null)
			{
				this._isResourceLoaded = true;
				return;
			}
			for (int i = 0; i < this._loadHandle.Length; i++)
			{
				// Only handles issued by LoadParallel are applied; ids that were already loaded
				// have null handles and are skipped.
				if (this._loadHandle[i]._tbhandle != null)
				{
					int num = this._loadHandle[i]._label;
					UITool.UIPRAM_BUNDLETYPE uipram_BUNDLETYPE = (UITool.UIPRAM_BUNDLETYPE)g_db.UIParam.get_bundleType(num);
					UITool.UIPRAM_BUNDLETYPE uipram_BUNDLETYPE2 = uipram_BUNDLETYPE;
					switch (uipram_BUNDLETYPE2)
					{
					case UITool.UIPRAM_BUNDLETYPE.OBJECT:
						break;
					// Textures are created from the bundle and registered by id, then the bundle
					// object is unloaded.
					case UITool.UIPRAM_BUNDLETYPE.TEXTURE:
					{
						Texture2D texture2D = AttractInput.AttractUserInput.Singleton.GetUIBundle().CreateBundleObjectFromTable(num) as Texture2D;
						AttractInput.AttractUserInput.Singleton.AddTextureList(num, texture2D);
						AttractInput.AttractUserInput.Singleton.GetUIBundle().BundleObjectUnload(num);
						break;
					}
					case UITool.UIPRAM_BUNDLETYPE.SHADER:
						break;
					// Object and shader bundles need no step here. The three atlas kinds get their
					// material set, with the bundle type passed as an int.
					default:
						switch (uipram_BUNDLETYPE2)
						{
						case UITool.UIPRAM_BUNDLETYPE.ATLAS:
						case UITool.UIPRAM_BUNDLETYPE.ATLAS_ADD:
						case UITool.UIPRAM_BUNDLETYPE.CULLOFF_ATLAS:
							AttractInput.AttractUserInput.Singleton.SetAtlasMaterial(num, (int)uipram_BUNDLETYPE);
							break;
						}
						break;
					}
				}
			}
			// Destroys every child of ModelSet and the whole UnitDataLoad object, if those objects
			// exist in the scene.
			GameObject gameObject = GameObject.Find("ModelSet");
			if (gameObject)
			{
				for (int j = 0; j < gameObject.transform.childCount; j++)
				{
					Transform child = gameObject.transform.GetChild(j);
					if (child)
					{
						UnityEngine.Object.Destroy(child.gameObject);
					}
				}
			}
			GameObject gameObject2 = GameObject.Find("UnitDataLoad");
			if (gameObject2)
			{
				UnityEngine.Object.Destroy(gameObject2);
			}
			// Clearing the handles makes LoadParallelIsLoaded report true from now on.
			this._loadHandle = null;
			this._isResourceLoaded = true;
		}
		
		/// <summary>
		/// Waits for the shared and acquire-unit resources and for the network to go idle. It stops
		/// early on a failed gacha request; otherwise it builds and caches every effect part.
		/// </summary>
		protected override IEnumerator Initialize()
		{
			UnityEngine.Debug.Log("Initialize");
			if (this._isDebugMode)
			{
				Application.targetFrameRate = 30;
				while (AttractInput.AttractUserInput.Singleton == null)
				{
					yield return null;
				}
				yield return null;
				while (NetworkManager.instance == null)
				{
					yield return null;
				}
			}
			this.LoadResource();
			this._effectAcquireUnit = base.gameObject.AddComponent<LayoutEffect.EffectAcquireUnit>();
			this._effectAcquireUnit.LoadResource();
			// Keeps looping while either load is pending or a network request is running.
			while (!this._isResourceLoaded || !this._effectAcquireUnit.IsLoaded || NetworkManager.instance.IsRunning())
			{
				yield return null;
			}
			// When the scene manager reports a failure, the effect is never built. Error code 12
			// routes the dialog end to the gacha callback. A control code of -1 shows a generic error, and
			// the dialog chosen depends on UserInfo.ࢮ.
			if (TBsingletonMonoBehaviour<GachaSceneManager>.Instance != null && TBsingletonMonoBehaviour<GachaSceneManager>.Instance.isRequestFailed)
			{
				if (ErrorDlgManager.instance.CurrentServerErrorControlCode() == 12)
				{
					ErrorDlgManager.instance.SetOverWrideCallBack(new ErrorDlgManager.ErrorQue.CallBack_End(TBsingletonMonoBehaviour<GachaSceneManager>.Instance.Callback_GachaEffectErrorEnd));
				}
				else if (TBsingletonMonoBehaviour<GachaSceneManager>.Instance.controlCode == -1)
				{
					if (UserInfo.ࢮ)
					{
						ErrorDlgManager.instance.SetError(string.Empty, 1, 2, null, 0);
					}
					else
					{
						ErrorDlgManager.instance.SetError(string.Empty, 2, 3, null, 0);
					}
				}
				yield break;
			}
			this._effectAcquireUnit.SetVoiceIndex(0);
			// The effect root sits under the 2DUI object with an identity local transform, so
			// every effect object is placed in that UI space.
			GameObject rootObject = GameObject.Find("2DUI");
			this._effectRoot = new GameObject("GachaEffect");
			this._effectRoot.transform.parent = rootObject.transform;
			this._effectRoot.transform.localPosition = Vector3.zero;
			this._effectRoot.transform.localRotation = Quaternion.identity;
			this._effectRoot.transform.localScale = Vector3.one;	//1,1,1
			// Each object is created without a parent, moved under the root and left inactive
			// until its stage runs.
			this._effectObjects = new GameObject[this.EffectObjectIds.Length];
			for (int loop = 0; loop < this.EffectObjectIds.Length; loop++)
			{
				GameObject gameObject = AttractInput.AttractUserInput.Singleton.CreateObjectFromTableNoParent(this.EffectObjectIds[loop]);
				Vector3 localPosition = gameObject.transform.localPosition;
				Vector3 localScale = gameObject.transform.localScale;
				if (this._effectRoot != null)
				{
					gameObject.transform.parent = this._effectRoot.transform;
					// Index 7, the skip button, keeps its prefab local position and scale; the
					// other objects are centered at unit scale.
					if (loop == 7)
					{
						gameObject.transform.localPosition = localPosition;
						gameObject.transform.localScale = localScale;
					}
					else
					{
						gameObject.transform.localPosition = Vector3.zero;
						gameObject.transform.localScale = Vector3.one;
					}
				}
				gameObject.SetActive(false);
				this._effectObjects[loop] = gameObject;
			}
			// Effect 0 holds the tank container. For each N from 001 to 010, the sprite is the
			// child Chr_Tank_001 of the container child Chr_Tank_N, or null if that child is
			// absent.
			GameObject gameObject3 = this._effectObjects[0];
			this._tankContainer = Gacha_Effect.SearchObject(gameObject3, "Container");
			for (int i = 0; i < 10; i++)
			{
				string name = string.Format("Chr_Tank_{0:000}", i + 1);
				GameObject gameObject4 = Gacha_Effect.SearchChild(this._tankContainer, name);
				this._tankSprites[i] = ((!(gameObject4 != null)) ? null : Gacha_Effect.SearchChild(gameObject4, "Chr_Tank_001").GetComponent<UISprite>());
			}
			// Effect 1 holds ten missiles named Chr_Missile_001b to 010b. Each gets depth control
			// and a smoke creator that uses the missile smoke template, effect object 4.
			gameObject3 = this._effectObjects[1];
			for (int j = 0; j < 10; j++)
			{
				string name2 = string.Format("Chr_Missile_{0:000}b", j + 1);
				this._missileObjects[j] = Gacha_Effect.SearchObject(gameObject3, name2);
				this._missileObjects[j].AddComponent<ForceDepthController>();
				SmokeCreator smokeCreator = this._missileObjects[j].AddComponent<SmokeCreator>();
				GameObject missileRoot = Gacha_Effect.SearchObject(gameObject3, "Chr_Missile_Move");
				GameObject effectObj = Gacha_Effect.SearchObject(this._missileObjects[j], "ef_Smoke");
				smokeCreator.Initialize(missileRoot, effectObj, this._effectObjects[4], this._smokeInterval);
			}
			// This GimmickBase provides StopSoundAll to the event chain and to skipping.
			this._missileGimmick = gameObject3.GetComponent<GimmickBase>();
			// Effect 2 receives the acquire tag manager and ten acquire objects built from the
			// face change and unit icon objects, along with the matching tank sprites.
			gameObject3 = this._effectObjects[2];
			this._acquireTagManager = AcquireTagManager.CreateObject(gameObject3, this);
			for (int k = 0; k < 10; k++)
			{
				AcquireObject acquireObj = AcquireObject.CreateObject(this._acquireTagManager, this._effectObjects[5], this._effectObjects[6], gameObject3);
				this._acquireTagManager.SetupAcquireObject(k, acquireObj);
				GameObject gameObject5 = Gacha_Effect.SearchChild(gameObject3, string.Format("Chr_Tank_{0:000}", k + 1));
				this._acquireTankSprites[k] = ((!(gameObject5 != null)) ? null : Gacha_Effect.SearchChild(gameObject5, "Chr_Tank_001").GetComponent<UISprite>());
			}
			// The rarity tag manager lives on the Conta_BOM_UnitRarity node inside effect 2.
			GameObject gameObject6 = Gacha_Effect.SearchObject(gameObject3, "Conta_BOM_UnitRarity");
			this._tagManager = gameObject6.AddComponent<TagManager>();
			this._tagManager.Initialize(gameObject6);
			// The skip button stays disabled until ShowSkipButton runs. A click sends SkipEffects
			// to this object by name.
			gameObject3 = Gacha_Effect.SearchChild(this._effectObjects[7], "Btn_Skip_001");
			this._skipButton = gameObject3.GetComponent<UIButton>();
			this._skipButton.isEnabled = false;
			UIButtonMessage uibuttonMessage = gameObject3.AddComponent<UIButtonMessage>();
			uibuttonMessage.target = base.gameObject;
			uibuttonMessage.functionName = "SkipEffects";
			// isBuilt is set only after the acquire unit finishes its own Initialize.
			yield return base.StartCoroutine(this._effectAcquireUnit.Initialize());
			base.isBuilt = true;
			// Debug runs play the effect at once with _debugUnitCount units taken from the five
			// ids below. Only the last unit gets 1 as its second constructor argument. Each unit
			// has addDirectory set, so LoadStandResourceParallel queues its atlas bundles.
			if (this._isDebugMode)
			{
				int[] DEBUG_UNIT_ID_ARRAY = new int[]
				{
					5,
					6,
					7,
					107,
					108
				};
				GachaEffectDef.UNIT_DATA[] array = new GachaEffectDef.UNIT_DATA[this._debugUnitCount];
				for (int m = 0; m < this._debugUnitCount; m++)
				{
					array[m] = new GachaEffectDef.UNIT_DATA(DEBUG_UNIT_ID_ARRAY[m], (m != this._debugUnitCount - 1) ? 0 : 1);
					array[m].addDirectory = 1;
				}
				this.StartEffect(this._debugGachaEffectId, array, null);
			}
			yield break;
		}
		
		/// <summary>
		/// Left empty; the effect advances through its coroutines and animation events.
		/// </summary>
		protected override void Main()
		{
		}
		
		protected override void LatePersonalUpdate()
		{
		}
		
		protected override void SetupReturenButton()
		{
		}
		
		/// <summary>
		/// Removes the acquire unit and destroys the effect root together with every effect object
		/// and marker beneath it.
		/// </summary>
		public override void Finish()
		{
			this._effectAcquireUnit.Remove();
			UnityEngine.Object.Destroy(this._effectRoot);
		}
		
		/// <summary>
		/// Queues the units and starts their bundle loads. The run is configured inside the
		/// callback once the requests are issued, and the effect itself starts in SetupResource
		/// afterwards.
		/// </summary>
		public void StartEffect(int gachaEffectId, GachaEffectDef.UNIT_DATA[] unitDataArray, Gacha_Effect.DefaultHandler handle)
		{
			for (int index = 0; index < unitDataArray.Length; index++)
			{
				this._unitDataQueue.Enqueue(unitDataArray[index]);
			}
			this.StartLoadResource(delegate
			{
				// Sorts a copy, so the caller's array keeps its order. Units with different ids
				// are ordered by rarity ascending: rarities 3 and 1 put the rarity 1 unit first.
				// For two entries of the same unit, the higher addDirectory comes first. Different
				// ids with equal rarity compare as equal.
				List<GachaEffectDef.UNIT_DATA> list = new List<GachaEffectDef.UNIT_DATA>(unitDataArray);
				list.Sort(delegate(GachaEffectDef.UNIT_DATA lhs, GachaEffectDef.UNIT_DATA rhs)
				{
					if (lhs.unitId != rhs.unitId)
					{
						return g_db.UnitParam.get_rarity(lhs.unitId) - g_db.UnitParam.get_rarity(rhs.unitId);
					}
					return rhs.addDirectory - lhs.addDirectory;
				});
				this._gachaEffectId = gachaEffectId;
				// num2 is 0 for effect id 1 and 1 for any other id, selecting the plain or
				// b-suffixed tank sprites.
				int num;
				if (this._gachaEffectId == 1)
				{
					num = 0;
				}
				else
				{
					num = 1;
				}
				int num2 = num;
				// Per-run state is reset here because the same component serves every run.
				this._finishHandler = handle;
				this._isRunning = true;
				this._flickRatio = 0f;
				this._lockedTankIndex = 0;
				this._touchStartPosition = Vector2.zero;
				this._touchCurrentPosition = Vector2.zero;
				int i;
				// All effect objects start hidden; the animation events show each stage.
				for (i = 0; i < this._effectObjects.Length; i++)
				{
					this._effectObjects[i].SetActive(false);
				}
				// Markers left from a previous run are destroyed, and each tank sprite is looked
				// up again under the variant name.
				for (i = 0; i < 10; i++)
				{
					if (this._targetMarkers[i] != null)
					{
						UnityEngine.Object.Destroy(this._targetMarkers[i]);
						this._targetMarkers[i] = null;
					}
					if (this._tankSprites[i] != null)
					{
						string name = string.Format("Chr_Tank_{0:000}", i + 1);
						GameObject gameObject = Gacha_Effect.SearchChild(this._tankContainer, name);
						this._tankSprites[i] = ((!(gameObject != null)) ? null : Gacha_Effect.SearchChild(gameObject, "Chr_Tank_001" + ((num2 != 0) ? "b" : string.Empty)).GetComponent<UISprite>());
					}
				}
				// Existing smoke creators are reset; a missing one is added again.
				for (i = 0; i < 10; i++)
				{
					SmokeCreator component = this._missileObjects[i].GetComponent<SmokeCreator>();
					if (component != null)
					{
						component.Reset();
					}
					else
					{
						this._missileObjects[i].AddComponent<SmokeCreator>();
					}
				}
				// The sorted list feeds the acquire tags, _unitIds and the acquire tank sprites in
				// the same order, so index i refers to the same unit in each. The acquire sprite
				// array has ten slots.
				this._acquireTagManager.Setup(list.ToArray());
				int count = list.Count;
				this._unitIds = new int[count];
				for (i = 0; i < count; i++)
				{
					this._unitIds[i] = list[i].unitId;
					if (this._acquireTankSprites[i] != null)
					{
						this._acquireTankSprites[i].spriteName = Gacha_Effect.TankSpriteNames[num2];
					}
				}
			});
		}

		private void StartLoadResource(Action callback)
		{
			base.StartCoroutine(this.LoadStandResourceParallel(callback));
		}

		/// <summary>
		/// Uses three handle slots per queued unit: i*3 for atlas component 0, i*3+1 for component
		/// 2, and i*3+2 for the atlas bundle itself. Unit 2, for example, uses slots 6, 7 and 8.
		/// Units with addDirectory 0, or with no atlas label, leave their slots with null handles.
		/// </summary>
		private IEnumerator LoadStandResourceParallel(Action callback)
		{
			GachaEffectDef.UNIT_DATA[] array = this._unitDataQueue.ToArray();
			this._loadResHandle = new Gacha_Effect.PairHandleLabel[array.Length * 3];
			for (int i = 0; i < array.Length; i++)
			{
				GachaEffectDef.UNIT_DATA unit_DATA = array[i];
				if (unit_DATA.addDirectory != 0)
				{
					int num = g_db.UnitParam.get_atlasBundleLabel(unit_DATA.unitId);
					int num2 = i * 3;
					if (num > 0)
					{
						int num3 = g_db.UIParam.get_atlasComponent(num, 0);
						int num4 = g_db.UIParam.get_atlasComponent(num, 2);
						if (!AttractInput.AttractUserInput.Singleton.IsLoaded(num3))
						{
							this._loadResHandle[num2]._label = num3;
							this._loadResHandle[num2]._tbhandle = AttractInput.AttractUserInput.Singleton.GetUIBundle().AddBundleLoad(num3);
						}
						else
						{
							this._loadResHandle[num2]._tbhandle = null;
						}
						num2++;
						if (!AttractInput.AttractUserInput.Singleton.IsLoaded(num4))
						{
							this._loadResHandle[num2]._label = num4;
							this._loadResHandle[num2]._tbhandle = AttractInput.AttractUserInput.Singleton.GetUIBundle().AddBundleLoad(num4);
						}
						else
						{
							this._loadResHandle[num2]._tbhandle = null;
						}
						num2++;
						if (!AttractInput.AttractUserInput.Singleton.IsLoaded(num))
						{
							this._loadResHandle[num2]._label = num;
							this._loadResHandle[num2]._tbhandle = AttractInput.AttractUserInput.Singleton.GetUIBundle().AddBundleLoad(num);
						}
						else
						{
							this._loadResHandle[num2]._tbhandle = null;
						}
					}
					else
					{
						this._loadResHandle[num2]._tbhandle = null;
						this._loadResHandle[num2 + 1]._tbhandle = null;
						this._loadResHandle[num2 + 2]._tbhandle = null;
					}
				}
			}
			// Loads are issued but not awaited here. Completion for a unit is read through
			// LoadStandResourceParallelIsLoaded1 and applied through
			// LoadStandResourceParallelAfterBuild1.
			yield return null;
			AttractInput.AttractUserInput.Singleton.StopLoading();
			if (TBsingletonMonoBehaviour<GachaSceneManager>.Instance != null)
			{
				TBsingletonMonoBehaviour<GachaSceneManager>.Instance.DeleteFade();
			}
			// Emptying the queue means the next StartEffect builds its batch only from its own
			// units.
			this._unitDataQueue.Clear();
			// The callback and SetupResource run a frame apart, so the run is configured before
			// the events are built.
			yield return null;
			callback();
			yield return null;
			this.SetupResource();
			yield break;
		}
		
		/// <summary>
		/// True when no batch exists, or when all three slots of the given unit index are null or
		/// done. Index 1, for example, checks slots 3 to 5.
		/// </summary>
		public bool LoadStandResourceParallelIsLoaded1(int index)
		{
			if (this._loadResHandle == null)
			{
				return true;
			}
			int num = index * 3;
			bool flag = this._loadResHandle[num]._tbhandle == null || this._loadResHandle[num]._tbhandle.IsDone();
			flag &= (this._loadResHandle[num + 1]._tbhandle == null || this._loadResHandle[num + 1]._tbhandle.IsDone());
			return flag & (this._loadResHandle[num + 2]._tbhandle == null || this._loadResHandle[num + 2]._tbhandle.IsDone());
		}
		
		/// <summary>
		/// Registers the unit's first two slots as textures and sets the atlas material from the
		/// third with type code 3. Each handle is cleared, so a second call does nothing for that
		/// unit.
		/// </summary>
		public void LoadStandResourceParallelAfterBuild1(int index)
		{
			if (this._loadResHandle == null)
			{
				return;
			}
			int num = index * 3;
			if (this._loadResHandle[num]._tbhandle != null)
			{
				int num2 = this._loadResHandle[num]._label;
				Texture2D texture2D = AttractInput.AttractUserInput.Singleton.GetUIBundle().CreateBundleObjectFromTable(num2) as Texture2D;
				AttractInput.AttractUserInput.Singleton.AddTextureList(num2, texture2D);
				AttractInput.AttractUserInput.Singleton.GetUIBundle().BundleObjectUnload(num2);
				this._loadResHandle[num]._tbhandle = null;
			}
			num++;
			if (this._loadResHandle[num]._tbhandle != null)
			{
				int num3 = this._loadResHandle[num]._label;
				Texture2D texture2D2 = AttractInput.AttractUserInput.Singleton.GetUIBundle().CreateBundleObjectFromTable(num3) as Texture2D;
				AttractInput.AttractUserInput.Singleton.AddTextureList(num3, texture2D2);
				AttractInput.AttractUserInput.Singleton.GetUIBundle().BundleObjectUnload(num3);
				this._loadResHandle[num]._tbhandle = null;
			}
			num++;
			if (this._loadResHandle[num]._tbhandle != null)
			{
				int num4 = this._loadResHandle[num]._label;
				AttractInput.AttractUserInput.Singleton.SetAtlasMaterial(num4, 3);
				this._loadResHandle[num]._tbhandle = null;
			}
		}
		
		/// <summary>
		/// Events are rebuilt for this run, and _isPlaying is cleared so that PlayEffect does not
		/// skip.
		/// </summary>
		private void SetupResource()
		{
			this.SetupAnimationEvents();
			this._isPlaying = false;
			this.PlayEffect();
		}
		
		/// <summary>
		/// Does nothing while already playing. With no start id, event 0 runs. Otherwise the chosen
		/// event is reset with its own Setup under code 3 and then run, skipping the earlier
		/// stages.
		/// </summary>
		private void PlayEffect()
		{
			if (!this._isPlaying)
			{
				int num = 0;
				if (this._startEventId == Gacha_Effect.EventID.NONE)
				{
					this._animationEvents[num].RunEvent(0);
				}
				else
				{
					num = (int)this._startEventId;
					this._animationEvents[num].ResetEvent(3, new LayoutEffect.EffectAnimationEvent.AccessHandler(this._animationEvents[num].Setup));
					this._animationEvents[num].RunEvent(0);
				}
				this._isPlaying = true;
				base.StartCoroutine("PlayingEffect");
			}
		}
		
		private void StopEffect()
		{
			this._isPlaying = false;
		}
		
		/// <summary>
		/// Updates each event once per frame. When _isPlaying turns false, Finished runs once and
		/// the coroutine ends.
		/// </summary>
		private IEnumerator PlayingEffect()
		{
			while (this._isPlaying)
			{
				foreach (LayoutEffect.EffectAnimationEvent effectAnimationEvent in this._animationEvents)
				{
					effectAnimationEvent.Update();
				}
				yield return null;
			}
			this.Finished();
			base.StopCoroutine("PlayingEffect");
			yield break;
		}
		
		/// <summary>
		/// Registered as the code 3 handler of event 0.
		/// </summary>
		private void StartWaitTouch()
		{
			base.StartCoroutine("WaitTouch");
		}
		
		/// <summary>
		/// Scale runs from 1.25 at ratio 0 to 1 at ratio 1, because the range is Max minus Min,
		/// -0.25 per axis. Ratio 0.4 gives 1.25 - 0.1 = 1.15.
		/// </summary>
		private Vector3 MinContainerScale
		{
			get
			{
				return new Vector3(1.25f, 1.25f, 1.25f);
			}
		}
		
		private Vector3 MaxContainerScale
		{
			get
			{
				return Vector3.one;
			}
		}
		
		private Vector3 ContainerScaleRange
		{
			get
			{
				return this.MaxContainerScale - this.MinContainerScale;
			}
		}
		
		/// <summary>
		/// Shows the Arrow_gatya hint if it is found, then waits until input 0 reports a position
		/// into _touchStartPosition. One frame later it starts ConfirmFlick.
		/// </summary>
		private IEnumerator WaitTouch()
		{
			GameObject gameObject = AttractInput.AttractUserInput.Singleton.SearchObject(this._effectRoot, "Arrow_gatya");
			if (gameObject && !gameObject.activeSelf)
			{
				gameObject.SetActive(true);
			}
			while (!brivovio.TBinput.GetMovePosition(0, ref this._touchStartPosition))
			{
				yield return null;
			}
			yield return null;
			base.StartCoroutine("ConfirmFlick");
			yield break;
		}
		
		private void ReleaseUIResources(int uiParamId)
		{
			if (AttractInput.AttractUserInput.Singleton.IsLoaded(uiParamId))
			{
				AttractInput.AttractUserInput.Singleton.GetUIBundle().BundleObjectUnload(uiParamId);
			}
		}
		
		/// <summary>
		/// Unloads all character data and every loaded id in UiParamIds, then asks Unity to free
		/// unused assets. Finished calls this after the finish handler.
		/// </summary>
		private void ReleaseUIResources()
		{
			AttractInput.AttractUserInput.Singleton.AllCharacterDataUnload();
			int num = 0;
			for (int i = 0; i < this.UiParamIds.Length; i++)
			{
				num = this.UiParamIds[i];
				if (AttractInput.AttractUserInput.Singleton.IsLoaded(num))
				{
					AttractInput.AttractUserInput.Singleton.GetUIBundle().BundleObjectUnload(num);
				}
			}
			Resources.UnloadUnusedAssets();
		}
		
		/// <summary>
		/// Runs while touch 0 keeps reporting a position. Upward travel divided by 200 gives the
		/// ratio, which is kept only when it rises and stays at most 1. The ratio times 15 gives
		/// the lock count: ratio 0.5 gives 7, so markers 0 to 6 are created and the lock index
		/// becomes 6. Reaching index 9, at a ratio of about 0.67, sets up event 1 once.
		/// </summary>
		private IEnumerator ConfirmFlick()
		{
			while (brivovio.TBinput.GetMovePosition(0, ref this._touchCurrentPosition))
			{
				float desc = this._touchStartPosition.y - this._touchCurrentPosition.y;
				float ratio = desc / 200f;
				if (this._flickRatio != 1f && ratio <= 1f && ratio > this._flickRatio)
				{
					this._flickRatio = ratio;
				}
				int tankIndex = (int)(this._flickRatio * 1.5f / 0.1f);
				if (tankIndex > this._lockedTankIndex)
				{
					for (int index = this._lockedTankIndex; index < tankIndex; index++)
					{
						if (index < this._tankSprites.Length)
						{
							this.CreateTargetMarker(index, this._tankSprites[index].gameObject);
						}
						if (index == this._tankSprites.Length - 1 && !this._isFlickEventStarted)
						{
							this._animationEvents[1].Setup();
							this._isFlickEventStarted = true;
						}
					}
					// Stepping back one index means the last slot is checked again on the next
					// frame; CreateTargetMarker skips slots that already have a marker.
					this._lockedTankIndex = tankIndex - 1;
				}
				if (this._flickRatio > 1f)
				{
					this._flickRatio = 1f;
				}
				this._tankContainer.transform.localScale = this.CalculateContainerScale(this._flickRatio);
				yield return null;
			}
			// On release every remaining tank gets a marker, the container snaps to full ratio,
			// and event 2 is set up.
			for (int index = this._lockedTankIndex; index < 10; index++)
			{
				if (index < this._tankSprites.Length)
				{
					this.CreateTargetMarker(index, this._tankSprites[index].gameObject);
				}
			}
			yield return null;
			this._flickRatio = 1f;
			this._tankContainer.transform.localScale = this.CalculateContainerScale(this._flickRatio);
			yield return null;
			this._animationEvents[2].Setup();
			yield break;
		}
		
		private Vector3 CalculateContainerScale(float ratio)
		{
			return this.MinContainerScale + this.ContainerScaleRange * ratio;
		}
		
		/// <summary>
		/// Clones the lock-on marker, effect object 3, under the tank sprite at its local origin.
		/// An existing marker for that slot is kept.
		/// </summary>
		private void CreateTargetMarker(int index, GameObject parent)
		{
			if (this._targetMarkers[index] == null)
			{
				GameObject gameObject = UnityEngine.Object.Instantiate(this._effectObjects[3]) as GameObject;
				gameObject.transform.parent = parent.transform;
				gameObject.transform.localPosition = Vector3.zero;
				gameObject.SetActive(true);
				this._targetMarkers[index] = gameObject;
			}
		}
		
		/// <summary>
		/// Code 1 handler of event 3; shows and enables the skip button.
		/// </summary>
		private void ShowSkipButton()
		{
			this._effectObjects[7].SetActive(true);
			this._skipButton.isEnabled = true;
		}
		
		/// <summary>
		/// Code 1 handler of event 4. After the rarity tags finish, the acquire tags move in, and
		/// when that ends StopEffect lets PlayingEffect finish.
		/// </summary>
		private void PlayTagAnimation()
		{
			this._tagManager.PlayAnimation(this._unitIds, new EventDelegate(new EventDelegate.Callback(this.StartSircleAnimation)));
		}
		
		private void StartSircleAnimation()
		{
			this._acquireTagManager.StartMoveInAnimation(new EventDelegate(new EventDelegate.Callback(this.StopEffect)));
		}
		
		/// <summary>
		/// Each name picks the b variant unless the effect id is 1. Events 0 to 2 live in effect 0,
		/// event 3 in effect 1 and event 4 in effect 2. The handlers form the chain: event 0 waits
		/// for touch, event 2 sets up event 3, event 3 shows skip and then sets up event 4 and
		/// stops missile sounds, and event 4 plays the tags.
		/// </summary>
		private void SetupAnimationEvents()
		{
			this._animationEvents = new LayoutEffect.EffectAnimationEvent[5];
			string name = string.Empty;
			name = ((this._gachaEffectId != 1) ? "UpEvt01_Lock_Set_001b" : "UpEvt01_Lock_Set_001");
			this._animationEvents[0] = LayoutEffect.EffectAnimationEvent.Create(this._effectObjects[0], 0, name, 0);
			name = ((this._gachaEffectId != 1) ? "UpEvt01_Lock_Set_002b" : "UpEvt01_Lock_Set_002");
			this._animationEvents[1] = LayoutEffect.EffectAnimationEvent.Create(this._effectObjects[0], 1, name, 0);
			name = ((this._gachaEffectId != 1) ? "UpEvt01_Lock_Set_003b" : "UpEvt01_Lock_Set_003");
			this._animationEvents[2] = LayoutEffect.EffectAnimationEvent.Create(this._effectObjects[0], 2, name, 0);
			name = ((this._gachaEffectId != 1) ? "UpEvt02_Move_Set_b" : "UpEvt02_Move_Set");
			this._animationEvents[3] = LayoutEffect.EffectAnimationEvent.Create(this._effectObjects[1], 3, name, 0);
			name = ((this._gachaEffectId != 1) ? "UpEvt03_HIT_Set_b" : "UpEvt03_HIT_Set");
			this._animationEvents[4] = LayoutEffect.EffectAnimationEvent.Create(this._effectObjects[2], 4, name, 0);
			this._animationEvents[0].RegisterEvent(3, new LayoutEffect.EffectAnimationEvent.AccessHandler(this.StartWaitTouch));
			this._animationEvents[0].ClearEvent(4);
			this._animationEvents[1].ClearEvent(4);
			this._animationEvents[2].RegisterEvent(3, new LayoutEffect.EffectAnimationEvent.AccessHandler(this._animationEvents[3].Setup));
			this._animationEvents[3].RegisterEvent(1, new LayoutEffect.EffectAnimationEvent.AccessHandler(this.ShowSkipButton));
			this._animationEvents[3].RegisterEvent(3, new LayoutEffect.EffectAnimationEvent.AccessHandler(this._animationEvents[4].Setup));
			this._animationEvents[3].RegisterEvent(3, new LayoutEffect.EffectAnimationEvent.AccessHandler(this._missileGimmick.StopSoundAll));
			this._animationEvents[4].RegisterEvent(1, new LayoutEffect.EffectAnimationEvent.AccessHandler(this.PlayTagAnimation));
			this._animationEvents[4].ClearEvent(4);
		}
		
		public void SetVisibility(bool visible)
		{
			this._effectRoot.SetActive(visible);
		}
		
		/// <summary>
		/// Hides the acquire stage, effect 2, and calls Finished directly.
		/// </summary>
		public void SkipShowIcons()
		{
			this._effectObjects[2].SetActive(false);
			this.Finished();
		}
		
		/// <summary>
		/// Target of the skip button. PlayingEffect is stopped first so that its own Finished call
		/// does not also run. Animations, missile sounds and the acquire unit are then halted
		/// before Finished.
		/// </summary>
		public void SkipEffects()
		{
			base.StopCoroutine("PlayingEffect");
			this._tagManager.ResetAnimation();
			this._acquireTagManager.StopMoveInAnimation();
			this._missileGimmick.StopSoundAll();
			this._effectAcquireUnit.Cancel();
			this.Finished();
		}
		
		/// <summary>
		/// The finish handler runs before the UI bundles are unloaded, and _isRunning is cleared
		/// last.
		/// </summary>
		private void Finished()
		{
			if (this._finishHandler != null)
			{
				this._finishHandler();
			}
			this.ReleaseUIResources();
			this._isRunning = false;
		}
		
		/// <summary>
		/// Depth-first search that checks the root itself first and returns the first match in
		/// child order, or null.
		/// </summary>
		protected static GameObject SearchObject(GameObject root, string name)
		{
			Transform transform = root.transform;
			if (transform.name.Equals(name))
			{
				return transform.gameObject;
			}
			for (int i = 0; i < transform.childCount; i++)
			{
				Transform child = transform.GetChild(i);
				if (child != null)
				{
					GameObject gameObject = Gacha_Effect.SearchObject(child.gameObject, name);
					if (gameObject != null)
					{
						return gameObject;
					}
				}
			}
			return null;
		}
		
		/// <summary>
		/// Checks direct children only and returns the first one whose name matches, or null.
		/// </summary>
		protected static GameObject SearchChild(GameObject parent, string name)
		{
			Transform transform = parent.transform;
			for (int i = 0; i < transform.childCount; i++)
			{
				Transform child = transform.GetChild(i);
				if (child != null && child.name == name)
				{
					return child.gameObject;
				}
			}
			return null;
		}
		
		/// <summary>
		/// Values match EventIndex, with NONE added. The enum is serialized so _startEventId can
		/// select a starting stage.
		/// </summary>
		[Serializable]
		private enum EventID
		{
			NONE = -1,
			WAIT_FLICK,
			FLICK,
			LOCK_ON,
			SHOW_MISSILE,
			EXPLOSION,
			MAX
		}
		
		public struct EventIndex
		{
			public const int WAIT_FLICK = 0;
			public const int FLICK = 1;
			public const int LOCK_ON = 2;
			public const int SHOW_MISSILE = 3;
			public const int EXPLOSION = 4;
			public const int MAX = 5;
		}
		
		/// <summary>
		/// Positions in _effectObjects and EffectObjectIds.
		/// </summary>
		private struct OBJECT_INDEX
		{
			public const int EFFECT_01 = 0;
			public const int EFFECT_02 = 1;
			public const int EFFECT_03 = 2;
			public const int LOCK_ON_MARKER = 3;
			public const int MISSILE_SMOKE = 4;
			public const int FACE_CHANGE = 5;
			public const int UNIT_ICON = 6;
			public const int SKIP_BUTTON = 7;
			public const int MAX = 8;
		}
		
		/// <summary>
		/// Pairs a bundle id with its load handle; a null handle means there is nothing to apply.
		/// </summary>
		protected struct PairHandleLabel
		{
			public int _label;
			
			public TBassetBundleHandle _tbhandle;
		}
	}
}
