/*
 * Drives one placed effect instance. It parents itself under the TBeffect manager, can hold its
 * particles paused for a random delay, and plays the table's sound once its timer fires. Each
 * frame it checks whether any particle system or line renderer among its children is still alive,
 * and when none is, the instance is deactivated and handed to the TBeffect cache or destroyed, as
 * the effect table decides. RecyclePlay restarts a cached instance without a new Start. The
 * recursive helpers look at descendants only, never at the root's own components.
 */
using UnityEngine;
using System;
using brivovio;

/// <summary>
/// 表示データ
/// </summary>
public class TBeffectObject : TBmonoBehaviour
{
    private int _effectId;

    /// <summary>
    /// Every walk starts at depth 0 on the root and stops at depth 4, so it reaches four levels of
    /// descendants below the root.
    /// </summary>
    private const int LIMIT_PARTICLESYSTEM_CHILD = 4;

    public void SetEffectId(int id)
    { 
        _effectId = id;
    }

    protected TBaudio.Handle _audioHandle;
    private  TBtime _soundTime;

    private float _randDelayTime;
    /// <summary>
    /// Created only when the table gives a positive delay; Update and RecyclePlay use it only under
    /// the same check.
    /// </summary>
    private TBtime _randDelayWaitTime;

    /// <summary>
    /// False after CacheObject or DestroyObject, which makes Update do nothing until RecyclePlay
    /// sets it again.
    /// </summary>
    private bool _isAlive;

    #region MonoBehaviourメソッド

    /// <summary>
    /// このコンポーネントを有効にしたときに呼ばれます。
    /// </summary>
    private void Start()
    {
        // The generator is static: the first instance to start creates it and every later one
        // shares it.
        if (_rand == null)
        {
            _rand = new TBrand();
        }

        // このオブジェクトをエフェクト管理オブジェクト以下に登録
        transform.parent = TBeffect.GetObject().transform;

        _audioHandle = TBaudio.GetInitializeHandle();
        _soundTime   = new TBtime();
        _soundTime.StartTime(g_db.EffectFile.get_soundPlayTime(_effectId));

        _randDelayTime = g_db.EffectFile.get_randDelayTime(_effectId);
        // With a positive delay the particles are paused right away and started by Update once a
        // wait drawn by _rand.Random from that delay has passed.
        if (_randDelayTime > 0.0f)
        {
            _randDelayWaitTime = new TBtime();
            _randDelayWaitTime.StartTime(_rand.Random(_randDelayTime));
            Pause();
        }

        _isAlive = true;
    }

    /// <summary>
    /// Reuses the timers created in Start, restarting them and clearing their one-shot signals so
    /// the delay and sound fire again; the object is activated last, after its particles were
    /// restarted.
    /// </summary>
    public void RecyclePlay()
    {
        // ビヘイビアの中でキャッシュ化しているのでパーティクルシステムを再開させてあげる
        RecursivePlay(transform, LIMIT_PARTICLESYSTEM_CHILD, 0);

        _soundTime.StartTime(g_db.EffectFile.get_soundPlayTime(_effectId));
        _soundTime.ClearSignalOnce();

        _randDelayTime = g_db.EffectFile.get_randDelayTime(_effectId);
        if (_randDelayTime > 0.0f)
        {
            _randDelayWaitTime.StartTime(_rand.Random(_randDelayTime));
            _randDelayWaitTime.ClearSignalOnce();
            Pause();
        }

        _isAlive = true;

        gameObject.SetActive(true);
    }

    private static TBrand _rand = null;

    private void Update()
    {
        if (!_isAlive)
            return;

        // While the delay runs the method returns before the sound and alive checks, so a paused
        // instance is neither cached nor destroyed.
        if (_randDelayTime > 0.0f)
        {
            _randDelayWaitTime.Update();
            if (!_randDelayWaitTime.Signal())
            { 
                return;
            }
            else
            { 
                // SignalOnce makes Play run only on the first frame after the wait ends.
                if (_randDelayWaitTime.SignalOnce())
                { 
                    Play(); 
                }
            }
        }

        // パーティクルシーケンスデータで指定したサウンドを再生する
        int soundId = g_db.EffectFile.get_soundId(_effectId);
        // A sound id of 0 means no sound; otherwise the sound plays once per run.
        if (soundId != 0)
        {
            _soundTime.Update();
            if (_soundTime.SignalOnce())
            { 
                _audioHandle = TBaudio.Play(soundId);
            }
        }

        if (IsAlive(transform))
            return;

        // パーティクルがすべて消え終わったらキャッシュ化
        if (g_db.EffectFile.get_cache(_effectId) != 0)
        {
            CacheObject();
        }
        else
        { 
            // キャッシュ化しない場合はゲームオブジェクトを破棄する
            DestroyObject();
        } 
    }

    private bool IsAlive(Transform parent)
    { 
        bool alive = false;

        IsRecursiveAlive(ref alive, parent, LIMIT_PARTICLESYSTEM_CHILD, 0);

        return alive;
    }

    /// <summary>
    /// Depth-first search that stops at the first live particle system. Each recursive call runs
    /// both passes on its subtree, so a line renderer deeper down is also found during the first
    /// pass. A line renderer counts as alive just by being present, so an instance with one within
    /// reach stays until it is stopped from outside.
    /// </summary>
    private void IsRecursiveAlive(ref bool alive, Transform parent, int limit, int depth)
    {
        if (depth >= limit)
            return;

        Transform child;

        // ParticleSystemを持っているオブジェクトがアクティブかどうか調べる
        for (int i = 0; i < parent.childCount; i++)
        {
            child = parent.GetChild(i).gameObject.transform;
            ParticleSystem particleSystem = child.GetComponent<ParticleSystem>();

            // ParticleSystemがあれば再起を抜ける
            if ((particleSystem != null) && (particleSystem.IsAlive()))
            {
                alive = true;
                return;
            }

            IsRecursiveAlive(ref alive, child, limit, depth+1);
        }

        if (!alive)
        {
            // LineRendererを持っているオブジェクトがアクティブかどうか調べる
            for (int i = 0; i < parent.childCount; i++)
            {
                child = parent.GetChild(i).gameObject.transform;
                LineRenderer liner = child.GetComponent<LineRenderer>();
    
                if (liner != null)
                {
                    alive = true;    
                    return;
                }
                    
                IsRecursiveAlive(ref alive, child, limit, depth+1);
            }
        }
    }

    #endregion MonoBehaviourメソッド

    /// <summary>
    /// キャッシュ状態
    /// </summary>
    public void CacheObject()
    {
        // Deactivated first; the sound is stopped only when the table's stopSE flag is 0,
        // otherwise it plays on.
        gameObject.SetActive(false);

        _isAlive = false;

        if (g_db.EffectFile.get_stopSE(_effectId) == 0)
            TBaudio.Stop(_audioHandle, false);

        TBeffect.CasheEffect(_effectId, gameObject);
    }

    /// <summary>
    /// ゲームオブジェクトを破棄する
    /// </summary>
    public void DestroyObject()
    {
        _isAlive = false;

        // オブジェクトを削除する
        Destroy(gameObject);

        if (g_db.EffectFile.get_stopSE(_effectId) == 0)
            TBaudio.Stop(_audioHandle, false);
    }

    public void Stop()
    {
        // 再生中のエフェクトを停止させる
        RecursiveStop(transform, LIMIT_PARTICLESYSTEM_CHILD, 0);
    }

    private void RecursiveStop(Transform parent, int limit, int depth)
    {
        if (depth >= limit)
            return;

        Transform child;
        
        for (int i = 0; i < parent.childCount; ++i)
        {
            child = parent.GetChild(i).gameObject.transform;
            ParticleSystem particleSystem = child.GetComponent<ParticleSystem>();

            if (particleSystem != null)
            {
                particleSystem.Stop();
            }

            RecursiveStop(child, limit, depth+1);
        }
    }

    /// <summary>
    /// Stop followed by Clear removes particles already emitted, while Stop alone lets them play
    /// out.
    /// </summary>
    public void Clear()
    {
        // 再生中のエフェクトを停止させる
        RecursiveClear(transform, LIMIT_PARTICLESYSTEM_CHILD, 0);
    }

    private void RecursiveClear(Transform parent, int limit, int depth)
    {
        if (depth >= limit)
            return;

        Transform child;
        
        for (int i = 0; i < parent.childCount; ++i)
        {
            child = parent.GetChild(i).gameObject.transform;
            ParticleSystem particleSystem = child.GetComponent<ParticleSystem>();

            if (particleSystem != null)
            {
                particleSystem.Stop();
                particleSystem.Clear();
            }

            RecursiveClear(child, limit, depth+1);
        }
    }

    public void Pause()
    {
        // 再生中のエフェクトを一時停止させる
        RecursivePause(transform, LIMIT_PARTICLESYSTEM_CHILD, 0);
    }

    private void RecursivePause(Transform parent, int limit, int depth)
    {
        if (depth >= limit)
            return;

        Transform child;
        
        for (int i = 0; i < parent.childCount; ++i)
        {
            child = parent.GetChild(i).gameObject.transform;
            ParticleSystem particleSystem = child.GetComponent<ParticleSystem>();

            if (particleSystem != null)
            {
                particleSystem.Pause();
            }

            RecursivePause(child, limit, depth+1);
        }
    }

    public void Play()
    {
        RecursivePlay(transform, LIMIT_PARTICLESYSTEM_CHILD, 0);
    }

    private void RecursivePlay(Transform parent, int limit, int depth)
    {
        if (depth >= limit)
            return;

        Transform child;
        
        for (int i = 0; i < parent.childCount; ++i)
        {
            child = parent.GetChild(i).gameObject.transform;
            ParticleSystem particleSystem = child.GetComponent<ParticleSystem>();

            if (particleSystem != null)
            {
                particleSystem.Play();
            }

            RecursivePlay(child, limit, depth+1);
        }
    }
}
