// UIParam rows of the shared unit atlases that unit screens load before building (unit type icons, element icons, unit numbers).
public enum AttractionBundleId
{
	CREATEUNIT_CLASSIFIER_CATALOG = 341,
	CREATEUNIT_ELEMENT_CATALOG = 342,
	CREATEUNIT_UNITID_CATALOG = 343,
}
