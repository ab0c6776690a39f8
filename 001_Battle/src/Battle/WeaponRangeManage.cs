/*
 * Builds and holds a weapon's attack-range shape from a parameter table laid out as a grid of 9
 * rows by 16 columns of packed cell values. CreateComponent probes the table, attaches the
 * component to the weapon's GameObject and runs Initialize. Initialize picks one of four
 * value/check getter pairs by the weapon slot index, scans the grid, and groups the non-empty
 * cells by the high nibble of their value. Each group is sorted by its low nibble and linked into
 * a reach chain, and the head of each chain is kept in m_rangeList in group order. Erase walks
 * those chains and empties the list, and IsMatch lets callers find the component by asset id and
 * slot.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Battle
{
	/// <summary>
	/// 武器の攻撃レンジ設定を扱う
	/// </summary>
	public class WeaponRangeManage : BattleBehaviour
	{
		/// <summary>
		/// 単体の設定値（最大攻撃レンジ）
		/// </summary>
		public const int MAX_RANGE_VALUE = 4;
		/// <summary>
		/// 保有するレンジサイズ
		/// </summary>
		private const int RANGE_SIZE = 16;
		/// <summary>
		/// 設定の数
		/// </summary>
		private const int RANGE_COUNT = 9;
		/// <summary>
		/// 武器の攻撃レンジ一覧
		/// </summary>
		[SerializeField]
		private List<RANGE_DATA> m_rangeList = new List<RANGE_DATA>();
		/// <summary>
		/// データ設定値1
		/// </summary>
		[SerializeField]
		private int m_parameterId = -1;
		/// <summary>
		/// データ設定値2
		/// </summary>
		[SerializeField]
		private int m_param_id;
		/// <summary>
		/// データ設定値3
		/// </summary>
		[SerializeField]
		private int m_no = -1;
		#region CreateComponent
		/// <summary>
		/// コンポーネントの生成
		/// </summary>
		/// <param name="weapon">生成先の親</param>
		/// <param name="_assetId">キャラクターデータのアセットID</param>
		/// <param name="_number">キャラクターのスロットNO</param>
		/// <param name="index">武器のスロットNO</param>
		/// <returns>未生成の場合はnull</returns>
		static public WeaponRangeManage CreateComponent(Weapon weapon, int _assetId, int _number, int index)
		{
			// A value of -2 in column 0 of row _number means there is no range data, so no
			// component is added. The probe always reads the normal table, whatever the slot
			// index.
			if (g_db.WeaponAtkRangeParam.get_normalRange0xValue(_number, 0) == -2) return null;
			return weapon.gameObject.AddComponent<WeaponRangeManage>().Initialize(weapon, _assetId, _number, index);
		}
		#endregion
		#region プロパティ
		/// <summary>エディタ表示の為のインデクサ</summary>
		public RANGE_DATA this[int index]{
			get{
				// List indexing throws ArgumentOutOfRangeException outside 0..count-1. Each entry
				// is the head of one group's chain, with the shortest range first.
				return m_rangeList[index];
			}
		}
		public int count { get { return m_rangeList.Count; } }
		#endregion
		private GET_METHOD_DATA[] GET_METHODS
		{
			get
			{
				// A new array is built on every read. Index 0 is the normal range and 1 to 3 are
				// slots 1 to 3, so a slot index outside 0..3 throws.
				return new GET_METHOD_DATA[]{
					new GET_METHOD_DATA(g_db.WeaponAtkRangeParam.get_normalRange0xValue, g_db.WeaponAtkRangeParam.get_normalRangeCheckValue),
					new GET_METHOD_DATA(g_db.WeaponAtkRangeParam.get_slot1Range0xValue, g_db.WeaponAtkRangeParam.get_slot1RangeCheckValue),
					new GET_METHOD_DATA(g_db.WeaponAtkRangeParam.get_slot2Range0xValue, g_db.WeaponAtkRangeParam.get_slot2RangeCheckValue),
					new GET_METHOD_DATA(g_db.WeaponAtkRangeParam.get_slot3Range0xValue, g_db.WeaponAtkRangeParam.get_slot3RangeCheckValue)
					};
			}
		}
		private WeaponRangeManage Initialize(Weapon weapon, int _assetId, int _number, int index)
		{
			m_parameterId = _assetId;
			m_param_id = _number;
			m_no = index;

			GET_METHOD_DATA methodData = GET_METHODS[index];

			bool make = true;
			Dictionary<int,List<RANGE_DATA>> dataDic = new Dictionary<int, List<RANGE_DATA>>();
			int centerPos = 0;
			int centerY = 0;
			// Rows are read from the highest table row down. For example, row y=8 (table id
			// _number+8) gets valueY 0, and row y=0 gets valueY 8.
			for (int y = RANGE_COUNT - 1; y >= 0; y--)
			{
				int setNo = _number + y;
				int valueY = RANGE_COUNT - 1 - y;

				for (int x = 0; x < RANGE_SIZE; x++)
				{
					int dataValue = methodData.valueMethod(setNo, x);
					// -2 ends the scan of both loops. Cells already collected are still built
					// below.
					if (dataValue == -2)
					{
						make = false;
						break;
					}
					// -1 marks the weapon's own cell. If several appear, the last one scanned
					// wins. If none appears, the origin stays at (0,0).
					if (dataValue == -1)
					{
						centerPos = x;
						centerY = valueY;
						continue;
					}

					if (dataValue == 0) continue;

					int checkValue = methodData.checkMethod(setNo, x);

					// For example, a value of 0x23 becomes group 0x20 with range 3.
					var rangeData = new RANGE_DATA(x, valueY, dataValue, checkValue);
					if (!dataDic.ContainsKey(rangeData.excludeId)) dataDic.Add(rangeData.excludeId, new List<RANGE_DATA>());
					dataDic[rangeData.excludeId].Add(rangeData);
				}
				if (make == false) break;
			}

			// Relative positions are set only after the whole scan, so the centre applies even to
			// cells read before the -1 cell.
			foreach (var key in dataDic.Keys)
			{
				List<RANGE_DATA> dataList = dataDic[key];
				// Cells are sorted by ascending range. List.Sort is not stable, so cells with an
				// equal range can be chained in either order.
				dataList.Sort((a ,b) => { return a.range - b.range; });

				for (int i = 0; i < dataList.Count; i++)
				{
					RANGE_DATA rangeData = dataList[i];

					// Each cell's reach points to the next longer range, and the last cell's reach
					// stays null.
					rangeData.SetupRelative(centerPos, centerY);
					//連結
					if (i < dataList.Count - 1) rangeData.reach = dataList[i + 1];
					rangeData.slot = weapon.slot;
				}
				m_rangeList.Add(dataList[0]);
			}
			// Heads are ordered by group id, because Dictionary key order is not defined.
			m_rangeList.Sort((a, b) => { return a.excludeId - b.excludeId;});

			dataDic.Clear();

			return this;
		}
		private void Start()
		{
			// Sets the initialized flag inherited from BattleBehaviour once Unity calls Start.
			initialized = true;
		}

		/// <summary>
		/// 消去
		/// </summary>
		public void Erase()
		{
			// Each head is passed to Remove, which follows the whole reach chain.
			for(int i = 0; i < m_rangeList.Count; ++i)
			{
				RANGE_DATA.Remove(m_rangeList[i]);
			}
			m_rangeList.Clear();
		}

		/// <summary>
		/// パラメータが一致しているか
		/// </summary>
		/// <param name="parameterId">キャラクターデータのアセットID</param>
		/// <param name="slotNo">武器のスロットNO</param>
		/// <returns>一致：true / 不一致：false</returns>
		public bool IsMatch(int parameterId, int slotNo)
		{
			return m_parameterId == parameterId && m_no == slotNo;
		}
		/// <summary>
		/// パラメータが一致しているか
		/// </summary>
		/// <param name="slotNo">武器のスロットNO</param>
		/// <returns>一致：true / 不一致：false</returns>
		public bool IsMatch(int slotNo)
		{
			return m_no == slotNo;
		}
		/// <summary>
		/// 攻撃レンジデータ
		/// </summary>
		[Serializable]
		public class RANGE_DATA
		{
			/// <summary>重複防止の為の複合ID保持</summary>
			[SerializeField]
			private int m_excludeId;
			/// <summary>最大攻撃レンジ</summary>
			[SerializeField]
			private int m_rangeMax;
			/// <summary>配置位置X</summary>
			[SerializeField]
			private int m_positionX;
			/// <summary>配置位置Y</summary>
			[SerializeField]
			private int m_positionY;
			/// <summary>チェック通過</summary>
			[SerializeField]
			private bool m_pass;
			/// <summary>
			/// Copied from weapon.slot for every cell in Initialize. It is publicly settable,
			/// unlike the other fields.
			/// </summary>
			[SerializeField]
			private int m_slot = 0;
			/// <summary>連結した次の攻撃レンジ</summary>
			[SerializeField]
			private RANGE_DATA m_reach = null;
			public RANGE_DATA(int x, int y, int exId, int check)
			{
				positionX = x;
				positionY = y;
				// The high nibble is the group id and the low nibble is the range. Any bits above
				// 0xFF are dropped.
				excludeId = exId & 0xF0;
				range = exId & 0xF;
				// Any nonzero check value counts as passing.
				pass = check != 0;
				reach = null;
			}

			#region プロパティ
			/// <summary>重複防止の為の複合ID保持</summary>
			public int excludeId
			{
				get { return m_excludeId; }
				private set { m_excludeId = value; }
			}
			/// <summary>最大攻撃レンジ</summary>
			public int range
			{
				get { return m_rangeMax; }
				private set { m_rangeMax = value; }
			}
			/// <summary>配置位置X</summary>
			public int positionX
			{
				get { return m_positionX; }
				private set { m_positionX = value; }
			}
			/// <summary>配置位置Y</summary>
			public int positionY
			{
				get { return m_positionY; }
				private set { m_positionY = value; }
			}
			/// <summary>チェック通過</summary>
			public bool pass
			{
				get { return m_pass; }
				private set { m_pass = value; }
			}
			/// <summary>スロットの保持</summary>
			public int slot
			{
				get { return m_slot; }
				set { m_slot = value; }
			}
			/// <summary>連結した次の攻撃レンジ</summary>
			public RANGE_DATA reach
			{
				get { return m_reach; }
				set { m_reach = value; }
			}
			#endregion
			static public void Remove(RANGE_DATA rangeData)
			{
				// Recursion depth equals the chain length. It goes to the tail before returning.
				if (rangeData.reach != null) Remove(rangeData.reach);
				rangeData = null;
			}
			/// <summary>
			/// 相対位置に設定
			/// </summary>
			/// <param name="cx">並列配置の中央</param>
			/// <param name="cy">武器の位置</param>
			public void SetupRelative(int cx, int cy)
			{
				// For example, a cell at (5,2) with the centre at (7,8) becomes (-2,-6).
				m_positionX -= cx;
				m_positionY -= cy;
			}
			/// <summary>
			/// 相対位置に設定
			/// </summary>
			/// <param name="__x">中央位置からの相対位置X</param>
			/// <param name="__y">中央位置からの相対位置Y</param>
			public void SetRelative(int __x, int __y)
			{
				// Unlike SetupRelative, this overwrites the position outright instead of
				// offsetting it.
				m_positionX = __x;
				m_positionY = __y;
			}
		}
		private struct GET_METHOD_DATA
		{
			/// <summary>
			/// Both getters take a table row id and a column index. valueMethod returns the packed
			/// cell, and checkMethod returns the flag that sets pass.
			/// </summary>
			public GetValueMethod valueMethod;
			public GetValueMethod checkMethod;
			public GET_METHOD_DATA(GetValueMethod value, GetValueMethod check)
			{
				valueMethod = value;
				checkMethod = check;
			}
		}
		private delegate int GetValueMethod(int id, int index);
	}
}
