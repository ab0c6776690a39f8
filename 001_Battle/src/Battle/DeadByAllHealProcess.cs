/*
 * Stores the attacking player and place in serialized fields, like the all-damage process, with
 * sort key 21.
 */
using UnityEngine;

namespace Battle
{
	internal class DeadByAllHealProcess : SimpleAsyncProcessor
	{
		[SerializeField]
		private int att_player;

		[SerializeField]
		private int att_place;

		public new void Initialize(int p, int place)
		{
			this.att_player = p;
			this.att_place = place;
			this._sortKey = 21;
		}
	}
}
