/*
 * Lists interface ids, from INTFID_DUMMY at 0 to INTFID_MAX at 8.
 */
namespace RPCMAIN
{
	public enum INTFID
	{
		INTFID_DUMMY,
		PHPENTRY,
		ENTRY,
		ROOMGEN,
		BATTLEGEN,
		BATTLEMAIN,
		PHPBATTLEMAIN,
		BATTLEROOMINFO,
		INTFID_MAX
	}
}
