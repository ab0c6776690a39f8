/*
 * Tracks the status effects held by one battle unit and turns them into correction values,
 * animation changes and UI refreshes. A static table of DATA rows describes every status; it is
 * built from g_db.UnitStatusParam when the first StatusInfo is constructed and is shared by all
 * instances. Each instance keeps a list of INDICATION entries, each with a label, remaining turns
 * and a stored value. SetupStatus and the skill-confirm methods add entries and push their values
 * into Corrections, while the clear methods and AddTurnCount reset those values and remove
 * entries. priorityCounting holds the sum of the priorities of active entries, and entries can be
 * saved with ExportJsonData and restored with SetupInitialData.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Battle
{
	[System.Serializable]
	public class StatusInfo
	{
	#region Variables
		/// <summary>
		/// Unit whose animation, ice model and face panel are updated on changes; set once in the
		/// constructor.
		/// </summary>
		private ObjectBase owner = null;
		/// <summary>
		/// Every value added with SetupValue when a status is applied is taken back with
		/// ResetValue, using the same amount, when ClearCorrection removes it.
		/// </summary>
		[SerializeField] private Corrections corrections;
		/// <summary>
		/// An entry stays here until ClearCorrection removes it. An entry whose ActiveTurn is zero
		/// is still held but is not active, so the IsCan checks and IsLimitingMove skip it.
		/// </summary>
		[SerializeField] private List<INDICATION> indications = new List<INDICATION>();

		/// <summary>
		/// Keyed by UnitStatusParam label and shared by every instance. GetData, GetDataByLabel and
		/// the other static lookups need it to be built, so at least one StatusInfo must be
		/// constructed before they are called.
		/// </summary>
		[SerializeField] private static Dictionary<int, DATA> statusData = null;
		/// <summary>
		/// Each priority takes one hexadecimal digit per level, so the digits of this sum add up
		/// separately per level. Example: active priorities 0x20 and 0x100 give 0x120.
		/// </summary>
		[SerializeField] private int priorityCounting = 0;
		#endregion

		public StatusInfo( ObjectBase obj)
		{
			if (statusData == null)
			{
				// Built only once; later instances reuse the same table.
				CreateDictionary();
			}

			this.owner = obj;
			this.corrections = new Corrections( obj);
			// Corrections is initialized here, before SetupInitialData or SetupStatus call
			// SetupValue on it.
			this.corrections.Initialize();

			this.priorityCounting = 0;
		}

		/// <summary>
		/// Row 0 is never read because the loop starts at 1, and rows with an empty name are
		/// skipped. Index is the dense position among the kept rows. Example: if only rows 1, 2 and
		/// 4 have names, labels 1, 2 and 4 get indexes 0, 1 and 2.
		/// </summary>
		private static void CreateDictionary()
		{
			statusData = new Dictionary<int, DATA>();
			for (int i = 1; i < g_db.UnitStatusParam.GetSize(); i++) {
				int label = i;
				string name = g_db.UnitStatusParam.get_name(i);
				if (name != string.Empty)
				{
					int dataArrayIndex = statusData.Count;
					statusData.Add(label, new DATA(dataArrayIndex, label));
				}
			}
		}

		/// <summary>
		/// Searches by the dense Index, not by label, so it scans every row. Returns NONE when no
		/// row has that index.
		/// </summary>
		public static DATA GetData(int index)
		{
			foreach (var data in statusData.Values)
			{
				if (data.Index == index)
				{
					return data;
				}
			}

			return DATA.NONE;
		}

		/// <summary>
		/// Unknown labels give the shared NONE row, whose Index is -1. Callers test Index for that
		/// case rather than null.
		/// </summary>
		public static DATA GetDataByLabel(int unitStatusParamLabel)
		{
			if (statusData.ContainsKey(unitStatusParamLabel))
			{
				return statusData[unitStatusParamLabel];
			}
			return DATA.NONE;
		}

		/// <summary>
		/// Same lookup as the overload above, but the result is written to resultData, which is set
		/// to NONE when the label is missing.
		/// </summary>
		public static void GetDataByLabel(int unitStatusParamLabel, ref DATA resultData)
		{
			DATA data = DATA.NONE;
			if (statusData.ContainsKey(unitStatusParamLabel))
			{
				data = statusData[unitStatusParamLabel];
			}
			resultData = data;
		}

		/// <summary>
		/// Matches any status whose Priority shares at least one set bit with the mask. Example:
		/// mask 0x20 matches priorities 0x20, 0x30 and 0x120, but not 0x10.
		/// </summary>
		private static DATA[] GetDataArrayByPriority(int priorityLabel)
		{
			List<DATA> result = new List<DATA>();
			foreach (DATA data in statusData.Values)
			{
				if ((data.Priority & priorityLabel) != 0)
				{
					result.Add(data);
				}
			}

			return result.ToArray();
		}

		/// <summary>
		/// Returns the first row in dictionary order whose ToleranceLabel matches, or NONE. It
		/// reads only the static table, so every instance gives the same result.
		/// </summary>
		public DATA SearchDataByTolerance(int toleranceLabel)
		{
			foreach (DATA data in statusData.Values)
			{
				if (data.ToleranceLabel == toleranceLabel)
				{
					return data;
				}
			}

			return DATA.NONE;
		}

		public Corrections GetCorrections
		{
			get { return corrections; }
		}

		public DATA this[int unitStatusParamLabel]
		{
			get { return GetDataByLabel(unitStatusParamLabel); }
		}

		/// <summary>
		/// Returns null when nothing is held; otherwise an array of each entry's JSON in list
		/// order, which SetupInitialData can restore.
		/// </summary>
		public LitJson.JsonData ExportJsonData()
		{
			if (indications.Count == 0) return null;
			LitJson.JsonData statuses = new LitJson.JsonData();

			for (int i = 0; i < indications.Count; i++)
			{
				statuses.Add(indications[i].ExportJsonData());
			}

			return statuses;
		}

		/// <summary>
		/// This restores saved entries and reapplies their stored Done values to corrections. It
		/// adds the priority of each restored active entry to priorityCounting without checking
		/// it. If any restored status disallows motion,
		/// the animation is stopped once after the loop.
		/// </summary>
		public void SetupInitialData(INDICATION[] datas)
		{
			INDICATION indication = null;

			bool isContinuousMotion = true;
			for (int i = 0; i < datas.Length; i++)
			{
				// The copy constructor recomputes UseIceModel from the table, so the caller's
				// array entries are not added to the list.
				indication = new INDICATION(datas[i]);
				indications.Add(indication);

				int correctionLabel = g_db.UnitStatusParam.get_correctionLabel(indication.Label);
				if (correctionLabel != 0)
				{
					corrections.SetupValue(correctionLabel, indication.Done);
				}

				// Interference amounts come from the table, not from Done, which matches what
				// ClearCorrection resets later.
				for (int index = 0; index < 2; index++)
				{
					int interferenceLabel = g_db.UnitStatusParam.get_interferenceLabels(indication.Label, index);
					if (interferenceLabel != 0)
					{
						int interferenceValue = g_db.UnitStatusParam.get_interferenceValues(indication.Label, index);
						corrections.SetupValue(interferenceLabel, interferenceValue);
					}
				}

				// This local hides the static table field for the rest of the loop body.
				DATA statusData = GetDataByLabel(indication.Label);
				isContinuousMotion &= statusData.IsUseMotion;
				if (indication.IsActive)
				{
					this.priorityCounting += statusData.Priority;
				}

				if (indication.UseIceModel == true)
				{
					owner.SetIceModelVisibility(true);
				}
			}
			if (isContinuousMotion == false)
			{
				owner.StopAnimation();
			}
		}


		/// <summary>
		/// Applies up to five status slots of a skill. With randomChoiseCount zero, every nonzero
		/// slot is applied in order; otherwise that many slots are drawn by weight. A text effect
		/// is then shown, followed by up to two object parameter slots.
		/// </summary>
		public void ConfirmSkillStatus(int skillParamLabel)
		{
			int randomChoiseCount = g_db.SkillParam.get_randomChoiseCount(skillParamLabel);
			int showTextLabel = g_db.SkillParam.get_showTextLabel(skillParamLabel);
			if (randomChoiseCount == 0)
			{
				for (int i = 0; i < 5; i++)
				{
					int statusLabel = g_db.SkillParam.get_unitStatusLabels(skillParamLabel, i);
					if (statusLabel == 0) continue;

					int statusValue = g_db.SkillParam.get_unitStatusValue(skillParamLabel, i);
					SetupStatus(statusLabel, statusValue);
				}
			}
			else
			{
				// Maps slot index to its draw weight. Only slots with a nonzero status label can
				// be chosen.
				Dictionary<int, int> indexThreshold = new Dictionary<int, int>();
				for (int index = 0; index < 5; index++)
				{
					int statusLabel = g_db.SkillParam.get_unitStatusLabels(skillParamLabel, index);
					if (statusLabel == 0) continue;

					int threshold = g_db.SkillParam.get_unitStatusThreshold(skillParamLabel, index);
					indexThreshold.Add(index, threshold);
				}
				// Left null so ChoiseRandomIndexes allocates it with one -1 per draw.
				int[] resultIndex = null;

				ChoiseRandomIndexes(randomChoiseCount, indexThreshold, ref resultIndex);
				for (int i = 0; i < resultIndex.Length; i++)
				{
					int index = resultIndex[i];
					// -1 marks a draw that picked no slot.
					if (index == -1) continue;

					int statusLabel = g_db.SkillParam.get_unitStatusLabels(skillParamLabel, index);
					int statusValue = g_db.SkillParam.get_unitStatusValue(skillParamLabel, index);
					SetupStatus(statusLabel, statusValue);
				}
			}

			if (showTextLabel != 0)
			{
				UIMgr.BattleUIManager.GetPlayPanel.CreateFontEffectStatus(owner.GetPosition(), showTextLabel);
			}

			for (int index = 0; index < 2; index++)
			{
				int paramAimLabel = g_db.SkillParam.get_objectParamLabels(skillParamLabel, index);
				if (paramAimLabel == 0) continue;

				int objectParamLabel = g_db.SkillParam.get_objectParamValue(skillParamLabel, index);
				switch (paramAimLabel)
				{
					// Aim label 3 updates the skill countdown; any other aim only leads to the
					// refresh below.
					case 3:
						owner.UpdateSkillCountDown(objectParamLabel);
						break;

					default:
						break;
				}
				// The refresh runs once for each nonzero object slot, whatever its aim label.
				owner.UpdateUnitInfo();
				UIMgr.BattleUIManager.GetPlayPanel.SetFacePanelESP(owner.Team, owner.IsOpenStateWindow, owner.SkillTurn());
			}
		}

		/// <summary>
		/// Same steps as ConfirmSkillStatus, but run as a coroutine that waits the skill category's
		/// attack interval after each status SetupStatus accepts. A refused status moves on without
		/// waiting.
		/// </summary>
		public IEnumerator ConfirmSkillStatusRoutine(int skillParamLabel)
		{
			int randomChoiseCount = g_db.SkillParam.get_randomChoiseCount(skillParamLabel);
			int showTextLabel = g_db.SkillParam.get_showTextLabel(skillParamLabel);
			int skillCategory = g_db.SkillParam.get_skillCategory(skillParamLabel);
			float intervalTime = g_db.SkillCategory.get_attackIntervalTime(skillCategory);

			if (randomChoiseCount == 0)
			{
				for (int i = 0; i < 5; i++)
				{
					int statusLabel = g_db.SkillParam.get_unitStatusLabels(skillParamLabel, i);
					if (statusLabel == 0) continue;

					int statusValue = g_db.SkillParam.get_unitStatusValue(skillParamLabel, i);
					// continue skips the wait block below, so only accepted statuses cause a wait.
					if (SetupStatus(statusLabel, statusValue) == false) continue;
					{
						yield return new WaitForSeconds(intervalTime);
					}
				}
			}
			else
			{
				Dictionary<int, int> indexThreshold = new Dictionary<int, int>();
				for (int index = 0; index < 5; index++)
				{
					int statusLabel = g_db.SkillParam.get_unitStatusLabels(skillParamLabel, index);
					if (statusLabel == 0) continue;

					int threshold = g_db.SkillParam.get_unitStatusThreshold(skillParamLabel, index);
					indexThreshold.Add(index, threshold);
				}
				int[] resultIndex = null;

				ChoiseRandomIndexes(randomChoiseCount, indexThreshold, ref resultIndex);
				for (int i = 0; i < resultIndex.Length; i++)
				{
					int index = resultIndex[i];
					if (index == -1) continue;

					int statusLabel = g_db.SkillParam.get_unitStatusLabels(skillParamLabel, index);
					int statusValue = g_db.SkillParam.get_unitStatusValue(skillParamLabel, index);
					if (SetupStatus(statusLabel, statusValue) == false) continue;
					{
						yield return new WaitForSeconds(intervalTime);
					}
				}
			}

			if (showTextLabel != 0)
			{
				UIMgr.BattleUIManager.GetPlayPanel.CreateFontEffectStatus(owner.GetPosition(), showTextLabel);
			}
			
			for (int index = 0; index < 2; index++)
			{
				int paramAimLabel = g_db.SkillParam.get_objectParamLabels(skillParamLabel, index);
				if (paramAimLabel == 0) continue;

				int objectParamLabel = g_db.SkillParam.get_objectParamValue(skillParamLabel, index);
				switch (paramAimLabel)
				{
					case 3:
						owner.UpdateSkillCountDown(objectParamLabel);
						break;

					default:
						break;
				}
				owner.UpdateUnitInfo();
				UIMgr.BattleUIManager.GetPlayPanel.SetFacePanelESP(owner.Team, owner.IsOpenStateWindow, owner.SkillTurn());
			}
		}

		/// <summary>
		/// Weighted draw without replacement: each pick removes its slot and subtracts its weight
		/// from the total. Example: weights {0:30, 2:70} and a draw of 50 give 50-30=20, which is
		/// below 70, so slot 2 is picked and the total drops to 30. A draw that passes every
		/// remaining weight, or a draw after all slots are used, leaves that result at -1.
		/// </summary>
		public static void ChoiseRandomIndexes(int choiseCount, Dictionary<int, int> indexThreshold, ref int[] resultIndex)
		{
			// A caller-supplied array is kept as it is and must hold at least choiseCount items.
			if(resultIndex == null)
			{
				resultIndex = new int[choiseCount];
				for (int i = 0; i < choiseCount; i++)
				{
					resultIndex[i] = -1;
				}
			}

			// Works on a copy, so removing picked slots does not change the caller's dictionary.
			indexThreshold = new Dictionary<int, int>(indexThreshold);
			int maxValue = 0;
			foreach (int index in indexThreshold.Keys)
			{
				maxValue += indexThreshold[index];
			}

			for (int selectIndex = 0; selectIndex < choiseCount; selectIndex++)
			{
				int randValue = SystemInfomation.CalculateRandom( 0, maxValue+1, string.Empty);

				foreach (int index in indexThreshold.Keys)
				{
					if (randValue < indexThreshold[index])
					{
						maxValue -= indexThreshold[index];
						resultIndex[selectIndex] = index;
						// Removing during the enumeration is immediately followed by break, so the
						// enumeration does not continue after the change.
						indexThreshold.Remove(index);
						break;
					}
					randValue -= indexThreshold[index];
				}
			}
		}

		/// <summary>
		/// Takes back the correction and interference values with the same amounts SetupInitialData
		/// and SetupStatus used, hides the ice model if the entry showed it, and removes the entry.
		/// priorityCounting is left to callers. Because the list changes, callers that loop over
		/// entries iterate a copy.
		/// </summary>
		private void ClearCorrection(INDICATION indication)
		{
			DATA statusData = GetDataByLabel(indication.Label);

			if (statusData.CorrectionLabel != 0)
			{
				corrections.ResetValue(statusData.CorrectionLabel, indication.Done);
			}

			for (int index = 0; index < 2; index++)
			{
				int interferenceLabel = statusData.InterferenceLabels[index];
				if (interferenceLabel != 0)
				{
					int interferenceValue = g_db.UnitStatusParam.get_interferenceValues(indication.Label, index);
					corrections.ResetValue(interferenceLabel, interferenceValue);
				}
			}

			if (indication.UseIceModel == true)
			{
				owner.SetIceModelVisibility(false);
			}

			indications.Remove(indication);
		}

		/// <summary>
		/// Returns false for an unknown label, for a status refused by priority, or when no
		/// SetupValue call returned true. On success it adds the entry, stops animation if the
		/// status blocks motion, plays the table's effect, and refreshes the owner and face panel.
		/// </summary>
		public bool SetupStatus(int unitStatusParamLabel, int done=0)
		{
			DATA statusData = GetDataByLabel(unitStatusParamLabel);
			if (statusData.Index == -1) return false;
			int dataArrayIndex = statusData.Index;
			// Priorities are packed four bits per level: PriorityBit masks the one nibble this
			// status uses. If the statuses already held in that nibble sum to at least this
			// priority, the new status is refused before any of its values are set up. Example:
			// counting 0x20 and new priority 0x30 with mask 0xF0 gives 0x20, which is less than
			// 0x30, so the new status is accepted.
			if (statusData.Priority != 0 && (this.priorityCounting & statusData.PriorityBit) >= statusData.Priority) return false;

			// The status is only kept if at least one of the SetupValue calls below returns true.
			bool isCorrectionCantUse = false;
			if (statusData.CorrectionLabel != 0)
			{
				if (corrections.SetupValue(statusData.CorrectionLabel, done) == true)
				{
					isCorrectionCantUse = true;
				}
			}

			if (statusData.ToleranceLabel != 0)
			{
				if (corrections.SetupValue(statusData.ToleranceLabel, done) == true)
				{
					isCorrectionCantUse = true;
				}
			}


			for (int index = 0; index < 2; index++)
			{
				int interferenceLabel = statusData.InterferenceLabels[index];
				if (interferenceLabel != 0)
				{
					int interferenceValue = g_db.UnitStatusParam.get_interferenceValues(unitStatusParamLabel, index);
					if (corrections.SetupValue(interferenceLabel, interferenceValue) == true)
					{
						isCorrectionCantUse = true;
					}
				}
			}

			if (isCorrectionCantUse == false)
			{
				return false;
			}

			// Replaces held statuses on the same priority level. Example: counting 0x120, new
			// priority 0x30 and mask 0xF0 give 0x20, so counting drops to 0x100. Every held status
			// whose priority overlaps 0x20 is cleared, and counting then becomes 0x130.
			if (statusData.Priority != 0)
			{
				int equalOrHigherPriority = (this.priorityCounting & statusData.PriorityBit);

				this.priorityCounting -= equalOrHigherPriority;
				DATA[] priorityDatas = GetDataArrayByPriority(equalOrHigherPriority);
				for (int i = 0; i < priorityDatas.Length; i++)
				{
					// GetIndication finds the first entry with that label, active or not.
					INDICATION heldIndication = GetIndication(priorityDatas[i].StatusParamLabel);
					if (heldIndication != null)
					{
						ClearCorrection(heldIndication);
					}
				}
				this.priorityCounting += statusData.Priority;
			}

			// The turn count is drawn from the row's minimum and maximum turns when the status is
			// added.
			INDICATION indication = new INDICATION(unitStatusParamLabel, statusData.CalculateRandomActiveTurnValue(), done);
			indications.Add(indication);

			if (statusData.IsUseMotion == false)
			{
				owner.StopAnimation();
			}

			if (indication.UseIceModel == true)
			{
				owner.SetIceModelVisibility(true);
			}

			int effectLabel = g_db.UnitStatusParam.get_effectLabel(unitStatusParamLabel);
			// -1 means the status has no effect to play.
			if (effectLabel != -1)
			{
				TBeffect.Play(effectLabel, owner.GetPosition(), Quaternion.identity);
			}

			owner.ConfirmStatusEffects(unitStatusParamLabel);
			owner.UpdateUnitInfo();
			UIMgr.BattleUIManager.GetPlayPanel.SetFacePanelESP(owner.Team, owner.IsOpenStateWindow, owner.SkillTurn());

			return true;
		}

		/// <summary>
		/// Removes the first entry with this label, if any. The animation resumes and the UI
		/// refreshes even when no entry was found.
		/// </summary>
		public void ClearStatus(int unitStatusParamLabel)
		{
			ClearUnitStatus(unitStatusParamLabel);

			owner.ActiveAnimation();
			owner.UpdateUnitInfo();
			UIMgr.BattleUIManager.GetPlayPanel.SetFacePanelESP(owner.Team, owner.IsOpenStateWindow, owner.SkillTurn());
		}

		public void ClearAllStatus()
		{
			// Iterates a copy because ClearCorrection removes entries from indications.
			List<INDICATION> activeList = new List<INDICATION>(indications);
			for (int i = 0; i < activeList.Count; i++)
			{
				INDICATION indication = activeList[i];
				ClearUnitStatus(indication);
			}

			owner.ActiveAnimation();
			owner.UpdateUnitInfo();
			UIMgr.BattleUIManager.GetPlayPanel.SetFacePanelESP(owner.Team, owner.IsOpenStateWindow, owner.SkillTurn());
		}

		/// <summary>
		/// Clears only entries whose status has a nonzero ToleranceLabel. Returns true if at least
		/// one of the cleared entries was active.
		/// </summary>
		public bool ClearBadStatus()
		{
			bool ret = false;
			List<INDICATION> activeList = new List<INDICATION>(indications);
			for (int i = 0; i < activeList.Count; i++)
			{
				INDICATION indication = activeList[i];
				if (indication == null) continue;
				DATA statusData = GetDataByLabel(indication.Label);
				if (statusData.IsTransmissionStatus == true)
				{
					ret |= ClearUnitStatus(indication);
				}
			}
			// priorityCounting is set to zero here whatever entries remain held.
			this.priorityCounting = 0;

			owner.ActiveAnimation();
			owner.UpdateUnitInfo();
			UIMgr.BattleUIManager.GetPlayPanel.SetFacePanelESP(owner.Team, owner.IsOpenStateWindow, owner.SkillTurn());
			return ret;
		}

		/// <summary>
		/// Returns false when no entry has this label.
		/// </summary>
		private bool ClearUnitStatus(int unitStatusParamLabel)
		{
			INDICATION indication = GetIndication(unitStatusParamLabel);
			if (indication == null) return false;

			return ClearUnitStatus(indication);
		}

		/// <summary>
		/// Returns whether the entry was active. The entry is removed either way, but its priority
		/// is subtracted only when active, matching how it was counted when added or restored.
		/// </summary>
		private bool ClearUnitStatus(INDICATION indication)
		{
			DATA statusData = GetDataByLabel(indication.Label);
			if (statusData.Index == -1) return false;

			bool isActiveStatus = (indication.ActiveTurn > 0);
			ClearCorrection(indication);
			if (isActiveStatus)
			{
				this.priorityCounting -= statusData.Priority;
			}
			return isActiveStatus;
		}

		/// <summary>
		/// Called with the team whose turn ended. IsAddTurn decides, per status, whether that turn
		/// counts. An entry at 1 is cleared, which also subtracts its priority, then decremented on
		/// the removed object. Example: an entry at 2 goes to 1 on one counted turn and is removed
		/// on the next.
		/// </summary>
		public void AddTurnCount(Infomation.TeamID teamID)
		{
			if (indications.Count == 0) return;

			INDICATION indication = null;
			DATA statusData = null;
			// Copy, because ClearStatus removes entries during the loop.
			List<INDICATION> activeList = new List<INDICATION>(indications);
			for (int index = 0; index < activeList.Count; index++)
			{
				indication = activeList[index];
				if (indication == null) continue;

				statusData = GetDataByLabel(indication.Label);
				if (statusData != null && statusData.IsAddTurn(owner, teamID) == true)
				{
					if (indication.ActiveTurn >= 1)
					{
						if (indication.ActiveTurn == 1)
						{
							ClearStatus(indication.Label);
						}
						indication.ActiveTurn--;
					}
				}
			}

			// Animation resumes only if no remaining active status blocks motion.
			if (IsCanUseMotion())
			{
				owner.ActiveAnimation();
			}
			owner.UpdateUnitInfo();
			UIMgr.BattleUIManager.GetPlayPanel.SetFacePanelESP(owner.Team, owner.IsOpenStateWindow, owner.SkillTurn());
		}

		/// <summary>
		/// Returns the first entry with the label, whether active or not, or null.
		/// </summary>
		private INDICATION GetIndication(int unitStatusParamLabel)
		{
			foreach (var indication in indications)
			{
				if (indication.Label == unitStatusParamLabel)
				{
					return indication;
				}
			}

			return null;
		}

		private INDICATION GetActiveIndication(int unitStatusParamLabel)
		{
			foreach (var indication in indications)
			{
				if (indication.Label == unitStatusParamLabel && indication.IsActive)
				{
					return indication;
				}
			}

			return null;
		}

		/// <summary>
		/// Reverse lookup: returns the first status label, in key order, that has the given label
		/// in either interference slot. Returns 0 when none does; the table never holds label 0.
		/// </summary>
		public int SearchUnitStatusLabel(int residentStatusLabel)
		{
			DATA data = null;
			int[] keys = new int[statusData.Keys.Count];
			statusData.Keys.CopyTo(keys, 0);
			for (int i = 0; i < keys.Length; i++)
			{
				data = statusData[keys[i]];
				for (int index = 0; index < 2; index++)
				{
					if (data.InterferenceLabels[index] == residentStatusLabel)
					{
						return keys[i];
					}
				}
			}
			return 0;
		}


		/////////////////////////////////////////Battle State
		public bool IsActiveStatus(int unitStatusParamLabel)
		{
			return GetActiveIndication(unitStatusParamLabel) != null;
		}

		/// <summary>Under the status named "Confusion" in UnitStatusParam (AIRearguard then targets its own team).</summary>
		public bool isConfused
		{
			get
			{
				for (int i = 1; i < g_db.UnitStatusParam.GetSize(); i++)
				{
					if (g_db.UnitStatusParam.get_name(i) == "Confusion" && IsActiveStatus(i)) return true;
				}
				return false;
			}
		}

		/// <summary>
		/// False if any active entry's status forbids attacking. Inactive entries are ignored, and
		/// an empty list gives true.
		/// </summary>
		public bool IsCanAttack()
		{
			foreach (var indication in indications)
			{
				DATA statusData = GetDataByLabel(indication.Label);
				if (indication.IsActive && statusData.IsCanAttack == false)
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Same rule as IsCanAttack, applied to skill use.
		/// </summary>
		public bool IsCanUseSkill()
		{
			foreach (var indication in indications)
			{
				DATA statusData = GetDataByLabel(indication.Label);
				if (indication.IsActive && statusData.IsCanUseSkill == false)
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Same rule as IsCanAttack, applied to motion. AddTurnCount uses it before resuming the
		/// animation.
		/// </summary>
		public bool IsCanUseMotion()
		{
			foreach (var indication in indications)
			{
				DATA statusData = GetDataByLabel(indication.Label);
				if (indication.IsActive && statusData.IsUseMotion == false)
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Writes the smallest MoveValue among active entries and returns true when one applied.
		/// MoveValue -1 means no limit, and 99 marks no limit found. Example: active values 3 and 1
		/// give 1 and true. A value of 99 or more never lowers the result.
		/// </summary>
		public bool IsLimitingMove(ref int actionPoints)
		{
			actionPoints = 99;
			foreach (var indication in indications)
			{
				DATA statusData = GetDataByLabel(indication.Label);
				if (indication.IsActive && statusData.MoveValue != -1 && actionPoints > statusData.MoveValue)
				{
					actionPoints = statusData.MoveValue;
				}
			}
			return actionPoints != 99;
		}



		/// <summary>
		/// One status row read from the table. Values are set only in the constructor.
		/// </summary>
		[System.Serializable]
		public class DATA
		{
			private string nameText;
			private int type;
			private int index;
			private int statusParamLavel;
			private int correctionLabel;
			private int toleranceLabel;
			private int[] interferenceLabel;
			[SerializeField] private int minActiveTurn;
			[SerializeField] private int maxActiveTurn;
			private int confirmTeamType;
			private int priority;
			private int priorityBit;
			private bool canAttack;
			private bool canUseSkill;
			private bool useMotion;
			private int moveValue;

			/// <summary>
			/// Shared not-found result. Index -1 is the marker that callers test.
			/// </summary>
			public static readonly DATA NONE = new DATA(-1, 0);

			public string NameText
			{
				get { return nameText; }
				private set { nameText = value; }
			}
			public int Type
			{
				get { return type; }
				private set { type = value; }
			}
			public int Index
			{
				get { return index; }
				private set { index = value; }
			}
			public int StatusParamLabel
			{
				get { return statusParamLavel; }
				private set { statusParamLavel = value; }
			}
			public int CorrectionLabel
			{
				get { return correctionLabel; }
				private set { correctionLabel = value; }
			}
			public int ToleranceLabel
			{
				get { return toleranceLabel; }
				private set { toleranceLabel = value; }
			}
			public int[] InterferenceLabels
			{
				get { return interferenceLabel; }
				private set { interferenceLabel = value; }
			}
			public int ConfirmTeamType
			{
				get { return confirmTeamType; }
				private set { confirmTeamType = value; }
			}
			public int Priority
			{
				get { return priority; }
				private set { priority = value; }
			}
			public int PriorityBit
			{
				get { return priorityBit; }
				private set { priorityBit = value; }
			}
			public bool IsCanAttack
			{
				get { return canAttack; }
				private set { canAttack = value; }
			}
			public bool IsCanUseSkill
			{
				get { return canUseSkill; }
				private set { canUseSkill = value; }
			}
			public bool IsUseMotion
			{
				get { return useMotion; }
				private set { useMotion = value; }
			}
			public int MoveValue
			{
				get { return moveValue; }
				private set { moveValue = value; }
			}
			/// <summary>
			/// ClearBadStatus clears only statuses for which this is true.
			/// </summary>
			public bool IsTransmissionStatus
			{
				get
				{
					return (ToleranceLabel != 0);
				}
			}

			/// <summary>
			/// dataIndex is the dense position given by CreateDictionary; every other value is read
			/// from the table row for the label.
			/// </summary>
			public DATA(int dataIndex, int unitStatusParamLabel)
			{
				this.Index = dataIndex;
				this.StatusParamLabel = unitStatusParamLabel;
				this.NameText = g_db.UnitStatusParam.get_name(unitStatusParamLabel);
				this.Type = g_db.UnitStatusParam.get_type(unitStatusParamLabel);
				this.CorrectionLabel = g_db.UnitStatusParam.get_correctionLabel(unitStatusParamLabel);
				this.ToleranceLabel = g_db.UnitStatusParam.get_toleranceLabel(unitStatusParamLabel);
				this.interferenceLabel = new int[2];
				for (int i = 0; i < 2; i++)
				{
					this.interferenceLabel[i] = g_db.UnitStatusParam.get_interferenceLabels(unitStatusParamLabel, i);
				}

				this.minActiveTurn = g_db.UnitStatusParam.get_minActiveTurn(unitStatusParamLabel);
				this.maxActiveTurn = g_db.UnitStatusParam.get_maxActiveTurn(unitStatusParamLabel);
				this.confirmTeamType = g_db.UnitStatusParam.get_confirmTeamType(unitStatusParamLabel);

				this.priority = g_db.UnitStatusParam.get_priority(unitStatusParamLabel);
				// PriorityBit becomes the mask of the lowest nonzero hexadecimal digit. Example:
				// priority 0x230 has 0x230 & 0xF = 0, so the mask moves on to 0xF0, where 0x30 is
				// nonzero, giving 0xF0. Priority 0 gives mask 0.
				int temp = priority;
				this.PriorityBit = 0;
				const int BIT_BASE = 15;
				int bitShift = BIT_BASE;
				while (temp != 0)
				{
					if ((temp & bitShift) != 0)
					{
						this.PriorityBit = bitShift;
						break;
					}
					bitShift *= 16;
				}

				// Table flags count as true only when they equal 1.
				this.canAttack = (g_db.UnitStatusParam.get_isCanAttack(unitStatusParamLabel) == 1)? true:false;
				this.canUseSkill = (g_db.UnitStatusParam.get_isCanUseSkill(unitStatusParamLabel) == 1)? true:false;
				this.useMotion = (g_db.UnitStatusParam.get_isUseMotion(unitStatusParamLabel) == 1)? true:false;
				this.moveValue = g_db.UnitStatusParam.get_moveValue(unitStatusParamLabel);
			}

			/// <summary>
			/// Draws the turn count through SystemInfomation.CalculateRandom from minActiveTurn to
			/// maxActiveTurn+1.
			/// </summary>
			public int CalculateRandomActiveTurnValue()
			{
				return SystemInfomation.CalculateRandom( this.minActiveTurn, this.maxActiveTurn+1, string.Empty);
			}
			public bool IsAddTurn(ObjectBase owner, Infomation.TeamID endTurnTeamID)
			{
				// confirmTeamType 0 counts turns that end for the owner's team; any other value
				// counts turns that end for other teams.
				bool ret = (this.confirmTeamType == 0) ? (endTurnTeamID == owner.Team) : (endTurnTeamID != owner.Team);
				return ret;
			}
		}


		/// <summary>
		/// One held status: its label, remaining turns and the stored amount used for its
		/// correction value.
		/// </summary>
		[System.Serializable]
		public class INDICATION
		{
			[SerializeField] private int label;
			[SerializeField] private int turn;
			[SerializeField] private int done;
			[SerializeField] private bool useIceModel;

			public INDICATION(int _label, int turn, int done)
			{
				this.Label = _label;
				this.ActiveTurn = turn;
				this.Done = done;
				// UseIceModel is always read from the table, in each constructor, and is never
				// taken from saved data.
				this.UseIceModel = (g_db.UnitStatusParam.get_isUseIceModel(this.Label) == 1);
			}

			public INDICATION(LitJson.JsonData value)
			{
				// Missing keys give 0.
				Label = Common.JsonParser.GetIntFromJsonData(value, JSON_KEY.STATUS_ID, 0);
				ActiveTurn = Common.JsonParser.GetIntFromJsonData(value, JSON_KEY.ACTIVE_TURN, 0);
				Done = Common.JsonParser.GetIntFromJsonData(value, JSON_KEY.VALUE, 0);
				UseIceModel = (g_db.UnitStatusParam.get_isUseIceModel(Label) == 1);
			}

			public INDICATION(INDICATION indication)
			{
				this.Label = indication.Label;
				this.ActiveTurn = indication.ActiveTurn;
				this.Done = indication.Done;
				this.UseIceModel = (g_db.UnitStatusParam.get_isUseIceModel(this.Label) == 1);
			}
			
			private static class JSON_KEY
			{
				public const string STATUS_ID = "STATUS_ID";
				public const string ACTIVE_TURN = "TURN_COUNT";
				public const string VALUE = "VALUE";
			}

			public int Label
			{
				get { return label; }
				private set { label = value; }
			}
			public int ActiveTurn
			{
				get { return turn; }
				set { turn = value; }
			}
			public int Done
			{
				get { return done; }
				private set { done = value; }
			}
			public bool UseIceModel
			{
				get { return useIceModel; }
				private set { useIceModel = value; }
			}
			public bool IsActive
			{
				get { return ActiveTurn > 0; }
			}

			/// <summary>
			/// Writes only label, turns and value; UseIceModel is recomputed on load.
			/// </summary>
			public LitJson.JsonData ExportJsonData()
			{
				LitJson.JsonData indication = new LitJson.JsonData();
				Common.JsonParser.SetDataToJsonData(ref indication, JSON_KEY.STATUS_ID, Label);
				Common.JsonParser.SetDataToJsonData(ref indication, JSON_KEY.ACTIVE_TURN, ActiveTurn);
				Common.JsonParser.SetDataToJsonData(ref indication, JSON_KEY.VALUE, Done);
				return indication;
			}
			
			/// <summary>
			/// Each access builds a new entry with label 0.
			/// </summary>
			public static INDICATION EMPTY { get { return new INDICATION(0, 0, 0); } }
		}
	}
}
