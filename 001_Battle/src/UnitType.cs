// The unit types of UnitType table rows (UnitParam.type), as UnitStatusSetter names them.
public enum UnitType
{
	NONE,
	INFANTRY,
	TANK,
	ARMOD_VEHICLE,
	ARTLLERY,
	ANTI_AIRCRAFT_ARTLLERY
}
