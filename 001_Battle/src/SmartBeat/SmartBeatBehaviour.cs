using UnityEngine;

namespace SmartBeat
{
	/// <summary>
	/// Attach to an object to identify the application to SmartBeat
	/// </summary>
	public class SmartBeatBehaviour : MonoBehaviour {

		private const string API_KEY = "YOUR_SMARTBEAT_API_KEY";
		/// <summary>
		/// Unity runs every Awake before any Start, so SmartBeat is initialized before other
		/// scripts start.
		/// </summary>
		void Awake() {

			SmartBeat.init(API_KEY, enabled());
			init();
		}
		
		private void init() {
		}
		
		private bool enabled() {
			var isEnabled = false;
	
			return isEnabled;	
		}

		
		void OnApplicationPause(bool pause) {
			SmartBeat.onPause(pause);
		}
	}
}
