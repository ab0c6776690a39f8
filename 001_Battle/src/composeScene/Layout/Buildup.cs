/*
 * Drives the unit build-up panel under the "2DUI" root. Initialize instantiates the layout prefab,
 * wires the number sets, gauges and two buttons, and builds a UnitView whose ActiveView fills in
 * the selected unit's stats, bonus values, icon and level plates. Callers pick a unit with
 * SetUnitKey, then pass the chosen materials to SetMaterialData. That method projects the
 * resulting level and experience, sizes the yellow and red gauges, and enables the build-up button
 * only when materials exist and funds cover the cost. Detail requests travel from the icon up to
 * the handler given to RegisterShowDetailCallaback. Initialize must finish before the other public
 * methods run, since they use the objects it creates.
 */
using System;
using System.Collections;
using UnityEngine;

namespace composeScene.Layout
{
	public class Buildup : UnitLayoutBase
	{
		/// <summary>
		/// Wraps one level plate: a row of digit objects plus a MAX marker, both found by name
		/// under the plate root.
		/// </summary>
		private class LevelView
		{
			private GameObject[] numObject;

			private GameObject nextLvObject;

			public LevelView(GameObject rootObject, string[] numObjectName, string nextLvObjectName)
			{
				numObject = new GameObject[numObjectName.Length];
				for (int i = 0; i < numObjectName.Length; i++)
				{
					numObject[i] = UnitLayoutBase.SearchObject(rootObject, numObjectName[i]);
				}
				nextLvObject = UnitLayoutBase.SearchObject(rootObject, nextLvObjectName);
			}

			/// <summary>
			/// Shows the level as digits when it is below lvMax and hides the marker; at or above
			/// lvMax it shows the marker and hides every digit instead. For example, level 40 with
			/// lvMax 40 shows only the MAX marker.
			/// </summary>
			public void SetValue(int level, int lvMax, string prefix, string numKey = "D02")
			{
				if (level < lvMax)
				{
					nextLvObject.SetActive(false);
					int[] value = AttractInput.AttractUserInput.Singleton.NumberNumData(level);
					UnitLayoutBase.UpdateNumberSprite(numObject, value, prefix, numKey);
					return;
				}
				nextLvObject.SetActive(true);
				for (int i = 0; i < numObject.Length; i++)
				{
					numObject[i].SetActive(false);
				}
			}
		}

		private class UnitView
		{
			private class ActiveView
			{
				/// <summary>
				/// Component added to the unit icon that forwards a click to the handler in
				/// ExecSelect; while that handler is null, clicks do nothing.
				/// </summary>
				private class Clicker : MonoBehaviour
				{
					private UnitLayoutBase.DefaultHandler execSelectHandler;

					public UnitLayoutBase.DefaultHandler ExecSelect
					{
						get
						{
							return execSelectHandler;
						}
						set
						{
							execSelectHandler = value;
						}
					}

					/// <summary>
					/// Needs a Collider already on the object; making it a trigger and adding a
					/// UIButtonMessage routes clicks to UnSelected by name.
					/// </summary>
					private void Start()
					{
						Collider component = base.gameObject.GetComponent<Collider>();
						component.isTrigger = true;
						UIButtonMessage uIButtonMessage = base.gameObject.AddComponent<UIButtonMessage>();
						uIButtonMessage.target = base.gameObject;
						uIButtonMessage.functionName = "UnSelected";
					}

					private void UnSelected()
					{
						if (execSelectHandler != null)
						{
							execSelectHandler();
						}
					}
				}

				/// <summary>
				/// Seconds between switching the icon overlay between rarity and charisma.
				/// </summary>
				private const float INTERVAL_TIME = 3f;

				private float changeTimeCount = 3f;

				private GameObject statusObject;

				private UnitStatusSetter status;

				private GameObject iconObject;

				private UnitIconSetter icon;

				private UnitDetail.StartDetailControl detailControl;

				private LevelView limitLevel;

				private LevelView nextLevel;

				private GameObject rootObject;

				private int keyID;

				private int dispLevel;

				private int dispLevelMax;

				private int dispRarity;

				private UnitLayoutBase.DefaultHandler execSelect;

				/// <summary>
				/// -1 means no overlay has played since the last reset; otherwise 0 for rarity and
				/// 1 for charisma, the value played last.
				/// </summary>
				private int changeCount;

				private Action<int> showDetailHandler;
				public GameObject Root
				{
					get
					{
						return rootObject;
					}
					set
					{
						rootObject = value;
					}
				}

				/// <summary>
				/// Instantiates the status and icon prefabs under their named anchors, adds the
				/// setter components to them, and builds the left (limit) and right (next) level
				/// plates.
				/// </summary>
				public ActiveView(GameObject rootObject, Action<int> showDetailHanler)
				{
					GameObject gameObject = null;
					Root = rootObject;
					gameObject = UnitLayoutBase.SearchObject(rootObject, "BB_UC_UnitStatus_Set_01");
					statusObject = AttractInput.AttractUserInput.Singleton.CreateObjectFromTableNoParent(88);
					// Setting transform.parent keeps the world scale, so the prefab's own local
					// scale is saved and put back after reparenting; the icon below gets the same
					// treatment.
					Vector3 localScale = statusObject.transform.localScale;
					statusObject.transform.parent = gameObject.transform;
					statusObject.transform.localPosition = Vector3.zero;
					statusObject.transform.localScale = localScale;
					status = statusObject.AddComponent<UnitStatusSetter>();
					status.Initialize();
					gameObject = UnitLayoutBase.SearchObject(rootObject, "BB_UnitIcon_001");
					iconObject = AttractInput.AttractUserInput.Singleton.CreateObjectFromTableNoParent(63);
					localScale = iconObject.transform.localScale;
					iconObject.transform.parent = gameObject.transform;
					iconObject.transform.localPosition = Vector3.zero;
					iconObject.transform.localScale = localScale;
					icon = iconObject.AddComponent<UnitIconSetter>();
					icon.Initialize();
					detailControl = iconObject.AddComponent<UnitDetail.StartDetailControl>();
					detailControl.SetCallBack(ShowDetail);
					Clicker clicker = iconObject.AddComponent<Clicker>();
					// execSelect is still unset here; SetInfomation later replaces the Clicker's
					// handler with the one it receives.
					clicker.ExecSelect = execSelect;
					string[] numObjectName = new string[3]
					{
						"Num_LvPlate_L_01",
						"Num_LvPlate_L_02",
						"Num_LvPlate_L_03"
					};
					limitLevel = new LevelView(UnitLayoutBase.SearchObject(rootObject, "Win_LvPlate_L"), numObjectName, "Font_MAX_L");
					string[] numObjectName2 = new string[3]
					{
						"Num_LvPlate_R_01",
						"Num_LvPlate_R_02",
						"Num_LvPlate_R_03"
					};
					nextLevel = new LevelView(UnitLayoutBase.SearchObject(rootObject, "Win_LvPlate_R"), numObjectName2, "Font_MAX_R");
					showDetailHandler = showDetailHanler;
				}

				/// <summary>
				/// Does nothing while the key is 0; otherwise counts down and, when the timer runs
				/// out, flips the overlay and restarts the timer with the returned interval.
				/// SetInfomation zeroes the timer, so the first overlay plays on the next frame.
				/// </summary>
				public void Update()
				{
					if (keyID == 0)
					{
						return;
					}
					changeTimeCount -= Time.deltaTime;
					if (changeTimeCount <= 0f)
					{
						float num = ChangeIconDisp();
						changeTimeCount = num;
					}
				}

				private float ChangeIconDisp()
				{
					// Cycles -1 -> 0 -> 1 -> 0 ..., so after a reset rarity plays first and then
					// the two alternate.
					int displayType = ((changeCount != -1) ? (changeCount ^ 1) : 0);
					return PlayIconDisp(displayType);
				}

				private float PlayIconDisp(int displayType)
				{
					changeCount = displayType;
					return PlayIconDisp(displayType, keyID, icon);
				}

				/// <summary>
				/// Branches on changeCount, which the overload above has just set to displayType;
				/// the interval returned is always 3 seconds.
				/// </summary>
				private float PlayIconDisp(int displayType, int uniqueID, UnitIconSetter iconObj)
				{
					float result = 3f;
					switch (changeCount)
					{
					case 0:
						iconObj.PlayRarity();
						break;
					case 1:
						iconObj.PlayCharisma();
						break;
					}
					return result;
				}

				/// <summary>
				/// With a data unit, activates the root and fills HP and attack from growth values
				/// at the current level, plus weapon name, arms icon, portrait, frame colour,
				/// charisma and rarity (both hidden until the timer plays them), both level plates
				/// and bonus values, then resets the overlay cycle. With unit id 0 it hides the
				/// overlays and the root.
				/// </summary>
				public void SetInfomation(int keyID, int addHp, int addAtk, UnitLayoutBase.DefaultHandler selectHandler)
				{
					this.keyID = keyID;
					int dataUnitId = UnitDataInfo.GetDataUnitId(keyID);
					if (dataUnitId != 0)
					{
						Root.SetActive(true);
						dispRarity = g_db.UnitParam.get_rarity(dataUnitId);
						dispLevel = UnitDataInfo.GetDataLevel(keyID);
						dispLevelMax = GetLimitLevel(dataUnitId);
						int baseUnitHpParameter = UnitDataCalculation.CalcHpGrowthParam(dataUnitId, dispLevel);
						status.SetHP(true, AttractInput.AttractUserInput.Singleton.NumberNumData(baseUnitHpParameter));
						int baseUnitAtkParameter = UnitDataCalculation.CalcViewAtkValueGrowthParam(dataUnitId, dispLevel);
						status.SetAtk(true, AttractInput.AttractUserInput.Singleton.NumberNumData(baseUnitAtkParameter));
						status.SetEquip(true);
						status.SetLevel(false);
						int weapons = g_db.UnitParam.get_weapons(dataUnitId, 0);
						string weaponName = g_db.WeaponParam.get_weaponName(weapons);
						int type = g_db.UnitParam.get_type(dataUnitId);
						status.SetWeaponName(true, weaponName);
						status.SetArmsIcon(true, type);
						icon.SetCharaIcon(dataUnitId);
						icon.SetFrame1(true, UnitIconSetter.GetUnitTypeColor(type));
						execSelect = selectHandler;
						Clicker component = iconObject.GetComponent<Clicker>();
						component.ExecSelect = execSelect;
						int rarity = g_db.UnitParam.get_rarity(dataUnitId);
						int dataCharisma = UnitDataInfo.GetDataCharisma(this.keyID);
						icon.SetCharisma(true, AttractInput.AttractUserInput.Singleton.NumberNumData(dataCharisma));
						icon.DisApearCharisma();
						icon.SetRarity(true, rarity);
						icon.DisApearRarity();
						// Both plates start at the current level; SetNextLevel later overwrites
						// the right plate with the projected level.
						limitLevel.SetValue(dispLevel, dispLevelMax, "Num_CostStock_001_", "D02");
						nextLevel.SetValue(dispLevel, dispLevelMax, "Num_CostStock_001_", "D02");
						changeTimeCount = 0f;
						changeCount = -1;
						detailControl.SetCharaData(keyID, dataUnitId, 0, false, true);
						SetBonusValue(addHp, addAtk);
					}
					else
					{
						changeTimeCount = 0f;
						changeCount = -1;
						icon.DisApearCharisma();
						icon.DisApearRarity();
						Root.SetActive(false);
					}
				}

				/// <summary>
				/// Shows each bonus as the stored bonus plus the pending addition, capped at the
				/// unit's maximum; a stored HP bonus of 6, an addition of 5 and a maximum of 10
				/// display 10.
				/// </summary>
				public void SetBonusValue(int addHp, int addAtk)
				{
					int dataUnitId = UnitDataInfo.GetDataUnitId(keyID);
					int hPBonus = UnitDataInfo.GetHPBonus(keyID);
					int ht_bonus_max = g_db.UnitParam.get_ht_bonus_max(dataUnitId);
					int num = Mathf.Min(ht_bonus_max, hPBonus + addHp);
					int bonusStatus = ConfirmBonusStatus(hPBonus, addHp, ht_bonus_max);
					status.SetHPBonus(true, AttractInput.AttractUserInput.Singleton.NumberNumData(num), bonusStatus);
					int aTKBonus = UnitDataInfo.GetATKBonus(keyID);
					int at_bonus_max = g_db.UnitParam.get_at_bonus_max(dataUnitId);
					int num2 = Mathf.Min(at_bonus_max, aTKBonus + addAtk);
					int bonusStatus2 = ConfirmBonusStatus(aTKBonus, addAtk, at_bonus_max);
					status.SetAtkBonus(true, AttractInput.AttractUserInput.Singleton.NumberNumData(num2), bonusStatus2);
				}

				/// <summary>
				/// Returns 3 when the bonus is already at max, 1 when this addition reaches or
				/// passes it, 0 for a positive addition that stays below it, and 2 when nothing is
				/// added. Example: current 5, add 3, max 8 gives 1; current 5, add 0, max 8 gives
				/// 2.
				/// </summary>
				private int ConfirmBonusStatus(int current, int nextAdd, int max)
				{
					if (current == max)
					{
						return 3;
					}
					if (current + nextAdd >= max)
					{
						return 1;
					}
					if (nextAdd > 0)
					{
						return 0;
					}
					return 2;
				}

				public void SetNextLevel(int nextLevel)
				{
					this.nextLevel.SetValue(nextLevel, dispLevelMax, "Num_CostStock_001_", "D02");
				}

				/// <summary>
				/// Callback given to the detail control; passes the current key up to the handler
				/// supplied at construction.
				/// </summary>
				private void ShowDetail()
				{
					if (showDetailHandler != null)
					{
						showDetailHandler(keyID);
					}
				}

				public void ResetDetalControl()
				{
					detailControl.Reset();
				}

				public int GetUniqueId()
				{
					return keyID;
				}
			}

			private ActiveView activeView;

			private GameObject disableObject;

			/// <summary>
			/// Finds the selected and unselected variants under the root; SetUnitKey shows one and
			/// hides the other.
			/// </summary>
			public UnitView(GameObject rootObject, Action<int> showDetailHandler)
			{
				GameObject rootObject2 = null;
				rootObject2 = UnitLayoutBase.SearchObject(rootObject, "BuildUp_Set01_Selected");
				activeView = new ActiveView(rootObject2, showDetailHandler);
				rootObject2 = UnitLayoutBase.SearchObject(rootObject, "BuildUp_Set01_UnSelected");
				disableObject = rootObject2;
			}

			public void Update()
			{
				activeView.Update();
			}

			/// <summary>
			/// A key whose data unit id is 0 shows the unselected placeholder instead of the stats.
			/// </summary>
			public void SetUnitKey(int keyID, int addHp, int addAtk, UnitLayoutBase.DefaultHandler execSelectHandler)
			{
				int dataUnitId = UnitDataInfo.GetDataUnitId(keyID);
				if (dataUnitId != 0)
				{
					activeView.Root.SetActive(true);
					activeView.SetInfomation(keyID, addHp, addAtk, execSelectHandler);
					disableObject.SetActive(false);
				}
				else
				{
					activeView.Root.SetActive(false);
					disableObject.SetActive(true);
				}
			}

			public void SetBonusValue(int addHp, int addAtk)
			{
				activeView.SetBonusValue(addHp, addAtk);
			}

			public void SetNextLevel(int level)
			{
				activeView.SetNextLevel(level);
			}

			public void ResetDetalControl()
			{
				activeView.ResetDetalControl();
			}
		}

		private const int COMMENT_BUILDUP = 0;

		private const int COMMENT_SHORT_FUNDS = 1;

		private GameObject sceneObject;

		private UnitView unitView;

		private UIWidget unitViewWidget;

		private UISprite yellowGauge;

		private UISprite redGauge;

		private UnitLayoutBase.NumberSet nextNumSet;

		private UnitLayoutBase.NumberSet needExpNumSet;

		private UnitLayoutBase.NumberSet needFundsNumSet;

		private UILabel headerLabel;

		private UIButton baseChangeButton;

		private bool baseChangeFlag;

		private UIButton buildupButton;

		private bool buildupFlag;

		private UILabel buildupButtonLabel;

		private int commentLabelIndex;

		/// <summary>
		/// Indexed by commentLabelIndex: 0 for the normal caption, 1 when money is below the cost.
		/// </summary>
		private string[] commentLabelString = new string[2]
		{
			"Build up",
			"Not enough funds"
		};

		private int keyID;

		private Action<int> showDetailHandler;

		public UIButton GetBuildUpButotn
		{
			get
			{
				return buildupButton;
			}
		}

		protected override GameObject InstanceObject
		{
			get
			{
				return sceneObject;
			}
		}

		public override int[] LODNumbers
		{
			get
			{
				return new int[2] { SCENE_OBJ_ID, BUNDLE_CLIP_ATLAS_ID };
			}
		}

		private const int SCENE_OBJ_ID = 93;

		private const int BUNDLE_CLIP_ATLAS_ID = 97;

		/// <summary>
		/// Coroutine that creates the layout under "2DUI" and resolves every named child used
		/// later. It hooks the two buttons so clicks call PushChangeBaseButton and
		/// PushBuildupButton on this object, then yields one frame before marking itself
		/// initialized.
		/// </summary>
		public override IEnumerator Initialize()
		{
			GameObject rootObject = GameObject.Find("2DUI");
			GameObject unitLayoutObject = AttractInput.AttractUserInput.Singleton.CreateObjectFromTable(93);
			unitLayoutObject.transform.parent = rootObject.transform;
			sceneObject = unitLayoutObject;
			UnitLayoutBase.AttachFont(sceneObject);
			unitView = new UnitView(unitLayoutObject, ShowDetail);
			unitLayoutObject = UnitLayoutBase.SearchObject(sceneObject, "BuildUp_Set02");
			unitViewWidget = unitLayoutObject.GetComponent<UIWidget>();
			UnitLayoutBase.NumberSet.Infomation info = new UnitLayoutBase.NumberSet.Infomation(UnitLayoutBase.SearchObject(sceneObject, "Num_NextLv"), 8, "Num_NextLv_", "D03");
			nextNumSet = new UnitLayoutBase.NumberSet(info);
			info = new UnitLayoutBase.NumberSet.Infomation(UnitLayoutBase.SearchObject(sceneObject, "Num_GetExp"), 8, "Num_GetExp_", "D03");
			needExpNumSet = new UnitLayoutBase.NumberSet(info);
			info = new UnitLayoutBase.NumberSet.Infomation(UnitLayoutBase.SearchObject(sceneObject, "Num_NeedFunds"), 8, "Num_NeedFunds_", "D03");
			needFundsNumSet = new UnitLayoutBase.NumberSet(info);
			yellowGauge = UnitLayoutBase.SearchObject(unitLayoutObject, "Gauge_Yellow").GetComponent<UISprite>();
			redGauge = UnitLayoutBase.SearchObject(unitLayoutObject, "Gauge_Red").GetComponent<UISprite>();
			GameObject buttonObject = UnitLayoutBase.SearchObject(sceneObject, "Btn_BaseChange");
			UIButtonMessage button = buttonObject.AddComponent<UIButtonMessage>();
			button.target = base.gameObject;
			button.functionName = "PushChangeBaseButton";
			baseChangeButton = buttonObject.GetComponent<UIButton>();
			buttonObject = UnitLayoutBase.SearchObject(sceneObject, "Btn_BuildUp");
			button = buttonObject.AddComponent<UIButtonMessage>();
			button.target = base.gameObject;
			button.functionName = "PushBuildupButton";
			buildupButton = buttonObject.GetComponent<UIButton>();
			unitLayoutObject = UnitLayoutBase.SearchObject(buttonObject, "Label_BtnTxt");
			buildupButtonLabel = unitLayoutObject.GetComponent<UILabel>();
			unitLayoutObject = UnitLayoutBase.SearchObject(sceneObject, "Label_Infomation");
			headerLabel = unitLayoutObject.GetComponent<UILabel>();
			// Puts the panel into its empty state with no bonus before it is first shown.
			SetUnitKey(-1, 0, 0);
			RegisterTweenAnimation(sceneObject.GetComponent<TweenPosition>());
			RegisterTweenAnimation(sceneObject.GetComponent<TweenAlpha>());
			yield return null;
			_initialized = true;
		}

		private void Update()
		{
			if (unitView != null)
			{
				unitView.Update();
			}
		}

		/// <summary>
		/// Selects a unit and resets the panel; without a unit the stats fade to 20% alpha and the
		/// base-change button is disabled. The build-up button stays off and the caption returns to
		/// normal until SetMaterialData enables them; the final SetMaterialData(0, 0, 0) clears the
		/// counters and gauges.
		/// </summary>
		public void SetUnitKey(int keyID, int addHp = 0, int addAtk = 0, UnitLayoutBase.DefaultHandler execSelectHandler = null)
		{
			this.keyID = keyID;
			unitView.SetUnitKey(keyID, addHp, addAtk, execSelectHandler);
			int dataUnitId = UnitDataInfo.GetDataUnitId(keyID);
			bool flag = dataUnitId != 0;
			unitViewWidget.alpha = ((!flag) ? 0.2f : 1f);
			// The flags keep the intended button state so SetActive can restore it after the panel
			// is deactivated.
			baseChangeButton.isEnabled = (baseChangeFlag = flag);
			buildupButton.isEnabled = (buildupFlag = false);
			commentLabelIndex = 0;
			buildupButtonLabel.text = commentLabelString[commentLabelIndex];
			int dataLevel = UnitDataInfo.GetDataLevel(keyID);
			unitView.SetNextLevel(dataLevel);
			SetMaterialData(0, 0, 0);
		}

		public void SetBonusValue(int addHp, int addAtk)
		{
			unitView.SetBonusValue(addHp, addAtk);
		}

		/// <summary>
		/// The projected level defaults to the current one; when a key is set, CalculateNextLevel
		/// replaces it with the level reached after gaining lastExp.
		/// </summary>
		public void SetMaterialData(int matCount, int lastExp, int cost)
		{
			int dataUnitId = UnitDataInfo.GetDataUnitId(keyID);
			int dataLevel = UnitDataInfo.GetDataLevel(keyID);
			int num = dataLevel;
			int limitLevel = GetLimitLevel(dataUnitId);
			int exp = 0;
			int valid = 0;
			int showLevelup = 0;
			int growthExpParam = 0;
			int need = 0;
			if (keyID != 0)
			{
				UnitLayoutBase.CalculateNextLevel(UnitDataInfo.GetUnitData(keyID), lastExp, out num, out valid, out showLevelup);
			}
			if (dataLevel < limitLevel)
			{
				exp = UnitDataInfo.GetDataExp(keyID);
				growthExpParam = UnitDataCalculation.CalcExpGrowthParam(dataUnitId, dataLevel + 1);
				// Experience still missing to the next level after this build-up, clamped to zero
				// when displayed; for example, 500 needed, 200 held and 100 gained leaves 200.
				need = growthExpParam - exp - lastExp;
				SetupGauge(exp, growthExpParam, lastExp);
			}
			else
			{
				// At the level limit both gauges are drawn full.
				SetupGauge(1f, 1f, 0f);
			}
			unitView.SetNextLevel(num);
			nextNumSet.UpdateNumber((need >= 0) ? need : 0, "Num_General01_", "D03");
			needExpNumSet.UpdateNumber(lastExp, "Num_General01_", "D03");
			needFundsNumSet.UpdateNumber(cost, "Num_General01_", "D03");
			int money = TBsingletonMonoBehaviour<UserInfo>.Instance.GetMoney();
			// The button needs at least one material and enough money; short funds also switch the
			// caption to the second string.
			bool isEnabled = matCount > 0;
			commentLabelIndex = 0;
			if (money < cost)
			{
				commentLabelIndex = 1;
				isEnabled = false;
			}
			buildupButtonLabel.text = commentLabelString[commentLabelIndex];
			buildupButton.isEnabled = (buildupFlag = isEnabled);
		}

		public void SetHeaderLabel(string headerString)
		{
			headerLabel.text = headerString;
		}

		/// <summary>
		/// Yellow shows current progress and red the progress after adding next, capped at
		/// maxValue, with negative ratios raised to 0. With 200, 500 and 100, the yellow fill is
		/// 0.4 and the red 0.6.
		/// </summary>
		private void SetupGauge(float nowValue, float maxValue, float next)
		{
			float num = nowValue + next;
			num = ((num >= maxValue) ? maxValue : num);
			float ratio = ((nowValue / maxValue >= 0f) ? (nowValue / maxValue) : 0f);
			yellowGauge.fillAmount = ratio;
			ratio = ((num / maxValue >= 0f) ? (num / maxValue) : 0f);
			redGauge.fillAmount = ratio;
		}

		public static int GetLimitLevel(int unitId)
		{
			return g_db.UnitParam.get_levelMax(unitId);
		}

		public void RegisterShowDetailCallaback(Action<int> handler)
		{
			showDetailHandler = handler;
		}

		/// <summary>
		/// Drops requests for key 0 and any made before a handler is registered.
		/// </summary>
		private void ShowDetail(int keyID)
		{
			if (showDetailHandler != null && keyID != 0)
			{
				showDetailHandler(keyID);
			}
		}

		public void ResetDetalControl()
		{
			unitView.ResetDetalControl();
		}

		/// <summary>
		/// Applies the stored flags only when the panel is initialized and active after the base
		/// call, so a button is enabled only if the panel is active and the last state allowed it.
		/// </summary>
		public override void SetActive(bool flag)
		{
			base.SetActive(flag);
			if (IsInitialized && IsActive())
			{
				buildupButton.isEnabled = flag && buildupFlag;
				baseChangeButton.isEnabled = flag && baseChangeFlag;
			}
		}

		public override void SetVisibility(bool flag)
		{
			base.SetVisibility(flag);
			if (sceneObject != null)
			{
				sceneObject.SetActive(flag);
			}
		}
	}
}

/// <summary>
/// Adds no members; gives the Buildup layout a second name in the global namespace.
/// </summary>
internal class UnitLayoutBuildup : composeScene.Layout.Buildup
{
}
