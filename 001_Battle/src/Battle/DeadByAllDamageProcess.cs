/*
 * Records an attacking player, a place and an extra integer in serialized fields.
 */
using UnityEngine;

namespace Battle
{
	internal class DeadByAllDamageProcess : SimpleAsyncProcessor
	{
		[SerializeField]
		private int att_player;

		[SerializeField]
		private int att_place;

		[SerializeField]
		private int unknown;

		public new void Initialize(int unk, int place, int unk2)
		{
			this.att_player = unk;
			this.att_place = place;
			this.unknown = unk2;
			// Sort key 20, one below the all-heal process's 21.
			this._sortKey = 20;
		}

	}
}
