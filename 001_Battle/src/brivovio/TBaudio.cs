namespace brivovio
{
	/// <summary>
	/// サウンド
	/// </summary>
	public static class TBaudio
	{
		/// <summary>
		/// グローバルに持つGameObject
		/// </summary>
		static UnityEngine.GameObject _gameMasterObject;

		/// <summary>
		/// CriAtomコンポーネントを持つGameObject
		/// </summary>
		static UnityEngine.GameObject _criAtomObject;

		/// <summary>
		/// サウンドオブジェクト
		/// </summary>
		private class CriSoundObject
		{
			public UnityEngine.GameObject _gameObject = null;
			public CriAtomSource _criAtomSource = null;

			/// <summary>
			/// 無効かどうか
			/// </summary>
			public bool IsInvalid
			{
				get { return	_gameObject == null ||
								_criAtomSource == null;
				}
			}
		}

		/// <summary>
		/// CRI Atomコンポーネント
		/// </summary>
		static CriAtom _criAtom;

		/// <summary>
		/// CRIウェア初期化コンポーネント
		/// </summary>
		static CriWareInitializer _criWareInitializer;

		/// <summary>
		/// グループサウンドオブジェクト
		/// </summary>
		static System.Collections.Generic.Dictionary<uint,CriSoundObject> _groupSoundObject;

		/// <summary>
		/// 音量カテゴリID
		/// </summary>
		public enum VOLUME_CATEGORY_ID
		{
			BGM, 
			SE,
			VOICE
		}

		/// <summary>
		/// 音量カテゴリ文字列
		/// </summary>
		static string[] _volumeCategoryString = { "VOLUME_BGM",
											      "VOLUME_SE",
											      "VOLUME_VOICE" };
		/// <summary>
		/// フェード再生データ
		/// </summary>
		[System.Serializable]
		struct FadePlayData
		{
			/// <summary>
			/// コンストラクタ
			/// </summary>
			/// <param name="handle">ハンドル</param>
			/// <param name="categoryId">ボリュームカテゴリID</param>
			/// <param name="timeLimit">制限時間</param>
			/// <param name="baseVolume">基準になるボリューム値</param>
			public FadePlayData(Handle handle,VOLUME_CATEGORY_ID categoryId,float timeLimit, float baseVolume)
			{
				_handle = handle;
				// Starts full and is decreased each frame by Update, so it holds the time
				// remaining, not the time elapsed.
				_timeCount = timeLimit;
				_limitTimeCount = timeLimit;
				_baseVolume = baseVolume;
				_categoryId = categoryId;
			}
			/// <summary>
			/// フェード値
			/// </summary>
			public float FadeRate
			{
				// Counts down from 1 to 0 as time runs out, e.g. 0.5 s left of a 2 s fade gives
				// 0.25 of the base volume. A time limit of zero divides by zero and gives NaN or
				// infinity.
				get { return _timeCount/_limitTimeCount; }
			}

			/// <summary>
			/// ハンドル
			/// </summary>
			public Handle _handle;
			/// <summary>
			/// 経過時間
			/// </summary>
			public float _timeCount;
			/// <summary>
			/// 制限時間
			/// </summary>
			public float _limitTimeCount;
			/// <summary>
			/// 基準ボリューム
			/// </summary>
			public float _baseVolume;
			/// <summary>
			/// カテゴリ
			/// </summary>
			public VOLUME_CATEGORY_ID _categoryId;
		}

		/// <summary>
		/// フェード再生リスト
		/// </summary>
		static System.Collections.Generic.List<FadePlayData> _fadePlayDataList;
		
		/// <summary>
		/// グループキュー初期化テーブル
		/// </summary>
		struct GroupInitialTable
		{
			/// <summary>
			/// コンストラクタ
			/// </summary>
			/// <param name="index">Index</param>
			/// <param name="cueSheet">キューシート</param>
			/// <param name="groupString">グループ文字列</param>
			/// <param name="pathType">パスタイプ</param>
			public GroupInitialTable(int index, string cueSheet, string groupString, int pathType)
			{
				this.index = index;
				this.cueSheet = cueSheet;
				this.groupString = groupString;
				this.pathType = pathType;
			}

			/// <summary>
			/// インデックス
			/// </summary>
			public int		index;
			/// <summary>
			/// キューシート文字列
			/// </summary>
			public string	cueSheet;
			/// <summary>
			/// グループ文字列
			/// </summary>
			public string	groupString;
			/// <summary>
			/// パスタイプ
			/// </summary>
			public int		pathType;
		}

		/// <summary>
		/// グループキュー初期化テーブル
		/// </summary>
		static GroupInitialTable[] _groupInitialTable = {new GroupInitialTable(0, "Stream", "SOUNDFILEGROUP_STREAM", 1),
														 new GroupInitialTable(1, "Common", "共有", 1),
														 new GroupInitialTable(2, "InGameCommon", "ゲーム中SE", 0),
														 new GroupInitialTable(3, "SeScenario", "シナリオSE", 0),
														 new GroupInitialTable(4, "Voice", "ボイス", 1),
														 new GroupInitialTable(5, "VoiceMenu", "メニュー用ボイス", 1),
														 new GroupInitialTable(6, "VoiceScenario", "シナリオ用ボイス", 0),	//パスタイプはシナリオによって異なる
														 new GroupInitialTable(7, "DownloadStream", "ダウンロードストリーム", 0)};

		/// <summary>
		/// キュー名Dictionary
		/// </summary>
		static System.Collections.Generic.Dictionary<string, int> _cueDictionary = null;

		/// <summary>
		/// サウンドオブジェクトを取得
		/// </summary>
		/// <returns>サウンドオブジェクト</returns>
		public static UnityEngine.GameObject GetAudioObject()
		{
			return _gameMasterObject;
		}

		/// <summary>
		/// CriAtomの有無
		/// </summary>
		public static bool CriAtomExists()
		{
			if(_criAtom != null)
			{
				return true;
			}else{
				return false;
			}
		}

		/// <summary>
		/// 初期化
		/// </summary>
		public static void Initialize()
		{
			//サウンドマスタの作成
			_gameMasterObject = new UnityEngine.GameObject("TBaudio");
			// Kept across scene loads, so the registered ACF and loaded cue sheets outlive any
			// single scene; every group object is parented under this one.
			UnityEngine.Object.DontDestroyOnLoad(_gameMasterObject);
			//グループサウンドオブジェクトの初期化
			_groupSoundObject = new System.Collections.Generic.Dictionary<uint,CriSoundObject>();

			//CriAtomコンポーネントの作成
			_criAtomObject = new UnityEngine.GameObject("CriAtom");
			UnityEngine.Object.DontDestroyOnLoad(_criAtomObject);
			_criAtomObject.transform.parent = _gameMasterObject.transform;
			_criAtom = _criAtomObject.AddComponent<CriAtom>();
			// Relative to the streaming assets folder; the full path is built from it just below
			// before registering.
			_criAtom.acfFile = "Sound/messi.acf";

			//ACFファイルの登録
			string resolvePath;
			resolvePath = System.IO.Path.Combine(CriWare.streamingAssetsPath, _criAtom.acfFile);
			// The ACF must be registered before any cue sheet is added, so this step stays ahead
			// of the LoadGroup calls.
			CriAtomEx.RegisterAcf(null, resolvePath);

			//最低限必要なグループのロード（共有、ストリーム）
			LoadGroup((int)g_const.SOUNDFILEGROUP.STREAM);
			LoadGroup((int)g_const.SOUNDFILEGROUP.SHARED);
			// Group 4 is the "Voice" row of the initial table, loaded by raw index alongside the
			// named stream and shared groups.
			LoadGroup(4);

			//フェード再生リストの初期化
			_fadePlayDataList = new System.Collections.Generic.List<FadePlayData>();
		}

		/// <summary>
		/// キュー名-CueIDディクショナリを作る
		/// </summary>
		public static void BuildCueDictionary()
		{
			//ヌルの場合は新規に作る
			if(_cueDictionary == null)
			{
				// Built lazily by Play(string) on first use; calling again rebuilds from the
				// database instead of adding to stale entries.
				_cueDictionary = new System.Collections.Generic.Dictionary<string, int>();
			}else{
				_cueDictionary.Clear();
			}

			int count = (int)g_db.SoundFile.GetSize();

			for(int i=0;i<count;i++)
			{
				//グループ取得
				int group = (int)g_db.SoundFile.get_soundFileGroup(i);

				//グループによって振り分ける
				switch (group)
				{
				// Only these three groups are looked up by name; cues in any other group can be
				// played by index but not by name.
				case (int)g_const.SOUNDFILEGROUP.SHARED:
				case (int)g_const.SOUNDFILEGROUP.IN_GAME_COMMON:
				case (int)g_const.SOUNDFILEGROUP.SE_SCENARIO:
					//辞書に登録
					_cueDictionary.Add(g_db.SoundFile.get_cue(i), i);
					// Dictionary.Add throws if two sound files in these groups share a cue name,
					// so cue names must be unique across them.
					break;
				default:
					break;
				}
			}
		}

		/// <summary>
		/// 更新
		/// </summary>
		public static void Update()
		{
			//フェード再生リストを走査
			for(int i=0;i<_fadePlayDataList.Count;i++)
			{
				// Set when the fade ends, so the category volume goes back to its base value after
				// the sound is stopped rather than staying at zero.
				bool stopFlag = false;

				//値取得
				FadePlayData data = _fadePlayDataList[i];

				//経過時間を更新
				data._timeCount -= UnityEngine.Time.deltaTime;

				//経過時間をチェック
				if(data._timeCount <= 0.0f)
				{
					//０に固定
					data._timeCount = 0.0f;
					//ストップ
					TBaudio.Stop(data._handle);
					//スキップリスト削除フラグON
					stopFlag = true;
				}

				//ボリューム設定
				TBaudio.SetCategoryVolume(data._categoryId, 
										  stopFlag ? data._baseVolume : data._baseVolume * data.FadeRate);

				//値を戻す
				_fadePlayDataList[i] = data;
			}

			//スキップリストから0になっているのを削除
			_fadePlayDataList.RemoveAll((FadePlayData x) => { return x.FadeRate <= 0.0f; });
		}

		/// <summary>
		/// 初期テーブルからCueシート文字列の取得
		/// </summary>
		/// <param name="index">Index</param>
		/// <returns>Cueシート文字列</returns>
		public static string SoundFileGroup_GetCueSheet(int index)
		{
			// Indices within the built-in table are served from it even before the database is
			// ready, which Initialize relies on; larger indices go to the database. Negative
			// indices throw.
			if (index < _groupInitialTable.Length)
			{
				return _groupInitialTable[index].cueSheet;
			}

			return g_db.SoundFileGroup.get_cueSheet(index);
		}

		/// <summary>
		/// 初期テーブルからパスタイプの取得
		/// </summary>
		/// <param name="index">Index</param>
		/// <returns>パスタイプ</returns>
		public static int SoundFileGroup_GetPathType(int index)
		{
			if (index < _groupInitialTable.Length)
			{
				return _groupInitialTable[index].pathType;
			}

			return g_db.SoundFileGroup.get_pathType(index);
		}

		/// <summary>
		/// グループのロード
		/// </summary>
		/// <param name="groupIndex">グループインデックス</param>
		public static void LoadGroup(int groupIndex)
		{
			//uintにキャスト
			uint	loadGroupIndex = (uint)groupIndex;

			//キー存在のチェック
			if(_groupSoundObject.ContainsKey(loadGroupIndex) == false)
			{
				//グループサウンドオブジェクトの作成
				CriSoundObject groupSoundObject = new CriSoundObject();

				//オーディオオブジェクトの作成
				groupSoundObject._gameObject = new UnityEngine.GameObject(SoundFileGroup_GetCueSheet(groupIndex));
				groupSoundObject._gameObject.transform.parent = TBaudio.GetAudioObject().transform;

				groupSoundObject._criAtomSource = groupSoundObject._gameObject.AddComponent<CriAtomSource>();
				groupSoundObject._criAtomSource.cueSheet = SoundFileGroup_GetCueSheet(groupIndex);

				//辞書に追加
				_groupSoundObject.Add(loadGroupIndex, groupSoundObject);

				//ACBとAWBファイルのパス解決
				string path = string.Empty;
				// Path type 1 reads from the bundled "Sound/" folder; any other value reads from
				// the download folder under persistent data.
				if (SoundFileGroup_GetPathType(groupIndex) == 1)
				{
					//基本フォルダ
					path = "Sound/";
				}else{
					//ダウンロードフォルダ
					path = UnityEngine.Application.persistentDataPath + "/SoundDownload/";
				}
				// For example cue sheet "Common" with type 1 gives "Sound/Common", then ".acb" and
				// ".awb" are appended.
				string resolvePath = path + groupSoundObject._criAtomSource.cueSheet;

				//CueSheetをロードして登録
				CriAtom.AddCueSheet(groupSoundObject._criAtomSource.cueSheet, resolvePath + ".acb", resolvePath + ".awb", null);
			}
		}

		/// <summary>
		/// グループのリリース
		/// </summary>
		/// <param name="groupIndex">グループインデックス</param>
		public static void ReleaseGroup(int groupIndex)
		{
			//uintにキャスト
			uint	releaseGroupIndex = (uint)groupIndex;

			//キー存在のチェック
			if (_groupSoundObject.ContainsKey(releaseGroupIndex) == true)
			{
				//グループサウンドオブジェクトを取得
				CriSoundObject groupSoundObject = _groupSoundObject[releaseGroupIndex];
				//オーディオオブジェクトの破棄
				UnityEngine.Object.Destroy(groupSoundObject._gameObject);
				// Cleared so any reference still held marks itself invalid through IsInvalid.
				groupSoundObject._gameObject = null;
				groupSoundObject._criAtomSource = null;
				//辞書から削除
				_groupSoundObject.Remove(releaseGroupIndex);
				//キューシートから登録解除
				CriAtom.RemoveCueSheet(SoundFileGroup_GetCueSheet(groupIndex));
			}
		}

		/// <summary>
		/// ロード済みかどうか
		/// </summary>
		/// <param name="groupIndex">グループインデックス</param>
		/// <returns>ロード済みならtrue</returns>
		public static bool IsLoadedGroup(int groupIndex)
		{
			//uintにキャスト
			uint	releaseGroupIndex = (uint)groupIndex;

			//キー存在のチェック
			if (_groupSoundObject.ContainsKey(releaseGroupIndex) == true)
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// 初期化された状態のハンドルを取得
		/// </summary>
		/// <returns>初期化されたハンドル</returns>
		public static Handle GetInitializeHandle()
		{
			Handle handle;
			handle = new Handle();
			//初期化値を設定
			handle._valid = false;
			return handle;
		}

		/// <summary>
		/// 再生
		/// </summary>
		/// <param name="index">sound file index</param>
		/// <returns>ハンドル</returns>
		public static Handle Play(int index)
		{
			return Play(index, 1.0f);
		}

		/// <summary>
		/// 再生
		/// </summary>
		/// <param name="name">file name</param>
		/// <param name="volume">ボリューム値 0.0f ~ 1.0f</param>
		/// <returns>ハンドル</returns>
		public static Handle Play(string name, float volume = 1f)
		{
			Handle				handle;

			//初期化値を設定
			handle = new TBaudio.Handle();
			handle._valid = false;

			//辞書が作られていない場合
			if(_cueDictionary == null)
			{
				//辞書を作る
				TBaudio.BuildCueDictionary();
			}

			// Index 0 doubles as "not found": TryGetValue leaves 0 on a miss, so sound file 0 can
			// never be played by name or by index.
			int index = 0;

			//indexを手にいれる
			_cueDictionary.TryGetValue(name, out index);
			
			//0の場合は戻る
			if(index == 0)
			{
				return handle;
			}

			//グループインデックスを取得
			uint	groupIndex = g_db.SoundFile.get_soundFileGroup(index);

			//キー存在のチェック
			if(_groupSoundObject.ContainsKey(groupIndex) == true)
			{
				//グループサウンドオブジェクトを取得
				CriSoundObject groupSoundObject = _groupSoundObject[groupIndex];
				//ボリュームの変更
				groupSoundObject._criAtomSource.volume = volume;
				//再生
				handle._playback = groupSoundObject._criAtomSource.Play(g_db.SoundFile.get_cue(index));
				//有効化
				handle._valid = true;
			}

			return handle;
		}

		/// <summary>
		/// 再生
		/// </summary>
		/// <param name="index">sound file index</param>
		/// <param name="volume">ボリューム値 0.0f ~ 1.0f</param>
		/// <returns>ハンドル</returns>
		public static Handle Play(int index, float volume)
		{
			Handle			handle;

			//初期化値を設定
			handle = new TBaudio.Handle();
			handle._valid = false;

			//0の場合は戻る
			if(index == 0)
			{
				return handle;
			}

			//グループインデックスを取得
			uint	groupIndex = g_db.SoundFile.get_soundFileGroup(index);
			
			//キー存在のチェック
			if(_groupSoundObject.ContainsKey(groupIndex) == true)
			{
				//グループサウンドオブジェクトを取得
				CriSoundObject groupSoundObject = _groupSoundObject[groupIndex];
				//ボリュームの変更
				groupSoundObject._criAtomSource.volume = volume;
				//再生
				handle._playback = groupSoundObject._criAtomSource.Play(g_db.SoundFile.get_cue(index));
				//有効化
				handle._valid = true;
			}

			return handle;
		}

		/// <summary>
		/// キューを指定して再生
		/// </summary>
		/// <param name="groupIndex">グループインデックス</param>
		/// <param name="cueName">キュー名</param>
		/// <returns>ハンドル</returns>
		public static Handle PlayCue(uint groupIndex, string cueName, float volume_ = 1f)
		{
			Handle			handle;

			//初期化値を設定
			handle = new TBaudio.Handle();
			handle._valid = false;

			//キー存在のチェック
			if(_groupSoundObject.ContainsKey(groupIndex) == true)
			{
				//グループサウンドオブジェクトを取得
				CriSoundObject groupSoundObject = _groupSoundObject[groupIndex];

				//ボリュームの変更
				groupSoundObject._criAtomSource.volume = volume_;

				//再生
				handle._playback = groupSoundObject._criAtomSource.Play(cueName);
				//有効化
				handle._valid = true;
			}

			return handle;
		}

		/// <summary>
		/// SEのポーズ
		/// </summary>
		/// <param name="pause">trueでポーズ</param>
		public static void PauseSE(bool pause)
		{
			foreach(var sound in _groupSoundObject)
			{
				// Stream and download-stream groups are left alone, so only effect groups pause;
				// which group holds music is set by the group constants.
				if((sound.Key != (int)g_const.SOUNDFILEGROUP.STREAM) && (sound.Key != (int)g_const.SOUNDFILEGROUP.DOWNLOAD_STREAM))
				{
					sound.Value._criAtomSource.Pause(pause);
				}
			}
		}

		/// <summary>
		/// SEのストップ
		/// </summary>
		public static void StopSE()
		{
			foreach(var sound in _groupSoundObject)
			{
				if((sound.Key != (int)g_const.SOUNDFILEGROUP.STREAM) && (sound.Key !=(int)g_const.SOUNDFILEGROUP.DOWNLOAD_STREAM))
				{
					sound.Value._criAtomSource.Stop();
				}
			}
		}

		/// <summary>
		/// すべてのサウンドをストップ
		/// </summary>
		public static void StopAll()
		{
			if(_groupSoundObject != null)
			{
				foreach (var sound in _groupSoundObject)
				{
					// Unlike PauseSE and StopSE this also stops the stream groups, and it
					// tolerates being called before Initialize.
					sound.Value._criAtomSource.Stop();
				}
			}
		}

		/// <summary>
		/// ストップ
		/// </summary>
		/// <param name="handle">ハンドル</param>
		public static void Stop(Handle handle)
		{
			// An invalid handle, such as one from GetInitializeHandle or a failed Play, is
			// ignored.
			if(handle._valid)
			{
				handle._playback.Stop();
			}
		}

		/// <summary>
		/// ストップ
		/// </summary>
		/// <param name="handle">ハンドル</param>
		/// <param name="ignoreReleaseTime">リリースタイムを無視</param>
		public static void Stop(Handle handle, bool ignoreReleaseTime)
		{
			if(handle._valid)
			{
				handle._playback.Stop(ignoreReleaseTime);
			}
		}

		/// <summary>
		/// フェードアウト処理を行う
		/// </summary>
		/// <param name="handle">ハンドル</param>
		/// <param name="categoryId">ボリュームカテゴリ</param>
		/// <param name="fadeTime">フェードアウトタイム</param>
		public static void FadeOut(Handle handle,VOLUME_CATEGORY_ID categoryId, float fadeTime)
		{
			//データ作成
			FadePlayData data = new FadePlayData(handle, categoryId, fadeTime, GetCategoryVolume(categoryId));
			//リストに追加
			_fadePlayDataList.Add(data);
		}

		/// <summary>
		/// BGMのフェードアウト処理を行う
		/// </summary>
		/// <param name="handle">ハンドル</param>
		/// <param name="fadeTime">フェードアウトタイム</param>
		public static void FadeOutBGM(Handle handle,float fadeTime)
		{
			FadeOut(handle, VOLUME_CATEGORY_ID.BGM, fadeTime);
		}

		/// <summary>
		/// 再生中か判定
		/// </summary>
		/// <param name="handle">ハンドル</param>
		/// <returns>再生中ならtrue</returns>
		public static bool IsPlaying(Handle handle)
		{
			if(handle._valid)
			{
				CriAtomExPlayback.Status	status;
				status = handle._playback.GetStatus();

				// Any state other than Removed counts as playing, including preparation.
				if(status != CriAtomExPlayback.Status.Removed)
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// ボリューム値を設定
		/// </summary>
		/// <param name="categoryId">カテゴリID</param>
		/// <param name="volume">ボリューム値</param>
		public static void SetCategoryVolume(VOLUME_CATEGORY_ID categoryId, float volume)
		{
			int name = (int)categoryId;
			// The enum value indexes the category name array, so enum order and array order must
			// stay in step.
			CriAtom.SetCategoryVolume(_volumeCategoryString[name], volume);
		}

		/// <summary>
		/// ボリューム値を取得
		/// </summary>
		/// <param name="categoryId">カテゴリID</param>
		/// <returns>ボリューム値</returns>
		static private float GetCategoryVolume(VOLUME_CATEGORY_ID categoryId)
		{
			int name = (int)categoryId;
			return CriAtom.GetCategoryVolume(_volumeCategoryString[name]);
		}

		/// <summary>
		/// ハンドル
		/// </summary>
		public struct Handle
		{
			/// <summary>
			/// 再生情報
			/// </summary>
			public CriAtomExPlayback	_playback;
			/// <summary>
			/// この再生情報が有効であるかどうか
			/// </summary>
			public bool					_valid;
		}
	}
}
