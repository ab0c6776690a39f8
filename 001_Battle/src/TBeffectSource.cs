/*
 * Loads one effect's prefab from an asset bundle and keeps the loaded object as the template that
 * TBeffect.Play clones. The constructor starts the load, and LoadUpdate is then polled until it
 * returns true.
 */
using UnityEngine;
using brivovio;

/// <summary>
/// エフェクト単位の構造体.<br />
/// staticから参照してさまざまな処理を受け持つこともある.
/// </summary>
public class TBeffectSource
{
    protected int _effectId;                    // EffectDB.xmlのEffectIDカラムに該当するエフェクトID
    protected GameObject _object;               // オブジェクト本体
    protected bool _isLoaded;                   // ロードできたかどうか

    protected TBassetBundleHandle _bundleHandle;

    // ========================================
    // メソッド

    /// <summary>
    /// 初期化
    /// </summary>
    public TBeffectSource(int effectId, string packageName)
    {
        _effectId = effectId;
        _object = null;
        _isLoaded = false;

        string fname = g_db.EffectFile.get_fileName(_effectId);
        // An empty package name loads from effect/ plus the table's file name; otherwise the file
        // is read from the named package.
        if (packageName.Length <= 0)
        {
            _bundleHandle = TBassetBundleManager.LoadGameObjectWWWAsync("effect/" + fname, fname);
        }
        else 
        {
            _bundleHandle = TBassetBundleManager.LoadGameObjectWWWAsync(packageName, fname);
        }
    }

    public int sry
    {
        get { return _effectId; }
        protected set { _effectId = value; }
    }

    /// <summary>
    /// 解放
    /// </summary>
    public void Release()
    {
        // Only drops the template reference, so GetObject returns null afterwards.
        if (_object)
        {
            _object = null;
        }
    }

    /// <summary>
    /// ロードが完了しているかどうか
    /// </summary>
    /// <returns></returns>
    public bool IsLoaded()
    {
        return _isLoaded;
    }

    /// <summary>
    /// Once WaitSync succeeds the object is created and the bundle handle closed, so this happens
    /// only once. Every later call just makes sure the object carries a TBeffectObject with this
    /// effect id, then returns the loaded flag.
    /// </summary>
    public bool LoadUpdate()
    {
        if (!_isLoaded)
        {
            if (_bundleHandle.WaitSync())
            {
                _object = TBassetBundleManager.CreateObject(_bundleHandle) as GameObject;
                TBassetBundleManager.CloseHandle(_bundleHandle, false);

                _isLoaded = true;
            }
        }

        // ビヘイビアを格納
        if (_object != null)
        {
            if (_object.GetComponent<TBeffectObject>() == null)
            {
                TBeffectObject beff = _object.AddComponent<TBeffectObject>();
                beff.SetEffectId(_effectId);
            }
        }

        return _isLoaded;
    }

    public GameObject GetObject()
    {
        return _object;
    }
}
