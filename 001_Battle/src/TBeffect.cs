/*
 * Loads effect prefabs and their textures per effect group from asset bundles, plays them as
 * instances under one persistent manager object, and tracks each playing instance through a
 * Handle. LoadGroup queues texture bundle loads, shared by reference count, and one TBeffectSource
 * per effect. The static Update must then be called repeatedly: it first waits for all texture
 * handles, then polls the sources until each group's state reaches LOADED. Play clones a loaded
 * source or reuses a cached instance, and ObjectManage stops instances whose lifetime runs out.
 * Initialize has to run before anything else, since every static collection is created there.
 */
using UnityEngine;
using System.Collections.Generic;
using brivovio;

public static class TBeffect
{
    // EffectDBテーブルで指定されているテクスチャ名とハンドル情報のペア
    private class EffectBundleHandle
    {
        /// <summary>
        /// One texture bundle load shared by every effect that names the same texture; _refCnt
        /// counts those uses, LoadGroup adds one per texture slot and ReleaseGroup closes the
        /// handle when the count falls back to zero.
        /// </summary>
        public TBassetBundleHandle _handle;
        public int _refCnt;

        public EffectBundleHandle()
        {
            _handle = null;
            _refCnt = 0;
        }
    }

    // EffectDBテーブルで指定されているテクスチャ名をキーにしたハンドルのDictionary
    private static Dictionary<string, EffectBundleHandle> _dicEffectBundleHandle;
    // バンドルのロードが終わっていないハンドルを管理しているリスト
    private static List<EffectBundleHandle> _listHandle;

    // 再利用するエフェクトを一時的にためておくキャッシュ領域
    private static Dictionary<int, List<GameObject>> _cashes;

    // エフェクト管理オブジェクト
    private static GameObject _manager;

    // エフェクトIDをキーにしたTBeffectSource
    private static Dictionary<int, TBeffectSource> _effectSource = null;
    /// <summary>
    /// Sources whose bundle load Update is still polling; IsLoaded() reports true once this is
    /// empty, and ReleaseGroup drops the entries of a group it releases before they finish.
    /// </summary>
    private static List<TBeffectSource> _remains;


    /// <summary>
    /// Called by ObjectManage when a handle's lifetime ends or its object is gone; Play uses
    /// SpecifiedStop when the caller passes none.
    /// </summary>
    public delegate void ClearMethod(Handle handle);

    /// <summary>
    /// A value type, so every copy carries its own lifeTime and ObjectManage has to write the
    /// reduced value back into its list. A null _obj with _effectId -1 means no effect, as set by
    /// InitHandle, and lifeTime -1 means no time limit.
    /// </summary>
    [System.Serializable]
    public struct Handle
    {
        public GameObject _obj;
        public int _effectId;
        public bool isLoopEffect;
        public float lifeTime;

        public ClearMethod clearMethod;
    }

    /// <summary>
    /// Records every registered effect with a loaded flag in a serialized list, so the state shows
    /// in Unity's Inspector on the manager object.
    /// </summary>
    private class LoadManage : MonoBehaviour
    {
        [System.Serializable]
        private struct DATA
        {
            public string packageName;
            public int effectId;
            public int effectGroupId;
            public bool isLoaded;

            public DATA(string package, int effectId, int groupId)
            {
                this.packageName = package;
                this.effectId = effectId;
                this.effectGroupId = groupId;
                this.isLoaded = false;
            }
        }

        [SerializeField]
        private List<DATA> raw = new List<DATA>();

        public void Register(string package, int effectId, int groupId)
        { 
            raw.Add(new DATA(package, effectId, groupId));
        }

        /// <summary>
        /// DATA is a struct, so the entry is copied out, changed and stored back; assigning to a
        /// field through the list indexer would not compile. Unknown ids are ignored.
        /// </summary>
        public void LoadedResource(int effectId)
        {
            int index = GetDataIndex(effectId);
            if (0 <= index)
            { 
                DATA data = raw[index];
                data.isLoaded = true;
                raw[index] = data;
            }
        }

        public void Clear()
        { 
            raw.Clear();
        }

        /// <summary>
        /// Linear search returning the first entry with the id, or -1 when there is none; entries
        /// with the same id after the first are never reached.
        /// </summary>
        private int GetDataIndex(int effectId)
        {
            for (int i = 0; i < raw.Count; ++i)
            {
                if (raw[i].effectId == effectId)
                { 
                    return i;
                }
            }

            return -1;
        }
    }
    private static LoadManage _loadManager;

    // 再生中のエフェクトのハンドルを管理し、寿命が尽きたものを止める
    private class ObjectManage : MonoBehaviour
    {
        [SerializeField]
        private List<Handle> _handles;
        /// <summary>
        /// Scratch list, so the handle list is not changed while it is being walked.
        /// </summary>
        private List<Handle> _removes;

        private void Awake()
        {
            _handles = new List<Handle>();
            _removes = new List<Handle>();
        }

        /// <summary>
        /// Two passes: first collect handles whose object is gone or whose lifetime has just run
        /// out, then remove each one and call its clearMethod. For lifeTime 0.5 and frames of 0.2
        /// seconds the stored value goes 0.3, 0.1, -0.1, and the handle is removed on the third
        /// frame.
        /// </summary>
        private void Update()
        {
            for (int i = 0; i < _handles.Count; ++i)
            {
                Handle handle = _handles[i];
                if (!TBeffect.IsValid(handle))
                {
                    _removes.Add(handle);
                }
                else if (handle.lifeTime != -1f && SubtarctLifeTime(i, Time.deltaTime))
                {
                    // Reads the entry again after SubtarctLifeTime stored the reduced lifetime, so
                    // this copy equals the list entry and the Remove below finds it; the earlier
                    // local copy would no longer match.
                    _removes.Add(_handles[i]);
                }
            }

            if (_removes.Count > 0)
            {
                for (int i = 0; i < _removes.Count; ++i)
                {
                    Handle handle = _removes[i];
                    // List.Remove compares the struct by value over all its fields and removes the
                    // first equal entry.
                    _handles.Remove(handle);
                    // Runs after the handle has left the list, so a clear method that calls Remove
                    // again, as Stop does, finds nothing. A destroyed object still reaches this
                    // call; the stop methods here skip it through their null checks.
                    handle.clearMethod(handle);
                }
                _removes.Clear();
            }
        }

        public void Register(Handle handle)
        {
            _handles.Add(handle);
        }

        public void Remove(Handle handle)
        {
            // Matches on the object's reference identity and the effect id rather than
            // whole-struct equality, since the caller's copy may carry an older lifeTime; the
            // casts to object bypass Unity's overloaded equality, so even a destroyed object
            // matches itself.
            int index = _handles.FindIndex(h => (object)h._obj == (object)handle._obj && h._effectId == handle._effectId);
            if (0 <= index)
            {
                _handles.RemoveAt(index);
            }
        }

        public void Clear()
        {
            _handles.Clear();
        }

        /// <summary>
        /// Returns true once the lifetime reaches zero or below.
        /// </summary>
        private bool SubtarctLifeTime(int index, float deltaTime)
        {
            Handle handle = _handles[index];
            handle.lifeTime -= deltaTime;
            _handles[index] = handle;
            return handle.lifeTime <= 0f;
        }
    }
    private static ObjectManage _objectManager;

    /// <summary>
    /// Per-group load state: LoadGroup moves RELEASE to START, Update moves a group with unfinished
    /// sources through WAIT back to START and turns START into LOADED, and ReleaseGroup sets
    /// RELEASE again.
    /// </summary>
    private enum LOADSTATE
    { 
        RELEASE,
        START,
        WAIT,
        LOADED,
    }
    /// <summary>
    /// Indexed directly by group id, so ids must lie from 0 to 104 or the access throws.
    /// </summary>
    private static LOADSTATE[] _loaded;

    #region 常駐エフェクト

    // 常駐エフェクトのグループ番号が格納してある配列
    private static int[] _residentDownload
    {
        // Builds a new array on every read; groups 1, 2 and 3 are loaded by LoadResidentDownload
        // and ignored by ReleaseGroup.
        get
        {
            return new int[]
            { 
                1,
                2,
                3,
            };
        }
    }

    #endregion

    /// <summary>
    /// Puts the handle into the no-effect state that Play returns on failure; IsValid then reports
    /// false because _obj is null.
    /// </summary>
    public static void InitHandle(ref Handle handle)
    {
        handle._obj = null;
        handle._effectId = -1;
        handle.lifeTime = -1f;
        handle.clearMethod = null;
    }

    /// <summary>
    /// A second call would replace every collection and create another manager object, while the
    /// first one stays alive through DontDestroyOnLoad.
    /// </summary>
    public static void Initialize()
    {
            // 最初に一度だけ呼び出してください。
            _effectSource        = new Dictionary<int, TBeffectSource>();
            _dicEffectBundleHandle = new Dictionary<string, EffectBundleHandle>();
            _listHandle          = new List<EffectBundleHandle>();
            _remains             = new List<TBeffectSource>();

            _manager = new GameObject("TBeffect");
                
            _loadManager = _manager.AddComponent<LoadManage>();
            _objectManager = _manager.AddComponent<ObjectManage>();

            // The manager survives scene loads, and effect instances parent themselves to it in
            // TBeffectObject.Start, so they survive too until stopped or until DestroyAllEffect
            // runs.
            Object.DontDestroyOnLoad(_manager);

            // エフェクトのグループ数分フラグを作る
            _loaded = new LOADSTATE[105];
            for (int i = 0; i < _loaded.Length; ++i)
            { 
                _loaded[i] = LOADSTATE.RELEASE;
            }

            _cashes = new Dictionary<int, List<GameObject>>();
    }

    /// <summary>
    /// Covers all groups at once; IsLoaded(groupId) answers for a single group.
    /// </summary>
    public static bool IsLoaded()
    {
        return _remains.Count == 0;
    }

    public static bool IsLoaded(int groupId)
    { 
        if (_loaded[groupId] == LOADSTATE.LOADED)
        { 
            return true;
        }

        return false;
    }

    /// <summary>
    /// A plain static method, so something must call it repeatedly for loads to advance. Texture
    /// handles are polled first, and the effect sources are polled only after every texture handle
    /// has completed, so one slow texture delays all effect loads.
    /// </summary>
    public static void Update()
    {
        // EffectBundleHandleの以下にあるTBassetBundleHandleの処理が完了しているかどうか監視する
        if (0 < _listHandle.Count)
        { 
            bool complete = true;

            foreach (EffectBundleHandle item in _listHandle)
            {
                // Every handle is polled on each pass; the list is emptied only when all of them
                // return true in the same pass.
                bool ret = item._handle.WaitSync();
                if (!ret) complete = false;
            }

            if(complete)
               _listHandle.Clear();
        }

        // エフェクトのバンドルのロードが終わっているかどうか監視して
        // 終わっていれば_remainsから削除する
        else if (0 < _remains.Count)
        {
            bool complete = true;

            foreach (TBeffectSource item in _remains)
            {
                int groupId = g_db.EffectFile.get_groupId(item.sry);
                bool ret = item.LoadUpdate();
                if (!ret)
                {
                    complete = false;
                    // An unfinished source marks its group WAIT, which the sweep below turns back
                    // into START.
                    _loaded[groupId] = LOADSTATE.WAIT;
                }

                if (ret)
                {                    
                    // Called for each finished source on every pass until _remains is emptied,
                    // which only sets the same flag again.
                    _loadManager.LoadedResource(item.sry);
                }
            }

            // A group marked WAIT on this pass returns to START, and a group still at START had no
            // unfinished source this pass, so it becomes LOADED. For example, a group with one
            // source still loading goes START, WAIT, START on each pass, then LOADED on the first
            // pass where that source reports loaded.
            for (int i = 0; i < _loaded.Length; ++i)
            { 
                if (_loaded[i] == LOADSTATE.START)
                {
                    _loaded[i] = LOADSTATE.LOADED;
                    Debug.Log("Loaded Effect Group : "+i);
                } 
                else if (_loaded[i] == LOADSTATE.WAIT)
                {
                    _loaded[i] = LOADSTATE.START;
                }
            }

            // Entries stay until every source has finished, so IsLoaded() turns true for all
            // groups at once.
            if(complete)
                _remains.Clear();
        }
    }

    public static GameObject GetObject()
    {
        return _manager;
    }

    /// <summary>
    /// Stores an instance for reuse under its effect id; TBeffectObject.CacheObject calls it after
    /// deactivating the object. The list is created on first use, so Play's cache branch exists
    /// only for ids that were cached at least once.
    /// </summary>
    public static void CasheEffect(int effectid, GameObject obj)
    {
        // Cacheに保有しているエフェクトは作成する2回目以降のエフェクトから
        List<GameObject> cashes;

        if (_cashes.ContainsKey(effectid))
        { 
            cashes = _cashes[effectid];
        } 
        else 
        {
            cashes = new List<GameObject>();
            _cashes.Add(effectid, cashes);
        }

        cashes.Add(obj);
    }

    /// <summary>
    /// Returns a live handle only when the effect's source is registered and has finished loading.
    /// An unregistered id logs an error and a registered but unloaded one returns silently; in both
    /// cases the handle has been reset by InitHandle. A life of -1 leaves the instance untimed.
    /// </summary>
    public static Handle Play(int effectId, Vector3 pos, Quaternion quat, float life = -1f, ClearMethod clearMethod = null)
    {
        Handle handle = new Handle();

        if (_effectSource.ContainsKey(effectId))
        {
            TBeffectSource source = _effectSource[effectId];

            if ((source != null) && source.IsLoaded())
            {
                // The table offset moves the effect toward the camera; see CalcPosition.
                float pos_offset_z = g_db.EffectFile.get_offset(effectId);
                // カメラの位置とエフェクト原点の距離分足して最終的なエフェクトの位置を求める
                Vector3 final_pos = CalcPosition(pos, pos_offset_z);

                GameObject obj = null;
                bool usecash = false;

                // キャッシュに保有されているエフェクトは、生成位置・回転等を再調整して使用する
                if (_cashes.ContainsKey(effectId))
                { 
                    List<GameObject> cashes = _cashes[effectId];

                    // An empty cache list falls back to a fresh clone of the source.
                    if (cashes.Count == 0)
                    {
                        obj = Object.Instantiate(source.GetObject(), final_pos, quat) as GameObject;
                    }
                    else
                    { 
                        // Takes the oldest cached instance; its Start has already run, so
                        // RecyclePlay below restarts its particles and reactivates the object.
                        obj = cashes[0];
                        cashes.RemoveAt(0);
                        usecash = true;

                        obj.transform.position = final_pos;
                        obj.transform.rotation = quat;
                    }
                }
                else
                { 
                    obj = Object.Instantiate(source.GetObject(), final_pos, quat) as GameObject;
                }

                // キャッシュを保有している場合はパーティクルシステムを再開してリサイクルする
                if (usecash)
                { 
                    TBeffectObject b = obj.GetComponent<TBeffectObject>();
                    b.RecyclePlay();
                }

                // 今回プレイしたエフェクトIDをセットする
                TBeffectObject effobj = obj.GetComponent<TBeffectObject>();
                // Set on every instance before its Start runs and reads the table with this id;
                // the private field is not serialized, so a clone does not take it from the
                // template.
                effobj.SetEffectId(effectId);    

                // 再生したIDを格納
                handle._obj = obj;
                handle._effectId = effectId;
                handle.isLoopEffect = (g_db.EffectFile.get_loopFlag(effectId) == 0) ? false : true;
                handle.lifeTime = life;
                handle.clearMethod = (clearMethod == null) ? SpecifiedStop : clearMethod;

                // From here ObjectManage counts down the lifetime and calls clearMethod when it
                // ends or the object disappears.
                _objectManager.Register(handle);

                return handle;
            }
        } 
        else 
        {
            Debug.LogError(string.Format("not found : {0}", g_db.EffectFile.get_fileName(effectId)));
        }

        InitHandle(ref handle);
        return handle;
    }

    /// <summary>
    /// Stops emission on the child particle systems and stops tracking the handle; existing
    /// particles play out, and TBeffectObject.Update later caches or destroys the object once
    /// nothing is alive.
    /// </summary>
    public static void Stop(Handle handle)
    {
        GameObject obj = handle._obj;

        if (obj != null)
        {
            TBeffectObject effectObject = obj.GetComponent<TBeffectObject>();

            // add explicit null check for objects in DontDestroyOnLoad prior to zero filled ResourceMaster
            if ((bool)effectObject)
            {
                effectObject.Stop();
                _objectManager.Remove(handle);
            }
        }

        handle._obj = null;
    }

    /// <summary>
    /// Destroys the instance at once instead of caching it, whatever the table's cache flag says.
    /// </summary>
    public static void ForceStop(Handle handle)
    { 
        GameObject obj = handle._obj;

        if (obj != null)
        {
            TBeffectObject effectObject = obj.GetComponent<TBeffectObject>();

            // add explicit null check for objects in DontDestroyOnLoad prior to zero filled ResourceMaster
            if ((bool)effectObject)
            {
                effectObject.DestroyObject();
                _objectManager.Remove(handle);
            }
        }

        handle._obj = null;
    }

    /// <summary>
    /// Stops and clears the particles so they vanish immediately; the object is then cached or
    /// destroyed on its next Update, unless a LineRenderer child keeps it counted as alive.
    /// </summary>
    public static void ClearStop(Handle handle)
    { 
        GameObject obj = handle._obj;

        if (obj != null)
        {
            TBeffectObject effectObject = obj.GetComponent<TBeffectObject>();

            // add explicit null check for objects in DontDestroyOnLoad prior to zero filled ResourceMaster
            if ((bool)effectObject)
            {
                effectObject.Clear();
                _objectManager.Remove(handle);
            }
        }

        handle._obj = null;
    }

    /// <summary>
    /// Chooses the stop by the table's clear-stop flag: only the value 1 clears, and any other
    /// value just stops emission.
    /// </summary>
    public static void SpecifiedStop(Handle handle)
    {
        int clearstop = g_db.EffectFile.get_clearStopFlag(handle._effectId);

        if (clearstop == 1)
        { 
            // クリアストップできるものは完全に消す
            ClearStop(handle);
        }
        else
        {
            // クリアストップできないものは再生を止めるだけ
            Stop(handle);
        }
    }

    public static bool IsLoopEffect(int effectId)
    {
        return (g_db.EffectFile.get_loopFlag(effectId) == 0) ? false : true;

    }

    public static bool IsLoopEffect(Handle handle)
    {        
        if (IsValid(handle))
        {
            return IsLoopEffect(handle._effectId);
        }

        return false;
    }

    /// <summary>
    /// Uses Unity's overloaded null check, so a destroyed instance counts as invalid even though
    /// the reference is still set.
    /// </summary>
    public static bool IsValid(Handle handle)
    { 
        GameObject obj = handle._obj;

        if (obj != null)
        {
            return true;
        }

        return false;
    }
        
    /// <summary>
    /// entry_pos座標と現在のカメラの位置からエフェクトを表示する座標を計算する
    /// 必ずカメラの手前方向になります
    /// </summary>
    /// <param name="entry_pos"></param>
    /// <param name="offset"></param>
    /// <returns></returns>
    private static Vector3 CalcPosition(Vector3 entry_pos, float offset)
    { 
        // An offset within plus or minus float.Epsilon counts as zero and skips the camera lookup.
        if ((-float.Epsilon < offset) && (offset <= float.Epsilon))
        { 
            return entry_pos;
        } 

        // The camera is looked up by name on every call; without it, or when it sits exactly at
        // entry_pos so the direction normalizes to zero, the position comes back unchanged.
        GameObject cameraobj = GameObject.Find("GameCamera");
        if (cameraobj != null)
        {            
            Vector3 between_vec = cameraobj.transform.position - entry_pos;
            between_vec.Normalize();
            // Example: entry (0,0,0), camera at (0,0,-10) and offset 2 give direction (0,0,-1) and
            // a result of (0,0,-2); a negative offset moves the effect away from the camera.
            Vector3 final_pos = entry_pos + (between_vec * offset);
            return final_pos;
        }

        return entry_pos;
    }

    /// <summary>
    /// Applies the same camera offset as Play, so a moved effect keeps its offset toward the
    /// camera.
    /// </summary>
    public static void SetPosition(Handle handle, Vector3 vec)
    { 
        GameObject obj = handle._obj;

        if (obj != null)
        {
            float pos_offset_z = g_db.EffectFile.get_offset(handle._effectId);

            // カメラの位置とエフェクト原点の距離分足して最終的なエフェクトの位置を求める
            Vector3 final_pos = CalcPosition(vec, pos_offset_z);
            TBtransform.SetPositionXYZ(obj.transform, final_pos.x, final_pos.y, final_pos.z);
        }
    }

    public static void SetRotation(Handle handle, Vector3 vec)
    {
        GameObject obj = handle._obj;

        if (obj != null)
        {
            TBtransform.SetRotationXYZ(obj.transform, vec.x, vec.y, vec.z);
        }
    }

    public static void SetRotation(Handle handle, Quaternion quat)
    {
        GameObject obj = handle._obj;

        if (obj != null)
        {
            obj.transform.rotation = quat;
        }
    }

    /// <summary>
    /// Acts only on a released group, so repeated calls while it is loading or loaded just log. For
    /// each table row of the group without a source yet, every non-empty name in its seven texture
    /// slots either starts a texture bundle load or adds a reference to one already started; then a
    /// TBeffectSource begins its own bundle load and joins _remains.
    /// </summary>
    public static void LoadGroup(int groupId)
    {
        Debug.Log("***Load Effect:"+groupId);

        if (_loaded[groupId] == LOADSTATE.RELEASE)
        {
            _loaded[groupId] = LOADSTATE.START;

            for (int i = 0; i < g_db.EffectFile.GetSize(); ++i)
            {
                if (groupId != g_db.EffectFile.get_groupId(i))
                    continue;

                if (_effectSource.ContainsKey(i))
                    continue;

                for (int j = 0; j < 7; ++j)
                {
                    string textName = g_db.EffectFile.get_texName(i, j);                            
                    if (0 < textName.Length)
                    {
                        EffectBundleHandle handle;
                        if (!_dicEffectBundleHandle.ContainsKey(textName))
                        {
                            handle = new EffectBundleHandle();
                            // Keyed by texture name, so two effects naming the same texture share
                            // one load with _refCnt 2.
                            handle._handle = TBassetBundleManager.LoadObjectWWWAsync("effect/texture/" + textName, textName, typeof(Texture2D));
                            handle._refCnt = 1;
                            _dicEffectBundleHandle.Add(textName, handle);
                            _listHandle.Add(handle);
                        }
                        else
                        {
                            handle = _dicEffectBundleHandle[textName];
                            handle._refCnt++;
                        }
                    }
                }

                // Every effect of the group uses the group's package name; an empty one makes
                // TBeffectSource load from effect/ plus the file name.
                string packageName = g_db.EffectFileGroup.get_packFileName(groupId);

                TBeffectSource source = new TBeffectSource(i, packageName);
                _effectSource.Add(i, source);
                _remains.Add(source);
                _loadManager.Register(g_db.EffectFile.get_fileName(i), i, groupId);
            }
        }
    }

    /// <summary>
    /// Undoes LoadGroup for one group. Resident groups return at once, sources still loading leave
    /// _remains, and every source of the group is released and dropped. Each texture reference is
    /// given back, and a bundle handle is closed when its count reaches zero. Playing and cached
    /// instances are not touched.
    /// </summary>
    public static void ReleaseGroup(int groupId)
    {
        foreach (int i in _residentDownload)
        {
            if (groupId == i)
            { 
                return;
            }
        }

        Debug.LogWarning("***Release Effect:"+groupId);

        // ロードされていなければ監視対象から外す
        if (_loaded[groupId] != LOADSTATE.LOADED)
        {
            // Rebuilt as a new list holding only other groups' sources.
            List<TBeffectSource> bak = new List<TBeffectSource>();
            for (int i = 0; i < _remains.Count; ++i)
            {
                TBeffectSource source = _remains[i];
                if (g_db.EffectFile.get_groupId(source.sry) != groupId)
                {
                    bak.Add(source);
                }
            }
            _remains.Clear();
            _remains = bak;
        }

        for (int i = 0; i < g_db.EffectFile.GetSize(); ++i)
        {
            if (groupId != g_db.EffectFile.get_groupId(i))
                continue;

            TBeffectSource source = null;
            if (!_effectSource.TryGetValue(i, out source))
                continue;

            if (source != null)
            {                        
                source.Release();
                _effectSource.Remove(i);

                for (int j = 0; j < 7; ++j)
                {
                    string textName = g_db.EffectFile.get_texName(i, j);
                    if (0 < textName.Length)
                    {
                        if (_dicEffectBundleHandle.ContainsKey(textName))
                        { 
                            EffectBundleHandle handle = _dicEffectBundleHandle[textName];
                            handle._refCnt--;
                            if (handle._refCnt == 0)
                            {
                                TBassetBundleManager.CloseHandle(handle._handle, false);
                                _dicEffectBundleHandle.Remove(textName);
                            }
                        }
                    }
                }
            }
        }
        // The group can then be loaded again by LoadGroup.
        _loaded[groupId] = LOADSTATE.RELEASE;
        return; 
    }

    /// <summary>
    /// Stops tracking all handles without calling their clear methods and destroys every effect
    /// under the manager, including cached inactive ones, since the transform walk covers inactive
    /// children. It also empties the cache and the load records. Loaded sources and group states
    /// stay, so Play still works afterwards.
    /// </summary>
    public static void DestroyAllEffect()
    {
        _objectManager.Clear();

        foreach (Transform child in _manager.transform)
        {
            TBeffectObject effectObject = child.GetComponent<TBeffectObject>();
            if (effectObject != null)
            {
                effectObject.DestroyObject();
            }
        }

        _cashes.Clear();
        _loadManager.Clear();
    }

    public static void PauseAllEffect()
    {
        // Pause and PlayAllEffect reach only the child particle systems of each instance, cached
        // ones included.
        foreach (Transform child in _manager.transform)
        {
            TBeffectObject effectObject = child.GetComponent<TBeffectObject>();
            if (effectObject != null)
            {
                effectObject.Pause();
            }
        }
    }

    public static void PlayAllEffect()
    {
        foreach (Transform child in _manager.transform)
        {
            TBeffectObject effectObject = child.GetComponent<TBeffectObject>();
            if (effectObject != null)
            {
                effectObject.Play();
            }
        }
    }

    /// <summary>
    /// 常駐エフェクトのパック分のリストを取得する
    /// </summary>
    public static void LoadResidentDownload()
    {
        foreach (int groupId in _residentDownload)
        {
            LoadGroup(groupId);
        }
    }

    /// <summary>
    /// True only when all three resident groups have reached LOADED.
    /// </summary>
    public static bool IsLoadedResidentDownload()
    {
        foreach (int groupId in _residentDownload)
        {
            if (!IsLoaded(groupId))
            {
                return false;
            }
        }

        return true;
    }
}
