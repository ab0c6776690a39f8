/*
 * Queues effect file group ids and loads them through TBeffect, recording what was loaded so it
 * can be polled and released. One instance is held in a static field; Start adds an
 * EffectDataLibrary to the same game object and sets initialized once that library is ready.
 * Callers queue ids with the Load methods, call StartLoadData, poll IsLoaded, and finally call
 * Release.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Battle
{
	public class EffectLoadDataManager : BattleBehaviour
	{
		private EffectDataLibrary effectDataLibrary;

		[SerializeField]
		private List<int> loadRequestList;

		[SerializeField]
		private List<int> loadedList;

		private static EffectLoadDataManager instance = null;

		public static EffectLoadDataManager Instance
		{
			get
			{
				return instance;
			}
		}

		private void OnDisable()
		{
			// Clears the field only if it still points here, so disabling another copy leaves the
			// live instance set.
			if (instance == this)
			{
				instance = null;
			}
		}

		private void Awake()
		{
			// A second copy destroys only this component, not its game object, and the first stays
			// as Instance.
			if (instance != null)
			{
				UnityEngine.Object.Destroy(this);
				return;
			}
			instance = this;
		}

		private IEnumerator Start()
		{
			yield return null;
			// The lists exist only from the frame after Start begins; queueing before then throws
			// on the null list, while IsLoaded and Release treat null as nothing loaded.
			this.loadRequestList = new List<int>();
			this.loadedList = new List<int>();
			this.effectDataLibrary = base.gameObject.AddComponent<EffectDataLibrary>();
			while (!this.effectDataLibrary.initialized)
			{
				yield return null;
			}
			initialized = true;
			yield break;
		}

		public void LoadInitEffectFileGroupLabelList()
		{
			int[] initEffectFileGroupLabelArray = this.InitEffectFileGroupLabelArray;
			foreach (int data in initEffectFileGroupLabelArray)
			{
				this.LoadData(data);
			}
			int num = -1;
			// Scans rows from index 1, not 0, queueing the unique hit effect group of each row
			// whose label is not -1.
			for (int i = 1; i < g_db.ObjectParameterLabel.GetSize(); i++)
			{
				num = g_db.ObjectParameterLabel.get_uniqueHitEffectLabel(i);
				if (num != -1)
				{
					this.LoadData(g_db.EffectFile.get_groupId(num));
				}
			}
		}

		public void LoadUnitId(int attackerUnitId, bool useSkillFlag = true)
		{
			int[] array = this.effectDataLibrary.GetEffectFileGroupLabelArrayAsUnitId(attackerUnitId, useSkillFlag);
			for (int i = 0; i < array.Length; i++)
			{
				int data = array[i];
				this.LoadData(data);
			}
		}

		public void LoadSkillEffect(int attackerSkillId)
		{
			int[] array = this.effectDataLibrary.GetEffectFileGroupLabelArrayAsSkillId(attackerSkillId);
			for (int i = 0; i < array.Length; i++)
			{
				int data = array[i];
				this.LoadData(data);
			}
		}

		/// <summary>
		/// Checks freshly computed groups with TBeffect, not loadedList; an empty group list counts
		/// as loaded.
		/// </summary>
		public bool IsLoadedUnitId(int attackerUnitId, bool useSkillFlag = true)
		{
			int[] array = this.effectDataLibrary.GetEffectFileGroupLabelArrayAsUnitId(attackerUnitId, useSkillFlag);
			for (int i = 0; i < array.Length; i++)
			{
				int effectFileGroupId = array[i];
				if (!TBeffect.IsLoaded(effectFileGroupId))
				{
					return false;
				}
			}
			return true;
		}

		public bool IsLoadedSkillEffect(int attackerSkillId)
		{
			int[] array = this.effectDataLibrary.GetEffectFileGroupLabelArrayAsSkillId(attackerSkillId);
			for (int i = 0; i < array.Length; i++)
			{
				int effectFileGroupId = array[i];
				if (!TBeffect.IsLoaded(effectFileGroupId))
				{
					return false;
				}
			}
			return true;
		}

		private void LoadData(int checkGroupId)
		{
			// Skips ids already queued, so overlapping unit and skill lists queue each group once.
			if (!this.loadRequestList.Contains(checkGroupId))
			{
				this.loadRequestList.Add(checkGroupId);
			}
		}

		public void StartLoadData()
		{
			// LoadGroup runs for every queued id, even one loaded earlier; loadedList keeps one
			// entry per id, so Release calls ReleaseGroup once per id.
			foreach (int effectFileGroupId in this.loadRequestList)
			{
				TBeffect.LoadGroup(effectFileGroupId);
				if (!this.loadedList.Contains(effectFileGroupId))
				{
					this.loadedList.Add(effectFileGroupId);
				}
			}
			this.loadRequestList.Clear();
		}

		public bool IsLoaded()
		{
			if (this.loadedList == null)
			{
				return true;
			}
			foreach (int effectFileGroupId in this.loadedList)
			{
				if (!TBeffect.IsLoaded(effectFileGroupId))
				{
					return false;
				}
			}
			return true;
		}

		public void Release()
		{
			if (this.loadedList == null)
			{
				return;
			}
			foreach (int effectFileGroupId in this.loadedList)
			{
				TBeffect.ReleaseGroup(effectFileGroupId);
			}
			this.loadedList.Clear();
		}

		private int[] InitEffectFileGroupLabelArray
		{
			get
			{
				List<int> list = new List<int>();
				// Three fixed group ids, followed by the groups of wave action effect labels 0 and
				// 1.
				list.Add(1);
				list.Add(3);
				list.Add(2);
				for (int i = 0; i < 2; i++)
				{
					int @group = g_db.WaveActionEffectParam.get_effectLabel(i);
					list.Add(g_db.EffectFile.get_groupId(@group));
				}
				return list.ToArray();
			}
		}
	}
}
