// @file TBCacheManager.cs
// @brief アセットキャッシュマネージャ.
// @date 2015/09/30

#define CHECK_REMOVE_ERROR

using UnityEngine;
using System.Collections.Generic;
using brivovio;

/**
 * @brief アセットキャッシュマネージャ
 */
public class TBCacheManager
{
  /**
   * @brief キャッシュレベル
   */
  public enum CacheLevel
  {
    DISABLE_CACHE,      ///<　キャッシュ無効.
    ENABLE_CACHE1,      ///<　キャッシュ有効　基本のみ
    ENABLE_CACHE2,      ///<　キャッシュ有効　基本+キャッシュ制限あり
    ENABLE_CACHE3,      ///<　キャッシュ有効　基本+キャッシュ制限なし
  }

  public enum PreloadType
  {
    DISABLE,            ///<　先読み無効.
    BINARY,             ///<　先読み=BINARY.
    ASSETBUNDLE,        ///<　先読み=ASSETBUNDLE.
  }

  internal class TBAsset
  {
    readonly TBassetBundleHandle _handle;
    public TBAsset(TBassetBundleHandle handle)
    {
      this._handle = handle;
    }

    public TBassetBundleHandle GetHandle()
    {
      return _handle;
    }
  }

  internal class TBCacheBundle
  {
    public TBCacheBundle(TBassetBundleManager._Handle handle)
    {
      _mgrHandle = handle;
      _assets = new Dictionary<string, TBAsset>();
      _refAssets = new Dictionary<string, TBAsset>();
      _size = 0;
      _update = true;
      _isUnload = false;
    }

    public TBassetBundleManager._Handle GetMgrHandle()
    {
      return _mgrHandle;
    }

    public int GetSize()
    {
      return _size;
    }

    public void SetSize(int size)
    {
      _size = size;
    }

    public bool IsExist(string name)
    {
      return _assets.ContainsKey(name);
    }

    public TBAsset GetAsset(string name)
    {
      if (_assets.ContainsKey(name))
      {
        if (_refAssets.ContainsKey(name))
        {
          _refAssets.Remove(name);
          IsClear();
        }
        return _assets[name];
      }
      return null;
    }

    public TBassetBundleHandle GetHandle(string fileName)
    {
      TBAsset asset = GetAsset(fileName);
      if (asset != null)
      {
        return asset.GetHandle();
      }
      return null;
    }

    public TBAsset Add(TBassetBundleHandle handle)
    {
      string key = handle.GetName();
      TBAsset newAsset = new TBAsset(handle);
      _assets[key] = newAsset;
      IsClear();
      return newAsset;
    }

    public bool IsClear()
    {
      _update = (_assets.Count != _refAssets.Count);
      return (_update == false);
    }

    public bool IsReferenced()
    {
      return _update;
    }

    public bool GetUnload()
    {
      return _isUnload;
    }

    public void SetUnload(bool isUnload)
    {
      _isUnload = isUnload;
    }

    public void Unload()
    {
      _mgrHandle.UnloadToCache(_isUnload);
      _assets.Clear();
      _refAssets.Clear();
      _update = false;
    }

    readonly TBassetBundleManager._Handle _mgrHandle;
    private Dictionary<string, TBAsset> _assets;
    private Dictionary<string, TBAsset> _refAssets;
    private int _size;
    private bool _update;
    private bool _isUnload;
  }

  protected TBCacheManager()
  {
    _cache = new Dictionary<string, TBCacheBundle>();
    _remove = new List<TBCacheBundle>();
    _cacheHitCnt = 0;
    _cacheCreateCnt = 0;
    _assetHitCnt = 0;
    _assetCreateCnt = 0;
    _cacheRecycleCnt = 0;
  }

  /**
   * @brief インスタンス生成
   * @return インスタンス
   */
  public static TBCacheManager GetInstance()
  {
    if (_instance == null)
      _instance = new TBCacheManager();
    return _instance;
  }

  public static CacheLevel GetCacheLevel()
  {
    return cacheLevel;
  }

  public bool IsUnloadedCachedAssetBundle(string name)
  {
    bool isLoading = false;
    string keyname = name.ToLower();

    if (_cache.ContainsKey(keyname))
    {
      if (_remove.Contains(_cache[keyname]))
      {
        isLoading = true;
      }
    }
    return isLoading;
  }

  public TBassetBundleManager._Handle EnableUnloadedCachedAssetBundle(string bundlename)
  {
    string keyname = bundlename.ToLower();
    TBassetBundleManager._Handle handle = null;
    if (_cache.ContainsKey(keyname))
    {
      if (_remove.Contains(_cache[keyname]))
      {
        _remove.Remove(_cache[keyname]);
        _cacheRecycleCnt++;
        handle = _cache[keyname].GetMgrHandle();
      }
    }
    return handle;
  }

  /**
   * @brief アセット取得
   * @param fileName ファイル名
   * @return アセット
   */
  public TBassetBundleHandle GetAssetBundle(string bundlename, string fileName)
  {
    string bundlenamelower = bundlename.ToLower();
    if (_cache.ContainsKey(bundlenamelower))
    {
      if (_remove.Contains(_cache[bundlenamelower]))
      {
        _remove.Remove(_cache[bundlenamelower]);
        TBCacheBundle cache = _cache[bundlenamelower];
        return cache.GetHandle(fileName);
      }
    }
    return null;
  }

  public TBassetBundleManager._Handle GetMgrHandle(string bundlename)
  {
    string bundlenamelower = bundlename.ToLower();
    if(_cache.ContainsKey(bundlenamelower))
    {
      if(_remove.Contains(_cache[bundlenamelower]))
      {
        _remove.Remove(_cache[bundlenamelower]);
      }
      return _cache[bundlenamelower].GetMgrHandle();
    }
    return null;
  }
  /**
   * @brief アセット登録
   * @param hndl ハンドル
   */
  public void AddAssetBundle(TBassetBundleHandle hndl)
  {
    //　ファイル名は小文字統一.
    string filelower = hndl.GetHandle().file.ToLower();
    TBCacheBundle newCache = null;
    if (_cache.ContainsKey(filelower))
    {
      if (_remove.Contains(_cache[filelower]))
      {
        _remove.Remove(_cache[filelower]);
        _cacheRecycleCnt++;
      }
      newCache = _cache[filelower];
      _cacheHitCnt++;
    }
    else
    {
      newCache = new TBCacheBundle(hndl.GetHandle());
      _cache[filelower] = newCache;
      _cacheCreateCnt++;
    }
    newCache.Add(hndl);
    UpdateCache();
  }

  /**
   * @brief 登録破棄
   * @param bundle バンドル名
   * @param allObjects true:すべてのアセットを破棄, false:バンドルだけを破棄
   */
  public bool RemoveAssetBundle(string bundlename, bool allObjects)
  {
    // キーはすべて小文字とする
    string keyname = bundlename.ToLower();

    if (_cache.ContainsKey(keyname))
    {
      _cache[keyname].SetUnload(allObjects);
      _cache[keyname].Unload();
      _remove.Add(_cache[keyname]);
    }
    else
    {
#if CHECK_REMOVE_ERROR
      Debug.LogError(string.Format(
        "#@ Error: TBCacheManager::RemoveAssetBundle('{0}', allObjects={1}) failed. No contains key.",
        bundlename, allObjects.ToString()));
#endif
    }
    UpdateCache();
    return false;
  }
  /**
   * @brief 登録破棄
   * @param hndl ハンドル
   * @param allObjects true:すべてのアセットを破棄, false:バンドルだけを破棄
   */
  public bool RemoveAssetBundle(TBassetBundleHandle hndl, bool allObjects)
  {
    return RemoveAssetBundle(hndl.GetHandle().file, allObjects);
  }

  public bool SetSize(string bundlename, int size)
  {
    // キーはすべて小文字とする
    string keyname = bundlename.ToLower();
    if (_cache.ContainsKey(keyname))
    {
      _cache[keyname].SetSize(size);
      return true;
    }
    return false;
  }

  public bool SetSize(TBassetBundleHandle hndl, int size)
  {
    return SetSize(hndl.GetHandle().file, size);
  }

  /**
   * @brief 先読み開始
   * @param bundlename バンドル名
   * @param preload 先読みタイプ
   * @param streamingAsset true:ストリーミングアセットから読み込む
   */
  public void Preload(string bundlename, PreloadType preload = PreloadType.ASSETBUNDLE, bool streamingAsset = false)
  {
    // キーはすべて小文字とする
    string keyname = bundlename.ToLower();


    if (preload == PreloadType.DISABLE)
    {
#if CHECK_REMOVE_ERROR
      Debug.LogError(string.Format(
        "#@ TBCacheManager::Preload('{0}', streamingAsset={1}) skip. Called by 'Preload Disable'.",
        bundlename, streamingAsset.ToString()));
#endif
      return;
    }

    if (_cache.ContainsKey(keyname))
    {
      return;
    }

    // ロードしてみる
    TBassetBundleHandle hndl = null;
    if (streamingAsset)
    {
      hndl = TBassetBundleManager.LoadObjectAsyncStreamingAssets(bundlename, PRELOAD_DUMMY, typeof(GameObject));
    }
    else
    {

      hndl = TBassetBundleManager.LoadObjectAsync(bundlename, PRELOAD_DUMMY, typeof(GameObject));
    }
    hndl.SetPreload(preload);
  }

  public void Clear()
  {
    foreach (var key in _cache.Keys)
    {
      _cache[key].Unload();
    }
    _cache.Clear();
    _remove.Clear();
  }

  public void Update()
  {
    UpdateCache();
  }

  private void UpdateCache()
  {
    int curTotalSize = CalcCacheSize();

    if (curTotalSize <= MEMORY_SIZE)
    {
      return;
    }
    

    int index = 0;
    while ((curTotalSize > MEMORY_SIZE) && (_remove.Count > index))
    {
      var cache = _remove[index] as TBCacheBundle;
      string keyname = cache.GetMgrHandle().file.ToLower();
      int size = cache.GetSize();
      curTotalSize -= size;

      _cache[keyname].Unload();
      bool ret = _remove.Remove(_cache[keyname]);
      bool ret2 = _cache.Remove(keyname);
    }
  }

  public void EraseCache()
  {
    int index = 0;
    while (_remove.Count > index)
    {
      var cache = _remove[index] as TBCacheBundle;
      string keyname = cache.GetMgrHandle().file.ToLower();
      int size = cache.GetSize();

      _cache[keyname].Unload();
      bool ret = _remove.Remove(_cache[keyname]);
      bool ret2 = _cache.Remove(keyname);
    }
  }

  public int CalcCacheSize()
  {
    int size = 0;
    foreach (string key in _cache.Keys)
    {
      size += _cache[key].GetSize();
    }
    return size;
  }

  public void DebugPrint(bool isPrint = false)
  {
    Debug.LogError(string.Format(
      "#@ TBCacheManager::Debug Cache={0}, Remove={1}, HitCache={2}/{3}, HitAsset={4}/{5}, Recycle={6}",
      _cache.Count,
      _remove.Count,
      _cacheHitCnt,
      _cacheCreateCnt,
      _assetHitCnt,
      _assetCreateCnt,
      _cacheRecycleCnt
    ));
    if (isPrint)
    {
      int index = 0;
      foreach (string key in _cache.Keys)
      {
        var cache = _cache[key] as TBCacheBundle;
        bool isRemove = _remove.Contains(cache);

        Debug.LogError(string.Format(
          "#@ Cache[{0}/{1}]:{2} {3}",
          index,
          _cache.Count,
          isRemove ? "REMOVE" : string.Empty,
          cache.GetMgrHandle().file
        ));
        index++;
      }
    }
  }

  /**
   * @brief キャッシュ上限サイズ(Byte)
   */
#if UNITY_ANDROID
  const int MEMORY_SIZE = 24 * 1024 * 1024;
#elif UNITY_IOS
  const int MEMORY_SIZE = 24 * 1024 * 1024;
#else
  const int MEMORY_SIZE = 24 * 1024 * 1024;
#endif
  const CacheLevel cacheLevel = CacheLevel.ENABLE_CACHE2;

  const string PRELOAD_DUMMY = "__PRELOAD_DUMMY__";

  static TBCacheManager _instance;
  System.Collections.Generic.Dictionary<string, TBCacheBundle> _cache;
  System.Collections.Generic.List<TBCacheBundle> _remove;

  //　DEBUG
  private int _cacheHitCnt;
  private int _cacheCreateCnt;
  private int _assetHitCnt;
  private int _assetCreateCnt;
  private int _cacheRecycleCnt;
}
