/*
 * Builds outgoing requests for unit-management calls. Each class creates its data parts in the
 * constructor. Its setRequestData first lets the base class write its fields into the shared
 * WWWClient, then asks each part in a fixed order to add its own, passing the same client by
 * reference. The order inside a class decides the order in which fields reach the request. Classes
 * with no part send only the base fields, and every setRequestData shown returns true without
 * looking at the parts' results.
 */
using UnityEngine;

public class RQM_RENLANO_main_unit_buildup_weapon:RQM_RENLANO_Base
{
	public RQM_DATA_buildup_weapon buildup_weapon;
	public RQM_DATA_setprimarydeck setprimarydeck;
	public RQM_DATA_setalreadyread setalreadyread;

	/// <summary>
	/// The public part fields are created once here and reused, so values set on them before
	/// setRequestData are the ones written.
	/// </summary>
	public RQM_RENLANO_main_unit_buildup_weapon()
	{	
		buildup_weapon				= new RQM_DATA_buildup_weapon();
		setprimarydeck				= new RQM_DATA_setprimarydeck();
		setalreadyread				= new RQM_DATA_setalreadyread();
	}
	override public bool setRequestData(ref WWWClient www_client)
	{
		// The base call comes first so its fields precede the parts' fields; its return value is
		// not checked.
		base.setRequestData(ref www_client);

		buildup_weapon.setRequestData(ref www_client);
		setprimarydeck.setRequestData(ref www_client);
		setalreadyread.setRequestData(ref www_client);
		return true;
	}
}

public class RQM_RENLANO_main_unit_evolution:RQM_RENLANO_Base
{
	public RQM_DATA_evolution evolution;
	public RQM_RENLANO_main_unit_evolution()
	{	
		evolution				= new RQM_DATA_evolution();
	}
	override public bool setRequestData(ref WWWClient www_client)
	{
		base.setRequestData(ref www_client);
		evolution.setRequestData(ref www_client);
		return true;
	}
}

public class RQM_RENLANO_main_unit_get_directory:RQM_RENLANO_Base
{
	/// <summary>
	/// The empty constructor and base-only setRequestData mean this request sends nothing beyond
	/// what RQM_RENLANO_Base writes.
	/// </summary>
	public RQM_RENLANO_main_unit_get_directory()
	{
	}
	override public bool setRequestData(ref WWWClient www_client)
	{
		base.setRequestData(ref www_client);
		return true;
	}
}

public class RQM_RENLANO_main_unit_getdeckdata:RQM_RENLANO_Base
{
	public RQM_RENLANO_main_unit_getdeckdata()
	{
	}
	override public bool setRequestData(ref WWWClient www_client)
	{
		base.setRequestData(ref www_client);
		return true;
	}
}

public class RQM_RENLANO_main_unit_getunitlist:RQM_RENLANO_Base
{
	public RQM_RENLANO_main_unit_getunitlist()
	{
	}
	override public bool setRequestData(ref WWWClient www_client)
	{
		base.setRequestData(ref www_client);
		return true;
	}
}

public class RQM_RENLANO_main_unit_lock:RQM_RENLANO_Base
{
	public RQM_DATA_unit_lock lock_unit;
	public RQM_DATA_setprimarydeck setprimarydeck;
	public RQM_DATA_setalreadyread setalreadyread;
	/// <summary>
	/// Same three-part layout as the weapon buildup request, with the unit lock part in place of
	/// the buildup part.
	/// </summary>
	public RQM_RENLANO_main_unit_lock()
	{	
		lock_unit				= new RQM_DATA_unit_lock();
		setprimarydeck				= new RQM_DATA_setprimarydeck();
		setalreadyread				= new RQM_DATA_setalreadyread();
	}
	override public bool setRequestData(ref WWWClient www_client)
	{
		base.setRequestData(ref www_client);
		lock_unit.setRequestData(ref www_client);
		setprimarydeck.setRequestData(ref www_client);
		setalreadyread.setRequestData(ref www_client);
		return true;
	}
}

public class RQM_RENLANO_main_unit_sale:RQM_RENLANO_Base
{
	public RQM_DATA_sale sale;
	public RQM_RENLANO_main_unit_sale()
	{	
		sale				= new RQM_DATA_sale();
	}
	override public bool setRequestData(ref WWWClient www_client)
	{
		base.setRequestData(ref www_client);
		sale.setRequestData(ref www_client);
		return true;
	}
}

public class RQM_RENLANO_main_unit_setalreadyread:RQM_RENLANO_Base
{
	public RQM_DATA_setalreadyread setalreadyread;
	public RQM_RENLANO_main_unit_setalreadyread()
	{	
		setalreadyread							= new RQM_DATA_setalreadyread();
	}
	override public bool setRequestData(ref WWWClient www_client)
	{
		base.setRequestData(ref www_client);
		setalreadyread.setRequestData(ref www_client);
		return true;
	}
}

/// <summary>
/// Carries the deck contents. RQM_RENLANO_main_unit_setprimarydeck only carries the primary deck
/// choice.
/// </summary>
public class RQM_RENLANO_main_unit_setdeckdata:RQM_RENLANO_Base
{
	public RQM_DATA_setdeckdata setdeckdata;
	public RQM_RENLANO_main_unit_setdeckdata()
	{	
		setdeckdata							= new RQM_DATA_setdeckdata();
	}
	override public bool setRequestData(ref WWWClient www_client)
	{
		base.setRequestData(ref www_client);
		setdeckdata.setRequestData(ref www_client);
		return true;
	}
}

public class RQM_RENLANO_main_unit_setprimarydeck:RQM_RENLANO_Base
{
	public RQM_DATA_setprimarydeck setprimarydeck;
	public RQM_RENLANO_main_unit_setprimarydeck()
	{	
		setprimarydeck				= new RQM_DATA_setprimarydeck();
	}
	override public bool setRequestData(ref WWWClient www_client)
	{
		base.setRequestData(ref www_client);
		setprimarydeck.setRequestData(ref www_client);
		return true;
	}
}

public class RQM_RENLANO_main_unit_update_directory:RQM_RENLANO_Base
{
	public RQM_DATA_directory directory;
	public RQM_RENLANO_main_unit_update_directory()
	{	
		// The directory part is the only data this request adds after the base fields.
		directory				= new RQM_DATA_directory();
	}
	override public bool setRequestData(ref WWWClient www_client)
	{
		base.setRequestData(ref www_client);
		directory.setRequestData(ref www_client);
		return true;
	}
}
