// Missing own half of PvP.MapEditScene: the way to a test play of the edited map (the defence is kept in the temporary
// save and played as the PvP opponent's map; the battle comes back through StartScene(mode, menuType, success)), and the
// states its parts ask for.
using System.Collections;
using LitJson;
using UnityEngine;

namespace PvP
{
	public partial class MapEditScene
	{
		// Touch goes to the parts once the scene is built.
		public bool IsTouchEnabled { get { return this.initialized; } }

		// True while the map's objects are being rebuilt (no icon can be placed then).
		public bool IsLoaded { get { return !this._relocated; } }

		private IEnumerator GoToTestPlayMode(Battle.Mode nextBattleType)
		{
			JsonData map = this._dm.GetMissionJsonData();
			Common.JsonParser.FileSave(DataManager.SaveDataPath, map.ToJson());
			this._dm.OpponentMapData = map;
			this._dm.ReplayData = null;
			this.HideDialogFade();
			TBeffect.DestroyAllEffect();
			yield return null;
			BattleSide.Setup(this._dm, nextBattleType);
		}
	}
}
