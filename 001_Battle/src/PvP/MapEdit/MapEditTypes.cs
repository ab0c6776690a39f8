// Missing own types of the PvP map editor: its modes, dialog kinds, touch owner states and icon info kinds.
namespace PvP.MapEdit
{
	public enum Mode { NONE, EDIT, CONFIRM }

	// The value is the two-digit suffix of the dialog object ("Win_MapEditMenuDialog03" = MENU).
	public enum DialogType { COMMON_NONE, COMMON_SINGLE, COMMON_DOUBLE, MENU, PLATOON_SELECT, RULE, UNIT_MENU }

	// Which handler owns the current touch (the handlers run in registration order each frame).
	public enum TouchStatus
	{
		NONE,
		MUST_TOP_CONTROL,
		DIALOG_CONTROL,
		WAVE_CHANGE_CONTROL,
		WAIT_UNIT_ICON_CONTROL,
		UNIT_ICON_CHANGE,
		IN_RANGE_UNIT_ICON_PANEL,
		UNIT_ICON_CONTROL,
		GRID_CONTROL,
	}

	// The info an icon shows; the info button cycles 1..7 (UnitIconController.IncrementViewType).
	public enum IconViewType { NONE = 0, UNIT_TYPE = 1, HP, ATTACK, WEAPON, MOVE_VALUE, LEVEL, RARITY = 7 }
}

// Namespaces the map-edit files import but use nothing from; a namespace exists only with a type in it.
namespace PvP.MapEdit.Panel { internal static class NamespaceMarker { } }
namespace PvP.Comm { internal static class NamespaceMarker { } }
namespace Comm.Collection { internal static class NamespaceMarker { } }
namespace Comm.MathUtility { internal static class NamespaceMarker { } }
namespace Common.MathUtil { internal static class NamespaceMarker { } }
namespace County.Wiz { internal static class NamespaceMarker { } }
namespace Cute { internal static class NamespaceMarker { } }
namespace BattleObserver { internal static class NamespaceMarker { } }
