/*
 * Keeps a correction value for every row of the g_db.ObjectParameterLabel table and groups the
 * entries into INDEX_DATA buckets by type index. Initialize must run before any lookup, because
 * every lookup loops over mCorrectionIndices. The static Setup methods fill values from unit-type,
 * unit and ability tables. SetupValue and ResetValue change single labels according to each
 * entry's confirmType. Indexer reads clamp values to min and max, GetOriginalValue returns them
 * raw, and operator + merges two sets by adding their offsets from the defaults.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace Battle
{
	[Serializable]
	public class Corrections
	{
		[Serializable]
		public class DATA
		{
			[SerializeField]
			private string dataName;

			public string name
			{
				get
				{
					return dataName;
				}
				private set
				{
					dataName = value;
				}
			}

			public int label { get; private set; }

			public int arrayIndex { get; private set; }

			public int defaultValue { get; private set; }

			public int bossFixedValue { get; private set; }

			public int minValue { get; private set; }

			public int maxValue { get; private set; }

			public int confirmType { get; private set; }

			[SerializeField]
			private int correctionValue;

			public bool forceSetValue { get; set; }

			/// <summary>
			/// When forceSetValue is on and bossFixedValue is not -1, the assigned number is
			/// ignored and bossFixedValue is stored instead. For example, with force on and
			/// bossFixedValue 50, assigning 80 stores 50.
			/// </summary>
			public int value
			{
				get
				{
					return correctionValue;
				}
				set
				{
					if (forceSetValue)
					{
						if (bossFixedValue != -1)
						{
							correctionValue = bossFixedValue;
						}
						else
						{
							correctionValue = value;
						}
						return;
					}
					correctionValue = value;
				}
			}

			/// <summary>
			/// Copies all metadata for table row index, and the row number becomes the label. The
			/// value is assigned while forceSetValue still has its default false, so defaultValue
			/// is stored unchanged.
			/// </summary>
			public DATA(int index)
			{
				name = g_db.ObjectParameterLabel.get_name(index);
				label = index;
				arrayIndex = g_db.ObjectParameterLabel.get_arrayIndex(index);
				defaultValue = g_db.ObjectParameterLabel.get_defaultValue(index);
				bossFixedValue = g_db.ObjectParameterLabel.get_bossFixedValue(index);
				minValue = g_db.ObjectParameterLabel.get_minValue(index);
				maxValue = g_db.ObjectParameterLabel.get_maxValue(index);
				confirmType = g_db.ObjectParameterLabel.get_confirmType(index);
				value = defaultValue;
				forceSetValue = false;
			}

			/// <summary>
			/// Keeps a's metadata, replaces the value with v and clears the force flag, so v is
			/// stored as given.
			/// </summary>
			public DATA(DATA a, int v)
			{
				name = a.name;
				label = a.label;
				arrayIndex = a.arrayIndex;
				defaultValue = a.defaultValue;
				bossFixedValue = a.bossFixedValue;
				minValue = a.minValue;
				maxValue = a.maxValue;
				confirmType = a.confirmType;
				value = v;
				forceSetValue = false;
			}

			public DATA(DATA a, int v, bool f)
			{
				// The flag is set first so that the value assignment below already goes through
				// the boss-fixed override.
				forceSetValue = f;
				name = a.name;
				label = a.label;
				arrayIndex = a.arrayIndex;
				defaultValue = a.defaultValue;
				bossFixedValue = a.bossFixedValue;
				minValue = a.minValue;
				maxValue = a.maxValue;
				confirmType = a.confirmType;
				value = v;
			}
		}

		[Serializable]
		private class INDEX_DATA
		{
			public int type;

			public List<DATA> list;

			/// <summary>
			/// Sentinel with type -1, used only as the starting ref argument to GetIndexData.
			/// </summary>
			public static readonly INDEX_DATA NONE = new INDEX_DATA(-1);

			public INDEX_DATA(int i)
			{
				type = i;
				list = new List<DATA>();
			}

			public INDEX_DATA(INDEX_DATA a)
			{
				type = a.type;
				// Copies the list itself, but DATA is a class, so both lists point to the same
				// entries.
				list = new List<DATA>(a.list.ToArray());
			}
		}

		/// <summary>
		/// Used only for IsBossDirection in SetupUnitParam and handed on to the result of operator
		/// +.
		/// </summary>
		private ObjectBase mOwner;

		[SerializeField]
		private INDEX_DATA[] mCorrectionIndices;

		/// <summary>
		/// Returns the clamped value from GetValue, or 0 for an unknown label.
		/// </summary>
		[IndexerName("CorrectionIndexer")]
		public int this[int label]
		{
			get
			{
				return GetValue(label);
			}
		}

		[IndexerName("CorrectionIndexer")]
		public int this[int type, int index]
		{
			get
			{
				return GetValue(type, index);
			}
		}

		public Corrections(ObjectBase owner)
		{
			mOwner = owner;
		}

		/// <summary>
		/// Row 0 is skipped. The type index picks the source: 3 and 5 read attack and hit-rate
		/// corrections from the unit type, 9 reads status tolerance from the unit, and 1 writes
		/// back the current raw value. A result of -1 means nothing is written. Force is set to the
		/// owner's IsBossDirection, and the flag stays on the entry, so a later AddValue on it also
		/// stores bossFixedValue.
		/// </summary>
		public static void SetupUnitParam(int id, ref Corrections corrections)
		{
			for (int i = 1; i < g_db.ObjectParameterLabel.GetSize(); i++)
			{
				int typeIndex = g_db.ObjectParameterLabel.get_typeIndex(i);
				int num = g_db.ObjectParameterLabel.get_arrayIndex(i);
				int num2 = g_db.UnitParam.get_type(id);
				int num3 = -1;
				int index = 0;
				switch (typeIndex)
				{
				case 3:
					index = g_db.UnitType.get_unitParamIndex(num);
					num3 = g_db.UnitType.get_attackCorrections(num2, index);
					break;
				case 5:
					index = g_db.UnitType.get_unitParamIndex(num);
					num3 = g_db.UnitType.get_hitRateCorrections(num2, index);
					break;
				case 9:
					num3 = g_db.UnitParam.get_statusToleranceCorrectoins(id, num);
					break;
				case 1:
					num3 = corrections.GetOriginalValue(i);
					break;
				}
				if (num3 != -1)
				{
					corrections.SetValue(i, num3, corrections.mOwner.IsBossDirection);
				}
			}
		}

		/// <summary>
		/// Reads up to 3 ability ids through UnitParam.get_ability and adds up to 5 label/value
		/// pairs for each. Ids or labels of 0 are skipped.
		/// </summary>
		public static void SetupAbility(int abilityId, ref Corrections corrections)
		{
			for (int i = 0; i < 3; i++)
			{
				int num = g_db.UnitParam.get_ability(abilityId, i);
				if (num != 0)
				{
					int num2 = 0;
					for (int j = 0; j < 5; j++)
					{
						num2 = g_db.AbilityParam.get_parameterLabels(num, j);
						if (num2 != 0)
						{
							int num3 = g_db.AbilityParam.get_correctionValues(num, j);
							corrections.AddValue(num2, num3);
						}
					}
				}
			}
		}

		/// <summary>
		/// Same accumulation as SetupAbility, but the ability ids come from MissionUnitParam.
		/// </summary>
		public static void SetupEnemyAbility(int mishId, ref Corrections corrections)
		{
			for (int i = 0; i < 3; i++)
			{
				int num = g_db.MissionUnitParam.get_abilities(mishId, i);
				if (num != 0)
				{
					int num2 = 0;
					for (int j = 0; j < 5; j++)
					{
						num2 = g_db.AbilityParam.get_parameterLabels(num, j);
						if (num2 != 0)
						{
							int num3 = g_db.AbilityParam.get_correctionValues(num, j);
							corrections.AddValue(num2, num3);
						}
					}
				}
			}
		}

		/// <summary>
		/// Entries are appended in label order within each bucket. ResetValue indexes a bucket's
		/// list directly by arrayIndex, so it relies on list position matching arrayIndex.
		/// </summary>
		public void Initialize()
		{
			Dictionary<int, INDEX_DATA> dictionary = new Dictionary<int, INDEX_DATA>();
			for (int i = 1; i < g_db.ObjectParameterLabel.GetSize(); i++)
			{
				int typeIndex = g_db.ObjectParameterLabel.get_typeIndex(i);
				if (!dictionary.ContainsKey(typeIndex))
				{
					dictionary.Add(typeIndex, new INDEX_DATA(typeIndex));
				}
				dictionary[typeIndex].list.Add(new DATA(i));
			}
			List<INDEX_DATA> list = new List<INDEX_DATA>(dictionary.Values);
			mCorrectionIndices = list.ToArray();
		}

		/// <summary>
		/// Entries with confirmType 2 keep their value. The others are replaced by a copy holding
		/// the default, which also clears any force flag.
		/// </summary>
		public void ResetValue(int label)
		{
			int typeIndex = g_db.ObjectParameterLabel.get_typeIndex(label);
			INDEX_DATA indexData = INDEX_DATA.NONE;
			if (GetIndexData(typeIndex, ref indexData))
			{
				int num = g_db.ObjectParameterLabel.get_arrayIndex(label);
				DATA dATA = indexData.list[num];
				if (dATA.confirmType != 2)
				{
					indexData.list[num] = new DATA(dATA, dATA.defaultValue);
				}
			}
		}

		public void ResetValue(int label, int addValue)
		{
			int typeIndex = g_db.ObjectParameterLabel.get_typeIndex(label);
			INDEX_DATA indexData = INDEX_DATA.NONE;
			if (GetIndexData(typeIndex, ref indexData))
			{
				int num = g_db.ObjectParameterLabel.get_arrayIndex(label);
				DATA dATA = indexData.list[num];
				if (dATA.confirmType != 2)
				{
					indexData.list[num] = new DATA(dATA, dATA.defaultValue);
				}
				else
				{
					// Undoes SetupValue's additive case. For example, with default 100, value 130
					// and addValue 120, the offset is 20 and the new value is 110.
					addValue -= dATA.defaultValue;
					indexData.list[num] = new DATA(dATA, dATA.value - addValue);
				}
			}
		}

		private void SetValue(int label, int v)
		{
			DATA data = GetData(label);
			if (data != null)
			{
				data.value = v;
			}
		}

		private void SetValue(int label, int v, bool force)
		{
			DATA data = GetData(label);
			if (data != null)
			{
				data.forceSetValue = force;
				data.value = v;
			}
		}

		private void AddValue(int label, int v)
		{
			DATA data = GetData(label);
			if (data != null)
			{
				data.value += v;
			}
		}

		/// <summary>
		/// Fails only when IsOverValue rejects v. Types 0 and 1 overwrite the value, and type 2
		/// adds v's offset from the default: with default 100, v 120 adds 20. Any other type
		/// changes nothing but still returns true.
		/// </summary>
		public bool SetupValue(int label, int v)
		{
			if (IsOverValue(label, v))
			{
				return false;
			}
			int confirmType = g_db.ObjectParameterLabel.get_confirmType(label);
			int defaultValue = g_db.ObjectParameterLabel.get_defaultValue(label);
			switch (confirmType)
			{
			case 0:
			case 1:
				SetValue(label, v);
				break;
			case 2:
				AddValue(label, v - defaultValue);
				break;
			}
			return true;
		}

		/// <summary>
		/// Linear search by label. Returns null if the type has no bucket or no entry matches.
		/// </summary>
		private DATA GetData(int label)
		{
			int typeIndex = g_db.ObjectParameterLabel.get_typeIndex(label);
			INDEX_DATA indexData = INDEX_DATA.NONE;
			if (GetIndexData(typeIndex, ref indexData))
			{
				for (int i = 0; i < indexData.list.Count; i++)
				{
					if (indexData.list[i].label == label)
					{
						return indexData.list[i];
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Like the label lookup, but matches arrayIndex inside the bucket for type.
		/// </summary>
		private DATA GetData(int type, int index)
		{
			INDEX_DATA indexData = INDEX_DATA.NONE;
			if (GetIndexData(type, ref indexData))
			{
				for (int i = 0; i < indexData.list.Count; i++)
				{
					if (indexData.list[i].arrayIndex == index)
					{
						return indexData.list[i];
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Clamps the value into the entry's range. For example, with min 0, max 100 and value 130,
		/// it returns 100.
		/// </summary>
		private int GetValue(int label)
		{
			DATA data = GetData(label);
			if (data != null)
			{
				if (data.value < data.minValue)
				{
					return data.minValue;
				}
				if (data.value > data.maxValue)
				{
					return data.maxValue;
				}
				return data.value;
			}
			return 0;
		}

		private int GetValue(int type, int index)
		{
			DATA data = GetData(type, index);
			if (data != null)
			{
				if (data.value < data.minValue)
				{
					return data.minValue;
				}
				if (data.value > data.maxValue)
				{
					return data.maxValue;
				}
				return data.value;
			}
			return 0;
		}

		/// <summary>
		/// Returns the stored value without clamping, or 0 if the label is absent.
		/// </summary>
		private int GetOriginalValue(int label)
		{
			DATA data = GetData(label);
			if (data != null)
			{
				return data.value;
			}
			return 0;
		}

		private int GetOriginalValue(int type, int index)
		{
			DATA data = GetData(type, index);
			if (data != null)
			{
				return data.value;
			}
			return 0;
		}

		/// <summary>
		/// Type 0 rejects any value above the current one, and type 1 rejects any value below it.
		/// For example, with type 0 and current 50, v 60 returns true and SetupValue refuses it.
		/// Other types are never over.
		/// </summary>
		public bool IsOverValue(int label, int value)
		{
			int typeIndex = g_db.ObjectParameterLabel.get_typeIndex(label);
			INDEX_DATA indexData = INDEX_DATA.NONE;
			if (GetIndexData(typeIndex, ref indexData))
			{
				DATA data = GetData(label);
				switch (data.confirmType)
				{
				case 0:
					return data.value < value;
				case 1:
					return value < data.value;
				}
			}
			return false;
		}

		/// <summary>
		/// Returns a new array of the bucket's entries, which is empty if the type is unknown.
		/// </summary>
		public DATA[] GetDataArray(int type)
		{
			List<DATA> list = new List<DATA>();
			INDEX_DATA indexData = INDEX_DATA.NONE;
			if (GetIndexData(type, ref indexData))
			{
				foreach (DATA item in indexData.list)
				{
					list.Add(item);
				}
			}
			return list.ToArray();
		}

		private INDEX_DATA GetIndexData(int type)
		{
			for (int i = 0; i < mCorrectionIndices.Length; i++)
			{
				INDEX_DATA iNDEX_DATA = mCorrectionIndices[i];
				if (type == iNDEX_DATA.type)
				{
					return iNDEX_DATA;
				}
			}
			return INDEX_DATA.NONE;
		}

		/// <summary>
		/// Leaves data untouched and returns false when no bucket has that type.
		/// </summary>
		private bool GetIndexData(int type, ref INDEX_DATA data)
		{
			for (int i = 0; i < mCorrectionIndices.Length; i++)
			{
				if (type == mCorrectionIndices[i].type)
				{
					data = mCorrectionIndices[i];
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Maps a type and arrayIndex back to the label, or to 0 if none is found.
		/// </summary>
		public int GetObjectParameterIndex(int type, int index)
		{
			INDEX_DATA indexData = INDEX_DATA.NONE;
			if (GetIndexData(type, ref indexData))
			{
				for (int i = 0; i < indexData.list.Count; i++)
				{
					if (indexData.list[i].arrayIndex == index)
					{
						return indexData.list[i].label;
					}
				}
			}
			return 0;
		}

		/// <summary>
		/// The result uses a's owner, and each entry becomes default plus both offsets. For
		/// example, with default 100, a 110 and b 95, the result is 100 + 10 - 5 = 105. An entry
		/// missing from an operand reads as 0, so it contributes minus the default.
		/// </summary>
		public static Corrections operator +(Corrections a, Corrections b)
		{
			Corrections corrections = new Corrections(a.mOwner);
			corrections.Initialize();
			for (int i = 0; i < corrections.mCorrectionIndices.Length; i++)
			{
				INDEX_DATA iNDEX_DATA = corrections.mCorrectionIndices[i];
				for (int j = 0; j < iNDEX_DATA.list.Count; j++)
				{
					DATA dATA = iNDEX_DATA.list[j];
					int originalValue = a.GetOriginalValue(iNDEX_DATA.type, dATA.arrayIndex);
					int originalValue2 = b.GetOriginalValue(iNDEX_DATA.type, dATA.arrayIndex);
					int num = originalValue - dATA.defaultValue;
					int num2 = originalValue2 - dATA.defaultValue;
					int v = dATA.defaultValue + (num + num2);
					corrections.SetValue(dATA.label, v);
				}
			}
			return corrections;
		}
	}
}
