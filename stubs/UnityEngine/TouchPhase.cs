// Stand-in for UnityEngine's TouchPhase (engine not available here): the stages of a touch.
namespace UnityEngine
{
	public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }
}
