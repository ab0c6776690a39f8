/*
 * Builds and drives a unit's battle display model. A factory looks up the unit's asset-bundle
 * label in g_db, instantiates the prefab and attaches a ModelObject or a subclass. Initialize then
 * places the first child node using per-unit table offsets plus a grid pivot, resolves the
 * reference, impact, knock, mesh and movie nodes, creates the motion controller and shadow, and
 * sets up face materials and textures. Start adds optional blinking and the default face. After
 * that, callers switch faces, visibility and animations, and most calls forward to the
 * MotionController or do nothing without one.
 */
using UnityEngine;
using Common.Unit;
using Elements;

namespace Battle
{
    public class ModelObject : BattleBehaviour
    {
        /// <summary>
        /// Number of face texture slots read per unit; a texture in slot 3 is what turns on
        /// blinking in Start.
        /// </summary>
        private const int TEXTURE_NUM = 4;

        /// <summary>
        /// Replaced in Start when blinking is available; otherwise it stays unset and every blink
        /// toggle below is skipped.
        /// </summary>
        [SerializeField]
        private BlinkController _blinkController;
        /// <summary>
        /// Per-unit table position offset, added to the pivot shift when the model is first placed.
        /// </summary>
        protected Vector3 _modelOffsetPosition;
        /// <summary>
        /// Per-unit table rotation in Euler degrees, reused by the one-argument SetTargetTransform.
        /// </summary>
        protected Vector3 _modelOffsetRotaton;
        /// <summary>
        /// Scale of the model node as loaded, captured once so later scale ratios never compound.
        /// </summary>
        protected Vector3 _modelDefaultScale;

        /// <summary>
        /// Grid anchor of a unit: x picks left, center or right and y picks top, center or bottom
        /// (0 to 2), and the grid size scales how far the model is shifted.
        /// </summary>
        public struct PIVOT
        {
            private const float GRID_SIZE = 2f;

            public static class HORIZONTAL
            {
                public const int LEFT = 0;
                public const int CENTER = 1;
                public const int RIGHT = 2;
            }

            public static class VERTICAL
            {
                public const int TOP = 0;
                public const int CENTER = 1;
                public const int BOTTOM = 2;
            }

            public int x;
            public int y;
            public int gridWidth;
            public int gridHeight;

            public PIVOT(int _x, int _y, int xGridNumber, int yGridNumber)
            {
                x = _x;
                y = _y;
                gridWidth = xGridNumber;
                gridHeight = yGridNumber;
            }

            /// <summary>
            /// Each axis uses (index - 1), so 0 gives -1, 1 gives 0 and 2 gives 1; this is
            /// multiplied by the grid size and negated. Example: x = LEFT (0), gridWidth 3, y = TOP
            /// (0), gridHeight 2 gives (3, 0, 2), and CENTER on both axes gives zero.
            /// </summary>
            public Vector3 CalculateOffset()
            {
                float blockSize = 1f;
                float offsetX = x - 1f;
                float offsetZ = y - 1f;
                return new Vector3(
                                gridWidth * blockSize * offsetX,
                                0f,
                                gridHeight * blockSize * offsetZ ) * -1f;
            }

            /// <summary>
            /// Reads both anchor indices for the given key from the UnitCategory table; Initialize
            /// passes its category value here, not the unit id.
            /// </summary>
            public static PIVOT CreatePivot(int unitId, int gridW, int gridH)
            {
                int pivotX = g_db.UnitCategory.get_pivotHorizontal(unitId);
                int pivotY = g_db.UnitCategory.get_pivotVertical(unitId);

                return new PIVOT(pivotX, pivotY, gridW, gridH);
            }

            /// <summary>
            /// Center anchor on a 1x1 grid, whose CalculateOffset is zero.
            /// </summary>
            public static PIVOT Zero
            {
                get
                {
                    PIVOT result = new PIVOT(1, 1, 1, 1);
                    return result;
                }
            }
        }

        /// <summary>
        /// Returns null when the unit has no model label (0). With a parent, the model is attached
        /// at the parent's local origin. ownerObject must not be null, because Initialize reads its
        /// grid values.
        /// </summary>
        public static ModelObject CreateComponent<T>(ObjectBase ownerObject, int unitId, GameObject parent) where T : ModelObject
        {
            // リソースの読み込みを行う
            int modelLabel = g_db.UnitModelRelatedParam.get_unitModelAssetBundleLabel(unitId);
            if (modelLabel == 0)
            {
                return null;
            }
            GameObject modelPrefab = BattleLoad.BattleLoadManager.Instance.GetLoadResourceByUnitAssetBundleLabel(modelLabel) as GameObject;
            GameObject model = Instantiate(modelPrefab) as GameObject;
            if (parent != null)
            {
                model.transform.parent = parent.transform;
                model.transform.localPosition = Vector3.zero;
            }
            T component = model.AddComponent<T>();
            component.Initialize(ownerObject, unitId, model);
            return component;
        }

        /// <summary>
        /// Owner-less variant: categoryId takes the slot that Initialize uses as the UnitCategory
        /// and pivot key, and a plain ModelObject is always added.
        /// </summary>
        public static ModelObject CreateComponent(int unitId, int categoryId, int gridWidth, int gridHeight, GameObject parent)
        {
            // リソースの読み込みを行う
            int modelLabel = g_db.UnitModelRelatedParam.get_unitModelAssetBundleLabel(unitId);
            if (modelLabel == 0)
            {
                return null;
            }
            GameObject modelPrefab = BattleLoad.BattleLoadManager.Instance.GetLoadResourceByUnitAssetBundleLabel(modelLabel) as GameObject;
            GameObject model = Instantiate(modelPrefab) as GameObject;
            if (parent != null)
            {
                model.transform.parent = parent.transform;
                model.transform.localPosition = Vector3.zero;
            }
            ModelObject component = model.AddComponent<ModelObject>();
            component.Initialize(unitId, model, categoryId, gridWidth, gridHeight);
            return component;
        }

        public PIVOT Pivot
        {
            get
            {
                return this.pivot;
            }
        }
        public ObjectBase ownerObject
        {
            get
            {
                return _ownerObject;
            }
        }
        public GameObject CurrentObject
        {
            get
            {
                return _current;
            }
        }
        public GameObject[] ChildNodes
        {
            get
            {
                return _childNodes;
            }
        }

        /// <summary>
        /// Subclasses override this to supply their own controller; it is called once from
        /// Initialize with _current as the root.
        /// </summary>
        protected virtual MotionController CreateMotionController(GameObject modelRoot)
        {
            return MotionController.CreateComponent<MotionController>(this, modelRoot);
        }

        protected virtual void Initialize(
            ObjectBase ownerObject,
            int unitId,
            GameObject go)
        {
            this._ownerObject = ownerObject;
            // The category key and the grid size both come from the owner.
            Initialize(unitId, go, ownerObject.horizontalGridNum, ownerObject.gridWidth, ownerObject.gridHeight);
        }

        private void Initialize(int unitId, GameObject go, int horizontalGridNum, int gridWidth, int gridHeight)
        {
            _root = go;
            _unitId = unitId;
            // Stored so the hand-node lookups later use the same UnitCategory key as this setup.
            objectModelUnitID = horizontalGridNum; 
            // The model root needs at least one child; its first child is the node that is moved,
            // scaled and shown or hidden.
            _current = _root.transform.GetChild(0).gameObject;
            pivot = PIVOT.CreatePivot(horizontalGridNum, gridWidth, gridHeight);
            _modelOffsetPosition = getUnitPositionAdjustmentValue(unitId);
            _modelOffsetRotaton = getUnitRotationAdjustmentValue(unitId);
            // Captured before SetTargetTransform, which multiplies this default by a ratio.
            _modelDefaultScale = _current.transform.localScale;

            Vector3 adjustScale = getUnitScale(unitId);
            // Initial placement: table position plus pivot shift, table rotation, and table scale
            // ratio.
            SetTargetTransform(
                _modelOffsetPosition + pivot.CalculateOffset(),
                Quaternion.Euler(_modelOffsetRotaton),
                adjustScale);

            // reference
            // リファレンス用のノードを取得
            var nodeRef = _current.transform.Find("reference");
            // Must be resolved before CreateShadow, which returns null when there is no reference
            // node.
            if ( nodeRef != null )
            {
                _reference = nodeRef;
            }

            // 着弾点ノードを取得
            string impactNodeName = g_db.UnitCategory.get_impactNodeName(horizontalGridNum);
            _impactNode = GetTransform(impactNodeName);
            // When the named node is missing, or its name is empty, a node is created under this
            // object, pushed along local z by the table offset.
            if (_impactNode == null)
            {
                float impactNodeOffset = g_db.UnitCategory.get_impactNodeOffset(horizontalGridNum);
                var impactNode = new GameObject("ImapctNode");
                impactNode.transform.parent = this.transform;
                impactNode.transform.localPosition = new Vector3(0f, 0, impactNodeOffset);
                impactNode.transform.localRotation = Quaternion.identity;
                impactNode.transform.localScale = Vector3.one;
                _impactNode = impactNode.transform;
            }
            // 被弾ノードを取得
            _knockNode = GetTransform(g_db.UnitCategory.get_knockNodeName(horizontalGridNum));

            // モーションコントローラ生成
            _motionController = CreateMotionController(_current);

            // 影モデルの生成
            _shadow = CreateShadow(unitId);
            // The shadow starts hidden until a caller shows it with SetShadowVisibility.
            SetShadowVisibility(false);

            // テクスチャの設定
            string meshName = g_db.UnitCategory.get_meshNodeName(horizontalGridNum);
            Transform meshTransform = BattleBehaviour.SearchTrnasform(_current.transform, meshName);
            if (meshTransform != null)
            {
                _mesh = meshTransform;
                _renderer = _mesh.GetComponent<Renderer>();
                if(_renderer != null)
                {
                    // The renderer starts hidden until a caller enables it.
                    SetRendererVisibility(false); // 非表示に
                    for(int i = 0; i < _renderer.materials.Length; i ++)
                    {
                        Material src = _renderer.materials[i];
                        // マテリアルのインスタンス化
                        _renderer.materials[i] = Instantiate(src) as Material;
                        // Light settings are applied only when a LightSettingManager exists.
                        if(LightSettingManager.Instance != null)
                        {
                            LightSettingManager.Instance.SetLightSetting(_renderer.materials[i]);
                        }

                        // A material whose name contains "face" becomes the target of face swaps.
                        // With several matches the last one wins; with none, index 0 stays.
                        if(src.name.IndexOf("face") > -1)
                        {
                            _faceMaterialIndex = i;
                        }
                    }
                    // テクスチャ差し替え用テクスチャの設定
                    SetupTextures(unitId);
                }
            }

            // ムービーで使用する親ノードの取得
            _childNodes = new GameObject [ 2 ];
            // There are exactly two movie slots. A missing node leaves its slot null, and a found
            // node is deactivated until used.
            for ( int i = 0 ; i < 2 ; i++ )
            {
                string nodeName = g_db.UnitCategory.get_childNodeNames(horizontalGridNum, i);
                var node = BattleBehaviour.SearchTrnasform(this.transform, nodeName);
                if ( node == null )
                    continue;
                _childNodes[i] = node.gameObject;
                _childNodes[i].SetActive(false);
            }
        }

        /// <summary>
        /// Unity calls Start after the factory has run Initialize, so the renderer and face
        /// textures are already resolved.
        /// </summary>
        private void Start()
        {
            // 目パチ
            if ( _faceTextures != null && _faceTextures[ 3 ] != null )
            {
                // The unit id comes from the owner when there is one, otherwise from Initialize.
                // SetTextureId is the callback used to switch faces.
                _blinkController = BlinkController.CreateObject(this.gameObject, ownerObject != null ? ownerObject.unitId : _unitId, SetTextureId);
            }
            // デフォルトのテクスチャを設定
            SetTextureId(0);
            // Sets the inherited initialized flag so other code can check that setup has finished.
            initialized = true;
        }

        /// <summary>
        /// Destroys each material the renderer reports when the component is disabled; nothing
        /// recreates them on re-enable.
        /// </summary>
        private void OnDisable()
        {
            if ( _renderer != null )
            {
                for ( int i = 0 ; i < _renderer.materials.Length ; i++ )
                {
                    Destroy(_renderer.materials[ i ]);
                }
            }
        }

        /// <summary>
        /// Changes only the mesh node's own layer and does nothing without a mesh node.
        /// </summary>
        public void SetLayerName(string layerName)
        {
            if ( _mesh != null )
            {
                _mesh.gameObject.layer = LayerMask.NameToLayer(layerName);
            }
        }

        /// <summary>
        /// Adds a new ColliderHandle to the mesh node on every call; returns null when no mesh node
        /// was found.
        /// </summary>
        public ColliderHandle SetupHitColliderHandle()
        {
            if ( _mesh != null )
            {
                GameObject obj = _mesh.gameObject;
                return obj.AddComponent<ColliderHandle>();
            }
            return null;
        }

        /// <summary>
        /// Adds a new ColliderHandle to the knock node on every call; returns null when that node
        /// name was not found.
        /// </summary>
        public ColliderHandle SetupKnockColliderHandle()
        {
            if ( _knockNode != null )
            {
                GameObject obj = _knockNode.gameObject;
                return obj.AddComponent<ColliderHandle>();
            }
            return null;
        }

        /// <summary>
        /// Returns false without a motion controller; otherwise it returns the controller's result.
        /// </summary>
        public bool PlayAnimation(int animIndex, int loopCount, bool ignoreOtherLocks = false)
        {
            if ( _motionController == null )
            {
                return false;
            }
            return _motionController.PlayAnimation(animIndex, loopCount, ignoreOtherLocks);
        }

        /// <summary>
        /// Resumes blinking together with motion, but a later SetTextureId turns blinking off again
        /// for faces 1 and 2.
        /// </summary>
        public void ActiveAnimation()
        {
            if ( _blinkController != null )
            {
                _blinkController.isBlinkEnabled = true;
            }

            if(_motionController != null)
            {
                _motionController.ActiveAnimation();
            }
        }

        public void StopAnimation()
        {
            if ( _blinkController != null )
            {
                _blinkController.isBlinkEnabled = false;
            }

            if(_motionController != null)
            {
                _motionController.StopAnimation();
            }
        }

        /// <summary>
        /// Reports false without a controller, the same as IsPlayingAnimation.
        /// </summary>
        public bool IsStopedAnimation() 
        {
            if (_motionController != null)
            {
                return _motionController.IsStopedAnimation();
            }
            return false;
        }

        public bool IsPlayingAnimation() 
        {
            if (_motionController == null)
            {
                return false;
            }
            return _motionController.IsPlayingAnimation();
        }

        public bool IsPlayingAnimation(int animationIndex) 
        {
            if (_motionController == null)
            {
                return false;
            }
            return _motionController.IsPlayingAnimation(animationIndex);
        }

        /// <summary>
        /// Reports finished when there is no controller, so a caller polling for completion
        /// proceeds at once.
        /// </summary>
        public bool IsFinishedAnimation(int index)
        {
            if(_motionController == null)
            {
                return true;
            }

            return _motionController.IsFinishedAnimation(index);
        }

        /// <summary>
        /// Position is local but rotation is in world space. Scale is the captured default times
        /// scaleRatio per axis; for example, default (2,2,2) with ratio (1,0.5,1) gives (2,1,2).
        /// </summary>
        public void SetTargetTransform(Vector3 pos, Quaternion rota, Vector3 scaleRatio)
        {
            _current.transform.localPosition = pos;
            _current.transform.rotation = rota;
            _current.transform.localScale =
            new Vector3(_modelDefaultScale.x * scaleRatio.x,
                        _modelDefaultScale.y * scaleRatio.y,
                        _modelDefaultScale.z * scaleRatio.z);
        }

        /// <summary>
        /// Uses ratio one, so the model returns to its default scale and drops the table scale
        /// applied in Initialize.
        /// </summary>
        public void SetTargetTransform(Vector3 pos, Quaternion rota)
        {
            SetTargetTransform(pos, rota, Vector3.one);
        }

        /// <summary>
        /// Keeps the table rotation but, like the two-argument form, resets the scale to default.
        /// </summary>
        public void SetTargetTransform(Vector3 pos)
        {
            SetTargetTransform(pos, Quaternion.Euler(_modelOffsetRotaton), Vector3.one);
        }

        /// <summary>
        /// Hand node names are keyed by the same category value as Initialize; index 0 is the left
        /// hand and index 1 the right.
        /// </summary>
        public Transform GetLWeaponTrans()
        {
            return GetTransform(g_db.UnitCategory.get_handNodeNames(objectModelUnitID, 0));
        }

        public Transform GetRWeaponTrans()
        {
            return GetTransform(g_db.UnitCategory.get_handNodeNames(objectModelUnitID, 1));
        }

        public Transform GetImpactTrans()
        {
            return _impactNode;
        }

        //リファレンス用のノードを取得 なければnull
        public Transform GetReferenceTrans()
        {
            if ( _reference == null )
            {
                return null;
            }
            return _reference;
        }

        /// <summary>
        /// An empty name returns null without searching; otherwise the search is rooted at
        /// _current.
        /// </summary>
        public Transform GetTransform(string nodeName)
        {
            if ( nodeName == string.Empty )
                return null;
            return BattleBehaviour.SearchTrnasform(_current.transform, nodeName);
        }

        /// <summary>
        /// Toggles the whole _current node, unlike SetRendererVisibility, which only toggles the
        /// mesh renderer.
        /// </summary>
        public void SetVisibility(bool visible)
        {
            _current.SetActive(visible);
        }

        public void SetRendererVisibility(bool visible)
        {
            if(_renderer != null )
            {
                _renderer.enabled = visible;
            }
        }

        /// <summary>
        /// Reports false when no renderer was found.
        /// </summary>
        public bool IsRendererVisibility()
        {
            if(_renderer != null)
            {
                return _renderer.enabled;
            }
            return false;
        }

        /// <summary>
        /// Needs the reference node and a nonzero shadow label. Its world position is the reference
        /// position plus the table Y and Z offsets. The table scale is set after parenting, so it
        /// is relative to the reference node.
        /// </summary>
        protected virtual GameObject CreateShadow(int unitId)
        {
            if(_reference == null )
            {
                return null;
            }
            Transform target = _reference;
            // リソースの読み込みを行う
            int shadowAssetIndex = g_db.UnitModelRelatedParam.get_shadowAssetBundleLabel(unitId);
            if (shadowAssetIndex == 0)
            {
                return null;
            }
            GameObject shadowPrefab = BattleLoad.BattleLoadManager.Instance.GetLoadResourceByUnitAssetBundleLabel(shadowAssetIndex) as GameObject;
            GameObject shadow = Instantiate(shadowPrefab) as GameObject;

            Vector3 pos = target.position +
                            new Vector3( 0,
                            g_db.UnitModelRelatedParam.get_shadowOffsetY(unitId),
                            g_db.UnitModelRelatedParam.get_shadowOffsetZ(unitId) );
            Vector3 scale = new Vector3 ((float)g_db.UnitModelRelatedParam.get_shadowLScaleX(unitId),
                                            (float)g_db.UnitModelRelatedParam.get_shadowLScaleY(unitId),
                                            (float)g_db.UnitModelRelatedParam.get_shadowLScaleZ(unitId));

            shadow.transform.parent = target;
            shadow.transform.position = pos;
            shadow.transform.localRotation = Quaternion.identity;
            shadow.transform.localScale = scale;

            return shadow;
        }

        public void SetShadowVisibility(bool visible)
        {
            if(_shadow != null)
            {
                _shadow.SetActive(visible);
            }
        }

        /// <summary>
        /// Fills four face slots from table labels. A label of 0 leaves the slot null, and
        /// SetTextureId then keeps the material's current texture for that id.
        /// </summary>
        protected void SetupTextures(int unitId)
        {
            _faceTextures = new Texture [ TEXTURE_NUM ];
            for ( int i = 0 ; i < TEXTURE_NUM ; i++ )
            {
                // リソースの読み込みを行う
                int textureId = g_db.UnitModelRelatedParam.get_texFaceAssetBundleLabel(unitId, i);
                if(textureId == 0)
                {
                    // 指定しなければデフォルトのテクスチャを
                    continue;
                }
                Texture tex = BattleLoad.BattleLoadManager.Instance.GetLoadResourceByUnitAssetBundleLabel(textureId) as Texture;
                _faceTextures[ i ] = tex;
            }
        }

        /// <summary>
        /// Ids outside 0 to 3, or empty slots, leave the texture unchanged but still update
        /// blinking. Blinking is off for faces 1 and 2 and whenever motion is stopped: face 0 while
        /// animating blinks, but face 0 after StopAnimation does not.
        /// </summary>
        public void SetTextureId(int faceID)
        {
            if(_renderer == null)
            {
                return;
            }

            // テクスチャの設定
            if(faceID >= 0 && faceID < TEXTURE_NUM && _faceTextures[faceID] != null)
            {
                _renderer.materials[_faceMaterialIndex].mainTexture = _faceTextures[faceID];
            }

            // 目パチ
            if(_blinkController != null)
            {
                _blinkController.isBlinkEnabled = faceID != 1 && faceID != 2;
                if(_motionController != null)
                {
                    _blinkController.isBlinkEnabled &= !_motionController.IsStopedAnimation();
                }
            }
        }

        /// <summary>
        /// With isLoop false, the blink controller is destroyed for good. Later SetTextureId and
        /// ActiveAnimation calls then no longer change blinking.
        /// </summary>
        public void SetTextureId(int faceID, bool isLoop)
        {
            if(isLoop == false)
            {
                Destroy(_blinkController);
                _blinkController = null;
            }
            SetTextureId(faceID);
        }

        /// <summary>
        /// Writes the shader float "_Ratio" on every material; a renderer must have been found.
        /// </summary>
        public void SetAmbientRatio(float ratio)
        {
            for(int i = 0; i < _renderer.materials.Length; i ++)
            {
                 _renderer.materials[i].SetFloat("_Ratio", ratio);
            }
        }

        /// <summary>
        /// Reads the per-unit rotation offset; Quaternion.Euler treats the values as degrees.
        /// </summary>
        protected Vector3 getUnitRotationAdjustmentValue(int unitId)
        {
            Vector3 vec = new Vector3((float)g_db.UnitModelRelatedParam.get_unitRotationX(unitId),
                                        (float)g_db.UnitModelRelatedParam.get_unitRotationY(unitId),
                                        (float)g_db.UnitModelRelatedParam.get_unitRotationZ(unitId));
            return vec;
        }

        /// <summary>
        /// Reads the per-unit position offset, which is added to the pivot shift.
        /// </summary>
        protected Vector3 getUnitPositionAdjustmentValue(int unitId)
        {
            Vector3 vec = new Vector3((float)g_db.UnitModelRelatedParam.get_unitPositionX(unitId),
                                        (float)g_db.UnitModelRelatedParam.get_unitPositionY(unitId),
                                        (float)g_db.UnitModelRelatedParam.get_unitPositionZ(unitId));
            return vec;
        }

        /// <summary>
        /// Reads the per-unit scale ratio, which is multiplied by the captured default scale per
        /// axis.
        /// </summary>
        protected Vector3 getUnitScale(int unitId)
        {
            Vector3 vec = new Vector3((float)g_db.UnitModelRelatedParam.get_unitScaleX(unitId), 
                                        (float)g_db.UnitModelRelatedParam.get_unitScaleY(unitId), 
                                        (float)g_db.UnitModelRelatedParam.get_unitScaleZ(unitId));
            return vec;
        }

        /// <summary>
        /// Returns null without a motion controller.
        /// </summary>
        public MOTION_EVENT_DATA [] GetEventDataArray()
        {
            if (_motionController == null)
            {
                return null;
            }
            return _motionController.GetEventDataArray();
        }

        /// <summary>
        /// Returns MOTION_EVENT_DATA.NullData without a motion controller.
        /// </summary>
        public MOTION_EVENT_DATA GetEventData(int eventNo)
        {
            if (_motionController == null)
            {
                return MOTION_EVENT_DATA.NullData;
            }
            return _motionController.GetEventData(eventNo);
        }

        /// <summary>
        /// Does nothing without a motion controller.
        /// </summary>
        public void SetupBulidInAudioControl(bool isEnabled)
        {
            if(_motionController == null)
            {
                return;
            }
            _motionController.SetupBulidInAudioControl(isEnabled);
        }

        /// <summary>
        /// Does nothing without a motion controller.
        /// </summary>
        public void StopBuildInAllSound()
        {
            if(_motionController == null)
            {
                return;
            }
            _motionController.StopBuildInAllSound();
        }

        //目パチ・テクスチャ変更
        [SerializeField]
        Texture[] _faceTextures;
        /// <summary>
        /// Index into the renderer's materials of the face material; 0 unless a "face" material was
        /// found.
        /// </summary>
        protected int _faceMaterialIndex;

        [SerializeField]
        protected GameObject _root;                                 // Rootオブジェクト
        [SerializeField]
        protected GameObject _current;                              // _root下部のオブジェクト
        [SerializeField]
        protected Transform _reference;                             // レファレンス
        [SerializeField]
        protected Transform _mesh;                                  // メッシュオブジェクト
        [SerializeField]
        protected Transform _knockNode;                             // ノックノード
        [SerializeField]
        protected Transform _impactNode;                            // 弾着ノード
        [SerializeField]
        protected MotionController _motionController;               // モーションコントローラー
        [SerializeField]
        protected GameObject _shadow;                               // 足元に表示する移りこみ影
        [SerializeField]
        protected Renderer _renderer;                               // レンダーモデル
        [SerializeField]
        GameObject [ ] _childNodes;                                 //ムービーで使用する子ノード
        /// <summary>
        /// Starts as the centered 1x1 pivot, with zero offset, until Initialize replaces it.
        /// </summary>
        PIVOT pivot = PIVOT.Zero;                     //ノードの座標ずらし
        private ObjectBase _ownerObject;                            // オーナーオブジェト
        /// <summary>
        /// Holds the value Initialize received as horizontalGridNum and is reused as the
        /// UnitCategory key for hand nodes.
        /// </summary>
        int objectModelUnitID;                                      //オーナーオブジェクトのテーブルID
        /// <summary>
        /// Fallback unit id for the blink controller when there is no owner.
        /// </summary>
        private int _unitId;                                        // Initializeに渡されたユニットID
    }
}
