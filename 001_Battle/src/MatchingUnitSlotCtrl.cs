/*
 * Manages the four member slots of a matching lobby. Initialize builds each slot's widget from a
 * prefab table and places it under a named anchor. It attaches an icon button routed to one of
 * four click handlers, fills slot 0 with the local leader unit outside coop mode, and hides the
 * other slots. MatchUnitSlotSet holds per-slot data (unit, player number, ownership, active flag)
 * and forwards display changes to its MemberSet, which edits the widget's sprites, labels, ready
 * marker and show/hide tweens. Initialize must run before any other member because it allocates
 * the slot array; the query methods then scan that array.
 */
using UnityEngine;

public class MatchingUnitSlotCtrl : MonoBehaviour
{
	public void Initialize(bool isCoopMode)
	{
		// Every other method reads this array, so none of them can run before Initialize; calling
		// Initialize again replaces all four slot objects with new ones.
		this._unitSlotSet = new MatchingUnitSlotCtrl.MatchUnitSlotSet[4];
		this.composeInput = false;
		this.myneSlotNum = 0;
		// Anchor children that each slot's widget is parented under, indexed by slot number;
		// array2 holds the matching placeholder objects shown while a slot is empty.
		string[] array = new string[]
		{
			"BB_Btn_MatchingMemberUnit_001",
			"BB_Btn_MatchingMemberUnit_002",
			"BB_Btn_MatchingMemberUnit_003",
			"BB_Btn_MatchingMemberUnit_004"
		};
		string[] array2 = new string[]
		{
			"Empty_Set01",
			"Empty_Set02",
			"Empty_Set03",
			"Empty_Set04"
		};
		for (int i = 0; i < 4; i++)
		{
			this._unitSlotSet[i] = new MatchingUnitSlotCtrl.MatchUnitSlotSet();
			this._unitSlotSet[i].slotNo = i;
			GameObject gameObject = AttractInput.AttractUserInput.Singleton.CreateObjectFromTableNoParent(129);
			// Local scale is saved before reparenting and written back afterwards, because
			// assigning Transform.parent keeps world scale and would otherwise change the prefab's
			// local scale under the anchor.
			Vector3 localScale = gameObject.transform.localScale;
			Transform transform = base.transform.Find(array[i]);
			gameObject.transform.parent = transform;
			gameObject.transform.localScale = localScale;
			AttractInput.AttractUserInput.Singleton.SettingRodinFont(gameObject);
			this._unitSlotSet[i].CreateMemberSet(gameObject);
			GameObject go = AttractInput.AttractUserInput.Singleton.SearchObject(gameObject, "UnitIcon_Chr_BB");
			// The icon button is created from another table entry and placed at the origin of the
			// widget's "UnitIcon_Chr_BB" child, keeping its own local scale.
			GameObject gameObject2 = AttractInput.AttractUserInput.Singleton.CreateObjectFromTableNoParent(63);
			Vector3 localScale2 = gameObject2.transform.localScale;
			gameObject2.transform.parent = go.transform;
			gameObject2.transform.localPosition = Vector3.zero;
			gameObject2.transform.localScale = localScale2;
			gameObject2.GetComponent<UIButton>();
			this.SetUnitMemberBtnEvent(i, gameObject2);
			transform = base.transform.Find(array2[i]);
			this._unitSlotSet[i].emptyDispSet = transform;
			this._unitSlotSet[i].SetMemberReady(false);
			// This must come before the SetIsMyneChara, SetMemberChara and SetMemberLevel calls
			// below, since they all go through the UnitIconSetter added here.
			this._unitSlotSet[i].IconSetInitialize(gameObject2);
			// Only outside coop mode is slot 0 filled locally, with the leader unit, player number
			// 0 and the user's rank and name; in coop mode all four slots start empty and
			// myneSlotNum stays 0.
			if (!isCoopMode && i == 0)
			{
				this._unitSlotSet[i].playerNo = i;
				this._unitSlotSet[i].SetIsMyneChara(true);
				int leaderRegId = TBsingletonMonoBehaviour<ComposeMgr.UnitComposeManager>.Instance.GetLeaderRegId();
				this._unitSlotSet[i].myneUnitUniqueId = leaderRegId;
				this._unitSlotSet[i].SetMemberChara(UnitDataInfo.GetDataUnitId(leaderRegId));
				int dataLevel = UnitDataInfo.GetDataLevel(leaderRegId);
				// The max flag is true once the leader's level reaches the unit's level cap, e.g.
				// level 80 with a cap of 80 gives true.
				this._unitSlotSet[i].SetMemberLevel(true, dataLevel, dataLevel >= g_db.UnitParam.get_levelMax(this._unitSlotSet[i].unitId));
				this._unitSlotSet[i].SetMemberRank(TBsingletonMonoBehaviour<UserInfo>.Instance.GetRank());
				this._unitSlotSet[i].SetMemberName(TBsingletonMonoBehaviour<UserInfo>.Instance.GetUserName());
				this._unitSlotSet[i].playerName = TBsingletonMonoBehaviour<UserInfo>.Instance.GetUserName();
				this._unitSlotSet[i].emptyDispSet.gameObject.SetActive(false);
				this._unitSlotSet[i].SetMemberPlayerNo(this._unitSlotSet[i].playerNo);
				this.myneSlotNum++;
			}
			else
			{
				// Empty slot: unit 0 draws the neutral frame with no weapon, and Active(false)
				// plays the hide tweens and shows the placeholder.
				this._unitSlotSet[i].SetIsMyneChara(false);
				this._unitSlotSet[i].myneUnitUniqueId = 0;
				this._unitSlotSet[i].SetMemberChara(0);
				this._unitSlotSet[i].SetMemberName(string.Empty);
				this._unitSlotSet[i].SetMemberLevel(false, 0, false);
				this._unitSlotSet[i].Active(false);
			}
		}
	}

	public MatchingUnitSlotCtrl.MatchUnitSlotSet GetUnitSlot(int slot_no)
	{
		// No bounds check is made; slot_no must be 0 to 3.
		return this._unitSlotSet[slot_no];
	}

	public int GetUnitSlotIndex(MatchingUnitSlotCtrl.MatchUnitSlotSet slotSet)
	{
		// Compares by reference and returns -1 when the object is not one of this controller's
		// slots.
		for (int i = 0; i < 4; i++)
		{
			if (this._unitSlotSet[i] == slotSet)
			{
				return i;
			}
		}
		return -1;
	}

	/// <summary>
	/// UIButtonMessage calls the named method on this GameObject, so each name must match one of
	/// the four OnClick_BtnMathcingMember methods below exactly.
	/// </summary>
	private void SetUnitMemberBtnEvent(int index, GameObject go)
	{
		string[] array = new string[]
		{
			"OnClick_BtnMathcingMember1",
			"OnClick_BtnMathcingMember2",
			"OnClick_BtnMathcingMember3",
			"OnClick_BtnMathcingMember4"
		};
		if (go != null)
		{
			UIButtonMessage uibuttonMessage = go.AddComponent<UIButtonMessage>();
			uibuttonMessage.target = base.gameObject;
			uibuttonMessage.functionName = array[index];
		}
	}

	public void SetBtnEvent(MatchingUnitSlotCtrl.InputUnitBtnEvent cb)
	{
		this.unitBtnEvent = cb;
	}

	/// <summary>
	/// Clicks are ignored unless composeInput is set and the slot belongs to the local player; the
	/// callback receives the slot object, not its index.
	/// </summary>
	protected void Onclick_BtnMember(int index)
	{
		if (!this.composeInput)
		{
			return;
		}
		if (!this._unitSlotSet[index].isMyne)
		{
			return;
		}
		if (this.unitBtnEvent != null)
		{
			this.unitBtnEvent(this._unitSlotSet[index]);
		}
	}

	protected void OnClick_BtnMathcingMember1()
	{
		this.Onclick_BtnMember(0);
	}

	protected void OnClick_BtnMathcingMember2()
	{
		this.Onclick_BtnMember(1);
	}

	protected void OnClick_BtnMathcingMember3()
	{
		this.Onclick_BtnMember(2);
	}

	protected void OnClick_BtnMathcingMember4()
	{
		this.Onclick_BtnMember(3);
	}

	/// <summary>
	/// True only when the local player owns two or more slots and slotNo is one of them other than
	/// the first owned slot in array order. Example: owned slots 0 and 2, slotNo 2 gives true,
	/// slotNo 0 gives false; with a single owned slot the result is always false.
	/// </summary>
	public bool IsEnableRemoveCharaSlot(int slotNo)
	{
		int num = 0;
		for (int i = 0; i < this._unitSlotSet.Length; i++)
		{
			if (this._unitSlotSet[i].isMyne)
			{
				num++;
			}
		}
		if (num > 1)
		{
			bool flag = true;
			for (int j = 0; j < this._unitSlotSet.Length; j++)
			{
				if (this._unitSlotSet[j].isMyne)
				{
					if (!flag && this._unitSlotSet[j].slotNo == slotNo)
					{
						return true;
					}
					flag = false;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Only owned slots are checked, so a unique id held in another player's slot is not reported;
	/// the active flag is not checked here.
	/// </summary>
	public bool IsSelectedUnit(int uniqueId)
	{
		bool result = false;
		for (int i = 0; i < this._unitSlotSet.Length; i++)
		{
			if (this._unitSlotSet[i].isMyne && this._unitSlotSet[i].myneUnitUniqueId == uniqueId)
			{
				result = true;
				break;
			}
		}
		return result;
	}

	/// <summary>
	/// Deselects the icons of active slots owned by the local player; other slots are left
	/// unchanged.
	/// </summary>
	public void MyneAllUnitNotSelect()
	{
		for (int i = 0; i < this._unitSlotSet.Length; i++)
		{
			if (this._unitSlotSet[i].IsActive)
			{
				if (this._unitSlotSet[i].isMyne)
				{
					this._unitSlotSet[i].MemberIconSelect(false);
				}
			}
		}
	}

	/// <summary>
	/// Returns true as soon as a second active slot is found; it counts active slots, not distinct
	/// players.
	/// </summary>
	public bool IsNotOnlyHost()
	{
		int num = 0;
		for (int i = 0; i < this._unitSlotSet.Length; i++)
		{
			if (this._unitSlotSet[i].IsActive)
			{
				num++;
				if (num > 1)
				{
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Any inactive slot makes the result false, so all four slots must be active and showing the
	/// ready marker.
	/// </summary>
	public bool IsAllMemberReady()
	{
		for (int i = 0; i < this._unitSlotSet.Length; i++)
		{
			if (this._unitSlotSet[i].IsActive)
			{
				if (!this._unitSlotSet[i].IsMemberReady())
				{
					return false;
				}
			}
			else
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Reports the ready state of the first active owned slot in array order only, and false when
	/// the local player has no active slot.
	/// </summary>
	public bool IsMyneReadyStatus()
	{
		for (int i = 0; i < this._unitSlotSet.Length; i++)
		{
			if (this._unitSlotSet[i].IsActive && this._unitSlotSet[i].isMyne)
			{
				return this._unitSlotSet[i].IsMemberReady();
			}
		}
		return false;
	}

	/// <summary>
	/// True when any active slot carries player number 3, the highest of the four numbers; the
	/// slots are not counted.
	/// </summary>
	public bool IsAllMember_Filled()
	{
		for (int i = 0; i < this._unitSlotSet.Length; i++)
		{
			if (this._unitSlotSet[i].IsActive)
			{
				if (this._unitSlotSet[i].playerNo == 3)
				{
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// A looked-up chara id of 0 never matches, so such a unit is never reported as a duplicate;
	/// only active owned slots are compared.
	/// </summary>
	public bool IsSetSameCharacter(int unitId)
	{
		bool result = false;
		int charaId = g_db.UnitParam.get_charaId(unitId);
		for (int i = 0; i < this._unitSlotSet.Length; i++)
		{
			if (this._unitSlotSet[i].IsActive)
			{
				if (this._unitSlotSet[i].isMyne)
				{
					int charaId2 = g_db.UnitParam.get_charaId(this._unitSlotSet[i].unitId);
					if (charaId != 0 && charaId2 == charaId)
					{
						result = true;
						break;
					}
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Slot count, matching the four anchors, placeholders and click handlers.
	/// </summary>
	public const int UNIT_NUM_MAX = 4;

	protected MatchingUnitSlotCtrl.MatchUnitSlotSet[] _unitSlotSet;

	/// <summary>
	/// Gates member-button clicks; Initialize clears it and nothing in this class sets it to true.
	/// </summary>
	public bool composeInput;

	/// <summary>
	/// Counts slots given to the local player during Initialize: 1 outside coop mode, 0 in coop
	/// mode. This class never changes it afterwards.
	/// </summary>
	public int myneSlotNum;

	private MatchingUnitSlotCtrl.InputUnitBtnEvent unitBtnEvent;

	public class MemberSet
	{
		/// <summary>
		/// The ready marker is looked up once at this path; SetReady and IsReadyActive both rely on
		/// it, so the prefab must contain that child.
		/// </summary>
		public MemberSet(GameObject set_obj)
		{
			this._Btn_MatchingMemberUnit_Set01 = set_obj;
			Transform transform = this._Btn_MatchingMemberUnit_Set01.transform.Find("Btn_MatchingMemberUnit/Ready_Set01");
			this._readyDispSet = transform;
		}

		public UnitIconSetter IconSetter
		{
			get
			{
				return this._iconSetter;
			}
			set
			{
				this._iconSetter = value;
			}
		}

		/// <summary>
		/// Hiding plays the alpha and position tweens in reverse, and the object is deactivated by
		/// EndDisable only when the alpha tween finishes, so without a TweenAlpha it stays active.
		/// Showing activates the object first so the forward tweens can run, and clears onFinished
		/// so a pending EndDisable from an earlier hide cannot deactivate it afterwards.
		/// </summary>
		public void MemberActive(bool isActive)
		{
			if (!isActive)
			{
				TweenAlpha component = this._Btn_MatchingMemberUnit_Set01.GetComponent<TweenAlpha>();
				if (component != null)
				{
					component.PlayReverse();
					component.onFinished.Clear();
					component.onFinished.Add(new EventDelegate(new EventDelegate.Callback(this.EndDisable)));
				}
				TweenPosition component2 = this._Btn_MatchingMemberUnit_Set01.GetComponent<TweenPosition>();
				if (component2 != null)
				{
					component2.PlayReverse();
				}
			}
			else
			{
				this._Btn_MatchingMemberUnit_Set01.SetActive(true);
				TweenAlpha component = this._Btn_MatchingMemberUnit_Set01.GetComponent<TweenAlpha>();
				if (component != null)
				{
					component.PlayForward();
					component.onFinished.Clear();
				}
				TweenPosition component2 = this._Btn_MatchingMemberUnit_Set01.GetComponent<TweenPosition>();
				if (component2 != null)
				{
					component2.PlayForward();
				}
			}
		}

		protected void EndDisable()
		{
			this._Btn_MatchingMemberUnit_Set01.SetActive(false);
		}

		public void SetReady(bool isActive)
		{
			this._readyDispSet.gameObject.SetActive(isActive);
		}

		public bool IsReadyActive()
		{
			return this._readyDispSet.gameObject.activeSelf;
		}

		/// <summary>
		/// Digit i from NumberNumData goes to the i-th object in this array, so element 0 is the
		/// object named "FriendRank_Num_003". Each digit becomes a sprite name padded to three
		/// places, e.g. digit 7 gives "FriendRank_Num_007". Objects beyond the digit count are
		/// hidden, and digits past the third are ignored.
		/// </summary>
		public void SetRank(int rankLevel)
		{
			string[] array = new string[]
			{
				"FriendRank_Num_003",
				"FriendRank_Num_002",
				"FriendRank_Num_001"
			};
			Transform transform = this._Btn_MatchingMemberUnit_Set01.transform.Find("Btn_MatchingMemberUnit");
			int[] array2 = AttractInput.AttractUserInput.Singleton.NumberNumData(rankLevel);
			for (int i = 0; i < array.Length; i++)
			{
				Transform transform2 = transform.Find(array[i]);
				if (i < array2.Length)
				{
					string text = string.Format("FriendRank_Num_{0:000}", array2[i]);
					transform2.GetComponent<UISprite>().enabled = true;
					transform2.GetComponent<UISprite>().spriteName = text;
				}
				else
				{
					transform2.GetComponent<UISprite>().enabled = false;
				}
			}
		}

		public void setName(string name)
		{
			Transform transform = this._Btn_MatchingMemberUnit_Set01.transform.Find("Btn_MatchingMemberUnit/Label_PlayerName");
			UILabel component = transform.GetComponent<UILabel>();
			if (component != null)
			{
				component.text = name;
			}
		}

		/// <summary>
		/// Unit 0 means an empty slot: it gets the frame colour for type -1, an empty arms sprite
		/// name and a blank weapon label. Any other unit takes its frame colour and arms icon from
		/// its type and its weapon label from weapon index 0. Both paths end by setting the
		/// character icon.
		/// </summary>
		public void SetCharacter(int unitId)
		{
			if (unitId == 0)
			{
				this._iconSetter.SetUnknown(false);
				Color color = AttractInput.AttractUserInput.Singleton.UnitTypeColor(-1);
				this._iconSetter.SetFrame1(true, color);
				Transform transform = this._Btn_MatchingMemberUnit_Set01.transform.Find("Btn_MatchingMemberUnit/Icon_Arms");
				transform.GetComponent<UISprite>().spriteName = this.MemberSetArmsIcon(-1);
				transform = this._Btn_MatchingMemberUnit_Set01.transform.Find("Btn_MatchingMemberUnit/Label_WeaponName");
				transform.GetComponent<UILabel>().text = string.Empty;
			}
			else
			{
				this._iconSetter.SetUnknown(false);
				int num = g_db.UnitParam.get_type(unitId);
				Color color2 = AttractInput.AttractUserInput.Singleton.UnitTypeColor(num);
				this._iconSetter.SetFrame1(true, color2);
				Transform transform2 = this._Btn_MatchingMemberUnit_Set01.transform.Find("Btn_MatchingMemberUnit/Icon_Arms");
				transform2.GetComponent<UISprite>().spriteName = this.MemberSetArmsIcon(num);
				int weaponId = g_db.UnitParam.get_weapons(unitId, 0);
				string weaponName = g_db.WeaponParam.get_weaponName(weaponId);
				transform2 = this._Btn_MatchingMemberUnit_Set01.transform.Find("Btn_MatchingMemberUnit/Label_WeaponName");
				transform2.GetComponent<UILabel>().text = weaponName;
			}
			this._iconSetter.SetCharaIcon(unitId);
		}

		/// <summary>
		/// Slots not owned by the local player are drawn faded.
		/// </summary>
		public void SetIsMyneChara(bool isMyne)
		{
			bool isFade = !isMyne;
			this._iconSetter.SetFade(isFade);
		}

		/// <summary>
		/// Kinds 1 to 5 map to their arms sprites; any other value, such as the -1 used for empty
		/// slots, returns an empty string.
		/// </summary>
		protected string MemberSetArmsIcon(int wpnKind)
		{
			string result = string.Empty;
			if (wpnKind == 1)
			{
				result = "Icon_UC_StatusFrame_Arms001";
			}
			else if (wpnKind == 2)
			{
				result = "Icon_UC_StatusFrame_Arms002";
			}
			else if (wpnKind == 4)
			{
				result = "Icon_UC_StatusFrame_Arms004";
			}
			else if (wpnKind == 3)
			{
				result = "Icon_UC_StatusFrame_Arms003";
			}
			else if (wpnKind == 5)
			{
				result = "Icon_UC_StatusFrame_Arms005";
			}
			return result;
		}

		/// <summary>
		/// The digit sprite uses playerNo + 1 padded to three places, e.g. player 2 gives
		/// "Num_General00_003". Players 0 to 3 get fixed tints on Win_PlayerNumber, and any other
		/// number stays white.
		/// </summary>
		public void SetPlayerNo(int playerNo)
		{
			Color white = Color.white;
			string text = string.Format("Num_General00_{0:000}", playerNo + 1);
			Transform transform = this._Btn_MatchingMemberUnit_Set01.transform.Find("Btn_MatchingMemberUnit/Win_PlayerNumber");
			if (playerNo == 0)
			{
				white = new Color(1f, 0f, 0.12459f);
			}
			else if (playerNo == 1)
			{
				white = new Color(0f, 0.86274f, 0f);
			}
			else if (playerNo == 2)
			{
				white = new Color(0.94117f, 0.78431f, 0f);
			}
			else if (playerNo == 3)
			{
				white = new Color(0f, 0.47058f, 1f);
			}
			transform.GetComponent<UIWidget>().color = white;
			Transform transform2 = transform.Find("Num_Player");
			transform2.GetComponent<UISprite>().spriteName = text;
		}

		protected GameObject _Btn_MatchingMemberUnit_Set01;

		protected Transform _readyDispSet;

		protected UnitIconSetter _iconSetter;
	}

	public class MatchUnitSlotSet
	{
		public MatchUnitSlotSet()
		{
		}

		public void CreateMemberSet(GameObject set_obj)
		{
			this.MemberSet = new MatchingUnitSlotCtrl.MemberSet(set_obj);
		}

		public void SetMemberReady(bool isActive)
		{
			this.MemberSet.SetReady(isActive);
		}

		public void IconSetInitialize(GameObject go)
		{
			// Adds the icon setter to the icon button object; every later call that uses
			// IconSetter depends on this having run.
			this.MemberSet.IconSetter = go.AddComponent<UnitIconSetter>();
			this.MemberSet.IconSetter.Initialize();
		}

		public void SetMemberChara(int unitId)
		{
			this.unitId = unitId;
			this.MemberSet.SetCharacter(this.unitId);
		}

		public void SetIsMyneChara(bool m)
		{
			this.isMyne = m;
			this.MemberSet.SetIsMyneChara(m);
		}

		/// <summary>
		/// A level of 0 or below turns the level display off whatever actdisp says; NumberNumData
		/// still receives the raw value.
		/// </summary>
		public void SetMemberLevel(bool actdisp, int level, bool max)
		{
			this.unitlevel = level;
			int[] level_data = AttractInput.AttractUserInput.Singleton.NumberNumData(this.unitlevel);
			if (level <= 0)
			{
				actdisp = false;
			}
			this.MemberSet.IconSetter.SetLevel(actdisp, level_data, max, true);
		}

		public void SetMemberRank(int rankLevel)
		{
			this.MemberSet.SetRank(rankLevel);
		}

		public void SetMemberName(string name)
		{
			this.playerName = name;
			this.MemberSet.setName(this.playerName);
		}

		public void SetMemberPlayerNo(int no)
		{
			this.playerNo = no;
			this.MemberSet.SetPlayerNo(no);
		}

		/// <summary>
		/// The placeholder is shown exactly when the slot is inactive. IsActive changes at once,
		/// even while the hide tween is still playing.
		/// </summary>
		public void Active(bool isActive)
		{
			this.MemberSet.MemberActive(isActive);
			bool isActive2 = !isActive || false;
			this.emptyDispSet.gameObject.SetActive(isActive2);
			this.IsActive = isActive;
		}

		public void MemberIconSelect(bool isActive)
		{
			this.MemberSet.IconSetter.SetSelect(isActive);
		}

		/// <summary>
		/// Ready state is read from the marker object's activeSelf rather than stored, so it only
		/// follows SetMemberReady.
		/// </summary>
		public bool IsMemberReady()
		{
			return this.MemberSet.IsReadyActive();
		}

		public int slotNo;

		public int playerNo;

		public Transform emptyDispSet;

		public int unitId;

		public int myneUnitUniqueId;

		public bool isMyne;

		public int unitlevel;

		public bool IsActive;

		public string playerName = string.Empty;

		protected MatchingUnitSlotCtrl.MemberSet MemberSet;
	}

	/// <summary>
	/// Set through SetBtnEvent and invoked by Onclick_BtnMember with the clicked slot.
	/// </summary>
	public delegate void InputUnitBtnEvent(MatchingUnitSlotCtrl.MatchUnitSlotSet slotSet);
}
