using UnityEngine;
using System.Collections.Generic;

namespace Battle
{
	/// <summary>
	/// Every object on the battle field, by unique id, with searches by team and state.
	/// </summary>
	public class ObjectList : BattleBehaviour
	{
		static ObjectList _instance;
		public static ObjectList Instance { get { return _instance; } }

		readonly List<ObjectBase> _objects = new List<ObjectBase>();

		void Awake() { _instance = this; initialized = true; }
		void OnDestroy() { if (_instance == this) _instance = null; }

		public void Add(ObjectBase obj) { if (!_objects.Contains(obj)) _objects.Add(obj); }
		public void Remove(ObjectBase obj) { _objects.Remove(obj); }

		public ObjectBase[] GetObjects() { _objects.RemoveAll(o => o == null); return _objects.ToArray(); }

		public ObjectBase GetObject(int uniqueId)
		{
			foreach (ObjectBase o in _objects) if (o != null && o.uniqueId == uniqueId) return o;
			return null;
		}

		/// <summary>The living object covering a grid cell.</summary>
		public ObjectBase GetObjectFromPosition(Vector3 grid)
		{
			foreach (ObjectBase o in _objects)
			{
				if (o == null || !o.isAlive || o.IsEmptyObject) continue;
				Vector3 p = o.GetGridPosition();
				if (grid.x >= p.x && grid.x < p.x + o.sizeX && grid.z >= p.z && grid.z < p.z + o.sizeZ) return o;
			}
			return null;
		}

		/// <summary>
		/// Objects of a team (any team when team is NONE): aliveOnly drops the dead, visibleOnly the
		/// hidden ones (mines), includeEmpty keeps placeholder objects without a unit.
		/// </summary>
		public T[] SearchObjects<T>(Infomation.TeamID team, bool aliveOnly, bool visibleOnly = false, bool includeEmpty = false) where T : ObjectBase
		{
			List<T> ret = new List<T>();
			foreach (ObjectBase o in _objects)
			{
				T t = o as T;
				if (t == null) continue;
				if (team != Infomation.TeamID.NONE && t.Team != team) continue;
				if (aliveOnly && !t.isAlive) continue;
				if (visibleOnly && !t.isVisible) continue;
				if (!includeEmpty && t.IsEmptyObject) continue;
				ret.Add(t);
			}
			return ret.ToArray();
		}

		public T[] SearchObjects<T>(int team, bool aliveOnly, bool visibleOnly = false, bool includeEmpty = false) where T : ObjectBase
		{
			return SearchObjects<T>((Infomation.TeamID)team, aliveOnly, visibleOnly, includeEmpty);
		}

		public T[] SearchObjects<T>(bool aliveOnly, bool visibleOnly = false) where T : ObjectBase
		{
			return SearchObjects<T>(Infomation.TeamID.NONE, aliveOnly, visibleOnly, false);
		}

		/// <summary>True when the team has no living object left.</summary>
		public bool IsAllDead(Infomation.TeamID team)
		{
			return SearchObjects<ObjectBase>(team, true).Length == 0;
		}

		// ---- PvP map edit (PVPMAP): PvP.MapEdit.ObjectManager is an ObjectList that creates and removes the placed objects
		protected virtual System.Collections.IEnumerator Start() { yield break; }
		public ObjectBase GetObject(Vector3 grid) { return GetObjectFromPosition(grid); }
		public ObjectBase CreateUnitObject(ObjectBase.DATA data) { return ObjectBase.CreateGameObject<ObjectBase>(data, gameObject); }
		public ObjectBase CreateUnitObject(ref ObjectBase.DATA data) { return CreateUnitObject(data); }
		public void RemoveObject(ObjectBase obj) { if (obj == null) return; Remove(obj); Destroy(obj.gameObject); }
		public void RemoveObjects() { foreach (ObjectBase obj in GetObjects()) RemoveObject(obj); }
	}
}
