// UIMessageTable rows that unit screens show by name: the unit status header, the weapon max-level notice.
public enum AttractionUIMessageTable
{
	UNIT_STATUS = 290,
	WEAPON_LVUP_DIALOG = 291,
}
