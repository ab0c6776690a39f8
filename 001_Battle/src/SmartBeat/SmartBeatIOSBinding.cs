using UnityEngine;

namespace SmartBeat
{
	/// <summary>
	/// This class holds iOS bindings of the SmartBeat API
	/// </summary>
	public class SmartBeatIOSBinding 
	{

	}
}
