// Missing own class: the info panel of a placed piece (confirm mode), the unit info view plus its remove button.
using Battle;
using UnityEngine;

namespace PvP.MapEdit
{
	/// <summary>
	/// The confirm-mode info panel of a placed unit in the map editor; it remembers the unit it
	/// shows so that the remove button can act on it.
	/// </summary>
	public class ConfirmUnitInfomationView : UnitInfomationView
	{
		ObjectBase _unit;
		GameObject _removeButton;

		public static ConfirmUnitInfomationView CreateObject(GameObject parent, MapEditScene scene)
		{
			GameObject obj = UIResourceManager.GetInstance().SearchMapEditUIInstantiate(297, false);
			obj.transform.parent = parent.transform;
			obj.transform.localPosition = Vector3.zero;
			obj.transform.localScale = Vector3.one;
			ConfirmUnitInfomationView view = obj.AddComponent<ConfirmUnitInfomationView>();
			// The remove button is found by name anywhere under the panel, and is null if the
			// panel has none.
			view._removeButton = SearchObject(obj, "Btn_Remove");
			return view;
		}

		public void Reset(Mode mode)
		{
			// The panel is visible only in CONFIRM mode.
			gameObject.SetActive(mode == Mode.CONFIRM);
		}

		/// <summary>
		/// This method hides the base one, so the unit is recorded only when the call is made
		/// through this type.
		/// </summary>
		public new void SetUnitData(ObjectBase obj)
		{
			_unit = obj;
			base.SetUnitData(obj);
		}

		public int GetActiveUnitUniqueId()
		{
			// Returns 0 when no unit is shown.
			return _unit != null ? _unit.uniqueId : 0;
		}

		public bool ConfirmHitRemoveButton(Vector2 position)
		{
			// A hit counts only with a unit shown, the panel active in the hierarchy and a remove
			// button present.
			return _unit != null && gameObject.activeInHierarchy && _removeButton != null && ConfirmHit(_removeButton, position);
		}
	}
}
