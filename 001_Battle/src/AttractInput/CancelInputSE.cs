/*
 * Plays a cancel sound on press and sets SeOff so AttractUserInput skips its tap sound.
 */
using UnityEngine;
using brivovio;

namespace AttractInput {
	public class CancelInputSE : MonoBehaviour {

		//押下時にキャンセル用SEを鳴らす
		void OnPress(bool isDown) {
			if (AttractUserInput.Singleton != null) {
				AttractUserInput.Singleton.SeOff = true;
				if (isDown) {
					TBaudio.PlayCue(1u, "SE_MENU_005", 1f);
				}
			}
		}
	}
}
