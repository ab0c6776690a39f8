/*
 * Loads one asset from a bundle as a per-frame state machine, and wraps a native plugin that
 * encrypts and decrypts bundle bytes. LoadUpdate is polled until it returns true: it downloads
 * through the shared _handle's WWW, decrypts, creates the bundle from memory, then may start an
 * async asset load. Depending on the cache level it can instead reuse decrypted bytes or a bundle
 * already held by _handle. This class also sets _handle's begin flag, disposes its WWW, stores the
 * bundle and decrypted bytes on it, and releases references for preloads; Wait and IsDone only
 * read _isDone.
 */
using UnityEngine;
using System.Collections;
using System.Security.Cryptography;
using System.Runtime.InteropServices;
using System;

public class TBassetBundleHandle
{
	[DllImport("messiplugin")]
	public static extern void DecDataNative(byte[] in_data, byte[] out_data, int out_size);
	[DllImport("messiplugin")]
	public static extern void EncDataNative(byte[] out_data, byte[] in_data, int in_len, uint hash);

	protected enum LOADSTEP
	{
		SETBEGIN = 0,
		WAIT_WWW,
		WAIT_ACR,
		WAIT_SETASSETBUNDLE,
		WAIT_LOADASYNC
	};

	public enum LOAD_TYPE
	{
		ASSETBUNDLE_LOADASYNC,
		ASSETBUNDLE_LOAD
	};

	protected LOADSTEP _loadStep;					//	読み込み状態
	protected LOAD_TYPE _loadType;					//	読み込みの仕方

	protected string _name;							//	ファイル名
	protected System.Type _type;					//	型
	protected brivovio.TBassetBundleManager._Handle _handle;			//	ハンドル
	protected AssetBundleRequest _request;			//	asset型非同期用
	protected AssetBundleCreateRequest _acr;		//	assetbundle非同期用
	protected float _startTime;						// 開始時間
	protected bool _isDone;							// 終了した
	protected TBCacheManager.PreloadType _preloadType;			// この情報はロードが終了したあとなくなるので、記憶させておいて、それにより処理を変更する

	/// <summary>
	/// The start time set here is reset when LoadUpdate first runs, and preloading stays DISABLE
	/// until SetPreload is called.
	/// </summary>
	public TBassetBundleHandle(
		brivovio.TBassetBundleManager._Handle handle,
		string name,
		System.Type type,
		LOAD_TYPE loadType = LOAD_TYPE.ASSETBUNDLE_LOADASYNC)
	{
		this._name = name;
		this._type = type;
		this._loadType = loadType;
		this._handle = handle;
		this._request = null;
		this._acr = null;
		this._loadStep = LOADSTEP.SETBEGIN;
		this._startTime = Time.time;
		this._isDone = false;
		this._preloadType = TBCacheManager.PreloadType.DISABLE;
	}

	//	情報を手に入れる
	public brivovio.TBassetBundleManager._Handle GetHandle()
	{
		return this._handle;
	}

	public string GetName()
	{
		return this._name;
	}

	/// <summary>
	/// With a name, the lookup goes to _handle using the type given at construction instead of the
	/// finished request.
	/// </summary>
	public UnityEngine.Object GetBundleObj(string name = null)
	{
		if(name == null)
		{
			// ASSETBUNDLE_LOAD makes no request: the bundle's main asset
			return this._request != null ? this._request.asset : this._handle.GetAssetBundle().mainAsset;
		}
		
		return this._handle.GetAssetBundleObj(name, this._type);
	}

	public bool IsDone()
	{
		return this._isDone;
	}

	public LOAD_TYPE GetLoadType()
	{
		return this._loadType;
	}

	// アンロードする
	public void Unload(bool unloadAll)
	{
		//	自分にはやることはない
		//	データの開放は一覧で行う

		this._handle.UnloadToCache(unloadAll);
	}

	// ロードの進行状況を確認するための関数
	public int GetLoadStep()
	{
		return (int)(this._loadStep);
	}

	// []プリロード中であるか

	// []プリロードはできないか（キャッシュ１、もしくはすでにロードするためのものがすべて消えてしまっているなど、ロードはできるけど、プリロードができないルートもかかれる
	
	public TBCacheManager.PreloadType GetPreloadType()
	{
		return this._preloadType;
	}

	public void SetPreload(TBCacheManager.PreloadType isPreload)
	{
		this._preloadType = isPreload;
	}

	private static byte DecDataNativeOne2(byte a, byte b, byte c, byte d, byte num, int size)
	{
		byte[] x = new byte[4];
		x[0] = a;
		x[1] = b;
		x[2] = c;
		x[3] = d;

		uint ave = ((uint)b << 24) | ((uint)a << 16) | ((uint)c << 8) | ((uint)d);

		byte max = 1;
		byte min = 255;

		for (int i = 0; i < 4; ++i) {
			if (max < x [i]) {
				max = x [i];
			}

			if (x [i] < min && x [i] != 0) {
				min = x [i];
			}
		}

		byte min_ver = min;
		int count = (size - 4) % 32;
		byte b1 = 0;

		if ((ave & (1 << count)) != 0) 
		{
			b1 = (byte)(num ^ (min_ver + (byte)count));
		}
		else 
		{
			b1 = (byte)(num + max);
		}

		return b1;
	}
	
	// c#側のデータ復号化だったものをネイティブ側の処理へ移行
	public static byte[] DecryptData(byte[] data)
	{
		// The native call writes a result 4 bytes shorter than its input, e.g. 100 encrypted bytes
		// give 96; input under 4 bytes makes the array size negative and throws.
		byte[] result = new byte[data.Length - 4];

		DecDataNative(data, result, data.Length);

		return result;
	}

	// ハッシュ値記録
	private static uint CalcHash()
	{
		uint hash = 0;
		
		hash = (uint)DateTime.Now.GetHashCode();
		
		return hash;
	}

	public static byte[] EncryptData(byte[] data)
	{
		uint hash = CalcHash();

		// The encrypted output is 4 bytes longer than the plain data, the reverse of the size
		// change in DecryptData, and the time-based hash goes to the native encoder with it.
		byte[] enc = new byte[data.Length + 4]; // 余裕を持って4byte

		EncDataNative(enc, data, data.Length, hash);

		return enc;
	}

	// ローディング画面などで処理が終了するまで待つ iphone
	public IEnumerator Wait()
	{
		// Yields once per frame until _isDone is set; it never advances the load itself, so
		// LoadUpdate must be called elsewhere.
		while (this._isDone == false)
		{
			yield return this._isDone;
		}
	}
	
	// ローディング画面などで処理が終了するまで待つ androidUnity4.3　依存関係がうまくいかなかった asset 
	public bool WaitSync()
	{
		return this._isDone;
	}
	
	// 更新 load処理
	public bool LoadUpdate()
	{
		// Each call does at most one step; only WAIT_LOADASYNC breaks out to the completion code
		// below, and every other case returns false after moving the step.
		switch (this._loadStep)
		{
		case LOADSTEP.SETBEGIN:
			// １回目に進む前にすでに処理が終了している
			this._startTime = Time.time;	// 時間計測開始
			
			// If a load already began on this _handle, skip downloading and wait for that load to
			// set the bundle.
			if (this._handle.IsBegin() == false)
			{
				//	w;wwが呼ばれていない
				this._handle._wwwBegin = true;
				this._loadStep = LOADSTEP.WAIT_WWW;
				
				if (TBCacheManager.GetCacheLevel() == TBCacheManager.CacheLevel.ENABLE_CACHE2) 
				{
					// 暗号化しているので、時間がかかるからやめ!!
					// 復号後のデータがかりに存在したら！あるからここに飛んでくるので
					if(this._handle.GetDecryptedData() != null)
					{
						// Cache level 2 reuses decrypted bytes held by _handle and skips the WWW
						// wait by creating the bundle at once.
						this._acr = AssetBundle.CreateFromMemory(this._handle.GetDecryptedData()); // 復号したデータを渡す
						if (this._acr == null)
						{
					        Debug.LogError("LOADSTEP.WAIT_WWW to acr");
							return false;
						}
						this._loadStep = LOADSTEP.WAIT_ACR;
					}
				}
				else if(TBCacheManager.GetCacheLevel() == TBCacheManager.CacheLevel.ENABLE_CACHE3 )
				{
					// データが復号済みである
					if(this._handle.GetDecryptedData() != null)
					{
						// Cache level 3 with decrypted bytes already present goes straight to the
						// last step without creating a bundle here.
						this._loadStep = LOADSTEP.WAIT_LOADASYNC;
						return false;
					}
				}
			}
			else
			{
				this._loadStep = LOADSTEP.WAIT_SETASSETBUNDLE;
			}
			return false;
		case LOADSTEP.WAIT_WWW:
			if(this._handle._www.isDone == false)
			{
				//	待機
				return false;
			}

			// encryptedData holds DecryptData's output; the WWW is disposed and cleared right
			// after, so its bytes are read only here.
			byte[] encryptedData = DecryptData(this._handle._www.bytes);
			
			this._handle._www.Dispose();
			this._handle._www = null;

			//	復号したデータを取っておく
			if( TBCacheManager.GetCacheLevel() == TBCacheManager.CacheLevel.ENABLE_CACHE2 || TBCacheManager.GetCacheLevel() == TBCacheManager.CacheLevel.ENABLE_CACHE3 )
			{
				// At cache levels 2 and 3 the decrypted bytes stay on _handle for later loads, and
				// their length is recorded in the cache manager under the handle's key.
				this._handle.SetDecryptedData(encryptedData);

				// cache index に保存
				int size = encryptedData.Length;

				TBCacheManager.GetInstance().SetSize(this._handle.key, size);
			}

			// エディタ上ではDecryptedDataにデータがして閉められているが実機にはWebからのデータしかかいとされていない。
			// 負荷低減のためのプリロード処理
			if (TBCacheManager.GetCacheLevel () != TBCacheManager.CacheLevel.DISABLE_CACHE) {
				if (this._preloadType == TBCacheManager.PreloadType.BINARY) {	
					// A binary preload with at most one reference ends here: the bytes are kept
					// but no bundle is created, the reference is released, and the handle is
					// unloaded and removed from the cache manager.
					if (this._handle.GetRef () <= 1) {
						this._isDone = true;
						this._loadStep = LOADSTEP.WAIT_LOADASYNC;
						this._handle.Release ();
						this._handle.UnloadToCache (false);
						TBCacheManager.GetInstance ().RemoveAssetBundle (this._handle.key, false);
						return true;
					}
				}
			}
		
			this._acr = AssetBundle.CreateFromMemory(encryptedData); // 復号したデータを渡す
			if (this._acr == null)
			{
		        Debug.LogError(" LOADSTEP.WAIT_WWW acr" );
		        return false;
			}
			
			this._loadStep = LOADSTEP.WAIT_ACR;
			return false;
		case LOADSTEP.WAIT_ACR:
			if(this._acr.isDone == false)
			{
				return false;
			}
			
			// Storing the bundle on the shared handle lets any load waiting in WAIT_SETASSETBUNDLE
			// go on.
			this._handle.SetAssetBundle(this._acr.assetBundle);
			this._loadStep = LOADSTEP.WAIT_SETASSETBUNDLE;
			return false;
		case LOADSTEP.WAIT_SETASSETBUNDLE:
			//	単独バンドルは何もしない
			if(this._handle.GetAssetBundle() == null)
			{
				// A load begun elsewhere reaches this step without creating the bundle, so it
				// polls until _handle has one.
				return false;
			}

			//	何もしないタイプの場合はここで終わり
			if(this._loadType == LOAD_TYPE.ASSETBUNDLE_LOADASYNC)
			{
				//	タイプ別
				this._request = this._handle.GetAssetBundle().LoadAsync(this._name, this._type);
				this._loadStep = LOADSTEP.WAIT_LOADASYNC;
				return false;
			}

			this._loadStep = LOADSTEP.WAIT_LOADASYNC;
			return false;

		case LOADSTEP.WAIT_LOADASYNC:
			if(this._loadType == LOAD_TYPE.ASSETBUNDLE_LOADASYNC)
			{
				if(this._request.isDone == false)
				{
					return false;
				}
			}
			
			break;
		}
		
		float time = Time.time - this._startTime;
		
		this._isDone = true;
		//	プリロードの場合
		//	（現在の参照数）-1の分だけリファレンスカウントを減らす
		if (this._preloadType != TBCacheManager.PreloadType.DISABLE) {
			// Any preload type releases one reference on _handle when the load completes.
			this._handle.Release ();
		}

		return true;
	}


		// 新規のアウトサイド暗号化
		public static byte[] OutsideDecrypt(byte [] aData)
		{
			byte [] buff;
			// The first four bytes are a header; input shorter than four bytes throws.
			byte [] key = new byte[]{ aData[0], aData[1], aData[2], aData[3] };
			string st = BitConverter.ToString(key);
			// BitConverter renders the header as hyphen-separated hex pairs, which are compared
			// with a fixed marker.
			if (st == "45-4E-42-59")
			{	// EndMessiila暗号化
				byte [] aTarget = aData;
				byte [] aChange;
				
				// Only the bytes after the header go to DecryptData, which drops four more, so 100
				// input bytes give 92.
				aChange = new byte[aTarget.Length - 4];
				System.Array.Copy(aTarget, 4, aChange, 0, aChange.Length);
				buff = DecryptData (aChange);
				
				return buff;
			}
			
			// Without the marker the same array is returned undecrypted.
			return aData;
		}

}	//!class
