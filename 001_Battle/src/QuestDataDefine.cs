// Indexes into UIParam.atlasComponent of an illustration atlas row: its texture row and its alpha texture row.
namespace QuestDataDefine
{
	public enum ATLAS_COMPONENT_INDEX
	{
		RESOURCE = 0,
		ALPHA_TEXTURE = 2,
	}
}
