/*
 * Integer phase codes for a retried battle. The main phases are spaced 16 apart, and the battle
 * sub-steps are BATTLE plus 1 to 7, which gives 33 through 39.
 */
namespace Common
{
	public class RETRY_PHASE
	{
		public	const int	NONE				= 0;
		public	const int	PROLOGE				= 16;
		public	const int	BATTLE				= 32;
		public	const int	BATTLE_STARTUP		= BATTLE + 1;
		public	const int	BATTLE_START_TURN	= BATTLE + 2;
		public	const int	BATTLE_PUSH_ATTACK	= BATTLE + 3;
		public	const int	BATTLE_GO_TO_NEXT_WAVE	= BATTLE + 4;
		public	const int	BATTLE_CONFIRM_CONTINUE	= BATTLE + 5;
		public	const int	BATTLE_CONTINUE		= BATTLE + 6;
		public	const int	BATTLE_CLEAR_MISSION	= BATTLE + 7;
		public	const int	EPILOGE				= 48;
		public	const int	RESULT				= 64;

	}
}
