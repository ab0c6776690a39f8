// Missing own types of the PvP menu: the menus the PvP scene switches between, and the server control codes its error callbacks switch on.
namespace PvP
{
	public enum PvPMenuType
	{
		TOP,				// the scene from its start: init request, then the event view
		EVENT_INFO_VIEW,	// event, class, trophies, attack count
		ENEMY_INFO_VIEW,	// the matched opponent
		SELECT_PLATOON,		// attack: the opponent's map is fetched and the battle starts
		UNITSELECT,
		SELECT_MAP,
		RECORD_VIEW,
	}
}

namespace PvP.Menu
{
	// control_code values of PvP replies (ints, switched on as ints).
	static class DialogCategory
	{
		public const int FAILED_CREATE_PLATOON = 17;
		public const int NATURAL_RECOVERY_TIMING = 18;
		public const int REQUEST_REPAIR_ATTACK_COUNT = 19;
		public const int FAILED_CONFIRM_DATA = 21;
	}
}
