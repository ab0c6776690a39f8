using System;
using System.Collections.Generic;
using UnityEngine;

namespace Battle.Unit
{
	/// <summary>A grid cell and how many targets the AI reaches from it.</summary>
	public struct POS_AND_COUNT
	{
		public int x;
		public int y;
		public int count;

		public POS_AND_COUNT(int x, int y, int count) { this.x = x; this.y = y; this.count = count; }

		public Vector3 ToVector3() { return new Vector3(x, 0, y); }
	}

	/// <summary>Answer of an AI cell search: the chosen cell, or FAILED (bCheck false).</summary>
	public struct RESULT_POS_AND_COUNT
	{
		public POS_AND_COUNT targetPos;
		public bool bCheck;

		public static RESULT_POS_AND_COUNT FAILED { get { return new RESULT_POS_AND_COUNT { targetPos = new POS_AND_COUNT(-1, -1, 0), bCheck = false }; } }

		public RESULT_POS_AND_COUNT(ref POS_AND_COUNT pos, bool found) { targetPos = pos; bCheck = found; }
		public RESULT_POS_AND_COUNT(ref RESULT_POS_AND_COUNT other) { targetPos = other.targetPos; bCheck = other.bCheck; }
	}

	/// <summary>
	/// Candidate cells ranked by target count (most first; a tie keeps the order of adding); only
	/// the best size entries are kept.
	/// </summary>
	public class MovePosRanking
	{
		readonly int _size;
		readonly List<POS_AND_COUNT> _list = new List<POS_AND_COUNT>();

		public MovePosRanking(int size) { _size = Math.Max(1, size); }

		public void Add(POS_AND_COUNT pos)
		{
			int i = 0;
			while (i < _list.Count && _list[i].count >= pos.count) i++;
			_list.Insert(i, pos);
			if (_list.Count > _size) _list.RemoveAt(_list.Count - 1);
		}

		public int GetElementCount() { return _list.Count; }

		/// <summary>Entry at rank (1 = best).</summary>
		public POS_AND_COUNT GetElementByRank(int rank) { return _list[rank - 1]; }

		/// <summary>Entry at rank after ordering by the given comparison.</summary>
		public POS_AND_COUNT GetElementByRank(int rank, Comparison<POS_AND_COUNT> order)
		{
			var sorted = new List<POS_AND_COUNT>(_list);
			sorted.Sort(order);
			return sorted[rank - 1];
		}
	}
}
