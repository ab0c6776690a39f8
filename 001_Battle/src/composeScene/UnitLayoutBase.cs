/*
 * Provides a MonoBehaviour base for UI layouts that handles resource loading, active and visible
 * flags, tween animations and digit-sprite number displays. Awake resets the transform and marks
 * the layout unloaded. LoadResource then either marks it loaded at once in editor debug mode, or
 * queues the LODNumbers labels into a UIAssetLoad and runs LoadParallel, which pumps that loader
 * each frame and finally sets IsLoaded and calls PostLoadResource. Tween helpers create the
 * TweenController lazily on the object that InstanceObject returns, and InstanceObject is null in
 * this base class. Static helpers search hierarchies, attach label setters and spend experience on
 * level-ups using the unit table, while the nested NumberSet places numbered sprite objects by
 * pivot and spacing as a number's digit count changes.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using AttractInput;
using Common;
using Tool;
using Common.Menu.MultiLoad;
using Player.DataType;
using UI.System;

namespace composeScene
{
    public class UnitLayoutBase : MonoBehaviour
    {
        /// <summary>
        /// データ生成の有無.
        /// </summary>
        [SerializeField]
        protected bool _initialized = false;

        /// <summary>
        /// オブジェクトの表示状態.
        /// </summary>
        protected bool _visibility;

        /// <summary>
        /// 有効状態.
        /// </summary>
        protected bool _active;
        /// <summary>
        /// Snapshot written by RegisterBuckup and read back by RepairBackup; no other shown code
        /// touches these two fields.
        /// </summary>
        protected bool _backupVisibility;
        protected bool _backupActive;

        /// <summary>
        /// アニメーション制御用.
        /// </summary>
        [SerializeField]
        protected Common.TweenController _tweenerController = null;

        /// <summary>
        /// マルチロード用.
        /// </summary>
        protected List<int> _resourceLabelList = null;

        public bool isLoading;
        // Platoon-frame flags a layout shows (UnitObjectManager.StatusSetFlags); none of the layouts sets them here.
        public int[] statusSetFlags;

        /// <summary>
        /// ロード完了のタイムスタンプ.
        /// </summary>
        protected float _loadedTimeStamp = 0.0f;

        /// <summary>
        /// ロード完了したかどうか.
        /// </summary>
        [SerializeField]
        private bool _loaded = false;
        /// <summary>
        /// Setting true stamps _loadedTimeStamp with Time.time and setting false resets it to 0, so
        /// the stamp is also 0 when loading completes at game time 0.
        /// </summary>
        public bool IsLoaded
        {
            get { return _loaded; }
            set
            {
                _loaded = value;
                _loadedTimeStamp = (_loaded) ? Time.time : 0.0f;
            }
        }

        /// <summary>
        /// LODナンバー
        /// </summary>
        public virtual int[] LODNumbers
        {
            // LoadResource copies this into a new List<int>, and that constructor throws on null,
            // so any layout that loads outside editor debug must override it.
            get { return null; }
        }

        /// <summary>
        /// 並列ロードのハンドル.
        /// </summary>
        protected PairHandleLabel[] _loadHandle;

        /// <summary>
        /// レイアウト名.
        /// </summary>
        protected string _layoutName = string.Empty;

        /// <summary>
        /// Created in Awake, or lazily in LoadResource; LoadParallel fills it with labels and polls
        /// it until it stops.
        /// </summary>
        private UIAssetLoad _assetLoad = null;

        /// <summary>
        /// その他の子オブジェクトも含めて、GameObjectを探して返す.
        /// </summary>
        /// <returns></returns>
        public static GameObject SearchObject(GameObject target, string targetName)
        {
            // Depth-first and pre-order: the target itself is checked first, then each child
            // subtree in index order, so when names repeat the first match in that order wins.
            Transform target_t = target.transform;
            if (target_t.name.Equals(targetName))
                return target_t.gameObject;

            for (int i = 0; i < target_t.childCount; i++)
            {
                Transform child = target_t.GetChild(i);
                if (child != null)
                {
                    GameObject ret = SearchObject(child.gameObject, targetName);
                    if (ret != null)
                        return ret;
                }
            }

            // Reached only when no object in the whole subtree has exactly this name (ordinal,
            // case-sensitive comparison).
            return null;
        }

        /// <summary>
        /// インスタンスしたオブジェクトを取得.
        /// </summary>
        /// <returns>ゲームオブジェクトを返す.</returns>
        protected virtual GameObject InstanceObject
        {
            // GetCurrentObject and CreateTweenController both depend on an override of this.
            get { return null; }
        }

        /// <summary>
        /// インスタンス化済みかどうか.
        /// </summary>
        /// <returns></returns>
        public bool IsInitialized { get { return _initialized; } }

        /// <summary>
        /// 幕をロードする.
        /// </summary>
        /// <param name="innerID"></param>
        /// <returns></returns>
        protected static UIAtlas LoadFaceAtlas(int innerID)
        {
            GameObject com = null;
            // The unit table's face atlas label selects the asset on both paths; editor debug
            // takes the raw object instead of the bundled atlas.
            int assetNo = g_db.UnitParam.get_faceAtlasLabel(innerID);
            if (AttractUserInput.Singleton.IsEditorDebug())
            {
                com = AttractUserInput.Singleton.EditorRawGameObject(assetNo);
                return com.GetComponent<UIAtlas>();
            }
            else
            {
                com = AttractUserInput.Singleton.GetUIBundle().GetAtlasBundle(assetNo);
                return com.GetComponent<UIAtlas>();
            }
        }

        /// <summary>
        /// Font使用のラベルを持っていれば、シェーダアタッチ.
        /// </summary>
        /// <param name="target"></param>
        public static void AttachFont(GameObject target)
        {
            // Recurses through the whole subtree, so every descendant that carries a UILabel also
            // gets a ComposeLabelSetter, not just the target.
            if (target != null)
            {
                UILabel label = target.GetComponent<UILabel>();
                if (label != null)
                {
                    target.AddComponent<ComposeLabelSetter>();
                }

                Transform target_t = target.transform;
                for (int i = 0; i < target_t.childCount; ++i)
                {
                    AttachFont(target_t.GetChild(i).gameObject);
                }
            }
        }

        /// <summary>
        /// 現在の経験値から、レベルアップ計算.
        /// </summary>
        /// <param name="unitInnerID">ユニットのレアリティ等を分析.</param>
        /// <param name="nowLevel">現在のレベル.</param>
        /// <param name="nowExp">現在の経験値.</param>
        /// <param name="getExp">増加する経験値.</param>
        /// <param name="resultLevel">計算の結果:レベル.</param>
        /// <param name="resultExp">計算の結果:経験値.</param>
        public static void CalculateNextLevelData(int unitInnerID, int nowLevel, int nowExp, int getExp, out int resultLevel, out int resultExp)
        {
            // Leveling stops at levelLimit, as in CalculateNextLevel below.
            int levelLimit = g_db.UnitParam.get_levelMax(unitInnerID);

            // Current and gained experience are pooled and then spent one level at a time.
            // Example: level 5, exp 30, gain 100, with costs of 60 for level 6 and 80 for level 7
            // gives 130, then 70 at level 6; 70 < 80 stops, so the result is level 6 with exp 70.
            int tempExp = nowExp + getExp;
            int calcExp = 0;
            // At or above the cap nothing more is spent, and all remaining pooled experience is
            // returned as resultExp, even if it exceeds a level's cost.
            while(true)
            {
                // Exceeded the generic level cap.
                if (nowLevel >= levelLimit)
                    break;

                calcExp = UnitDataCalculation.CalcExpGrowthParam(unitInnerID, nowLevel + 1);      // レベルアップの要求経験値.

                if (tempExp < calcExp)
                    break;

                tempExp -= calcExp;
                ++nowLevel;
            }

            // 結果格納.
            resultLevel = nowLevel;
            resultExp = tempExp;
        }

        /// <summary>
        /// ユニットの情報から、次のレベルに上がるまでの情報を=>出力.
        /// 
        /// 上限に達している場合、経験値は０、

        /// </summary>
        /// <param name="classdata"></param>
        /// <param name="getExp"></param>
        /// <param name="resultLevel"></param>
        /// <param name="resultExp"></param>
        /// <param name="reslutNextExp"></param>
        public static void CalculateNextLevel(UnitDataInfo.UnitClassData classdata, int getExp, out int resultLevel, out int resultExp, out int reslutNextExp)
        {
            // クラスデータがない時は、全部0.
            if (classdata == null)
            {
                resultLevel = 0;
                resultExp = 0;
                reslutNextExp = 0;
                return;
            }

            // The same spending loop as CalculateNextLevelData, with level and experience read
            // from classdata.
            int unitInnerID = classdata.UnitId;
            int nowLevel = classdata.Level;
            int nowExp = classdata.Exp;
            int levelLimit = g_db.UnitParam.get_levelMax(unitInnerID);

            int tempExp = nowExp + getExp;
            int calcExp = 0;
            while (true)
            {
                // Exceeded the generic level cap.
                if (nowLevel >= levelLimit)
                    break;

                    calcExp = UnitDataCalculation.CalcExpGrowthParam(unitInnerID, nowLevel + 1);      // レベルアップの要求経験値.

                if (tempExp < calcExp)
                    break;

                tempExp -= calcExp;
                ++nowLevel;
            }

            // 結果格納.
            resultLevel = nowLevel;
            resultExp = tempExp;
            // Holds the cost of the last level checked. That is the unaffordable next level when
            // the loop stops on experience, the cost of the final level gained when it stops at
            // the cap, or 0 if the unit started at the cap. Example: cap 10, level 9, exp 0, gain
            // 500, cost 200 gives level 10, exp 300, next 200.
            reslutNextExp = calcExp;
        }

        /// <summary>
        /// 数字テーブル構成用.
        /// </summary>
        [System.Serializable]
        protected class NumberSet
        {
            /// <summary>
            /// ピボット.
            /// </summary>
            public enum Pivot
            {
                /// <summary>
                /// LEFT shifts the root by the unused digit slots (see CalculateMoveValue); RIGHT
                /// keeps the root at its anchor.
                /// </summary>
                LEFT = 0,
                RIGHT,
            }

            /// <summary>
            /// 構造体データ.
            /// </summary>
            [StructLayout(LayoutKind.Sequential, Size = 1)]
            public struct Infomation
            {
                /// <summary>
                /// The constructors chain to this(), which zeroes every backing field so that the
                /// property setters can be called inside a struct constructor.
                /// </summary>
                private GameObject _rootObject;
                private int _max;
                private String _name;
                private String _format;
                private Pivot _pivot;
                private Vector3 _space;
                private bool _forceIndex;

                /// <summary>
                /// コンストラクタ.
                /// </summary>
                /// <param name="rootObj"></param>
                public Infomation(GameObject rootObj, int max, String name, String format = "D03") : this()
                {
                    // Defaults: right pivot, zero spacing, and ForceIndex off.
                    this.RootObject = rootObj;
                    this.Max = max;
                    this.Name = name;
                    this.Format = format;
                    this.PivotType = Pivot.RIGHT;
                    this.Space = Vector3.zero;
                    this.ForceIndex = false;
                }
                public Infomation(GameObject rootObj, int max, Pivot pivot, Vector3 space, String name, String format = "D03") : this()
                {
                    this.RootObject = rootObj;
                    this.Max = max;
                    this.Name = name;
                    this.Format = format;
                    this.PivotType = pivot;
                    this.Space = space;
                    this.ForceIndex = false;
                }

                public GameObject RootObject { get { return _rootObject; } set { _rootObject = value; } }
                public int Max { get { return _max; } set { _max = value; } }
                public String Name { get { return _name; } set { _name = value; } }
                public String Format { get { return _format; } set { _format = value; } }
                public Pivot PivotType { get { return _pivot; } set { _pivot = value; } }
                public Vector3 Space { get { return _space; } set { _space = value; } }                
                /// <summary>
                /// When false and Max is 1, NumberSet(Infomation) searches for Name with no index
                /// suffix.
                /// </summary>
                public bool ForceIndex { get { return _forceIndex; } set { _forceIndex = value; } }
            }

            /// <summary>
            /// ルートオブジェクト.
            /// </summary>
            private GameObject _rootObject = null;
            /// <summary>
            /// Root and RootObject return the same object.
            /// </summary>
            public GameObject RootObject { get { return this._rootObject; } }
            public GameObject Root { get { return this._rootObject; } }

            /// <summary>
            /// Slot i holds the object whose name ends with index i + 1; a slot stays null when
            /// SearchObject finds no such name.
            /// </summary>
            [SerializeField]
            private GameObject[] _numberObjects = null;
            /// <summary>
            /// 前オブジェクト.
            /// </summary>
            [SerializeField]
            private GameObject _beforeObject = null;
            /// <summary>
            /// UpdateNumber moves this back one spacing for each digit beyond the first, measured
            /// from its captured position.
            /// </summary>
            [SerializeField]
            private GameObject _afterObject = null;

            /// <summary>
            /// Total slot count; BlankCount and CalculateMoveValue measure unused slots against it.
            /// </summary>
            private int _max;
            /// <summary>
            /// 未使用の桁数.
            /// </summary>
            public int BlankCount { get { return this._max - this._digitCount; } }
            /// <summary>
            /// MAXの数.
            /// </summary>
            public int MaxCount { get { return this._max; } }

            /// <summary>
            /// 現在の使用桁数.
            /// </summary>
            private int _digitCount;
            /// <summary>
            /// Set only by UpdateNumber and 0 before the first call, so BlankCount equals MaxCount
            /// until then.
            /// </summary>
            public int DigitCount { get { return this._digitCount; } }

            /// <summary>
            /// バラン:起点.
            /// </summary>
            private Pivot _pivot = Pivot.RIGHT;
            /// <summary>
            /// The root's local position captured at construction. UpdateNumber anchors to it when
            /// there is no before-object, so repeated updates never accumulate offsets.
            /// </summary>
            private Vector3 _basePosition = Vector3.zero;
            private Vector3 _beforePosition = Vector3.zero;
            private Vector3 _afterPosition = Vector3.zero;
            private Vector3 _space = Vector3.zero;

            /// <summary>
            /// Searches for max objects named name plus the 1-based index formatted by formatter.
            /// With "D03" and name "N_", slot 0 is "N_001". This overload always adds the suffix,
            /// even for one slot.
            /// </summary>
            public NumberSet(GameObject rootObj, int max, String name, Pivot pivot, Vector3 space, String formatter = "D03")
            {
                _rootObject = rootObj;
                _basePosition = _rootObject.transform.localPosition;
                _pivot = pivot;
                // indexを指定しているので１始めにする.
                _numberObjects = new GameObject[max];
                for (int i = 0; i < max; ++i)
                {
                    _numberObjects[i] = UnitLayoutBase.SearchObject(_rootObject, name + (i + 1).ToString(formatter));
                }
                _max = max;
                _space = space;
            }
            /// <summary>
            /// Unlike the other constructor, a single-slot set searches for Name without a suffix
            /// unless ForceIndex is set; with two or more slots the formatted index is always
            /// appended.
            /// </summary>
            public NumberSet(Infomation info)
            {
                _rootObject = info.RootObject;
                _basePosition = _rootObject.transform.localPosition;
                _pivot = info.PivotType;

                _max = info.Max;
                _numberObjects = new GameObject[_max];
                for (int i = 0; i < _max; ++i)
                {
                    string indexName;
                    if (!info.ForceIndex && _max == 1)
                    {
                        indexName = string.Empty;
                    }
                    else
                    {
                        indexName = (i + 1).ToString(info.Format);// PORTRAIT_NUMBER_01
                    }
                    _numberObjects[i] = UnitLayoutBase.SearchObject(_rootObject, info.Name + indexName);
                }
                _space = info.Space;
            }

            /// <summary>
            /// 前オブジェクト.
            /// </summary>
            /// <param name="obj"></param>
            public void SetBeforeObject(GameObject obj)
            {
                // obj must be non-null because its position is read here; UpdateNumber later uses
                // the object's live position rather than this captured one.
                this._beforeObject = obj;
                this._beforePosition = obj.transform.localPosition;
            }

            /// <summary>
            /// 後オブジェクト.
            /// </summary>
            /// <param name="obj"></param>
            public void SetAfterObject(GameObject obj)
            {
                // The captured position is the base from which UpdateNumber offsets the
                // after-object each time it runs.
                this._afterObject = obj;
                this._afterPosition = obj.transform.localPosition;
            }

            /// <summary>
            /// 数字情報の更新.
            /// </summary>
            /// <param name="num"></param>
            /// <param name="filename"></param>
            /// <param name="formatter"></param>
            public Vector3 UpdateNumber(int num, String filename, String formatter = "D02")
            {
                Vector3 ret = Vector3.zero;

                // The digit count is the array length but at least 1, so an empty result still
                // occupies one slot, which matches UpdateNumberSprite showing a single zero sprite
                // for an empty array.
                int[] numArray = AttractUserInput.Singleton.NumberNumData(num);
                this._digitCount = (numArray.Length == 0) ? 1 : numArray.Length;

                // Sprites are updated before positioning; positioning depends only on _digitCount,
                // not on the sprites.
                UnitLayoutBase.UpdateNumberSprite(_numberObjects, numArray, filename, formatter);

                // With a before-object, the root is anchored one spacing behind that object's
                // current position; without one, it sits at the captured base position.
                Vector3 availablePos = _basePosition;
                if (_beforeObject != null)
                    availablePos = ((_beforeObject.transform.localPosition) - (1.0f * _space));

                // Example for LEFT with max 3, space (10,0,0) and two digits: CalculateMoveValue
                // gives 10 * (3 - 2), so the root moves +10 on x from the anchor to close the
                // blank slot.
                switch (_pivot)
                {
                    case Pivot.LEFT:
                        _rootObject.transform.localPosition = availablePos + CalculateMoveValue();
                        break;
                    case Pivot.RIGHT:
                        _rootObject.transform.localPosition = availablePos;
                        break;
                    default:
                        break;
                }

                // The caller receives the root's new local position after the pivot adjustment.
                ret = _rootObject.transform.localPosition;

                if (_afterObject != null)
                {
                    // Example: with 3 digits and space (10,0,0), the after-object lands 20 units
                    // lower on x than its captured position; with 1 digit it returns exactly to
                    // it.
                    _afterObject.transform.localPosition = _afterPosition - ((this._digitCount - 1) * _space);
                }

                return ret;
            }

            /// <summary>
            /// 補正値の算出.
            /// </summary>
            /// <returns></returns>
            public Vector3 CalculateMoveValue()
            {
                // Zero when every slot is used, and one more spacing for each unused slot.
                return _space * (_max - _digitCount);
            }
        }

        /// <summary>
        /// Resets the local transform to identity under the parent, prepares the loader, and marks
        /// the layout unloaded with no handles.
        /// </summary>
        void Awake()
        {
            this.gameObject.transform.localPosition = Vector3.zero;
            this.gameObject.transform.localRotation = Quaternion.identity;
            this.gameObject.transform.localScale = Vector3.one;

            if (_assetLoad == null)
                _assetLoad = new UIAssetLoad();

            IsLoaded = false;
            this._loadHandle = null;
        }

		/// <summary>
		/// Runs as a Unity coroutine. When InstanceObject is non-null, the controller built here
		/// replaces any _tweenerController assigned in the inspector.
		/// </summary>
		protected virtual IEnumerator Start ()
        {
            this.CreateTweenController();
			yield break;
		}
		
		/// <summary>
		/// 初期化開始.
		/// </summary>
		/// <returns>The data.</returns>
		public virtual IEnumerator Initialize()
        {
			// Empty in the base; subclasses override it to build their data.
			yield break;
		}

        /// <summary>
        /// リソースのロード.
        /// </summary>
        public virtual void LoadResource()
        {
            // In editor debug nothing is fetched and IsLoaded becomes true at once, so
            // PostLoadResource is not called on this path.
            if (AttractUserInput.Singleton.IsEditorDebug())
            {
                IsLoaded = true;
                return;
            }

            if (_assetLoad == null)
                _assetLoad = new UIAssetLoad();

            _assetLoad.Initialize();
            this.IsLoaded = false;
            // A copy of LODNumbers, so LoadParallel works on the labels as they were at this call.
            this._resourceLabelList = new List<int>(LODNumbers);
            // The coroutine is started by name, so this string must match the LoadParallel method.
            base.StartCoroutine("LoadParallel");
        }

        /// <summary>
        /// Pairs a resource label with its bundle handle; LoadParallelIsLoaded checks the handles.
        /// </summary>
        protected struct PairHandleLabel
        {
            public int _label;
            public TBassetBundleHandle _tbhandle;
        }

        /// <summary>
        /// ロード.
        /// </summary>
        /// <returns>The data.</returns>
        IEnumerator Load()
        {
            // Loads labels strictly one after another: each label not yet loaded is fetched and
            // awaited, textures are copied into the texture list and their bundle object unloaded,
            // and atlas types get their material set even when they were already loaded. It ends
            // by marking the layout loaded one frame later and calling PostLoadResource.
            int index = 0;
            while (index < _resourceLabelList.Count)
            {
                int uiParamId = _resourceLabelList[index];
                UITool.UIPRAM_BUNDLETYPE bundleType = (UITool.UIPRAM_BUNDLETYPE)g_db.UIParam.get_bundleType(uiParamId);
                if (!AttractUserInput.Singleton.IsLoaded(uiParamId))
                {
                    TBassetBundleHandle Hundle = AttractUserInput.Singleton.GetUIBundle().AddBundleLoad(uiParamId);
                    yield return StartCoroutine(Hundle.Wait());

                    switch (bundleType)
                    {
                        case UITool.UIPRAM_BUNDLETYPE.OBJECT:
                            break;
                        case UITool.UIPRAM_BUNDLETYPE.TEXTURE:
                            Texture2D bundleTex = AttractUserInput.Singleton.GetUIBundle().CreateBundleObjectFromTable(uiParamId) as Texture2D;
                            AttractUserInput.Singleton.AddTextureList(uiParamId, bundleTex);
                            AttractUserInput.Singleton.GetUIBundle().BundleObjectUnload(uiParamId);
                            break;
                        case UITool.UIPRAM_BUNDLETYPE.SHADER:
                            break;
                        default:
                            break;
                    }
                }

                // Atlasの場合は、マテリアルへセット.
                if (bundleType == UITool.UIPRAM_BUNDLETYPE.ATLAS || bundleType == UITool.UIPRAM_BUNDLETYPE.ATLAS_ADD || bundleType == UITool.UIPRAM_BUNDLETYPE.CULLOFF_ATLAS)
                {
                    AttractUserInput.Singleton.SetAtlasMaterial(uiParamId, (int)bundleType);
                }

                Debug.Log("UnitLayoutBase: load : " + uiParamId);
                ++index;
            }

            yield return null;
            
            IsLoaded = true;

            // ロード後の追加処理.
            this.PostLoadResource();
        }

        protected IEnumerator LoadParallel()
        {
            // The array is sized to the label count; its entries keep their default values here.
            this._loadHandle = new PairHandleLabel[_resourceLabelList.Count];
            int index = 0;
            // All labels are queued before polling starts, so the loader receives the whole set at
            // once.
            while (index < _resourceLabelList.Count)
            {
                int uiParamId = _resourceLabelList[index];
                _assetLoad.AddLoadAsset(uiParamId);
                ++index;
            }

            // Pumps the loader once per frame while its _loadStart flag is set; if the flag is
            // already false, the loop is skipped and completion happens in the same frame.
            while(_assetLoad._loadStart)
            {
                _assetLoad.OnUpdate();
                yield return null;
            }

            // The only completion point on the parallel path.
            this.LoadParallelAfterBuild();
        }

        /// <summary>
        /// True when there is no handle array, or when every handle is null or done; the loop stops
        /// at the first pending handle.
        /// </summary>
        private bool LoadParallelIsLoaded()
        {
            if (_loadHandle == null)
                return true;

            bool state = true;
            for(int i = 0; i < _loadHandle.Length && state; ++i)
            {
                state &= ((_loadHandle[i]._tbhandle == null) || _loadHandle[i]._tbhandle.IsDone());
            }
            return state;
        }

        /// <summary>
        /// Clears the handles before raising the loaded flag, then runs the subclass hook.
        /// </summary>
        private void LoadParallelAfterBuild()
        {
            _loadHandle = null;
            IsLoaded = true;

            // ロード後の追加処理.
            this.PostLoadResource();
        }

        /// <summary>
        /// ロード後の追加.
        /// </summary>
        protected virtual void PostLoadResource()
        {
        }
        
		/// <summary>
		/// 破棄.
		/// </summary>
		public virtual void Remove()
        {
            // Destroys only this component, not its GameObject; Unity applies the destruction at
            // the end of the current frame.
            UnityEngine.GameObject.Destroy(this);
		}

		/// <summary>
		/// 有効化無効化.
		/// </summary>
		/// <param name="flag">If set to <c>true</c> flag.</param>
		public virtual void SetActive(bool flag)
        {
            // The base only records the flag. RepairBackup goes through this virtual setter, so an
            // override's effects also run on restore.
            this._active = flag;
		}

		/// <summary>
		/// 有効化かどうか.
		/// </summary>
		/// <returns><c>true</c> if this instance is active; otherwise, <c>false</c>.</returns>
		public bool IsActive()
        {
            return this._active;
		}

		/// <summary>
		/// 非表示化.
		/// </summary>
		/// <param name="flag">If set to <c>true</c> flag.</param>
		public virtual void SetVisibility(bool flag)
        {
            this._visibility = flag;
		}

		/// <summary>
		/// 表示状態かどうか.
		/// </summary>
		/// <returns><c>true</c> if this instance is visibility; otherwise, <c>false</c>.</returns>
        public bool IsVisibility()
        {
            return this._visibility;
		}

		/// <summary>
		/// 現在管理しているオブジェクトの取得.
		/// </summary>
		/// <returns>The current object.</returns>
		public GameObject GetCurrentObject()
        {
            return InstanceObject;
		}

		/// <summary>
		/// 保存.
		/// </summary>
		public void RegisterBuckup()
        {
            _backupVisibility = this._visibility;
            _backupActive = this._active;
		}

		/// <summary>
		/// 復元動作.
		/// </summary>
		public void RepairBackup()
        {
            // Visibility is restored before the active state.
            SetVisibility(_backupVisibility);
            SetActive(_backupActive);
		}
		
		/// <summary>
		/// 親なしでオブジェクトを生成.
		/// </summary>
		/// <returns>The object from table no parent.</returns>
		protected GameObject CreateObjectFromTableNoParent(int tableNo, GameObject parent = null)
        {
            // Assigning transform.parent keeps the world transform, so local position is then
            // zeroed and scale set to one to seat the object at the parent's origin; rotation is
            // left as it was.
            GameObject obj = AttractUserInput.Singleton.CreateObjectFromTableNoParent(tableNo);
            if (parent != null)
            {
                obj.transform.parent = parent.transform;
                obj.transform.localPosition = Vector3.zero;
                obj.transform.localScale = Vector3.one;
            }
            return obj;
		}

		/// <summary>
		/// アニメーション構築.
		/// </summary>
		protected virtual void CreateTweenController()
        {
            // Adds a new controller on every call with a non-null InstanceObject, which is why the
            // helpers below call it only when the field is null.
            if (InstanceObject != null)
            {
                _tweenerController = InstanceObject.AddComponent<Common.TweenController>();
            }
		}

		/// <summary>
		/// アニメーションの登録.
		/// 1つ.
		/// </summary>
		/// <param name="tween"></param>
		protected void RegisterTweenAnimation(UITweener tween)
        {
            // Lazy creation; it leaves the field null when InstanceObject is null.
            if (_tweenerController == null)
            {
                CreateTweenController();
            }
            _tweenerController.Register(tween);
		}
		
		/// <summary>
		/// 指定したオブジェクトから、指定したスクリプトが付与されているものをリストアップして格納する.
		/// ※ 対象のゲームオブジェクトも範囲に入っているので注意
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="targetObj"></param>
		/// <param name="registerNGNames"></param>
		protected void RegisterTweenAnimation<T>(GameObject targetObj, string[] registerNGNames = null) where T : UITweener
        {
            if (this._tweenerController == null)
            {
                this.CreateTweenController();
            }
            // Delegates to the overload below, using this layout's own controller.
            RegisterTweenAnimation<T>(this._tweenerController, targetObj, registerNGNames);
		}
		
		protected void RegisterTweenAnimation<T>(Common.TweenController tweenController, GameObject targetObj, string[] registerNGNames = null) where T : UITweener
        {
            // Includes inactive objects and targetObj itself; with an ignore list, any tween whose
            // object name exactly matches an entry is skipped.
            UITweener[] tweens = targetObj.GetComponentsInChildren<T>(true);
            if (registerNGNames == null)
            {
                tweenController.Register(tweens);
            }
            else
            {
                for (int i = 0; i < tweens.Length; ++i)
                {
                    // 無視リストにあるかどうか.
                    if (IsNotApplicable(tweens[i].name, registerNGNames))
                        continue;

                    tweenController.Register(tweens[i]);
                }
            }
		}

		/// <summary>
		/// アニメーションの登録.
		/// 複数.
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="obj"></param>
		/// <param name="tweenIndex"></param>
		protected void RegisterTweenAnimation<T>(GameObject obj, int tweenIndex, bool option = false, bool forceInit = true) where T : UITweener
        {
            if (_tweenerController == null)
            {
                CreateTweenController();
            }

            // Index, option and forceInit are passed through unchanged to the controller.
            _tweenerController.RegisterTweenAnimations<T>(obj, tweenIndex, option, forceInit);
		}

		/// <summary>
		/// 複数の登録. コンポーネントごと.
		/// </summary>
		/// <param name="tweens"></param>
		protected void RegisterTweenAnimations(UITweener[] tweens)
        {
            if (_tweenerController == null)
            {
                CreateTweenController();
            }
            _tweenerController.Register(tweens);
		}

		/// <summary>
		/// ID付きで登録.
		/// </summary>
		/// <param name="tweens"></param>
		/// <param name="aniID"></param>
		protected void RegisterTweenAnimations(UITweener[] tweens, int aniID)
        {
            if (_tweenerController == null)
            {
                CreateTweenController();
            }
            _tweenerController.Register(tweens, aniID);
		}

		/// <summary>
		/// 消去.
		/// </summary>
		protected void ClearTweenAnimations()
        {
            if (_tweenerController == null)
            {
                CreateTweenController();
            }
            _tweenerController.Clear();
		}

		/// <summary>
		/// Exact, case-sensitive comparison against each name; an empty array excludes nothing.
		/// </summary>
		private bool IsNotApplicable(string name, string[] ignoreNames)
        {
			foreach (string str in ignoreNames)
            {
                if (name.Equals(str))
					return true;
			}
            return false;
        }

        /// <summary>
        /// GUIアニメーション更新: push.
        /// </summary>
        public virtual void FrameIn()
        {
            if (_tweenerController == null)
            {
                CreateTweenController();
            }
            // Plays the registered tweens forward; FrameOut plays the same set in reverse.
            _tweenerController.PlayFoward(false);
        }

        /// <summary>
        /// GUIアニメーション更新: pop.
        /// </summary>
        public virtual void FrameOut()
        {
            if (_tweenerController == null)
            {
                CreateTweenController();
            }
            _tweenerController.PlayReverse(false);
        }

		/// <summary>
		/// アニメーションが停止しているかどうか.
		/// </summary>
		public virtual bool IsStopAnimation()
        {
            if (_tweenerController == null)
            {
                CreateTweenController();
            }
            // Reports the controller's own state, creating the controller first if needed.
            return _tweenerController.IsStopAnimation();
        }

		/// <summary>
		/// 立ち絵のテクスチャのみ設定する.
		/// </summary>
		/// <returns>The texture data.</returns>
		/// <param name="target">Target.</param>
		/// <param name="innerID">Inner I.</param>
		protected void SetupStandSprite(GameObject target, int innerID)
        {
            // A label of 0 or less means there is no stand atlas and the sprite is left as it was;
            // otherwise the atlas object is obtained from the bundle table and set together with
            // the large sprite name.
            int atlasLabel = g_db.UnitParam.get_atlasBundleLabel(innerID);
			if (atlasLabel > 0)
            {
                String spriteName = g_db.UnitParam.get_SpriteName_Large(innerID);
				GameObject atlasObj = null;
                atlasObj = AttractUserInput.Singleton.GetUIBundle().CreateBundleGameObjectFromTable(atlasLabel);

                UIAtlas sheet = atlasObj.GetComponent<UIAtlas>();
                target.GetComponent<UISprite>().atlas = sheet;
                target.GetComponent<UISprite>().spriteName = spriteName;
            }
		}

        public delegate void DefaultHandler();

        /// <summary>
        /// 数字情報の更新.
        /// </summary>
        /// <param name="target"></param>
        /// <param name="no"></param>
        /// <param name="fileName"></param>
        /// <param name="formatter"></param>
        protected static void UpdateNumberSprite(GameObject[] target, int[] no, String fileName, string formatter = "D02")
        {
            // Slot i shows digit no[i] as fileName plus that digit formatted with formatter; for
            // example, "num_" with 7 and "D02" gives "num_07". Slots past the array are hidden,
            // except that an empty array shows slot 0 as digit 0, and every target needs a
            // UISprite.
            for (int i = 0; i < target.Length; ++i)
            {
                UISprite sprite = target[i].GetComponent<UISprite>();
                if (i < no.Length)
                {
                    sprite.gameObject.SetActive(true);
                    sprite.spriteName = fileName + no[i].ToString(formatter);
                }
                else
                {
                    if (i == 0 && no.Length == 0)
                    {
                        int index = 0;
                        sprite.gameObject.SetActive(true);
                        sprite.spriteName = fileName + index.ToString(formatter);
                    }
                    else
                    {
                        sprite.gameObject.SetActive(false);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Adds nothing to UnitLayoutBase and shares its loading, tween and number behaviour.
    /// </summary>
    public class UnitEffectBase : UnitLayoutBase
    {
    }
}
