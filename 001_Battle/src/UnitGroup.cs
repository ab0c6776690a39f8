// UnitParam.type values (UnitType rows): 1 assault, 2 heavy, 3 support, 4 medic, 5 a unit without attribute (no model, no tabs).
public enum UnitGroup
{
	NONATTRIBUTE = 5,
}
