/// <summary>Feature keys (ObjectBase.featureTable indexes) used by the stage influence tolerances.</summary>
public static class FeatureTypeSet
{
	public static class FeatureKeyValue
	{
		public const int UnKnown = 0;
	}
}
