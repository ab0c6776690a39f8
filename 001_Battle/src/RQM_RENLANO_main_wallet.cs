/*
 * Builds outgoing requests for wallet calls: purchase steps on Android and iOS, diamond and shop
 * event lookups, and getting and setting a birthday. Each class creates its data part in the
 * constructor. Its setRequestData writes the base fields into the shared WWWClient before the part
 * adds its own, then returns true without checking either result.
 */
using UnityEngine;

/// <summary>
/// Each Android purchase step carries only its own data part after the base fields. The matching
/// main step is RQM_RENLANO_main_wallet_androidmain.
/// </summary>
public class RQM_RENLANO_main_wallet_androidbefore:RQM_RENLANO_Base
{
	public RQM_DATA_android_before android_before;
	public RQM_RENLANO_main_wallet_androidbefore()
	{	
		android_before				= new RQM_DATA_android_before();
	}
	public bool setRequestData(ref WWWClient www_client)
	{
		base.setRequestData(ref www_client);
		android_before.setRequestData(ref www_client);
		return true;
	}
}

public class RQM_RENLANO_main_wallet_androidmain:RQM_RENLANO_Base
{
	public RQM_DATA_android_main android_main;
	public RQM_RENLANO_main_wallet_androidmain()
	{	
		android_main						= new RQM_DATA_android_main();
	}
	public bool setRequestData(ref WWWClient www_client)
	{
		base.setRequestData(ref www_client);
		android_main.setRequestData(ref www_client);
		return true;
	}
}

public class RQM_RENLANO_main_wallet_get_diamond_info:RQM_RENLANO_Base
{
	/// <summary>
	/// The three lookup requests (diamond info, shop event, get birthday) add no part, so they send
	/// only the base fields.
	/// </summary>
	public RQM_RENLANO_main_wallet_get_diamond_info()
	{
	}
	public bool setRequestData(ref WWWClient www_client)
	{
		base.setRequestData(ref www_client);
		return true;
	}
}

public class RQM_RENLANO_main_wallet_get_shopevent:RQM_RENLANO_Base
{
	public RQM_RENLANO_main_wallet_get_shopevent()
	{
	}
	public bool setRequestData(ref WWWClient www_client)
	{
		base.setRequestData(ref www_client);
		return true;
	}
}

public class RQM_RENLANO_main_wallet_getbirthday:RQM_RENLANO_Base
{
	public RQM_RENLANO_main_wallet_getbirthday()
	{
	}
	public bool setRequestData(ref WWWClient www_client)
	{
		base.setRequestData(ref www_client);
		return true;
	}
}

/// <summary>
/// Each iOS purchase step carries only its own data part after the base fields. The matching main
/// step is RQM_RENLANO_main_wallet_iosmain.
/// </summary>
public class RQM_RENLANO_main_wallet_iosbefore:RQM_RENLANO_Base
{
	public RQM_DATA_ios_before ios_before;
	public RQM_RENLANO_main_wallet_iosbefore()
	{	
		ios_before				= new RQM_DATA_ios_before();
	}
	public bool setRequestData(ref WWWClient www_client)
	{
		base.setRequestData(ref www_client);
		ios_before.setRequestData(ref www_client);
		return true;
	}
}

public class RQM_RENLANO_main_wallet_iosmain:RQM_RENLANO_Base
{
	public RQM_DATA_ios_main ios_main;
	public RQM_RENLANO_main_wallet_iosmain()
	{	
		ios_main						= new RQM_DATA_ios_main();
	}
	public bool setRequestData(ref WWWClient www_client)
	{
		base.setRequestData(ref www_client);
		ios_main.setRequestData(ref www_client);
		return true;
	}
}

public class RQM_RENLANO_main_wallet_setbirthday:RQM_RENLANO_Base
{
	/// <summary>
	/// The birthday part is created once with the request object, so any value set on it before
	/// setRequestData is the one written.
	/// </summary>
	public RQM_DATA_set_birthday birthday;
	public RQM_RENLANO_main_wallet_setbirthday()
	{	
		birthday				= new RQM_DATA_set_birthday();
	}
	public bool setRequestData(ref WWWClient www_client)
	{
		base.setRequestData(ref www_client);
		birthday.setRequestData(ref www_client);
		return true;
	}
}
