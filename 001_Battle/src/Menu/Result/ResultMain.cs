using UnityEngine;

namespace Menu.Result
{
	/// <summary>
	/// Root of the battle result screen (issue 20's; named here only as the type ScenarioModeBase.CallBackResultMain takes).
	/// </summary>
	public class ResultMain : TBsingletonMonoBehaviour<ResultMain>
	{
	}
}
