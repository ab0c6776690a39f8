// Stand-in for UnityEngine's Font (engine not available here): a font asset with no glyphs.
namespace UnityEngine
{
	public class Font : Object { }
}
