/// <summary>What a grid cell holds, as seen by a shot (StageInfluenceObject.IsCanPenetrate).</summary>
public enum FieldType
{
	None = 0,
	Object_Unit = 1,
	Object_Stage = 2,
	Object_StageInfluence = 3,
}
