// Motion kinds (MOTION_EVENT_DATA.category, MotionType rows) that the unit detail leaves out of its tap motions: idle and start.
namespace Battle
{
	public enum PC_KIND
	{
		YUSYA_ZAKO = 1,
		PLAYER_START = 3,
	}
}
