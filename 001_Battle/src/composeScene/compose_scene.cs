/*
 * Defines sort bit masks and the icon selection enums and constants. The enums start at NONE = -1,
 * so their first real member is 0.
 */
using System;
using UnityEngine;

namespace composeScene
{
	public static class SORT_MASK
	{
		public const int UNIT_TYPE = 1;

		public const int HP = 2;

		public const int ATTACK = 4;

		public const int WEAPON = 8;

		public const int MOVE_VALUE = 16;

		public const int CHARISMA = 32;

		public const int LEVEL = 64;

		public const int RARITY = 128;

		public const int TIME = 256;

		public const int DIRECTORY_NO = 512;

		public const int ABILITY = 1024;

		public const int LOCK = 2048;

		/// <summary>
		/// 671 is 1+2+4+8+16+128+512, which sets the unit type, HP, attack, weapon, move value,
		/// rarity and directory number bits.
		/// </summary>
		private const int BASE_MASK = 671;

		/// <summary>
		/// 4095 is 2^12-1, which sets all twelve bits defined above.
		/// </summary>
		public const int COMPOSE = 4095;

		public const int BUILDUP = 4095;

		public const int EVOLUTION = 4095;

		public const int TRANSFER = 4095;

		public const int OVER_VIEW = 4095;

		/// <summary>
		/// 1695 is BASE_MASK (671) plus ABILITY (1024).
		/// </summary>
		public const int DIRECTORY = 1695;
	}

	[Serializable]
	public enum IconSelectedType
	{
		NONE = -1,
		NOT_SELECTED,
		SELECTED
	}

	[Serializable]
	public enum IconSelectorType
	{
		NONE = -1,
		REMOVE,
		UNIT_COMPOSE,
		BUILD_UP_BASE,
		BUILD_UP_MATERIAL,
		EVOLUTION,
		UNIT_OVERVIEW,
		PVP_BATTLE
	}

	[Serializable]
	public enum IconStatus
	{
		NONE = -1,
		PASSIVE,
		FREE,
		SELECTED
	}

	/// <summary>
	/// These plain int constants follow the same NONE = -1 start as the enums above.
	/// </summary>
	internal static class IconElementType
	{
		public const int NONE = -1;

		public const int ICON = 0;

		public const int CATEGORY = 1;

		public const int REMOVE = 2;
	}
}
