using System.Collections.Generic;
using UnityEngine;
using BattleLoad;

/// <summary>
/// Builds a unit's battle model outside a battle (unit detail, gacha, unit voices): the unit's resources
/// (model, faces, shadow, weapons, animator) are loaded through BattleLoadManager, then a Battle.ObjectBase
/// with its ModelObject is made under the given parent; its resources are released when that object is destroyed. A unit whose
/// model does not load gets no object.
/// </summary>
public class CommonBattleUnitObjectCreator : MonoBehaviour
{
	public static CommonBattleUnitObjectCreator instance;

	readonly List<LoadHandle> _handles = new List<LoadHandle>();

	public class LoadHandle
	{
		int _unitId;
		GameObject _parent;
		Vector3 _position;
		List<BattleLoadManager._LoadCategoryHandle> _loads;
		bool _done;
		public Battle.ObjectBase _handle_battleunit;
		public bool complete_load { get { return _done; } }

		public LoadHandle(int unitId, GameObject parent, Vector3 position)
		{
			_unitId = unitId;
			_parent = parent;
			_position = position;
			_loads = BattleLoadManager.Instance.LoadUnit(unitId, BattleLoadManager.LoadCategory.UNIT_COMMON);
			foreach (BattleLoadManager._LoadCategoryHandle h in _loads) BattleLoadManager.Instance.LoadResourceByHandle(h);
		}

		// True while the resources load; on the frame they are in, the unit is made.
		public bool LoadUpdate()
		{
			if (_done) return false;
			foreach (BattleLoadManager._LoadCategoryHandle h in _loads)
			{
				if (!BattleLoadManager.Instance.CheckFinishLoadByHandle(h)) return true;
			}
			_done = true;
			int modelLabel = g_db.UnitModelRelatedParam.get_unitModelAssetBundleLabel(_unitId);
			if (modelLabel != 0 && BattleLoadManager.Instance.GetLoadResourceByUnitAssetBundleLabel(modelLabel) as GameObject != null)
			{
				Battle.ObjectBase.DATA data = new Battle.ObjectBase.DATA(-1, -1, 0, _unitId, Battle.Infomation.TeamID.USER, -1, -1,
					1, 0, 0, 0, 0, 0, 0, 0, 0, 1, 0, 0, 0, 0);
				_handle_battleunit = Battle.ObjectBase.CreateGameObject<Battle.ObjectBase>(data, _parent);
				_handle_battleunit.transform.localPosition = _position;
				_handle_battleunit.modelObj = Battle.ModelObject.CreateComponent<Battle.ModelObject>(_handle_battleunit, _unitId, _handle_battleunit.gameObject);
				if (_handle_battleunit.modelObj == null)
				{
					Destroy(_handle_battleunit.gameObject);
					_handle_battleunit = null;
				}
				else _handle_battleunit.gameObject.AddComponent<Common.Unit.OnDestroyUnloadResource>().SetHandle(this);
			}
			return false;
		}

		public void UnloadResource()
		{
			if (BattleLoadManager.Instance == null) return;
			foreach (BattleLoadManager._LoadCategoryHandle h in _loads) BattleLoadManager.Instance.UnloadResourceByHandle(h);
			_loads.Clear();
		}
	}

	public static void CreateInstance(GameObject parent = null)
	{
		BattleLoadManager.CreateInstance();
		GameObject go = new GameObject("CommonUnitObjectCreator");
		if (parent != null) go.transform.parent = parent.transform;
		instance = go.AddComponent<CommonBattleUnitObjectCreator>();
		if (Battle.UnitMotionDatabase.Self == null) go.AddComponent<Battle.UnitMotionDatabase>();	// the models' motions (a battle scene has its own)
	}

	// The loader is ready once BattleLoadManager has set itself up.
	public bool isInitialize { get { return BattleLoadManager.Instance != null && BattleLoadManager.Instance.IsInitialized; } }

	public LoadHandle CreateUnitObject(int unitId, GameObject parent, Vector3 position = default(Vector3))
	{
		LoadHandle handle = new LoadHandle(unitId, parent, position);
		_handles.Add(handle);
		return handle;
	}

	public void RemoveHandle(LoadHandle handle)
	{
		handle.UnloadResource();
		_handles.Remove(handle);
	}

	// Drops the loads in progress (a stopped model load): their resources are released.
	public void Rest()
	{
		foreach (LoadHandle h in _handles) h.UnloadResource();
		_handles.Clear();
	}

	void OnDestroy()
	{
		if (instance == this) instance = null;
	}
}
