// @file TBAssetBundleManager.cs
// @brief アセットバンドルマネージャ.
// @date 2015/020/11

using UnityEngine;
using System.Collections.Generic;

namespace brivovio
{
  /**
   * @brief アセットバンドルマネージャ
   */
  public static class TBassetBundleManager
  {
    /**
     * @brief ハンドル.
     */
    public class _Handle
    {
      /**
       * @param _key 鍵.
       * @param _file ファイル.
       * @param _isStreamingAssets ストリーミングアセット.
       */
      public _Handle(string _key, string _file, bool _isStreamingAssets = false)
      {
        string path = Application.persistentDataPath;
        // Bundles are read from persistentDataPath unless the caller asks for the streaming assets
        // folder.
        if (_isStreamingAssets)
        {
          path = Application.streamingAssetsPath;
        }
        string url = path + "/" + _file + ".enc";
        if (!url.Contains("://"))
        {
          url = "file://" + url;
        }
        Debug.Log(url);

        // Creating the WWW starts the request at once, so every new _Handle begins its own
        // download as soon as it is constructed.
        _www = new WWW(url);
        _wwwBegin = false;
        _assetBundle = null;
        this._key = _key;
        this._fileName = _file;
        // Construction counts as the first reference; AddRef and Release move it, and CloseHandle
        // acts once it reaches zero or below.
        this._refCnt = 1;
        _decryptedData = null;
      }

      /**
       * @brief ref++.
       */
      public void AddRef()
      {
        _refCnt++;
      }

      /**
       * @brief ref--.
       */
      public void Release()
      {
        _refCnt--;
      }

      /**
       * @brief 参照カウンタ返却.
       * @return ref.
       */
      public int GetRef()
      {
        return _refCnt;
      }

      /**
       * @brief アセットバンドル設定.
       * @param ab アセットバンドル.
       */
      public void SetAssetBundle(AssetBundle ab)
      {
        this._assetBundle = ab;
      }

      /**
       * @brief アセットバンドル返却.
       * @return アセットバンドル.
       */
      public AssetBundle GetAssetBundle()
      {
        return this._assetBundle;
      }

      /// @brief キー返却.
      public string key {
        get { return this._key; }
      }

      /// @brief ファイル返却.
      public string file {
        get { return this._fileName; }
      }

      /**
       * @brief 開始返却.
       * @return 開始フラグ.
       */
      public bool IsBegin()
      {
        return this._wwwBegin;
      }

      /**
       * @brief アセットバンドルからオブジェクト参照返却.
       * @return オブジェクト.
       */
      public Object GetAssetBundleObj(string name)
      {
        // SetAssetBundle must have been called first, since _assetBundle stays null until then.
        return this._assetBundle.Load(name);
      }

      /**
       * @brief アセットバンドルからオブジェクト参照返却.
       * @return オブジェクト.
       */
      public Object GetAssetBundleObj(string name, System.Type systemTypeInstance)
      {
        return this._assetBundle.Load(name, systemTypeInstance);
      }

      /**
       * @brief 復号化データ設定.
       * @param p 復号化データ.
       */
      public void SetDecryptedData(byte[] p)
      {
        this._decryptedData = p;
      }

      /**
       * @brief 復号化データ返却.
       * @return 復号化データ.
       */
      public byte[] GetDecryptedData()
      {
        return this._decryptedData;
      }

     /**
       * @brief キャッシュ解放.
       * @param _allObjects allOjbects.
       */
      public void UnloadToCache(bool _allObjects = false)
      {
        // The bundle may never have been set, in which case only the begin flag is reset.
        if (this._assetBundle != null)
          this._assetBundle.Unload(_allObjects);
        // After this, IsBegin returns false.
        this._wwwBegin = false;
      }

      public WWW _www;
      public bool _wwwBegin;
      protected AssetBundle _assetBundle;
      protected string _key;
      protected string _fileName;
      protected int _refCnt;
      protected byte[] _decryptedData;
    }

    /**
     * @brief 管理初期化.
     */
    public static void Initialize()
    {
      // Initialize must run before any load, close or Update call, since they all use these
      // collections; calling it again discards every tracked handle.
      _handles = new Dictionary<string, _Handle>();
      _loadHandles = new List<TBassetBundleHandle>();
      _loadWaitHandles = new List<TBassetBundleHandle>();

      // Creates the cache singleton so that later cache calls find it ready.
      TBCacheManager.GetInstance();
    }

    /**
     * @brief 全部読み込み.
     * @param _key 鍵.
     * @param _file ファイル.
     */
    public static TBassetBundleHandle LoadGameObjectAsync(string _key, string _file)
    {
      return LoadObjectAsync(_key, _file, typeof(GameObject));
    }

    /**
     * @brief オブジェクト読み込み.
     * @param _key 鍵.
     * @param _file ファイル.
     * @param _type オブジェクトタイプ.
     */
    public static TBassetBundleHandle LoadObjectAsync(string _key, string _file, System.Type _type)
    {
      //　ファイル名は小文字統一.
      string strKeyLower = _key.ToLower();
      _Handle hdl = null;

      // An already open key reuses the same _Handle and only gains a reference, so one request
      // serves every caller of that bundle.
      if (_handles.ContainsKey(strKeyLower))
      {
        hdl = _handles[strKeyLower];
        hdl.AddRef();
      }
      else
      {
        // At cache levels 2 and 3, a bundle that was closed but is still on the cache's removal
        // list can be revived, reusing its handle rather than starting a new download.
        if ((TBCacheManager.GetCacheLevel() == TBCacheManager.CacheLevel.ENABLE_CACHE2) ||
            (TBCacheManager.GetCacheLevel() == TBCacheManager.CacheLevel.ENABLE_CACHE3))
        {
          if (TBCacheManager.GetInstance().IsUnloadedCachedAssetBundle(strKeyLower) == true)
          {
            // EnableUnloadedCachedAssetBundle also takes the bundle off the removal list, so
            // eviction will not unload it again.
            hdl = TBCacheManager.GetInstance().EnableUnloadedCachedAssetBundle(strKeyLower);
          }
          if (hdl == null)
            hdl = new _Handle(strKeyLower, strKeyLower);
          else
            hdl.AddRef();
        }
        else
        {
          hdl = new _Handle(strKeyLower, strKeyLower);
        }
        // Reached only when the key was just found absent, so Add does not meet a duplicate key.
        _handles.Add(strKeyLower, hdl);
      }
    

      TBassetBundleHandle newHdl = null;
      // With caching off, every call makes a new asset handle and queues it for Update.
      if (TBCacheManager.GetCacheLevel() == TBCacheManager.CacheLevel.DISABLE_CACHE)
      {
        newHdl = new TBassetBundleHandle(hdl, _file, _type, TBassetBundleHandle.LOAD_TYPE.ASSETBUNDLE_LOADASYNC);
        _loadHandles.Add(newHdl);
      }
      else
      {
        // The cache returns an existing asset handle only if the bundle sits on its removal list,
        // taking it off that list; otherwise it returns null.
        newHdl = TBCacheManager.GetInstance().GetAssetBundle(strKeyLower, _file);
        if (newHdl == null)
        {
          newHdl = new TBassetBundleHandle(hdl, _file, _type, TBassetBundleHandle.LOAD_TYPE.ASSETBUNDLE_LOADASYNC);
          _loadHandles.Add(newHdl);
          // Registering the new handle also lets the cache evict bundles from its removal list
          // when the total size it tracks exceeds its limit.
          TBCacheManager.GetInstance().AddAssetBundle(newHdl);
        }
      }
      return newHdl;
    }

    /**
     * @brief オブジェクト読み込み.
     * @param _key 鍵.
     * @param _file ファイル.
     * @param _type オブジェクトタイプ.
     */
    public static TBassetBundleHandle LoadObjectAsyncStreamingAssets(string _key, string _file, System.Type _type, bool _cache = true)
    {
      //　ファイル名は小文字統一.
      string strKeyLower = _key.ToLower();
      _Handle hdl = null;

      if (_handles.ContainsKey(strKeyLower))
      {
        hdl = _handles[strKeyLower];
        hdl.AddRef();
      }
      else
      {
        if ((TBCacheManager.GetCacheLevel() == TBCacheManager.CacheLevel.ENABLE_CACHE2) ||
            (TBCacheManager.GetCacheLevel() == TBCacheManager.CacheLevel.ENABLE_CACHE3))
        {
          // With _cache false, no revival is attempted and a fresh streaming-assets handle is
          // always created for a new key.
          if (_cache)
          {
            if (TBCacheManager.GetInstance().IsUnloadedCachedAssetBundle(strKeyLower) == true)
            {
              hdl = TBCacheManager.GetInstance().EnableUnloadedCachedAssetBundle(strKeyLower);
            }
            if (hdl == null)
              hdl = new _Handle(strKeyLower, strKeyLower, true);
            else
              hdl.AddRef();
          }
          else
          {
            hdl = new _Handle(strKeyLower, strKeyLower, true);
          }
        }
        else
        {
          hdl = new _Handle(strKeyLower, strKeyLower, true);
        }
        _handles.Add(strKeyLower, hdl);
      }

      TBassetBundleHandle newHdl = null;
      if (TBCacheManager.GetCacheLevel() == TBCacheManager.CacheLevel.DISABLE_CACHE)
      {
        newHdl = new TBassetBundleHandle(hdl, _file, _type, TBassetBundleHandle.LOAD_TYPE.ASSETBUNDLE_LOADASYNC);
        _loadHandles.Add(newHdl);
      }
      else
      {
        // The _cache flag only governs handle revival; the asset handle is still looked up in and
        // registered with the cache here.
        newHdl = TBCacheManager.GetInstance().GetAssetBundle(strKeyLower, _file);
        if (newHdl == null)
        {
          newHdl = new TBassetBundleHandle(hdl, _file, _type, TBassetBundleHandle.LOAD_TYPE.ASSETBUNDLE_LOADASYNC);
          _loadHandles.Add(newHdl);
          TBCacheManager.GetInstance().AddAssetBundle(newHdl);
        }
      }
      return newHdl;
    }

    /**
     * @brief 全部読み込み(WWW).
     * @param _key 鍵.
     * @param _file ファイル.
     */
    public static TBassetBundleHandle LoadGameObjectWWWAsync(string _key, string _file)
    {
      return LoadObjectWWWAsync(_key, _file, typeof(GameObject));
    }

    /**
     * @brief オブジェクト読み込み(WWW).
     * @param _key 鍵.
     * @param _file ファイル.
     * @param _type オブジェクトタイプ.
     */
    public static TBassetBundleHandle LoadObjectWWWAsync(string _key, string _file, System.Type _type)
    {
      //　ファイル名は小文字統一.
      string strKeyLower = _key.ToLower();
      _Handle hdl = null;

      if (_handles.ContainsKey(strKeyLower))
      {
        hdl = _handles[strKeyLower];
        hdl.AddRef();
      }
      else
      {
        if ((TBCacheManager.GetCacheLevel() == TBCacheManager.CacheLevel.ENABLE_CACHE2) ||
            (TBCacheManager.GetCacheLevel() == TBCacheManager.CacheLevel.ENABLE_CACHE3))
        {
          if (TBCacheManager.GetInstance().IsUnloadedCachedAssetBundle(strKeyLower) == true)
          {
            hdl = TBCacheManager.GetInstance().EnableUnloadedCachedAssetBundle(strKeyLower);
          }
          if (hdl == null)
            hdl = new _Handle(strKeyLower, strKeyLower);
          else
            hdl.AddRef();
        }
        else
        {
          hdl = new _Handle(strKeyLower, strKeyLower);
        }
        _handles.Add(strKeyLower, hdl);
      }

      TBassetBundleHandle newHdl = null;
      if (TBCacheManager.GetCacheLevel() == TBCacheManager.CacheLevel.DISABLE_CACHE)
      {
        // The WWW variant differs only in using load type ASSETBUNDLE_LOAD, which the Create
        // methods treat by loading with a null name.
        newHdl = new TBassetBundleHandle(hdl, _file, _type, TBassetBundleHandle.LOAD_TYPE.ASSETBUNDLE_LOAD);
        _loadHandles.Add(newHdl);
      }
      else
      {
        newHdl = TBCacheManager.GetInstance().GetAssetBundle(strKeyLower, _file);
        if (newHdl == null)
        {
          newHdl = new TBassetBundleHandle(hdl, _file, _type, TBassetBundleHandle.LOAD_TYPE.ASSETBUNDLE_LOAD);
          _loadHandles.Add(newHdl);
          TBCacheManager.GetInstance().AddAssetBundle(newHdl);
        }
      }
      return newHdl;
    }

    /**
     * @brief ハンドル破棄.
     * @param _hndl ハンドル.
     * @param _allObjects true:すべてのアセットを破棄, false:バンドルだけを破棄
     */
    public static void CloseHandle(TBassetBundleHandle _hndl, bool _allObjects = false)
    {
      _Handle handle = _hndl.GetHandle();
      // Releasing first means a shared bundle is only considered for unloading when its last
      // reference goes.
      handle.Release();
      if (handle.GetRef() <= 0)
      {
        // If the key is no longer registered, nothing further happens.
        if (_handles.Remove(handle.key))
        {
          bool isWaitWWW = false;
          // A bundle that still has an asset handle loading in _loadHandles is not unloaded yet.
          foreach (TBassetBundleHandle waitHandle in _loadHandles)
          {
            if (handle.key == waitHandle.GetHandle().key)
            {
              isWaitWWW = true;
              break;
            }
          }

          if (isWaitWWW != true)
          {
            Debug.Log("unload assetBundle:" + _hndl.GetHandle().file);
            // With caching off the bundle is unloaded at once; otherwise the cache unloads it and
            // parks it on its removal list so a later load can revive the handle.
            if (TBCacheManager.GetCacheLevel() == TBCacheManager.CacheLevel.DISABLE_CACHE)
            {
              _hndl.Unload(_allObjects);
            }
            else
            {
              TBCacheManager.GetInstance().RemoveAssetBundle(_hndl, _allObjects);
            }
          }
          else
          {
            // Each still-loading asset handle for this bundle is queued and adds one reference;
            // for example, two pending loads move the count from 0 to 2, and the two closes Update
            // makes once they finish bring it back to 0 and unload.
            foreach (TBassetBundleHandle waitHandle in _loadHandles)
            {
              if (handle.key == waitHandle.GetHandle().key)
              {
                _loadWaitHandles.Add(waitHandle);
                handle.AddRef();
              }
            }
            // Re-registering keeps the handle shared, so loads made during the wait attach to it
            // instead of opening a new one.
            _handles.Add(handle.key, handle);
            Debug.Log("notice: this handle wait closeHandle　" + _hndl.GetHandle().file);
          }
        }
      }
    }

    /**
     * @brief ハンドル破棄.
     * @param _key 鍵.
     * @param _hndl ハンドル.
     * @param _allObjects true:すべてのアセットを破棄, false:バンドルだけを破棄
     */
    public static void CloseHandle(string _key, TBassetBundleHandle _hndl, bool _allObjects = false)
    {
      //　ファイル名はすべて小文字とする
      string strKeyLower = _key.ToLower();
      _Handle handle = _hndl.GetHandle();
      handle.Release();
      if (handle.GetRef() <= 0)
      {
        // Unlike the other overload, the caller's key must also be registered, though the entry
        // removed is still handle.key.
        if (_handles.ContainsKey(strKeyLower) && _handles.Remove(handle.key))
        {
          bool isWaitWWW = false;
          foreach (TBassetBundleHandle waitHandle in _loadHandles)
          {
            if (handle.key == waitHandle.GetHandle().key)
            {
              isWaitWWW = true;
              break;
            }
          }

          if (isWaitWWW != true)
          {
            Debug.Log("unload assetBundle:" + _hndl.GetHandle().file);
            if (TBCacheManager.GetCacheLevel() == TBCacheManager.CacheLevel.DISABLE_CACHE)
            {
              _hndl.Unload(_allObjects);
            }
            else
            {
              TBCacheManager.GetInstance().RemoveAssetBundle(_hndl, _allObjects);
            }
          }
          else
          {
            foreach (TBassetBundleHandle waitHandle in _loadHandles)
            {
              if (handle.key == waitHandle.GetHandle().key)
              {
                _loadWaitHandles.Add(waitHandle);
                handle.AddRef();
              }
            }
            _handles.Add(handle.key, handle);
            Debug.Log("notice: this handle wait closeHandle　" + _hndl.GetHandle().file);
          }
        }
      }
    }

    /**
     * @brief ゲームオブジェクト生成.
     * @param _hndl ハンドル.
     */
    public static GameObject CreateGameObject(TBassetBundleHandle _hndl)
    {
      // ASSETBUNDLE_LOAD handles fetch their object with a null name; other handles pass their own
      // asset name.
      if (_hndl.GetLoadType() == TBassetBundleHandle.LOAD_TYPE.ASSETBUNDLE_LOAD)
      {
        if (_hndl.IsDone() == true)
        {
          Object obj = _hndl.GetBundleObj(null);
          // Null is returned both while loading is unfinished and when no object comes back, so
          // callers cannot tell the two apart from the result.
          if (obj == null)
          {
            return null;
          }
          // The as cast yields null if the loaded object is not a GameObject.
          return Object.Instantiate(obj) as GameObject;
        }
      }
      else
      {
        if (_hndl.IsDone() == true)
        {
          Object obj = _hndl.GetBundleObj(_hndl.GetName());
          if (obj == null)
          {
            return null;
          }
          return Object.Instantiate(obj) as GameObject;
        }
      }
      return null;
    }

    /**
     * @brief ゲームオブジェクト生成.
     * @param _hndl ハンドル.
     * @param _pos 座標.
     * @param _rot 回転.
     */
    public static GameObject CreateGameObject(TBassetBundleHandle _hndl, Vector3 _pos, Quaternion _rot)
    {
      if (_hndl.GetLoadType() == TBassetBundleHandle.LOAD_TYPE.ASSETBUNDLE_LOAD)
      {
        if (_hndl.IsDone() == true)
        {
          Object obj = _hndl.GetBundleObj(null);
          if (obj == null)
          {
            return null;
          }
          // Same as the overload above, but the copy is placed at the given position and rotation.
          return Object.Instantiate(obj, _pos, _rot) as GameObject;
        }
      }
      else
      {
        if (_hndl.IsDone() == true)
        {
          Object obj = _hndl.GetBundleObj(_hndl.GetName());
          if (obj == null)
          {
            return null;
          }
          return Object.Instantiate(obj, _pos, _rot) as GameObject;
        }
      }
      return null;
    }

    /**
     * @brief オブジェクト生成.
     * @param _hndl ハンドル.
     */
    public static Object CreateObject(TBassetBundleHandle _hndl)
    {
      // Returns the loaded asset itself without instantiating a copy.
      if (_hndl.GetLoadType() == TBassetBundleHandle.LOAD_TYPE.ASSETBUNDLE_LOAD) 
      {
        if (_hndl.IsDone() == true)
        {
          return _hndl.GetBundleObj(null);
        }
      } 
      else 
      {
        if (_hndl.IsDone() == true) 
        {
          return _hndl.GetBundleObj(_hndl.GetName());
        }
      }
      return null;
    }

    /**
     * @brief 更新.
     */
    public static void Update()
    {
      // Each pending handle advances its load here, so this must be called every frame for loads
      // to finish.
      foreach (var hndl in _loadHandles)
      {
        hndl.LoadUpdate();
      }

      // Finished handles are gathered first and removed afterwards, since removing from a List
      // during its own foreach throws.
      var find = _loadHandles.FindAll(a => a.IsDone());
      foreach (var f in find)
      {
        _loadHandles.Remove(f);
      }

     // Closes deferred by CloseHandle run only now that their load is done, each releasing one of
     // the references added when it was queued.
     foreach (var f in find.ToArray())
      {
        if (_loadWaitHandles.Contains(f))
        {
          _loadWaitHandles.Remove(f);
          CloseHandle(f);
        }
      }

    }

    /// <summary>
    /// Open bundles by lowercased key, one shared _Handle each.
    /// </summary>
    static Dictionary<string, _Handle> _handles;
    /// <summary>
    /// Asset handles still loading; Update advances and drops them when done.
    /// </summary>
    static List<TBassetBundleHandle> _loadHandles;
    /// <summary>
    /// Loading handles whose close was deferred until their load completes.
    /// </summary>
    static List<TBassetBundleHandle> _loadWaitHandles;
  }
}
