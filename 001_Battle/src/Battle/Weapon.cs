/*
 * Equips a battle unit with one weapon: it builds the weapon's game object, reads its parameters
 * from the g_db tables, attaches it to a hand node of the owner's model and fires bullets at
 * targets with timed callbacks. CreateGameObject adds the component and calls Initialize at once,
 * while the Unity Start coroutine later builds the range managers and the per-attack-type range
 * tables and then sets initialized, so range queries and the debug name depend on that flag. Each
 * shooting call replaces _bulletCtrlList with one BulletController per target. Update drives those
 * controllers, which play the motion, wait, spawn bullets and report their last hit through
 * FinishedBulletControll, which turns the final finished target into the end callback.
 * ConfirmInRangeTargets picks the range entry that covers the most targets and stores its index in
 * _inRangeTargetRange, which many of the range query methods then use as their outer index.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using BattleLoad;
using Common;
using GridInput;
using brivovio;
using UnityEngine;
using weapon;

namespace Battle
{
    /// <summary>
    /// ユニットに装備する武器のクラス
    /// </summary>
    [Serializable]
    public class Weapon : BattleBehaviour
    {
        #region ================ 定数・変数 ==================

        #region ----------- public constant ------------

        /// <summary>武器の攻撃射程の数</summary>
        public const int MAX_RANGE_LEVEL = 4;

        #endregion

        #region ----------- private constant ------------

        /// <summary>攻撃タイプの数</summary>
        private const int ATTACK_TYPE_NUM = 3;

        /// <summary>砲身の回転にかかる秒数</summary>
        private const float ROTATION_SECOND = 0.5f;

        /// <summary>攻撃リアクション音声なし</summary>
        private const int UNIT_VOICE_NONE = 21;

        #endregion

        #region ----------- private serialize member ------------

        /// <summary>武器ID</summary>
        [SerializeField]
        private int _weaponLabel;

        /// <summary>武器のカテゴリ</summary>
        [SerializeField]
        private int _categoryLabel;
        
        /// <summary>武器の強化段階</summary>
        [SerializeField]
        private int _level;

        /// <summary>射撃か格闘のタイプ情報</summary>
        [SerializeField]
        private int _typeLabel;

        /// <summary>攻撃タイプの順序</summary>
        [SerializeField]
        private int _attackTypeOrder;
        
        /// <summary>攻撃タイプ</summary>
        [SerializeField]
        private int _attackTypeLabel;

        /// <summary>弾体の発射方法</summary>
        [SerializeField]
        private int _emissionTypeLabel;

        /// <summary>攻撃エネルギー量</summary>
        [SerializeField]
        private int _attackScaleLabel;

        /// <summary>武器毎の攻撃発生数</summary>
        [SerializeField]
        private int _attackCountLabel;

        /// <summary>武器の持ち手情報参照用クラス</summary>
        [SerializeField]
        private ObjectBase _objectBase;

        /// <summary>専用モデルの武器が持っているか否か</summary>
        [SerializeField]
        private GameObject _dependNodes;

        /// <summary>逆持ち武器かどうか</summary>
        [SerializeField]
        private bool _isReverseHand;

        /// <summary>武器の表示・非表示を行うコンポーネント</summary>
        [SerializeField]
        private Renderer _renderer;
        
        /// <summary>銃口ノード名</summary>
        [SerializeField]
        private string[] _muzzleNodeNames;

        /// <summary>銃口位置情報格納変数</summary>
        [SerializeField]
        private Transform[] _muzzles;

        /// <summary>砲身位置情報格納変数</summary>
        [SerializeField]
        private Transform _barrel;
        
        /// <summary>再生モーションID</summary>
        [SerializeField]
        private int _motionId;

        /// <summary>砲身ノード名</summary>
        [SerializeField]
        private string _barrelNodeName = string.Empty;

        /// <summary>砲身回転に使用する音声ラベルID</summary>
        [SerializeField]
        private int _barrelRotationSoundId;

        #endregion

        #region ----------- private member ------------

        /// <summary>味方を対象とする攻撃かどうか</summary>
        private bool _isSupportAttack;

        /// <summary>攻撃射程</summary>
        private Weapon.BulletData _bullets;

        /// <summary>攻撃射程コンポーネントリスト</summary>
        private List<WeaponRangeManage> _rangeList = new List<WeaponRangeManage>();

        /// <summary>ユニットの武器に付けるエフェクトのハンドル情報</summary>
        private TBeffect.Handle _muzzleEffectHandle;

        /// <summary>スケール基礎値</summary>
        private Vector3 _defaultScale = Vector3.one;

        /// <summary>弾体コントロールリスト</summary>
        [SerializeField]
        private Weapon.BulletController[] _bulletCtrlList;

        /// <summary>攻撃終了ハンドル</summary>
        private Weapon.HitHandle _attackBulletHandle;

        /// <summary>攻撃終了ハンドル(フルバースト時に利用)</summary>
        private Weapon.HitHandle _fullBurstAttackOverHandle;

        /// <summary>攻撃終了カウンター</summary>
        private int _attackBulletFinishedCounter;

        /// <summary>武器攻撃射程マスデータアレイ</summary>
        [SerializeField]
        private WeaponDataArray[] _weaponDatas;

        /// <summary>武器の射程判定</summary>
        [SerializeField]
        private List<InRangeTargetData> _inRangeTarget;

        /// <summary>射程判定に使う攻撃射程データの番号</summary>
        [SerializeField]
        private int _inRangeTargetRange;
        
        /// <summary>「イレギュラーオブジェクト」表示文言格納用変数</summary>
        [SerializeField]
        private string _displayTargetName = string.Empty;
        
        /// <summary>砲身の回転が終わっているかどうか</summary>
        [SerializeField]
        private bool _isFinishedRotationBarrel = true;

        /// <summary>着弾時のエフェクト・音を吸収するかどうか</summary>
        [SerializeField]
        private bool _isAbsorptionImpactEffect = true;

        /// <summary>武器を装着するノード(左手・右手)</summary>
        [SerializeField]
        private Transform[] _hands = new Transform[HandType.MAX];
        
        /// <summary>ユニットに関するの戦闘音声の番号</summary>
        [SerializeField]
        private int _idOfUnitVoice = 21;

        #endregion

        #region ----------- static method ------------

        /// <summary>
        /// オブジェクトを生成する
        /// </summary>
        /// <param name="ownerObj">武器を持つオブジェクト</param>
        /// <param name="weapon">武器ラベルID</param>
        /// <param name="level">強化段階</param>
        public static T CreateGameObject<T>(ObjectBase ownerObj, int weapon, int level = -1) where T : Weapon
        {
            // The weapon label's category decides the asset. A nonzero asset bundle label
            // instantiates the prefab already loaded by BattleLoadManager, and zero makes an empty
            // object named "Weapon". Either way the object is parented to the owner with its world
            // pose kept, T is added and Initialize runs at once. Start builds the range tables and
            // sets initialized, but Unity runs it later, so the returned weapon is not ready for
            // range queries in the same frame.
            GameObject go = null;
            
            // 武器カテゴリの取得
            int category = g_db.WeaponParam.get_weaponCategory(weapon);
            // アセットバンドルラベルの取得
            int assetsBundleLabel = g_db.WeaponCategory.get_assetsBundleLabel(category);
            if(assetsBundleLabel != 0)
            {
                // アセットの読み込み
                var prefab = BattleLoadManager.Instance.GetLoadResourceByUnitAssetBundleLabel(assetsBundleLabel) as GameObject;
                go = GameObject.Instantiate(prefab) as GameObject;
                
                // 親要素として武器を持つ仕様を保存
                go.transform.parent = ownerObj.transform;
            }
            else
            {
                go = new GameObject("Weapon");
                
                // 親要素として武器を持つ仕様を保存
                go.transform.parent = ownerObj.transform;
            }
            
            // 武器クラスの追加
            T weaponInst = go.AddComponent<T>();
            // 初期化
            weaponInst.Initialize(ownerObj, weapon, level);

            return weaponInst;
        }

        /// <summary>
        /// ダミー武器のインスタンスを生成
        /// </summary>
        /// <returns></returns>
        public static Weapon CreateDummyWeapon(ObjectBase objectBase)
        {
            // Only the owner reference is set, because Initialize is not called. The label, level,
            // bullet data and voice id keep their defaults. Since _idOfUnitVoice defaults to the
            // same value as UNIT_VOICE_NONE, PlayAttackUnitVoice stays silent for this weapon.
            GameObject go = null;
            go = new GameObject("DummyWeapon");
            // 親要素として武器を持つ仕様を保存
            go.transform.parent = objectBase.transform;

            Weapon weaponInst = go.AddComponent<Weapon>();
            weaponInst._objectBase = objectBase;

            return weaponInst;
        }

        #endregion

        #endregion

        #region ================ プロパティ ==================

        /// <summary>
        /// デバッグ表示用の武器名
        /// </summary>
        public string weaponDebugName
        {
            get
            {
                // Until Start has finished, this returns the cached text, which is empty unless it
                // was set earlier. Once initialized, the first call builds "owner name : weapon
                // name" and caches it, and later calls return the cache because it is no longer
                // empty. The first assignment below only holds the bare weapon name for the
                // interpolation.
                if (!initialized || _displayTargetName != string.Empty)
                {
                    return _displayTargetName;
                }
                
                _displayTargetName = g_db.WeaponParam.get_weaponName(weaponLabel);
                return _displayTargetName = $"{unitObj.owner_name} : {_displayTargetName}";
            }
        }
        
        // Slot of the weapon on its unit (its place in the unit's weapon list); the range tables of a slot follow it.
        public int slot { get { return unitObj != null ? unitObj.weapons.IndexOf(this) : 0; } }

        // What the HUD's combo cut-in reads of a weapon: whether it is its unit's combo weapon
        // (UnitParam.slotComboWeapon), how a co-op result is sent (not in single play) and the unit.
        public struct InfoData { public bool IsComboTarget; public Constance.SendType SendType; public int UnitId; }
        public InfoData Info
        {
            get
            {
                // With no owner the unit id is 0, and IsComboTarget is then false without any
                // table lookup. Otherwise it is true only when the unit's combo weapon entry holds
                // this exact weapon label. SendType is always S_NONE from this getter.
                int unitId = unitObj != null ? unitObj.unitId : 0;
                return new InfoData { IsComboTarget = unitId > 0 && g_db.UnitParam.get_slotComboWeapon(unitId) == weaponLabel, SendType = Constance.SendType.S_NONE, UnitId = unitId };
            }
        }

        /// <summary>
        /// 武器ラベルID
        /// </summary>
        public int weaponLabel
        {
            get
            {
                return this._weaponLabel;
            }
        }

        /// <summary>
        /// 武器のカテゴリ
        /// </summary>
        public int categoryLabel
        {
            get
            {
                return this._categoryLabel;
            }
        }

        /// <summary>
        /// 武器の強化段階
        /// </summary>
        public int level
        {
            get
            {
                return this._level;
            }
        }

        /// <summary>
        /// 射撃・格闘タイプ
        /// </summary>
        public int typeLabel
        {
            get
            {
                return this._typeLabel;
            }
        }

        /// <summary>
        /// 攻撃タイプの順序
        /// </summary>
        public int attackTypeOrder
        {
            get
            {
                return this._attackTypeOrder;
            }
        }

        /// <summary>
        /// 攻撃タイプ
        /// </summary>
        public int attackTypeLabel
        {
            get
            {
                return this._attackTypeLabel;
            }
        }

        /// <summary>
        /// 弾体の発射方法
        /// </summary>
        public int emissionTypeLabel
        {
            get
            {
                return this._emissionTypeLabel;
            }
        }

        /// <summary>
        /// 着弾時のエフェクト・音を吸収するかどうか
        /// </summary>
        public bool isAbsorptionImpactEffect
        {
            get
            {
                return this._isAbsorptionImpactEffect;
            }
        }

        /// <summary>
        /// 攻撃エネルギー量
        /// </summary>
        public int attackScaleLabel
        {
            get
            {
                return this._attackScaleLabel;
            }
        }

        /// <summary>
        /// 武器毎の攻撃発生数
        /// </summary>
        public int attackCountLabel
        {
            get
            {
                return this._attackCountLabel;
            }
        }
        
        /// <summary>
        /// 武器を所持するオブジェクト
        /// </summary>
        public ObjectBase unitObj
        {
            get
            {
                return this._objectBase;
            }
        }

        /// <summary>
        /// 再生モーションID
        /// </summary>
        public int motionId
        {
            get
            {
                return this._motionId;
            }
        }

        /// <summary>
        /// 味方を対象とする攻撃かどうか
        /// </summary>
        public bool isSupportAttack
        {
            get
            {
                return this._isSupportAttack;
            }
        }

        /// <summary>
        /// 弾体ラベルID
        /// </summary>
        public int bulletLabel
        {
            get
            {
                // This and the other bullet-based properties below read _bullets, which only
                // Initialize creates, so they need a weapon made through CreateGameObject.
                return this._bullets.bulletLabel;
            }
        }

        /// <summary>
        /// 弾体の種類
        /// </summary>
        public int bulletType
        {
            get
            {
                return this._bullets.bulletType;
            }
        }

        /// <summary>
        /// 着弾時エフェクトID
        /// </summary>
        public int hitEffectLabel
        {
            get
            {
                return this._bullets.hitEffectLabel;
            }
        }

        /// <summary>
        /// 周囲攻撃範囲
        /// </summary>
        public RelativeGridRange surroundingAtkGridRange
        {
            get
            {
                return this._bullets.surroundingAtkGridRange;
            }
        }

        /// <summary>
        /// 周囲攻撃を行う武器かどうか
        /// </summary>
        public bool isSurroundingAreaAtk
        {
            get
            {
                return this._bullets.surroundingAtkGridRange.hasValue;
            }
        }

        /// <summary>
        /// 周囲攻撃の着弾エフェクト遅延時間
        /// </summary>
        public float surroundingAtkHitEffectDelayTime
        {
            get
            {
                return this._bullets.surroundingAtkHitEffectDelayTime;
            }
        }

        /// <summary>
        /// 砲身の回転が終わっているかどうか
        /// </summary>
        public bool isFinishedRotationBarrel
        {
            get
            {
                return this._isFinishedRotationBarrel;
            }
        }

        /// <summary>
        /// ユニットに関するの戦闘音声の番号
        /// </summary>
        public int idOfUnitVoice
        {
            get
            {
                return this._idOfUnitVoice;
            }
        }

        /// <summary>
        /// 攻撃射程を個別で取得する
        /// </summary>
        /// <param name="rangeLv"></param>
        public WeaponRangeManage GetRangeManage(int rangeLv)
        {
            // Returns the first manager in _rangeList that IsMatch accepts for 0 and the given
            // level, following the order Start added them in. It returns null when nothing
            // matches, which includes any call made before Start has filled the list.
            foreach (var rangeMgr in _rangeList)
            {
                if (rangeMgr.IsMatch(0, rangeLv))
                {
                    return rangeMgr;
                }
            }
            return null;
        }
        
        /// <summary>
        /// 攻撃射程を個別で取得する
        /// </summary>
        /// <param name="typeNum">種類番号</param>
        public WeaponRangeManage[] GetRangeManageArray(int typeNum)
        {
            // Collects every manager IsMatch accepts for typeNum, in the order Start added them:
            // attack type first, then level 0 to MAX_RANGE_LEVEL - 1. The array is empty when
            // nothing matches or Start has not run yet.
            List<WeaponRangeManage> rangeMgrList = new List<WeaponRangeManage>();
            
            foreach (var rangeMgr in _rangeList)
            {
                if (rangeMgr.IsMatch(typeNum))
                {
                    rangeMgrList.Add(rangeMgr);
                }
            }
            
            return rangeMgrList.ToArray();
        }
        
        /// <summary>
        /// 砲塔回転の専用モデルが持っている武器であるか判定
        /// </summary>
        public bool isDependNodes
        {
            get
            {
                // False unless the owner allows depend nodes and Initialize found the node named
                // by the category. When both hold, the result follows the node's own active flag,
                // not whether its parents are active.
                if (this.unitObj.isDependNode && this._dependNodes != null)
                {
                    return this._dependNodes.activeSelf;
                }
                return false;
            }
        }

        /// <summary>
        /// 放射タイプの武器か判定
        /// </summary>
        public bool isRadiationType
        {
            get
            {
                // Compares against the category type read in Initialize; BulletController.Update
                // tests the same field against 1 to choose the animation flag.
                return this._typeLabel == 2;
            }
        }

        #endregion

        #region ================ メソッド ==================

        #region ---------------- 生成 ----------------

        /// <summary>
        /// 初期化処理
        /// </summary>
        protected void Initialize(ObjectBase objectBase, int uniqueLabel, int level)
        {
            // 武器の持ち手情報の取得
            this._objectBase = objectBase;

            // 武器ID
            this._weaponLabel = uniqueLabel;
            // 武器の強化段階
            this._level = level;

            // 武器カテゴリの取得
            this._categoryLabel = g_db.WeaponParam.get_weaponCategory(weaponLabel);

            // 射撃・近接タイプの取得
            this._typeLabel = g_db.WeaponCategory.get_type(this._categoryLabel);
            
            // 逆手かどうかの情報を取得
            this._isReverseHand = g_db.WeaponCategory.get_isReverseHand(this._categoryLabel) == 1;
            
            // 攻撃タイプ
            this._attackTypeLabel = g_db.WeaponParam.get_attackType(this.weaponLabel);
            // The order lookup needs _attackTypeLabel, so it must stay below the line that reads
            // that label. Every later field likewise depends on the weapon or category label set
            // above.
            this._attackTypeOrder = g_db.AtkType.get_order(this._attackTypeLabel);
            
            // 射撃タイプ
            this._emissionTypeLabel = g_db.WeaponParam.get_gunEmissionTypeLabel(this.weaponLabel);
            // 攻撃エネルギー量
            this._attackScaleLabel = g_db.WeaponParam.get_attackScale(this.weaponLabel);
            // 攻撃発生数の取得
            this._attackCountLabel = g_db.WeaponParam.get_attackCount(this.weaponLabel);
            
            // 味方を対象とする攻撃か判定
            this._isSupportAttack = this._attackTypeLabel == 7;
            // 着弾時のエフェクト・音を吸収するかどうか
            this._isAbsorptionImpactEffect = (g_db.AtkType.get_isAbsorptionImpactEffect(this._attackTypeLabel) != 0);
            
            // 再生するモーションの番号を取得
            this._motionId = g_db.WeaponCategory.get_playMotionType(this._categoryLabel, 0);
            
            // 攻撃ユニット用音声番号の取得
            this._idOfUnitVoice = g_db.WeaponParam.get_AttackUnitVoiceIndex(weaponLabel);
            
            // 専用モデルのノード名
            string label = g_db.WeaponCategory.get_dependNodeName(_categoryLabel);
            // GetTransform returns null for an empty name, so a category without a depend node
            // leaves _dependNodes null and isDependNodes false. The search looks under this weapon
            // first and then in the owner's model, so the owner's modelObj must already exist when
            // Initialize runs.
            Transform dependTrans = GetTransform(label);
            this._dependNodes = dependTrans != null ? dependTrans.gameObject : null;

            // The default scale is the local scale after CreateGameObject parented the object,
            // multiplied per axis by the category's three scale factors. For example a local scale
            // of (1,1,1) with factors 2, 2 and 0.5 gives (2,2,0.5). SetHandType writes this value
            // back as the local scale each time the weapon moves to a hand node.
            this._defaultScale = this.transform.localScale;
            this._defaultScale.x *= g_db.WeaponCategory.get_defaultScale(this._categoryLabel, 0);
            this._defaultScale.y *= g_db.WeaponCategory.get_defaultScale(this._categoryLabel, 1);
            this._defaultScale.z *= g_db.WeaponCategory.get_defaultScale(this._categoryLabel, 2);
            
            // ノード名の取得
            this._muzzleNodeNames = new string[HandType.MAX];
            // One muzzle node name is read for each HandType slot, index 0 for LEFT and 1 for
            // RIGHT. The names only become transforms in SetupWeaponNodes during Start.
            for(int i = 0; i < _muzzleNodeNames.Length; i++)
            {
                this._muzzleNodeNames[i] = g_db.WeaponCategory.get_muzzleNodeNames(_categoryLabel, i);
            }
            
            // An empty barrel name leaves _barrel null after SetupWeaponNodes, and RotationBarreal
            // then does nothing. A sound id of 0 makes RotationBarrel turn silently.
            this._barrelNodeName = g_db.WeaponCategory.get_barrelNodeName(this._categoryLabel);
            this._barrelRotationSoundId = g_db.WeaponCategory.get_barrelRotationSoundId(this._categoryLabel);

            // Only the first Renderer in this object's hierarchy is kept, so the visibility,
            // layer, material and ambient methods all act on that one renderer. BulletData is
            // built last because its constructor may add a DummyLaser component to this same
            // GameObject.
            this._renderer = this.gameObject.GetComponentInChildren<Renderer>();
            this._bullets = new Weapon.BulletData(this, g_db.WeaponParam.get_BulletParamLabel(this.weaponLabel)); // 武器が発射する弾に関する変数群を初期化

            // 初めは非表示
            SetVisibility(false);
        }

        /// <summary>
        /// 初期化処理
        /// </summary>
        IEnumerator Start()
        {
            // Runs as a Unity coroutine after Initialize. For each attack type index from 0 to
            // ATTACK_TYPE_NUM - 1 with a nonzero range label, it asks WeaponRangeManage for one
            // component per level from 0 to MAX_RANGE_LEVEL - 1 and skips null results. It yields
            // frame by frame until each component reports initialized before adding it, so
            // _rangeList ends up ordered by attack type, then level. With nonzero labels at
            // indices 0 and 2, the list can hold up to 8 managers.
            int index = 0;
            // 攻撃射程の生成
            for(; index < ATTACK_TYPE_NUM; index++) {
                int rangeLabel = g_db.WeaponParam.get_attackRange(weaponLabel, index);
                if (rangeLabel == 0) { continue; }

                int lv = 0;
                for (; lv < MAX_RANGE_LEVEL; lv++) {
                    var rangeMgr = WeaponRangeManage.CreateComponent(this, index, rangeLabel, lv);
                    if(rangeMgr == null) { continue; }

                    while(!rangeMgr.initialized) { yield return null; }

                    this._rangeList.Add(rangeMgr);
                }
            }

            // 射程マスデータを作る
            CreateWeaponData();
            
            // CreateWeaponData runs first and SetupWeaponNodes next, and initialized is set only
            // after both. Code that waits on initialized can therefore rely on _weaponDatas,
            // _inRangeTarget, the hand nodes, the muzzles and the barrel all being assigned.
            SetupWeaponNodes();

            this.initialized = true;

            yield break;
        }

        /// <summary>
        /// データの解放・削除を行う
        /// </summary>
        void OnDestroy()
        {
            // The same cleanup runs here when Unity destroys the component, whether or not Erase
            // was called before.
            Erase();
        }

        /// <summary>
        /// データの解放・削除を行う
        /// </summary>
        public void Erase()
        {
            // Releases each range manager, then destroys every material of the kept renderer.
            // Reading Renderer.materials gives out instances owned by this renderer, so they are
            // destroyed here instead of being left behind as the shared assets are.
            foreach (var rangeMgr in this._rangeList)
            {
                rangeMgr.Erase();
            }

            if (this._renderer != null)
            {
                for (int i = 0; i < this._renderer.materials.Length; i++)
                {
                    Destroy(this._renderer.materials[i]);
                }
            }
        }

        /// <summary>
        /// 更新
        /// </summary>
        void Update()
        {
            // Each Shoot call replaces this array wholesale, so only the controllers of the latest
            // volley are advanced. Controllers that have fired all their shots return at once
            // inside their own Update. Nothing runs while the array is null or empty.
            if (_bulletCtrlList != null)
            {
                foreach (var controller in _bulletCtrlList)
                {
                    controller.Update(this);
                }
            }
        }

        /// <summary>
        /// 武器を持たせるノードの確定処理
        /// </summary>
        protected virtual void SetupWeaponNodes()
        {
            // Fills the two hand slots from the owner's model. A reverse-hand category swaps them,
            // so slot LEFT holds the right-hand node and slot RIGHT the left-hand node. The weapon
            // is then attached to slot RIGHT, which is the right hand for a normal weapon and the
            // left hand for a reversed one.
            ModelObject model = this._objectBase.modelObj;

            if (_isReverseHand) 
            {
                // 逆持ち武器の場合は左右の開始場所を逆にする

                // 武器を装着するノードの取得（右手）
                _hands[0] = model.GetRWeaponTrans();
                // 武器を装着するノードの取得（左手）
                _hands[1] = model.GetLWeaponTrans();
            }
            else {
                // 武器を装着するノードの取得（左手）
                _hands[0] = model.GetLWeaponTrans();
                // 武器を装着するノードの取得（右手）
                _hands[1] = model.GetRWeaponTrans();
            }

            SetHandType(HandType.RIGHT);

            // 銃口情報の取得
            _muzzles = new Transform[HandType.MAX];
            // Each slot's muzzle is looked up by the name read in Initialize. An empty name leaves
            // that slot null, and GetMuzzleTransform returns it as it is.
            if (this._muzzleNodeNames != null)
            {
                for (int i = 0; i < HandType.MAX; i++)
                {
                    _muzzles[i] = GetTransform(this._muzzleNodeNames[i]);
                }
            }

            // 砲身の取得を行う
            _barrel = GetTransform(_barrelNodeName);
        }

        /// <summary>
        /// 武器のモデルのレイヤー名を設定する
        /// </summary>
        /// <param name="layerName">レイヤー名</param>
        public void SetLayerName(string layerName)
        {
            // Only the kept renderer's own GameObject changes layer; the weapon root and any other
            // children keep theirs.
            if (_renderer != null)
            {
                this._renderer.gameObject.layer = LayerMask.NameToLayer(layerName);
            }
        }

        /// <summary>
        /// 該当ノードをTransform情報を取得する
        /// </summary>
        /// <param name="nodeName">ノード名</param>
        /// <returns>Transform情報</returns>
        Transform GetTransform(string nodeName)
        {
            // Searches this weapon's own hierarchy first and falls back to the owner's model, so a
            // node inside the weapon prefab wins over a model node with the same name. Only an
            // exact empty string returns null early.
            if (nodeName == string.Empty)
            {
                return null;
            }
            
            Transform targetTrns = BattleBehaviour.SearchTrnasform(this.transform, nodeName);
            if (targetTrns == null)
            {
                targetTrns = this._objectBase.modelObj.GetTransform(nodeName);
            }

            return targetTrns;
        }

        #endregion

        #region ---------------- 武器制御関係 ----------------

        /// <summary>
        /// 持たせる手の変更
        /// </summary>
        /// <param name="isFlg">現状の持ち手が左手であるか否か</param>
        public void SetIsLeft(bool isFlg)
        {
            // true selects slot LEFT and false selects slot RIGHT. SetupWeaponNodes may have
            // swapped the slots for a reverse-hand weapon, in which case slot LEFT is the model's
            // right-hand node.
            int handType = HandType.LEFT;
            if (isFlg == false)
            {
                handType = HandType.RIGHT;
            }

            SetHandType(handType);
        }

        /// <summary>
        /// 持ち手を設定する
        /// </summary>
        /// <param name="inHandType">持ち手</param>
        void SetHandType(int inHandType)
        {
            // 装着場所のTransform情報
            Transform targetTrns = _hands[inHandType];

            // A slot with no node, such as before SetupWeaponNodes has run, leaves the weapon
            // where it is. Otherwise the weapon is reparented, snapped to the node's world
            // position and rotation, and given _defaultScale as its local scale.
            if (targetTrns == null)
            {
                return;
            }
            
            this.transform.parent   = targetTrns;
            this.transform.position = targetTrns.position;
            this.transform.rotation = targetTrns.rotation;
            this.transform.localScale = _defaultScale;
        }

        /// <summary>
        /// 砲身を回転させる
        /// </summary>
        /// <param name="targetObj">回転させる先のオブジェクト情報</param>
        public void RotationBarreal(ObjectBase targetObj)
        {
            // The flag is set true first so that a weapon without a barrel reports finished at
            // once. StartCoroutine runs RotationBarrel up to its first yield before returning, and
            // that coroutine sets the flag true only after its loop, so setting it false
            // afterwards is still in time. The coroutine is started by its method name as a
            // string, so renaming RotationBarrel breaks this call without a compile error.
            _isFinishedRotationBarrel = true;
            if (_barrel != null)
            {
                base.StartCoroutine("RotationBarrel", targetObj);
                _isFinishedRotationBarrel = false;
            }
        }

        /// <summary>
        /// 砲身を回転させる処理
        /// </summary>
        IEnumerator RotationBarrel(ObjectBase target)
        {
            // The handle starts from TBaudio's initial value so the Stop at the end has a handle
            // to act on even when the sound id is 0 and nothing was played.
            TBaudio.Handle handle = TBaudio.GetInitializeHandle();
            if (_barrelRotationSoundId != 0)
            {
                handle = TBaudio.Play(_barrelRotationSoundId);
            }
            
            var start2Target = unitObj.GetWorldPosition();
            start2Target.y = 0;
            var end2Target = target.GetWorldPosition();
            end2Target.y = 0;
            yield return null;
            
            var barrel = this._barrel; //砲塔のTransformを取得 
            
            // 始点位置、始点回転
            Vector3 startPos = barrel.position;
            Quaternion startRot = barrel.rotation;

            // 始点に対する目的物方向ベクトルを回転させて、
            // 目的物がオブジェクトの正面に来るようにする
            //向いている方向
            Vector3 toTarget = (target.modelObj.GetImpactTrans().position - startPos).normalized;
            // The direction to the target's impact point is expressed in the barrel's local frame,
            // its local y part is dropped, and the result is turned back into world space.
            // LookRotation with the barrel's current up then gives a turn only around the barrel's
            // own up axis, so a target above or below does not tilt it. For example, a target
            // straight to the barrel's local right gives a 90-degree yaw.
            Quaternion inverseQuaternion = Quaternion.Inverse(startRot);
            Vector3    relative          = inverseQuaternion * toTarget;
            Vector3 flatRelative = (new Vector3(relative.x, 0, relative.z)).normalized;
            Vector3 realTargetRelative = startRot * flatRelative;
            // 絶対的空間での目的物への方向から回転目的位置を求める
            Quaternion targetRot = Quaternion.LookRotation(realTargetRelative, startRot * Vector3.up);

            float elapsed = 0.0f;
            float percentage = 0.0f;
            
            // percentage is the elapsed time over ROTATION_SECOND, so the turn takes about 0.5 s
            // at any frame rate, which is about 30 frames at 60 fps. On the last frame percentage
            // can pass 1, which Quaternion.Slerp clamps, and the rotation is set exactly to
            // targetRot after the loop.
            while (percentage < 1.0f)
            {
                elapsed += Time.deltaTime;
                percentage = elapsed / ROTATION_SECOND;

                barrel.rotation = Quaternion.Slerp(startRot, targetRot, percentage);

                yield return null;
            }
            
            barrel.rotation = targetRot;

            // The sound stops and the flag turns true only after the turn is complete, so callers
            // polling isFinishedRotationBarrel see true once the barrel faces the target.
            TBaudio.Stop(handle);
            
            _isFinishedRotationBarrel = true;
            yield break;
        }

        /// <summary>
        /// 正面に弾を射出
        /// </summary>
        /// <param name="target">ターゲット</param>
        public void ShootBullet(ObjectBase target, HitHandle hit, HitHandle end = null)
        {
            // Wraps one target in an array, so this acts as a volley of one. The last hit of that
            // single controller goes to end, or to hit when end is null.
            ShootBullets(new ObjectBase[]{target}, hit, end);
        }

        /// <summary>
        /// 着弾点(座標)めがけて弾を射出
        /// </summary>
        /// <param name="impactPoint">着弾点</param>
        public void ShootBullet(Vector3 impactPoint, HitHandle hit, HitHandle end = null)
        {
            ShootBullets(new Vector3[]{impactPoint}, hit, end);
        }

        /// <summary>
        /// 正面に弾を射出
        /// </summary>
        /// <param name="targets">ターゲット配列</param>
        public void ShootBullets(ObjectBase[] targets, HitHandle hit, HitHandle end = null)
        {
            // The start delay and interval come from the weapon's parameters, and every target
            // gets its own controller firing _attackCountLabel bullets. Each controller's last hit
            // goes to FinishedBulletControll, and its earlier hits go straight to hit. The old
            // array and finish counter are replaced, so controllers of an unfinished earlier
            // volley are no longer updated. An empty array creates no controllers, and then
            // neither callback is ever called.
            float startTime = g_db.WeaponParam.get_attackStartTime(weaponLabel);
            float intervalTime = g_db.WeaponParam.get_attackIntervalTime(weaponLabel);
            int targetNum = targets.Length;
            this._attackBulletFinishedCounter = 0;
            this._bulletCtrlList = new Weapon.BulletController[targetNum];
            for (int i = 0; i < targetNum; i++)
            {
                this._bulletCtrlList[i] 
                    = new Weapon.BulletController(this._bullets, targets[i], this._attackCountLabel, 
                                           startTime, intervalTime, hit, FinishedBulletControll);
            }
            this._attackBulletHandle = hit;
            this._fullBurstAttackOverHandle = end;
        }

        /// <summary>
        /// 着弾点(座標)めがけて弾を射出
        /// </summary>
        /// <param name="impactPoints">着弾点配列</param>
        public void ShootBullets(Vector3[] impactPoints, HitHandle hit, HitHandle end = null)
        {
            // Works like the object overload, except that each controller aims at a fixed world
            // point. Its _targetBase stays null, so Shoot takes the position branch.
            float startTime = g_db.WeaponParam.get_attackStartTime(weaponLabel);
            float intervalTime = g_db.WeaponParam.get_attackIntervalTime(weaponLabel);
            int targetNum = impactPoints.Length;
            this._attackBulletFinishedCounter = 0;
            this._bulletCtrlList = new Weapon.BulletController[targetNum];
            for (int i = 0; i < targetNum; i++)
            {
                this._bulletCtrlList[i] 
                    = new Weapon.BulletController(this._bullets, impactPoints[i], this._attackCountLabel, 
                                                  startTime, intervalTime, hit, FinishedBulletControll);
            }
            this._attackBulletHandle = hit;
            this._fullBurstAttackOverHandle = end;
        }

        /// <summary>
        /// スキル専用：ターゲットめがけて弾を射出
        /// </summary>
        /// <param name="targets">ターゲット配列</param>
        public void ShootSkillBullets(float startTime, float intervalTime, int bulletLabel, 
                                      ObjectBase[] targets, HitHandle hit, HitHandle end = null)
        {
            // The timings and the bullet label come from the caller instead of the weapon's
            // tables. Each target gets its own new BulletData for that label, and each controller
            // fires exactly one bullet, so that bullet's hit is also its last hit and goes to
            // FinishedBulletControll.
            int targetNum = targets.Length;
            this._attackBulletFinishedCounter = 0;
            this._bulletCtrlList = new Weapon.BulletController[targetNum];
            for (int i = 0; i < targetNum; i++)
            {
                this._bulletCtrlList[i] 
                    = new Weapon.BulletController(new BulletData(this, bulletLabel), 
                                                  targets[i], 1, 
                                                  startTime, intervalTime, hit, FinishedBulletControll);
            }
            this._attackBulletHandle = hit;
            this._fullBurstAttackOverHandle = end;
        }

        /// <summary>
        /// 弾体の制御が終了した場合の処理（撃ち尽くした場合に呼ばれる）
        /// </summary>
        /// <param name="target">目標対象</param>
        /// <param name="id">攻撃回数id</param>
        void FinishedBulletControll(ObjectBase target, int id)
        {
            // Called once per controller, when that controller's last bullet lands. Every finished
            // target except the final one gets the regular hit handle, and the final one gets end,
            // falling back to hit when end was null. For example, with three targets the first two
            // finished targets get hit(target, id) and the third gets end(target, id). The count
            // is compared with the array length, so it relies on each controller reporting its
            // last hit exactly once.
            this._attackBulletFinishedCounter++;
            
            // 攻撃弾を撃ち尽くしたかどうか
            if (this._attackBulletFinishedCounter < this._bulletCtrlList.Length)
            {
                this._attackBulletHandle?.Invoke(target, id);
                
                return;
            }
            
            // 攻撃終了コールバック
            HitHandle endHandle = this._fullBurstAttackOverHandle ?? this._attackBulletHandle;

            endHandle?.Invoke(target, id);
        }
        
        /// <summary>
        /// 弾体に与えられるステータス修正値と効果値を取得する
        /// </summary>
        public void GetBulletStatusEfficacyValues(ref int[] effects, ref int[] values)
        {
            // Reads the bullet's two status slots and keeps only those with a nonzero label, so
            // both output arrays have the same length and matching indices. For example, labels
            // (L, 0) give one effect and its value. Both ref arrays are replaced, not filled in
            // place.
            List<int> effectList = new List<int>();
            List<int> valueList  = new List<int>();

            for (int i = 0; i < 2; i++)
            {
                int effectItem = g_db.BulletParam.get_statusEfficacyLabels(_bullets.bulletLabel, i);
                if (effectItem != 0)
                {
                    effectList.Add(effectItem);
                    int addValue = g_db.BulletParam.get_statusEfficacyValues(_bullets.bulletLabel, i);
                    valueList.Add(addValue);
                }
            }

            effects = effectList.ToArray();
            values  = valueList.ToArray();
        }

        /// <summary>
        /// 発射口にエフェクト再生
        /// </summary>
        /// <param name="bullets">発射する弾体データ</param>
        void PlayMuzzleEffect(BulletData bullets)
        {
            // The muzzle side follows the owner's isReverseHand, not this weapon's own
            // reverse-hand flag: LEFT when the owner is reversed, RIGHT otherwise. A label of -1
            // plays nothing. While a still valid looping effect is held, no new one starts, so
            // that effect keeps running until StopMuzzleEffect. Without isMuzzleRotate, the effect
            // spawns unrotated at the muzzle position.
            int handType = this.unitObj.isReverseHand ? HandType.LEFT : HandType.RIGHT;
            bool isLoopEffect = false;
            if (TBeffect.IsValid(this._muzzleEffectHandle))
            {
                isLoopEffect = this._muzzleEffectHandle.isLoopEffect;
            }
            if (bullets.muzzleEffectLabel[handType] != -1 && !isLoopEffect)
            {
                Transform emitter = this._muzzles[handType];
                Quaternion emitteRot = Quaternion.identity;
                if (bullets.isMuzzleRotate)
                {
                    emitteRot = emitter.rotation;
                }
                this._muzzleEffectHandle = TBeffect.Play(bullets.muzzleEffectLabel[handType], emitter.position, emitteRot);
            }
        }

        /// <summary>
        /// チャージ時の発射口に再生しているエフェクトを終了させる
        /// </summary>
        public void StopMuzzleEffect()
        {
            // Does nothing when no effect was played or the handle is no longer valid. The handle
            // itself is kept, and the next PlayMuzzleEffect checks it again with IsValid.
            if (TBeffect.IsValid(this._muzzleEffectHandle))
            {
                TBeffect.SpecifiedStop(this._muzzleEffectHandle);
            }
        }

        /// <summary>
        /// 発射口のTransformコンポーネントを取得する
        /// </summary>
        /// <returns>発射口のTransform</returns>
        public Transform GetMuzzleTransform()
        {
            // Uses the same side choice as PlayMuzzleEffect, so the dummy laser starts where the
            // muzzle effect plays. The result is null when that side's muzzle node name was empty.
            int handType = this.unitObj.isReverseHand ? HandType.LEFT : HandType.RIGHT;
            return this._muzzles[handType];
        }

	    /// <summary>
	    /// 表示・非表示を切り替える
	    /// </summary>
	    /// <param name="isVisible">true:表示 / false:非表示</param>
	    public void SetVisibility(bool isVisible)
	    {
		    // Toggles only the renderer kept by Initialize. Initialize calls this with false, so a
		    // new weapon stays hidden until a caller shows it.
		    if (this._renderer != null)
		    {
			    this._renderer.enabled = isVisible;
		    }
	    }

	    /// <summary>
	    /// 武器の画像情報群を実際に呼んだ際と同期を取る
	    /// </summary>
	    public void CreateCopyMaterials()
	    {
		    if (this._renderer != null)
		    {
                for (int i = 0; i < this._renderer.materials.Length; i++)
			    {
				    var tempMaterial = this._renderer.materials[i];
				    this._renderer.materials[i] = Instantiate(tempMaterial) as Material;
			    }
		    }     
	    }
	
	    /// <summary>
	    /// 環境光を設定
	    /// フィールドの環境光の情報を取得した後に呼ぶ必要があるため、アンロードが終わったタイミングで設定するための関数を用意
	    /// </summary>
	    public void SetAmbientColor()
	    {
		    // Skipped when there is no renderer or LightSettingManager has no instance yet, so an
		    // early call does nothing and must be repeated once the field's light data exists.
		    if (this._renderer != null && LightSettingManager.Instance != null)
		    {
			    LightSettingManager.Instance.SetLightSetting(this._renderer);
		    }
	    }
	
	    /// <summary>
	    /// アンビエントの設定割合を調整
	    /// </summary>
	    public void SetAmbientRatio(float ratio)
	    {
		    if (this._renderer != null)
		    {
			    // Writes the same "_Ratio" value into every material of the kept renderer,
			    // including the material instances that Erase later destroys.
			    for (int i = 0; i < this._renderer.materials.Length; i++)
			    {
				    this._renderer.materials[i].SetFloat("_Ratio", ratio);
			    }
		    }
	    }

        /// <summary>
        /// 攻撃リアクション音声を鳴らす
        /// </summary>
        public void PlayAttackUnitVoice()
        {
            // リアクション音声指定番号がない場合は音声を鳴らさない
            if (this._idOfUnitVoice == UNIT_VOICE_NONE) {return;}

            // Reached only when the id differs from UNIT_VOICE_NONE. The field starts at that same
            // value, so a weapon whose Initialize never ran, such as one from CreateDummyWeapon,
            // stays silent; after Initialize the weapon parameter decides.
            this.unitObj.PlayUnitVoice(this._idOfUnitVoice);
        }

        /// <summary>
        /// 武器攻撃射程マスデータ配列取得（射程マス取得後のみ実行可能）
        /// </summary>
        /// <param name="rangeLevel">攻撃射程Lv</param>
        /// <returns></returns>
        public WeaponDataBase[] GetWeaponDataArray(int rangeLevel)
        {
            // Takes level rangeLevel from each attack-type entry of _weaponDatas, so the result
            // has one element per attack type with a nonzero range label, in index order.
            // CreateWeaponData fills every level, so the null check is only a guard. A rangeLevel
            // of MAX_RANGE_LEVEL or more throws, and the call needs Start to have built
            // _weaponDatas.
            var weaponList = new List<WeaponDataBase>();

            foreach (var target in _weaponDatas)
            {
                var weapon = target[rangeLevel];

                if(weapon == null)
                    continue;

                weaponList.Add(weapon);
            }

            return weaponList.ToArray();
        }

	    /// <summary>
	    /// 指定した射程範囲Lvで有効な攻撃射程の番号を返す.
	    /// </summary>
	    /// <param name="rangeLevel">射程範囲Lv</param>
	    public List<int> GetWeaponRangeIndex(int rangeLevel)
	    {
		    // The returned numbers are positions in that array, which equal the outer _weaponDatas
		    // indices, not the raw attack type indices. For example, with entries for attack types
		    // 0 and 2 where only the second is valid at this level, the result is [1].
		    List<int> targetRange = new List<int>();

		    int index = 0;
		    foreach (var arr in GetWeaponDataArray(rangeLevel)) {
			    if (arr.isValid) { targetRange.Add(index); }
			    ++index;
		    }

		    return targetRange;
	    }

        /// <summary>
        /// 対象の武器に射程内ターゲットがある場合は射程内ターゲットを空にする
        /// ない場合だけ、データを作る
        /// </summary>
        public void ConfirmInRangeTargets(DataAccessor data, Weapon weapon)
        {
            // Works as a toggle keyed on the given weapon's list. If that list already holds
            // targets, this weapon's list and its chosen range entry are cleared; otherwise this
            // weapon's targets are rebuilt. When weapon is this weapon, a first call builds the
            // targets and a second call clears them.
            if (weapon._inRangeTarget.Count > 0)
            {
                _inRangeTarget.Clear();
                _inRangeTargetRange = 0;
            }
            else
            {
                ConfirmInRangeTargets(data);
            }
        }

        /// <summary>
        /// 射程内にある敵ユニットを取得
        /// </summary>
        public void ConfirmInRangeTargets(DataAccessor data)
        {
            // An attacking weapon gathers objects of team teamID ^ 1, which flips only the lowest
            // bit so 0 and 1 swap, plus stage objects. A support weapon gathers objects of its own
            // team.
            List<ObjectBase> nowTargets = new List<ObjectBase>();
            
            if (_isSupportAttack == false)
            {
                // 敵陣営とステージのオブジェクトを対象とする
                nowTargets.AddRange(data.objectList.SearchObjects<ObjectBase>(unitObj.teamID ^ 1, true));
                nowTargets.AddRange(data.objectList.SearchObjects<ObjectBase>(Infomation.TeamID.STAGE,   true));
            }
            else
            {
                // 味方を対象とする場合
                nowTargets.AddRange(data.objectList.SearchObjects<ObjectBase>(unitObj.teamID, true));
            }
            
            _inRangeTarget.Clear();
            _inRangeTargetRange = 0;
            // Each outer entry, one per attack type with a range label, is tried at the owner's
            // current atkRangeLevel. An entry wins only with strictly more targets, so ties keep
            // the earlier one. For example, entries hitting 2 and 3 targets leave those 3 in the
            // list and _inRangeTargetRange at 1. If no entry hits anything, the list stays empty
            // and the index stays 0.
            if (_weaponDatas.Length > 0)
            {
                int maxCount = 0;
                for(int rangeLv = 0; rangeLv < _weaponDatas.Length; rangeLv++)
                {
                    // 射程内のターゲット数
                    int count  = 0;
                    int range  = 0;
                    List<InRangeTargetData> targetDatas = new List<InRangeTargetData>();
                    foreach (var target in nowTargets)
                    {
	                    if (IsInRangeTarget(rangeLv, target, out range)) {
		                    count++;
		                    targetDatas.Add(new InRangeTargetData(target.uniqueId, range));
	                    }
                    }
                    if (maxCount < count)
                    {
                        maxCount = count;
                        _inRangeTarget      = targetDatas;
                        _inRangeTargetRange = rangeLv;
                    }
                }
            }
            else
            {
                // A weapon with no range entries treats whatever object occupies the owner's own
                // grid cell as its single target, with a penetration count of 1.
                var targetGrid = data.objectList.GetObjectFromPosition(unitObj.GetGridPosition());
                if (targetGrid != null)
                {
                    _inRangeTarget.Add(new InRangeTargetData(targetGrid.uniqueId, 1));
                }
            }            
        }

	    private bool IsInRangeTarget(int rangeLv, ObjectBase objectBase, out int penetrationCount)
	    {
		    // Checks every cell of the target's footprint against entry rangeLv at the owner's
		    // atkRangeLevel. The footprint runs from the target's grid position across sizeX
		    // columns and sizeZ rows, and columns above 8 and rows above 4 are not checked. Each
		    // cell is passed as an offset from the owner, so a 2x1 target at (5,2) seen from an
		    // owner at (1,2) tests offsets (4,0) and (5,0). The target counts as in range if any
		    // cell hits.
		    penetrationCount = 0;
                
		    // 無効オブジェクト・死亡者は射程に入っていても対象としない
		    if (objectBase.isInvalid || objectBase.isDead) { return false; }

		    // ユニットの射程データを取得
		    var weaponData = _weaponDatas[rangeLv][unitObj.atkRangeLevel];
		    // 射程圏内でチェックしているオブジェクトと当たり判定があった
		    bool onTarget = false;
		    int surroundingCount = 0;

		    // 範囲マスの各マス毎にターゲットオブジェクトとの当たり判定を行う.
		    for (int i = objectBase.gridPosX; i < objectBase.gridPosX + objectBase.sizeX && i <= 8; i++)
		    {
			    for (int j = objectBase.gridPosY; j < objectBase.gridPosY + objectBase.sizeZ && j <= 4; j++)
			    {
				    int r = i - unitObj.gridPosX;
				    int c = j - unitObj.gridPosY;
				    // 射程内かどうか判定
				    bool check = weaponData.AtkRangeOffsetValueWithObject(r, c, unitObj.gridPosX, unitObj.gridPosY, ref surroundingCount);
				    // ヒットした
				    if (check)
				    {
					    onTarget = true;
					    // surroundingCount is passed by ref and carries over between cells.
					    // penetrationCount keeps the largest value seen on a hitting cell, and
					    // ConfirmInRangeTargets stores it with the target.
					    if (surroundingCount > penetrationCount)
					    {
						    penetrationCount = surroundingCount;
					    }
				    }
			    }
		    }
		    return onTarget;
	    }
	
        /// <summary>
        /// ターゲットが射程圏内かどうか
        /// </summary>
        /// <param name="targetUnit">判定対象のユニット</param>
        public bool IsInRangeTarget(ObjectBase targetUnit)
        {
            // Matches by uniqueId against the ids recorded by the last ConfirmInRangeTargets, so
            // the answer comes from that snapshot and positions are not checked again.
            foreach (var target in _inRangeTarget)
            {
                if (targetUnit.uniqueId == target.createId)
                {
                    return true;
                }
            }
            return false;
        }
    
        /// <summary>
        /// ターゲットが射程圏内のターゲットであることの通し値を取得する.(完全一致)
        /// </summary>
        /// <param name="targetUnit">判定対象のユニット</param>
        public int GetPenetrationCountInRangeTarget(ObjectBase targetUnit)
        {
            // Returns 0 both for a target that is not in the list and for a listed target whose
            // count was 0; IsInRangeTarget tells the two cases apart.
            foreach(var target in _inRangeTarget)
            {
                if(targetUnit.uniqueId == target.createId)
                {
                    return target.penetrationCount;
                }
            }
            return 0;
        }
        
        /// <summary>
        /// 武器の射程範囲の作成
        /// </summary>
        void CreateWeaponData()
        {
            // Each level gets its own WeaponDataBase. It is built from a fresh CreateATKOBJDATA
            // result of the owner, the owner's atkRangeType, the range label, the attack and
            // emission types read in Initialize, and the level number.
            List<WeaponDataArray> wdList = new List<WeaponDataArray>();
            for (int i = 0; i < ATTACK_TYPE_NUM; i++) {
                List<weapon.WeaponDataBase> arr = new List<weapon.WeaponDataBase>();
                int rangeLabel = g_db.WeaponParam.get_attackRange(weaponLabel, i);
                // Attack types with a range label of 0 are skipped, so an outer index here need
                // not match the attack type index. Inner entries keep every level, so an entry's
                // index is its level; a level without hit cells is kept with isValid false.
                if (rangeLabel == 0) { continue; }

                for (int j = 0; j < MAX_RANGE_LEVEL; j++) {
                    weapon.WeaponDataBase Data = new weapon.WeaponDataBase();
                    Data.Initialize(this.unitObj.CreateATKOBJDATA(), this.unitObj.atkRangeType, rangeLabel, this._attackTypeLabel, this._emissionTypeLabel, j);
                    arr.Add(Data);
                }
                wdList.Add(new WeaponDataArray(arr.ToArray()));
            }
            // The new empty list drops any targets held before; _inRangeTargetRange is left as it
            // was.
            this._weaponDatas = wdList.ToArray();
            
            // 敵の射程内にいるユニット
            this._inRangeTarget = new List<InRangeTargetData>();
        }
        
        /// <summary>
        /// 攻撃範囲内の座標（始点がX0 Y0で必ず攻撃対象が中心になります）
        /// </summary>
        /// <param name="offsetPosInteger1">攻撃射程のIndex</param>
        /// <param name="offsetPosInteger2">始点（Y）</param>
        /// <param name="objectGridPosInteger1">始点（X）</param>
        /// <param name="objectGridPosInteger2">判定対象物体の座標(Y)</param>
        public bool AtkRangeOffsetValueWithObject(int offsetPosInteger1
                                                , int offsetPosInteger2
                                                , int objectGridPosInteger1
                                                , int objectGridPosInteger2
                                                , int surroundingCount)
        {
            // The outer index is the entry chosen by the last ConfirmInRangeTargets.
            // offsetPosInteger1 picks the inner element, which is a range level, not an attack
            // type, and the other values are passed on unchanged.
            return _weaponDatas[_inRangeTargetRange][offsetPosInteger1].AtkRangeOffsetValueWithObject(offsetPosInteger2,objectGridPosInteger1,objectGridPosInteger2, surroundingCount);    
        }
        
        /// <summary>
        /// inputOffsetが攻撃範囲内の座標かどうか(0～8,0～8)
        /// </summary>
        /// <param name="dataPosInteger">攻撃射程のIndex</param>
        /// <param name="inputOffsetY">inputのあるy座標</param>
        /// <param name="inputOffsetX">inputのあるx座標</param>
        public bool IsRangeCheckGridByInputOffsetPos(int dataPosInteger, int inputOffsetY, int inputOffsetX)
        {
            // Uses the same outer entry as above, with dataPosInteger as the level index. There is
            // no bounds check, so a level past MAX_RANGE_LEVEL - 1 throws.
            return _weaponDatas[_inRangeTargetRange][dataPosInteger].IsRangeCheckGridByInputOffsetPos(inputOffsetY, inputOffsetX);
        }
        
        /// <summary>
        /// 攻撃射程内の座標調整した配列
        /// </summary>
        /// <param name="rangeNumber">攻撃射程内のindex</param>
        /// <param name="gridPosY">指定グリッドのY</param>
        /// <param name="gridPosX">指定グリッドのX</param>
        public List<Vector3> GetRangeGridListByInputGridPos(int rangeNumber ,int gridPosY, int gridPosX)
        {
            // Uses the outer entry from the last ConfirmInRangeTargets, with rangeNumber as the
            // level index.
            return _weaponDatas[_inRangeTargetRange][rangeNumber].GetRangeGridListByInputGridPos(gridPosY,gridPosX);
        }
        
        /// <summary>
        /// 攻撃射程内の座標調整した配列
        /// </summary>
        /// <param name="rangeIndex">攻撃射程内のindex</param>
        /// <param name="gridPosY">指定グリッドのY</param>
        /// <param name="gridPosX">指定グリッドのX</param>
        /// <returns></returns>
        public List<Vector3> GetRangeCheckGridListByInputGridPos(int rangeIndex, int gridPosY, int gridPosX) {

            // Unlike the neighbouring methods, this one checks both indices and returns an empty
            // list instead of throwing, for example when _weaponDatas has no entries and the
            // chosen index is still 0.
            if (_inRangeTargetRange >= this._weaponDatas.Length || rangeIndex >= this._weaponDatas[_inRangeTargetRange].length) {
                return new List<Vector3>();
            }
            return _weaponDatas[_inRangeTargetRange][rangeIndex].GetRangeCheckGridListByInputGridPos(gridPosY, gridPosX);
        }

        /// <summary>
        /// 指定した位置に配置されている攻撃可能なオブジェクトを取得
        /// </summary>
        public List<ObjectBase> GetReceiveBattleObjectBaseListByInputGridPos(int gridPosY, int gridPosX, int rangeLevel) {
            // The outer entry again comes from the last ConfirmInRangeTargets, and rangeLevel
            // picks the level.
            return _weaponDatas[_inRangeTargetRange][rangeLevel].GetReceiveBattleObjectBaseListByInputGridPos(gridPosX, gridPosY);
        }
        
        /// <summary>
        /// 攻撃範囲内の座標（始点がX0 Y0で必ず攻撃対象が中心になります）
        /// </summary>
        /// <param name="offsetArrayIndex2">攻撃射程データ配列のindex</param>
        /// <param name="inputRangeLevel">攻撃射程ランク（Level）</param>
        /// <param name="ymInput">判定対象物体の座標(Y)</param>
        /// <param name="xnInput">判定対象物体の座標(X)</param>
        public bool AtkRangeOffsetValueWithObjectByRangeLevelAndRangeIndexAndGridPos(int offsetArrayIndex2, int inputRangeLevel, int ymInput, int xnInput, int surroundingCount, int diffY)
        {
            // Unlike the methods above, this one and the ones below take the outer attack-type
            // entry explicitly, so they do not depend on the last ConfirmInRangeTargets. Here
            // offsetArrayIndex2 is that outer index and inputRangeLevel is the level.
            return _weaponDatas[offsetArrayIndex2][inputRangeLevel].AtkRangeOffsetValueWithObject(ymInput,xnInput,surroundingCount, diffY);
        }
        
        /// <summary>
        /// inputOffsetが攻撃範囲内の座標かどうか(0～8,0～8)
        /// </summary>
        /// <param name="dataLevelInteger">攻撃射程レベル値</param>
        /// <param name="idx">攻撃射程のIndex</param>
        /// <param name="offsetYInput">inputのあるy座標</param>
        /// <param name="offsetXInput">inputのあるx座標</param>
        public bool IsRangeCheckGridByRangeLevelAndRangeIndexAndInputOffsetPos(int dataLevelInteger, int idx, int offsetYInput, int offsetXInput)
        {
            // idx is the outer entry and dataLevelInteger the level, the reverse of their order in
            // the parameter list.
            return _weaponDatas[idx][dataLevelInteger].IsRangeCheckGridByInputOffsetPos(offsetYInput,offsetXInput);
        }
        
        /// <summary>
        /// 指定した位置に配置されている攻撃可能なオブジェクトを取得
        /// </summary>
        /// <param name="gridPosY">指定グリッドのY</param>
        /// <param name="gridPosX">指定グリッドのX</param>
        /// <param name="offsetArrayIndex">攻撃射程内のindex</param>
        /// <param name="rangeLevel">攻撃射程Level</param>
        public List<ObjectBase> GetReceiveBattleObjectBaseListByRangeLevelAndRangeIndexAndGridPos(int rangeLevel, int offsetArrayIndex, int gridPosY, int gridPosX) 
        {
            // offsetArrayIndex selects the outer entry and rangeLevel the level, so a caller can
            // query an attack type other than the one ConfirmInRangeTargets chose.
            return this._weaponDatas[offsetArrayIndex][rangeLevel].GetReceiveBattleObjectBaseListByInputGridPos(gridPosY, gridPosX);
        }
        
        /// <summary>
        /// 攻撃射程内の座標調整した配列
        /// </summary>
        /// <param name="rangeLevel">攻撃射程Level</param>
        /// <param name="dataIndex">攻撃射程内のindex</param>
        /// <param name="gridPosY">指定グリッドのY</param>
        /// <param name="gridPosX">指定グリッドのX</param>
        public List<Vector3> GetRangeGridListByRangeLevelAndRangeIndexAndGridPos(int rangeLevel, int dataIndex ,int gridPosY, int gridPosX)
        {
            // dataIndex selects the outer entry and rangeLevel the level, with no bounds check.
            return _weaponDatas[dataIndex][rangeLevel].GetRangeGridListByInputGridPos(gridPosY,gridPosX);
        }
        
        /// <summary>
        /// 攻撃射程内の座標調整した配列
        /// </summary>
        /// <param name="rangeLevel"></param>
        /// <param name="dataIndex"></param>
        /// <param name="gridPosY"></param>
        /// <param name="gridPosX"></param>
        public List<Vector3> GetRangeCheckGridListByRangeLevelAndRangeIndexAndGridPos(int rangeLevel, int dataIndex, int gridPosY, int gridPosX)
        {
            // Same indexing as the method above; it has none of the empty-list fallback that
            // GetRangeCheckGridListByInputGridPos has.
            return _weaponDatas[dataIndex][rangeLevel].GetRangeCheckGridListByInputGridPos(gridPosY, gridPosX);
        }

        /// <summary>
        /// 周囲N攻撃実行するマス
        /// </summary>
        public GridManager.GridCellData[] GetSurroundingAttackGrid(ObjectBase target)
        {
            // Cells are returned only for a target occupying one cell (sizeX and sizeZ both 1) and
            // a bullet that has a surrounding range. Larger targets and bullets without a
            // surrounding range get an empty array. The pattern is placed around the target's view
            // transform, with the owner's isReverseHand passed along.
            if (target.sizeX == 1 && target.sizeZ == 1)
            {
                var targetWorldPos = target.viewTransform;
                if (_bullets.surroundingAtkGridRange.hasValue)
                {
                    return _bullets.surroundingAtkGridRange.GetActiveCellArray(targetWorldPos, unitObj.isReverseHand);
                }
            }

            return new GridManager.GridCellData[0];
        }

        /// <summary>
        /// 周囲N攻撃対象のマス数値(X,Y)
        ///
        /// 中心からN攻撃を行う場合は、中心のマスをプラスで表す.
        /// </summary>
        public int GetSurroundingAttackScale(int row, int col, bool isReverseX)
        {
            // Reads one cell value of the bullet's surrounding range. Passing
            // unitObj.isReverseHand as isReverseX matches the cells given by
            // GetSurroundingAttackGrid.
            return _bullets.surroundingAtkGridRange.GetValue(row, col, isReverseX);
        }

        /// <summary>
        /// 周囲N攻撃の際、下記全てに該当するオブジェクトを取得
        /// ・N攻撃範囲内にいるオブジェクトであること
        /// ・地形ではないこと
        /// ・攻撃対象自身ではないこと
        /// ・攻撃の場合は敵陣営であること、補助の場合は味方陣営であること
        /// </summary>
        public List<ObjectBase> GetSurroundingAttackObjectBaseList(ObjectBase defObj)
        {
            // Cells come from the same pattern as GetSurroundingAttackGrid, but the objects are
            // looked up through ObjectList.Instance rather than a DataAccessor. A multi-cell
            // defender or a bullet without a surrounding range gives an empty list.
            var centerGrid = defObj.viewTransform;
            List<ObjectBase> retObjList = new List<ObjectBase>();
            if (_bullets.surroundingAtkGridRange.hasValue)
            {
	            if (defObj.sizeX == 1 && defObj.sizeZ == 1) {
		            var cellArray = _bullets.surroundingAtkGridRange.GetActiveCellArray(centerGrid, unitObj.isReverseHand);
		            for (int i = 0; i < cellArray.Length; i++) {
			            var objectBase = ObjectList.Instance.GetObjectFromPosition(cellArray[i].ToVector3());
			            if (objectBase != null) {
				            // #7635 #7750 陣営情報チェック
				            if (objectBase.teamAffil == Infomation.TeamID.TERRAIN) { continue; }
				            // #7777 同対象はavoid
				            if (defObj.Equals(objectBase)) { continue; }
				            // #7635 陣営チェック() : 攻撃は敵陣営, 補助は味方陣営
				            if ( (_isSupportAttack && unitObj.teamAffil != objectBase.teamAffil) ||
				                (!_isSupportAttack && unitObj.teamAffil == objectBase.teamAffil) ) { continue; }

				            // For an attacking weapon, objects with the owner's own affiliation
				            // are dropped; for support, objects with any other affiliation are
				            // dropped. Terrain and the defender itself were dropped before that.
				            retObjList.Add(objectBase);
			            }
		            }
	            }
            }

            return retObjList;
        }

	    #endregion

        #endregion

        #region ================ 構造体・クラス ==================

        /// <summary>
        /// 持ち手手法情報クラス
        /// </summary>
        /// <remarks>
        /// 0:左手、1:右手
        /// </remarks>
        [System.Serializable]
	    public class HandType
	    {
		    /// <summary>
		    /// NONE is not a valid array index; only LEFT and RIGHT index the per-hand arrays, and
		    /// MAX is their size.
		    /// </summary>
		    public const int NONE         = -1;   // ハンドタイプ_なし

		    public const int LEFT         = 0;

		    public const int RIGHT        = 1;

		    public const int MAX          = 2;
        }

        /// <summary>
        /// 武器攻撃射程データをLevelに応じて渡す際に利用する構造体
        /// </summary>
        [System.Serializable]
        struct WeaponDataArray
        {
            #region ---------------- serialize member ----------------
            
            /// <summary>武器攻撃射程マスデータアレイ</summary>
            [SerializeField]
            private WeaponDataBase[]                    _datas;

            /// <summary>配列サイズ</summary>
            [SerializeField]
            private int                                 _length;
            
            #endregion

            /// <summary>
            /// The length is copied once from args, so args must not be null. A default instance
            /// has no array and a length of 0, so its indexer throws while length still reads 0.
            /// </summary>
            public WeaponDataArray(WeaponDataBase[] args)
            {
                this._datas = args;
                this._length = this._datas.Length;
            }
            
            #region ---------------- public method ----------------
            
            /// <summary>
            /// 攻撃射程を個別で取得する
            /// </summary>
            /// <param name="level">LV</param>
            public WeaponDataBase this[int level]
            {
                // There is no bounds check here; a level outside 0 to length - 1 throws from the
                // array itself.
                get { return this._datas[level]; }
            }

            public int length
            {
                get { return this._length; }
            }
            
            #endregion
        }
    
        /// <summary>
        /// 射程圏内のターゲットが持つ情報
        /// </summary>
        [System.Serializable]
        struct InRangeTargetData
        {
            /// <summary>生成ID</summary>
            [SerializeField]
            private int                 _createId;

            /// <summary>マス数</summary>
            [SerializeField]
            private int                 _penetrationCount;
            
            /// <summary>生成ID</summary>
            public int createId
            {
                get { return _createId; }
                set { _createId = value; }
            }

            /// <summary>マス数</summary>
            public int penetrationCount
            {
                get { return _penetrationCount; }
                set { _penetrationCount = value; }
            }
            
            /// <summary>
            /// コンストラクタ
            /// </summary>
            /// <param name="createId">生成ID</param>
            /// <param name="penetrationCount">マス数</param>
            public InRangeTargetData(int createId, int penetrationCount)
            {
                _createId = createId;
                _penetrationCount = penetrationCount;
            }

            /// <summary>
            /// データがない事の表示
            /// </summary>
            /// <returns>データがないときの構造体</returns>
            public static InRangeTargetData NoData()
            {
                // An id of -1 with a count of 0 marks the absence of a target.
                return new InRangeTargetData(-1, 0);
            }
        }
        
        /// <summary>
        /// 弾体データ
        /// </summary>
        class BulletData
        {
            #region ================ 変数・プロパティ =================
            
            /// <summary>武器オブジェクト</summary>
            private Weapon                  _weapon;

            /// <summary>弾体ラベルID</summary>
            [SerializeField]
            private int                     _bulletLabel;

            /// <summary>弾体の種類</summary>
            [SerializeField]
            private int                     _bulletType;

            /// <summary>着弾時エフェクトID</summary>
            [SerializeField]
            private int                     _hitEffectLabel = -1;

            
            /// <summary>発射口エフェクトID</summary>
            [SerializeField]
            private int[]                   _muzzlEeffectLabel;

            /// <summary>発射口エフェクトの回転を行うか</summary>
            private bool                    _isMuzzleRotate;
            
            /// <summary>周囲攻撃指定ユニット周囲範囲制御クラス</summary>
            [SerializeField]
            protected RelativeGridRange     _surroundingAttackGridRange = RelativeGridRange.INVALID;

            /// <summary>
            /// 周囲攻撃の着弾エフェクト遅延時間
            /// </summary>
            [SerializeField]
            private float                   _surroundingAtkHitEffectDelayTime;
            
            /// <summary>ダミーレーザー</summary>
            private DummyLaser              _dummyLaser;

            #region ---------------- プロパティ ----------------

            public int bulletLabel => _bulletLabel;

            public int bulletType => _bulletType;

            public int hitEffectLabel => _hitEffectLabel;

            public int[] muzzleEffectLabel => _muzzlEeffectLabel;

            public bool isMuzzleRotate => _isMuzzleRotate;
            
            public RelativeGridRange surroundingAtkGridRange => _surroundingAttackGridRange;

            public bool isSurroundingAreaAtk => _surroundingAttackGridRange.hasValue;

            public float surroundingAtkHitEffectDelayTime => _surroundingAtkHitEffectDelayTime;

            /// <summary>ダミーレーザーデータ取得プロパティ</summary>
            public DummyLaser GetDummySurroundingLaser => _dummyLaser;

            #endregion
            
            #endregion
            
            /// <summary>
            /// All values are looked up by the bullet label: the type, the hit effect, the
            /// surrounding range, its hit-effect delay and a muzzle effect label for each HandType
            /// slot. The surrounding range is built from its own label, and its hasValue decides
            /// whether surrounding attacks happen. For bullet type 1, a DummyLaser component is
            /// added to the weapon's own GameObject and initialised with this label, and every
            /// BulletData of that type adds another one.
            /// </summary>
            public BulletData(Weapon weapon, int bullets)
            {
                _weapon = weapon;
                _bulletLabel = bullets;
                _bulletType = g_db.BulletParam.get_bulletType(bulletLabel);
                _hitEffectLabel = g_db.BulletParam.get_hitEffectLabel(bulletLabel);
                var surroundingAtkRangeLabel = g_db.BulletParam.get_surroundingAtkRangeLabel(bulletLabel);
                _surroundingAttackGridRange = new RelativeGridRange(surroundingAtkRangeLabel);
                _surroundingAtkHitEffectDelayTime = g_db.BulletParam.get_surroundingAtkHitEffectDelayTime(bulletLabel);
                _muzzlEeffectLabel = new int[HandType.MAX];
                for (int i = 0; i < HandType.MAX; i++)
                {
                    _muzzlEeffectLabel[i] = g_db.BulletParam.get_muzzleEffectLabel(bulletLabel, i);
                }
                _isMuzzleRotate = g_db.BulletParam.get_isRotateMuzzleEffect(bulletLabel) != 0;

                // レーザー
                if (bulletType == 1)
                {
                    _dummyLaser = _weapon.gameObject.AddComponent<DummyLaser>();
                    _dummyLaser.Initialize(bulletLabel);
                }
            }
        }
        
        /// <summary>
        /// 弾体を１つのもの(1対1)で扱うためのクラス
        /// </summary>
        [System.Serializable]
        class BulletController
        {
            #region ================ 変数・プロパティ =========================
            
            /// <summary>弾体データ</summary>
            private BulletData              _bullets;
            
            /// <summary>ターゲットのオブジェクト</summary>
            [SerializeField]
            private ObjectBase              _targetBase;
            
            /// <summary>攻撃回数</summary>
            [SerializeField]
            private int                     _attackCount;

            /// <summary>攻撃回数カウンター</summary>
            [SerializeField]
            private int                     _attackCounter;
            
            /// <summary>弾体の攻撃開始時間</summary>
            [SerializeField]
            private float                   _startTime;
            
            /// <summary>攻撃間隔</summary>
            [SerializeField]
            private float                   _intervalTime;
            
            /// <summary>攻撃間隔タイマー</summary>
            [SerializeField]
            private float                   _intervalCounter;

            /// <summary>弾体が着弾した際のハンドル</summary>
            private HitHandle               _onFinishedMotions;

            /// <summary>最後の弾体が着弾した際のハンドル</summary>
            private HitHandle               _endHandle;
            
            /// <summary>攻撃終了カウンター</summary>
            private int                     _attackBulletFinishedCounter;

            /// <summary>弾体の制御ステート</summary>
            [SerializeField]
            private State                   _state;

            /// <summary>着弾点</summary>
            private Vector3                 _targetPos = Vector3.zero;
            
            /// <summary>ステート</summary>
            [Serializable]
            enum State
            {
                PLAY_MOTION,                // 武器のモーション再生
                SHOOT_BULLET                // 弾体発射
            }

            #endregion

            // オブジェクトを対象に発射
            public BulletController(BulletData inBullets, ObjectBase inTargetBase, int inAtkCount, 
                                    float inStartTime, float inIntervalTime, HitHandle onFinishedMotions, HitHandle finish)
            {
                // The object constructor leaves _targetPos at zero, and the position constructor
                // leaves _targetBase null. Shoot uses that null check to choose what to aim at.
                this._targetBase = inTargetBase;
                Setup(inBullets, inAtkCount, inStartTime, inIntervalTime, onFinishedMotions, finish);
            }

            /// <summary>
            /// 指定位置めがけて射出する
            /// </summary>
            /// <param name="inBullets">弾体データ</param>
            /// <param name="inTargetPos">着弾点</param>
            /// <param name="inAtkCount">攻撃回数</param>
            /// <param name="inStartTime">攻撃開始時間</param>
            /// <param name="inIntervalTime">攻撃間隔</param>
            public BulletController(BulletData inBullets, Vector3 inTargetPos, int inAtkCount, 
                float inStartTime, float inIntervalTime, HitHandle onFinishedMotions, HitHandle finish)
            {
                this._targetPos = inTargetPos;
                Setup(inBullets, inAtkCount, inStartTime, inIntervalTime, onFinishedMotions, finish);
            }

            void Setup(BulletData inBullets, int inAtkCount, float inStartTime,
                       float inIntervalTime, HitHandle onFinishedMotions, HitHandle finish)
            {
                // _intervalCounter starts at the start delay, so the first shot waits startTime
                // and later shots wait intervalTime. _endHandle falls back to the regular handle
                // when finish is null, though Weapon passes FinishedBulletControll here in all
                // three of its shooting methods.
                this._bullets = inBullets;
                this._attackCount = inAtkCount;
                this._attackCounter = 0;
                this._startTime = inStartTime;
                this._intervalTime = inIntervalTime;
                this._intervalCounter = _startTime;
                this._onFinishedMotions = onFinishedMotions;
                this._endHandle = finish ?? onFinishedMotions;
                this._attackBulletFinishedCounter = 0;
            }

            /// <summary>
            /// 弾体の制御を行う
            /// </summary>
            /// <param name="weapon">武器オブジェクト</param>
            public void Update(Weapon weapon)
            {
                // Runs a two-state loop: PLAY_MOTION, the enum's default, plays the weapon's
                // motion in one frame and switches to SHOOT_BULLET, which counts down, fires and
                // returns to PLAY_MOTION. For example, with three shots, a 0.2 s start and a 0.5 s
                // interval: the motion plays, the first bullet leaves about 0.2 s later, the
                // motion replays the next frame, then the second and third bullets follow about
                // 0.5 s apart. After the third shot, Update returns at once.
                if (_attackCounter >= _attackCount)
                {
                    return;
                }

                switch (_state)
                {
                    // 武器のモーションを再生したら弾体発射へ移行
                    case State.PLAY_MOTION:
                        weapon.unitObj.PlayAnimation(weapon.motionId, weapon.typeLabel != 1);
                        _state = State.SHOOT_BULLET;
                        break;
                    // インターバルタイムが経過したら発射
                    case State.SHOOT_BULLET:
                        _intervalCounter -= Time.deltaTime;
                        if (_intervalCounter <= 0)
                        {
                            Shoot(weapon, this._bullets);
                            // The countdown restarts at the full interval; any time that ran past
                            // zero this frame is not carried over to the next shot.
                            _intervalCounter = _intervalTime;
                            _state = State.PLAY_MOTION;
                        }
                        break;
                }
            }

            /// <summary>
            /// 弾体を発射する
            /// </summary>
            /// <param name="weapon">武器オブジェクト</param>
            /// <param name="bullets">弾体データ</param>
            public void Shoot(Weapon weapon, BulletData bullets)
            {
                // The muzzle effect, and the dummy laser when the bullet data has one, start at
                // the muzzle before the bullet object is created. The counter is raised before the
                // check, so the bullet that brings it to _attackCount gets LastHitBullet and all
                // earlier bullets get HitBullet. With _attackCount 3, the third shot is the last.
                weapon.PlayMuzzleEffect(bullets);

                // レーザー生成
                if (bullets != null && bullets.GetDummySurroundingLaser != null)
                {
                    bullets.GetDummySurroundingLaser.StartShow(weapon.GetMuzzleTransform().position);
                }
                
                // 当たり判定のハンドルを渡す
                Bullet.HitHandle hit = HitBullet;
                 if(++_attackCounter >= _attackCount && _endHandle != null) {
                    hit = LastHitBullet;
                }

                if (_targetBase != null)
                {
                    Bullet.CreateGameObject(bullets.bulletLabel, weapon, _targetBase, hit);
                }
                else
                {
                    Bullet.CreateGameObject(bullets.bulletLabel, weapon, _targetPos, hit);
                }
            }
            
            /// <summary>
            /// 弾体が着弾した時の処理
            /// </summary>
            /// <param name="target">目標対象</param>
            private void HitBullet(ObjectBase target)
            {
                // The id passed is the number of this controller's hits that arrived before this
                // one, starting at 0, so it counts arrivals rather than shots.
                _onFinishedMotions(target, _attackBulletFinishedCounter);
                _attackBulletFinishedCounter++;
            }
            
            /// <summary>
            /// 最後の弾体が着弾した時の処理（終了イベント発行が必要）
            /// </summary>
            /// <param name="target">目標対象</param>
            private void LastHitBullet(ObjectBase target) {
                // Shares the arrival counter with HitBullet, so with three shots the last bullet
                // normally reports id 2. Through Weapon, this call reaches FinishedBulletControll.
                _endHandle(target, _attackBulletFinishedCounter);
                _attackBulletFinishedCounter++;
            }
        }

        #endregion
        
        #region ================ 射影型定義 =================

        /// <summary>
        /// 当たり判定が成立時のデリゲート
        /// </summary>
        /// <param name="target">目標となるオブジェクト</param>
        /// <param name="id">目標となるオブジェクトへの攻撃回数</param>
        public delegate void HitHandle(ObjectBase target, int id);

        #endregion
    }
}
