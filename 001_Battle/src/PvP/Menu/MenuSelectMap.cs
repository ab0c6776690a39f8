/*
 * Runs a map selection screen that lists the missions for the current event class and shows one at
 * a time with a row of wave preview images. Arrow taps or horizontal flicks switch missions, and
 * tapping the frame cycles waves. Initialize wires the buttons and tween controllers, and
 * SetupObject shows the first mission and plays the frame-in. The decision button stores the
 * chosen mission id on the scene manager and then opens unit selection. Mission changes switch
 * input off, and their coroutine, kept in _CoroutineBackup, switches it back on.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using AttractInput;
using Common;
using brivovio;
using UnityEngine;

namespace PvP.Menu
{
	internal class MenuSelectMap : MenuBase
	{
		private const int TWEENGROUP_MAP = 0;

		private const int TWEENGROUP_WAVE = 1;

		private const int TWEENGROUP_MAP_RIGHT = 2;

		private const int TWEENGROUP_MAP_LEFT = 3;

		private GameObject _objRightMapArrow;

		private GameObject _objLeftMapArrow;

		private GameObject _objSelectBtn;

		private GameObject _objMapParent;

		private GameObject _objMissionNameLabel;

		private GameObject _objWaveSelectBtn;

		private GameObject _objWaveNumLabel;

		private List<int> _missionIdList = new List<int>();

		private List<string> _mapCutSprite = new List<string>();

		private List<GameObject> _mapList = new List<GameObject>();

		/// <summary>
		/// Index 0 drives the wave-change tween, and indexes 1 and 2 drive the mission-change
		/// tweens. They are registered with tween groups 2, 3 and 4.
		/// </summary>
		private TweenController[] _tweenFade = new TweenController[3];

		private int _totalMissionNum;

		private int _currentMapIndex;

		private int _waveNum;

		private int _currentWave;

		/// <summary>
		/// Holds the running transition or delay coroutine. A non-null value means a transition is
		/// in progress, which btnLTap checks and StartFrameOut stops.
		/// </summary>
		private IEnumerator _CoroutineBackup;

		private GameObject _objTr;

		private BaseUIButton _selectButton;

		public static MenuSelectMap CreateComponent(SceneManager manager)
		{
			GameObject gameObject = AttractUserInput.Singleton.CreateObjectFromTable(305);
			gameObject.SetActive(true);
			return gameObject.AddComponent<MenuSelectMap>().SetupManager<MenuSelectMap>(manager);
		}

		/// <summary>
		/// Loads the three bundles one after another and marks the menu loaded only after all of
		/// them finish.
		/// </summary>
		public override IEnumerator LoadResource()
		{
			yield return StartCoroutine(LoadBundleResource(392));
			yield return StartCoroutine(LoadBundleResource(393));
			yield return StartCoroutine(LoadBundleResource(394));
			_isLoaded = true;
		}

		public override void PreloadResource()
		{
			PreloadBundleResource(392, TBCacheManager.PreloadType.BINARY);
			PreloadBundleResource(393, TBCacheManager.PreloadType.BINARY);
			PreloadBundleResource(394, TBCacheManager.PreloadType.BINARY);
		}

		public override IEnumerator Initialize()
		{
			// The arrow under Arrow_L_Set steps to the previous mission and the one under
			// Arrow_R_Set steps to the next, whatever the field names say.
			_objRightMapArrow = base.transform.Find("Arrow_L_Set/Btn_Arrow_L").gameObject;
			_objRightMapArrow.GetComponent<UIButton>().onClick.Add(new EventDelegate(btnLTap));
			_objLeftMapArrow = base.transform.Find("Arrow_R_Set/Btn_Arrow_L").gameObject;
			_objLeftMapArrow.GetComponent<UIButton>().onClick.Add(new EventDelegate(btnRTap));
			_objSelectBtn = base.transform.Find("Window_Set/Btn_Decision").gameObject;
			_objMapParent = base.transform.Find("MapImg_Set").gameObject;
			_objWaveSelectBtn = base.transform.Find("Window_Set/Frame").gameObject;
			_objWaveSelectBtn.GetComponent<UIButton>().onClick.Add(new EventDelegate(frameTap));
			_objMissionNameLabel = base.transform.Find("Window_Set/Label_Place").gameObject;
			_objWaveNumLabel = base.transform.Find("Window_Set/Label_Wave").gameObject;
			base.transform.Find("Window_Set/Label_Header").GetComponent<UILabel>().text = g_db.UIMessageTable.get_message(500);
			GameObject obj = SearchObject(base.gameObject, "Btn_Decision");
			_selectButton = obj.AddComponent<BaseUIButton>();
			// The decision callback can only be registered once the added BaseUIButton reports
			// itself initialized, so this waits one frame at a time.
			while (!_selectButton.isInitialized)
			{
				yield return null;
			}
			_selectButton.RegisterDefaultClickCallback(OnClickEnterButton);
			_tweenController = base.gameObject.AddComponent<TweenController>();
			_tweenController.RegisterTweenAnimations(base.gameObject, 1);
			for (int i = 0; i < 3; i++)
			{
				_tweenFade[i] = base.gameObject.AddComponent<TweenController>();
				_tweenFade[i].RegisterTweenAnimations(base.gameObject, i + 2);
			}
			AttachFont(base.gameObject);
			isInitialized = true;
		}

		/// <summary>
		/// Input stays off during setup. The interruption edit data is removed and the first
		/// mission is shown before the frame-in starts, and finishedCallback runs when the frame-in
		/// ends.
		/// </summary>
		public override IEnumerator SetupObject(DataManager _dataManager, Action finishedCallback)
		{
			SetActive(false);
			_dataManager.RemoveInterruptionEditData();
			_currentMapIndex = 0;
			setMap();
			_tweenController.SetupFinishedValue();
			SetupReturnCallback();
			yield return null;
			StartFrameIn(delegate
			{
				finishedCallback();
			});
		}

		public override void StartFrameOut(Action finishedCallback)
		{
			// A pending transition is stopped here so it cannot switch input back on after the
			// screen leaves.
			if (_CoroutineBackup != null)
			{
				StopCoroutine(_CoroutineBackup);
				_CoroutineBackup = null;
			}
			SetActiveBackKey(false);
			SetActive(false);
			base.StartFrameOut(finishedCallback);
		}

		private void OnClickEnterButton(int value)
		{
			if (IsActive())
			{
				StartFrameOut(delegate
				{
					// The mission id is read when the frame-out finishes, using the mission index
					// at that moment.
					_sceneManager.battleMissionId = _missionIdList[_currentMapIndex];
					_sceneManager.ChangeMenu(PvPMenuType.UNITSELECT);
				});
			}
		}

		protected override void OnClickReturn()
		{
			if (IsActive())
			{
				StartFrameOut(delegate
				{
					_sceneManager.ChangeMenu(PvPMenuType.EVENT_INFO_VIEW);
				});
			}
		}

		protected override void Update()
		{
			base.Update();
			if (IsActive())
			{
				TBinput.TouchDirection direction = TBinput.TouchDirection.DONOT;
				bool flick = TBinput.GetFlick(ref direction, 2f);
				// A leftward flick acts like the next-mission arrow and a rightward flick like the
				// previous one. The value 2 is the threshold passed to GetFlick.
				if (flick && direction == TBinput.TouchDirection.LEFT)
				{
					btnRTap();
				}
				else if (flick && direction == TBinput.TouchDirection.RIGHT)
				{
					btnLTap();
				}
			}
		}

		private void setMap()
		{
			_missionIdList.Clear();
			// Reads up to five mission slots for the event's class. Zero slots are skipped, so the
			// list keeps only set ids in slot order.
			for (int i = 0; i < 5; i++)
			{
				int num = g_db.PvPMissionParam.get_missionIdArray(DataManager.GetObject().EventInfo.classId, i);
				if (num != 0)
				{
					_missionIdList.Add(num);
				}
			}
			_totalMissionNum = _missionIdList.Count;
			if (_missionIdList.Count <= 0)
			{
				Debug.LogError("_missionIdList.Count <= 0");
				return;
			}
			_objMissionNameLabel.GetComponent<UILabel>().text = g_db.MissionBattleParam.get_missionName(_missionIdList[_currentMapIndex]);
			_currentWave = 0;
			setWave();
		}

		private void setWave()
		{
			int missionId = _missionIdList[_currentMapIndex];
			string message = g_db.UIMessageTable.get_message(466);
			_objWaveNumLabel.GetComponent<UILabel>().text = string.Format(message, _currentWave + 1);
			_waveNum = g_db.MissionBattleParam.get_waveNum(missionId);
			int captureAtlasLabel = g_db.MissionBattleParam.get_captureAtlasLabel(missionId);
			_mapCutSprite.Clear();
			for (int i = 0; i < _waveNum; i++)
			{
				string captureSpriteNames = g_db.MissionBattleParam.get_captureSpriteNames(missionId, i);
				_mapCutSprite.Add(captureSpriteNames);
			}
			_mapList.Clear();
			for (int j = 0; j < _objMapParent.transform.childCount; j++)
			{
				GameObject gameObject = SearchObject(_objMapParent, "Map0" + (j + 1));
				if (_waveNum > j)
				{
					_mapList.Add(gameObject);
					gameObject.SetActive(true);
					// Visible slot j shows wave j + _currentWave - 1, wrapped once into
					// 0.._waveNum-1, which puts the current wave in the second slot. With 3 waves
					// and _currentWave 0, slot 0 gets -1 + 3 = 2, slot 1 gets 0 and slot 2 gets 1.
					// One wrap is enough because both j and _currentWave are below _waveNum.
					int index = j + _currentWave - 1;
					if (index >= _waveNum)
					{
						index -= _waveNum;
					}
					else if (index < 0)
					{
						index += _waveNum;
					}
					UISprite component = gameObject.GetComponent<UISprite>();
					component.atlas = AttractUserInput.Singleton.GetAtlas(captureAtlasLabel);
					component.spriteName = _mapCutSprite[index];
				}
				else
				{
					gameObject.SetActive(false);
				}
			}
		}

		/// <summary>
		/// Steps to the previous mission, wrapping from the first to the last, and ignores taps
		/// while a transition is running.
		/// </summary>
		private void btnLTap()
		{
			if (IsActive())
			{
				if (_CoroutineBackup != null)
				{
					return;
				}
				_currentMapIndex--;
				if (_currentMapIndex < 0)
				{
					_currentMapIndex = _totalMissionNum - 1;
				}
				setMap();
				// The new mission's content is set before the animation starts, and input stays
				// off until ChangeMapLeft turns it back on.
				_CoroutineBackup = ChangeMapLeft();
				StartCoroutine(_CoroutineBackup);
				SetActive(false);
			}
		}

		/// <summary>
		/// Plays _tweenFade[2] forward and waits for it to stop, then plays _tweenFade[1] in
		/// reverse. ChangeMapRight uses the same pair the other way round.
		/// </summary>
		private IEnumerator ChangeMapLeft()
		{
			_tweenFade[2].PlayFoward();
			while (!_tweenFade[2].IsStopAnimation())
			{
				yield return null;
			}
			_tweenFade[1].PlayReverse();
			while (!_tweenFade[1].IsStopAnimation())
			{
				yield return null;
			}
			SetActive(true);
			_CoroutineBackup = null;
		}

		/// <summary>
		/// Steps to the next mission, wrapping from the last back to the first, then plays the
		/// right transition.
		/// </summary>
		private void btnRTap()
		{
			if (IsActive())
			{
				_currentMapIndex++;
				if (_currentMapIndex >= _totalMissionNum)
				{
					_currentMapIndex = 0;
				}
				setMap();
				_CoroutineBackup = ChangeMapRight();
				StartCoroutine(_CoroutineBackup);
				SetActive(false);
			}
		}

		private IEnumerator ChangeMapRight()
		{
			_tweenFade[1].PlayFoward();
			while (!_tweenFade[1].IsStopAnimation())
			{
				yield return null;
			}
			_tweenFade[2].PlayReverse();
			while (!_tweenFade[2].IsStopAnimation())
			{
				yield return null;
			}
			SetActive(true);
			_CoroutineBackup = null;
		}

		private void frameTap()
		{
			if (IsActive())
			{
				// Advances the wave and wraps to 0 after the last one, so with 4 waves the label
				// runs 1, 2, 3, 4, 1.
				_currentWave++;
				if (_currentWave >= _waveNum)
				{
					_currentWave = 0;
				}
				setWave();
				string message = g_db.UIMessageTable.get_message(466);
				_objWaveNumLabel.GetComponent<UILabel>().text = string.Format(message, _currentWave + 1);
				_tweenFade[0].PlayFoward();
			}
		}

		/// <summary>
		/// Waits duration seconds of real time, unaffected by Time.timeScale, then runs callback.
		/// Keeping the coroutine in _CoroutineBackup makes it count as a transition.
		/// </summary>
		private void delayPlayTween(float duration, Action callback)
		{
			_CoroutineBackup = delayPlayTweenCoroutine(duration, callback);
			StartCoroutine(_CoroutineBackup);
		}

		private IEnumerator delayPlayTweenCoroutine(float duration, Action callback)
		{
			float time = Time.realtimeSinceStartup;
			while (Time.realtimeSinceStartup < time + duration)
			{
				yield return null;
			}
			if (callback != null)
			{
				callback();
			}
			_CoroutineBackup = null;
		}

		/// <summary>
		/// Restarts every child TweenColor in the given group in the chosen direction. Returns the
		/// longest duration among them, or 0 if none match.
		/// </summary>
		private float playerTweenColor(GameObject targetObject, int tweenGroup, bool isForward = true)
		{
			float result = 0f;
			TweenColor[] componentsInChildren = targetObject.GetComponentsInChildren<TweenColor>();
			if (componentsInChildren.Length > 0)
			{
				TweenColor[] array = componentsInChildren;
				foreach (TweenColor tweenColor in array)
				{
					if (tweenColor.tweenGroup == tweenGroup)
					{
						tweenColor.ResetToBeginning();
						tweenColor.Play(isForward);
						if (tweenColor.duration > result)
						{
							result = tweenColor.duration;
						}
					}
				}
			}
			return result;
		}
	}
}
