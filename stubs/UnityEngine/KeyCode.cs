// Stand-in for UnityEngine's KeyCode (engine not available here): the keys the game asks for, Unity's values.
namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0, Escape = 27, Space = 32, RightArrow = 275, LeftArrow = 276,
		RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306, RightAlt = 307, LeftAlt = 308,
	}
}
