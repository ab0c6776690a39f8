/*
 * Queues asset bundle loads for UI items, each identified by a number that is looked up in
 * g_db.UIParam, and loads them one at a time. Loaded handles, extracted textures and instantiated
 * GameObjects are kept in three dictionaries keyed by that number. Initialize must run before any
 * other member because it creates these collections. AddLoadQue adds requests, and OnUpdate must
 * be called each frame: through CheckQue it starts the highest-priority request via AddBundleLoad,
 * then steps the handle's Wait enumerator. When the load finishes it post-processes by bundle type
 * and invokes the request's callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using brivovio;
using UnityEngine;

namespace UIGameBundle
{
	public class AssetBundleUIwrapper
	{
		/// <summary>
		/// One pending request: the item number, an optional callback, whether to instantiate a
		/// GameObject when loading ends, the object name and the priority.
		/// </summary>
		public class BundleQue
		{
			public delegate void CallBackMessage();

			public CallBackMessage call;

			protected string createObjectName;

			public int priority;

			private int private_id;

			private bool b_f_CreateGameObject;

			public int ID
			{
				get
				{
					return private_id;
				}
				protected set
				{
					private_id = value;
				}
			}

			public bool IsCreateGameObject
			{
				get
				{
					return b_f_CreateGameObject;
				}
				protected set
				{
					b_f_CreateGameObject = value;
				}
			}

			public BundleQue(int id, CallBackMessage callback, bool bCreate, string obj, int pri = 0)
			{
				ID = id;
				if (callback != null)
				{
					// call stays null when no callback is given, and OnUpdate checks for that
					// before invoking it.
					call = callback.Invoke;
				}
				IsCreateGameObject = bCreate;
				createObjectName = obj;
				priority = pri;
			}

			public string GetObjectCreateName()
			{
				return createObjectName;
			}
		}

		private UITool m_puiToolCopy;

		private List<BundleQue> m_list_qItem;

		/// <summary>
		/// Index in m_list_qItem of the item being loaded, set by CheckQue. It stays valid during
		/// the load because AddLoadQue only appends to the list.
		/// </summary>
		private int m_ProcessQueIconNo;

		/// <summary>
		/// Non-null while a load is running; CheckQue will not start another until OnUpdate sets
		/// this back to null.
		/// </summary>
		private IEnumerator m_processIEnumerator;

		/// <summary>
		/// Holding a key here also makes AddLoadQue skip queuing that number.
		/// </summary>
		private Dictionary<int, TBassetBundleHandle> m_ditResourceData;

		private Dictionary<int, Texture2D> m_ditTextureData;

		private Dictionary<int, GameObject> m_DICT_CREATED_OBJECTS;

		public AssetBundleUIwrapper(UITool in_uiTool)
		{
			m_puiToolCopy = in_uiTool;
		}

		public void Release()
		{
			// Only clears and drops the collections; it does not release handles or destroy
			// objects, which DisposeUIIngameBundle does.
			m_ditResourceData.Clear();
			m_ditTextureData.Clear();
			m_DICT_CREATED_OBJECTS.Clear();
			m_ditResourceData = null;
			m_ditTextureData = null;
			m_DICT_CREATED_OBJECTS = null;
			m_puiToolCopy = null;
		}

		public void Initialize()
		{
			m_ditResourceData = new Dictionary<int, TBassetBundleHandle>();
			m_DICT_CREATED_OBJECTS = new Dictionary<int, GameObject>();
			m_list_qItem = new List<BundleQue>();
			m_ditTextureData = new Dictionary<int, Texture2D>();
		}

		public void DisposeUIIngameBundle()
		{
			int[] array = new int[m_ditResourceData.Keys.Count];
			m_ditResourceData.Keys.CopyTo(array, 0);
			for (int i = 0; i < array.Length; i++)
			{
				// Drops one reference and then closes the handle, before the dictionary is
				// cleared.
				m_ditResourceData[array[i]].GetHandle().Release();
				TBassetBundleManager.CloseHandle(m_ditResourceData[array[i]], false);
			}
			m_ditResourceData.Clear();
			int[] array2 = new int[m_DICT_CREATED_OBJECTS.Keys.Count];
			m_DICT_CREATED_OBJECTS.Keys.CopyTo(array2, 0);
			for (int j = 0; j < array2.Length; j++)
			{
				// Object.Destroy is deferred to the end of the frame, while the dictionary is
				// cleared at once.
				UnityEngine.Object.Destroy(m_DICT_CREATED_OBJECTS[array2[j]]);
			}
			m_DICT_CREATED_OBJECTS.Clear();
			m_ditTextureData.Clear();
		}

		public void OnUpdate()
		{
			// A load may be started here and then stepped in the same call.
			CheckQue();
			if (m_processIEnumerator == null)
			{
				return;
			}
			// MoveNext returning true means the handle is still waiting, so processing resumes on
			// the next frame.
			if (m_processIEnumerator.MoveNext())
			{
				if (m_list_qItem.Count > 0)
				{
					Debug.Log("Loading Next Bundle : " + m_list_qItem[0].ID + "name : " + m_list_qItem[0].GetObjectCreateName());
				}
				return;
			}
			Debug.Log("EndBundleQue");
			// The finished item is taken by the index CheckQue stored.
			BundleQue bundleQue = m_list_qItem[m_ProcessQueIconNo];
			m_list_qItem.Remove(bundleQue);
			if (bundleQue.IsCreateGameObject)
			{
				// The GameObject is created inactive and the handle stays in m_ditResourceData, so
				// IsRequest keeps reporting the number.
				GameObject gameObject = TBassetBundleManager.CreateGameObject(m_ditResourceData[bundleQue.ID]);
				gameObject.SetActive(false);
				m_DICT_CREATED_OBJECTS.Add(bundleQue.ID, gameObject);
			}
			else
			{
				// Type 1 copies out the texture and unloads its handle, leaving the texture
				// dictionary as its only record. Types 3, 5 and 7 go to the UITool's atlas setup.
				// Other types keep their handle and get no further step.
				int bundleType = g_db.UIParam.get_bundleType(bundleQue.ID);
				if (bundleType == 1)
				{
					Texture2D texture2D = TBassetBundleManager.CreateObject(m_ditResourceData[bundleQue.ID]) as Texture2D;
					AddTextureList(bundleQue.ID, texture2D);
					BundleObjectUnload(bundleQue.ID);
				}
				else if (bundleType == 3 || bundleType == 5 || bundleType == 7)
				{
					m_puiToolCopy.SetAtlasMaterial(bundleQue.ID, bundleType);
				}
			}
			if (bundleQue.call != null)
			{
				bundleQue.call();
			}
			// Clearing the enumerator lets the next CheckQue start the next item.
			m_processIEnumerator = null;
		}

		private void CheckQue()
		{
			if (m_list_qItem.Count <= 0 || m_processIEnumerator != null)
			{
				return;
			}
			// The item with the highest priority wins, and the strict less-than gives ties to the
			// earliest entry. For example, priorities [0, 2, 2] select index 1; if every priority
			// is below 0, index 0 is chosen.
			int num = 0;
			int num2 = -1;
			for (int i = 0; i < m_list_qItem.Count; i++)
			{
				if (num2 < m_list_qItem[i].priority)
				{
					num2 = m_list_qItem[i].priority;
					num = i;
				}
			}
			m_ProcessQueIconNo = num;
			BundleQue bundleQue = m_list_qItem[m_ProcessQueIconNo];
			TBassetBundleHandle handle = AddBundleLoad(bundleQue.ID);
			// If AddBundleLoad returns null because the number is out of range or the type is
			// unsupported, the item is dropped from the queue.
			if (handle == null)
			{
				m_list_qItem.Remove(bundleQue);
				return;
			}
			m_processIEnumerator = handle.Wait();
		}

		public void AddLoadQue(int itemicon, BundleQue.CallBackMessage callfunc, bool bObjectCreate, int priority = 0)
		{
			// The number is not queued again if it is already queued, holds a handle or has a
			// created object. In that case the callback runs right away, even when the number is
			// only queued and its load has not finished.
			bool flag = false;
			if (m_list_qItem.Count > 0)
			{
				for (int i = 0; i < m_list_qItem.Count; i++)
				{
					if (m_list_qItem[i].ID == itemicon)
					{
						flag = true;
						break;
					}
				}
			}
			if (!m_ditResourceData.ContainsKey(itemicon) && !m_DICT_CREATED_OBJECTS.ContainsKey(itemicon) && !flag)
			{
				BundleQue bundleQue;
				string objectName = g_db.UIParam.get_ObjectName(itemicon);
				bundleQue = new BundleQue(itemicon, callfunc, bObjectCreate, objectName, priority);
				m_list_qItem.Add(bundleQue);
			}
			else if (callfunc != null)
			{
				callfunc();
			}
		}

		public TBassetBundleHandle AddBundleLoad(int no)
		{
			// Only numbers from 1 to GetSize()-1 are accepted.
			if (no <= 0 || no >= g_db.UIParam.GetSize())
			{
				return null;
			}
			string text = g_db.UIParam.get_bundleName(no);
			text.ToLower();
			string objectName = g_db.UIParam.get_ObjectName(no);
			TBassetBundleHandle tBassetBundleHandle = null;
			if (!m_ditResourceData.ContainsKey(no))
			{
				Debug.Log("debuglog Asset Load : " + text);
				// Types 0, 3, 5 and 7 load a GameObject, 1 a Texture2D, 2 a Material and 4 a
				// Shader. If the number already has a handle, that existing handle is returned
				// instead.
				switch (g_db.UIParam.get_bundleType(no))
				{
				case 0:
					tBassetBundleHandle = TBassetBundleManager.LoadObjectAsync(text, objectName, typeof(GameObject));
					break;
				case 1:
					tBassetBundleHandle = TBassetBundleManager.LoadObjectAsync(text, objectName, typeof(Texture2D));
					break;
				case 2:
					tBassetBundleHandle = TBassetBundleManager.LoadObjectAsync(text, objectName, typeof(Material));
					break;
				case 3:
					tBassetBundleHandle = TBassetBundleManager.LoadObjectAsync(text, objectName, typeof(GameObject));
					break;
				case 4:
					tBassetBundleHandle = TBassetBundleManager.LoadObjectAsync(text, objectName, typeof(Shader));
					break;
				case 5:
					tBassetBundleHandle = TBassetBundleManager.LoadObjectAsync(text, objectName, typeof(GameObject));
					break;
				case 7:
					tBassetBundleHandle = TBassetBundleManager.LoadObjectAsync(text, objectName, typeof(GameObject));
					break;
				}
				if (tBassetBundleHandle != null)
				{
					m_ditResourceData.Add(no, tBassetBundleHandle);
				}
			}
			// Returns null if no handle was created, for example when the bundle type is 6 or unknown.
			return GetTBHundle(no);
		}

		/// <summary>
		/// Returns the handle whether or not its load has finished.
		/// </summary>
		public TBassetBundleHandle GetTBHundle(int no)
		{
			if (m_ditResourceData.ContainsKey(no))
			{
				return m_ditResourceData[no];
			}
			return null;
		}

		/// <summary>
		/// True when a handle exists or the number is still queued; the texture dictionary is not
		/// checked.
		/// </summary>
		public bool IsRequest(int no)
		{
			if (m_ditResourceData.ContainsKey(no))
			{
				return true;
			}
			if (m_list_qItem.Count > 0)
			{
				for (int i = 0; i < m_list_qItem.Count; i++)
				{
					if (m_list_qItem[i].ID == no)
					{
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// False both when nothing was requested and while the handle is still loading.
		/// </summary>
		public bool IsLoaded(int no)
		{
			if (m_ditResourceData.ContainsKey(no))
			{
				return m_ditResourceData[no].IsDone();
			}
			return false;
		}

		/// <summary>
		/// True for a stored non-null texture and also for a number that is only requested, so a
		/// load still in progress counts as loaded here.
		/// </summary>
		public bool IsTextureLoaded(int no)
		{
			if (m_ditTextureData.ContainsKey(no) && m_ditTextureData[no] != null)
			{
				return true;
			}
			return IsRequest(no);
		}

		public GameObject CreateBundleGameObjectFromTable(int no)
		{
			if (m_ditResourceData.ContainsKey(no))
			{
				return TBassetBundleManager.CreateGameObject(m_ditResourceData[no]);
			}
			return null;
		}

		public GameObject CreateBundleGameObjectFromTable(int no, Vector3 pos)
		{
			if (m_ditResourceData.ContainsKey(no))
			{
				return TBassetBundleManager.CreateGameObject(m_ditResourceData[no], pos, Quaternion.identity);
			}
			return null;
		}

		public GameObject GetAtlasBundle(int no)
		{
			if (m_ditResourceData.ContainsKey(no))
			{
				if (IsLoaded(no))
				{
					// Returns null unless the handle is done and its bundle object is a
					// GameObject.
					return m_ditResourceData[no].GetBundleObj(null) as GameObject;
				}
				return null;
			}
			return null;
		}

		public UnityEngine.Object CreateBundleObjectFromTable(int no)
		{
			if (!m_ditResourceData.ContainsKey(no))
			{
				return null;
			}
			return TBassetBundleManager.CreateObject(m_ditResourceData[no]);
		}

		/// <summary>
		/// After the key is removed, a later AddLoadQue for this number queues it again.
		/// </summary>
		public void BundleObjectUnload(int in_itemicon)
		{
			if (m_ditResourceData.ContainsKey(in_itemicon))
			{
				m_ditResourceData[in_itemicon].GetHandle().Release();
				TBassetBundleManager.CloseHandle(m_ditResourceData[in_itemicon], false);
				m_ditResourceData.Remove(in_itemicon);
			}
		}

		public void TextureListUnload(int no)
		{
			if (m_ditTextureData.ContainsKey(no))
			{
				// Passing true to DestroyImmediate allows the texture asset itself to be
				// destroyed.
				UnityEngine.Object.DestroyImmediate(m_ditTextureData[no], true);
				m_ditTextureData.Remove(no);
			}
		}

		/// <summary>
		/// Releases one reference without closing the handle, and drops the texture entry without
		/// destroying the texture.
		/// </summary>
		public void RemoveDictionary(int no)
		{
			if (m_ditResourceData.ContainsKey(no))
			{
				m_ditResourceData[no].GetHandle().Release();
				m_ditResourceData.Remove(no);
			}
			if (m_ditTextureData.ContainsKey(no))
			{
				m_ditTextureData.Remove(no);
			}
		}

		/// <summary>
		/// Only the first object added for a number is kept; a later one is ignored and stays with
		/// the caller.
		/// </summary>
		public void AddGameObject(int in_itemicon, GameObject createobj)
		{
			if (!m_DICT_CREATED_OBJECTS.ContainsKey(in_itemicon))
			{
				m_DICT_CREATED_OBJECTS.Add(in_itemicon, createobj);
			}
		}

		public GameObject GetGameObjectFromBundleList(int in_itemicon)
		{
			if (m_DICT_CREATED_OBJECTS.ContainsKey(in_itemicon))
			{
				return m_DICT_CREATED_OBJECTS[in_itemicon];
			}
			return null;
		}

		public void DeleteGameObjectFromBundleList(int in_itemicon)
		{
			if (m_DICT_CREATED_OBJECTS.ContainsKey(in_itemicon))
			{
				GameObject gameObject = m_DICT_CREATED_OBJECTS[in_itemicon];
				UnityEngine.Object.Destroy(gameObject);
				m_DICT_CREATED_OBJECTS.Remove(in_itemicon);
			}
		}

		public bool IsGameObjectListLoaded(int no)
		{
			if (m_DICT_CREATED_OBJECTS.ContainsKey(no))
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Releases every reference of each handle, reading the count once beforehand; for example,
		/// a count of 3 gives three Release calls. The handles stay in the dictionary and are not
		/// closed.
		/// </summary>
		public void AllRelease()
		{
			int[] array = new int[m_ditResourceData.Keys.Count];
			m_ditResourceData.Keys.CopyTo(array, 0);
			for (int i = 0; i < array.Length; i++)
			{
				int refCount = m_ditResourceData[array[i]].GetHandle().GetRef();
				for (int j = 0; j < refCount; j++)
				{
					m_ditResourceData[array[i]].GetHandle().Release();
				}
			}
		}

		public void AllCharacterDataUnload()
		{
			// The keys are copied first because the loop removes entries from the dictionary.
			int[] array = new int[m_ditResourceData.Keys.Count];
			m_ditResourceData.Keys.CopyTo(array, 0);
			for (int i = 0; i < array.Length; i++)
			{
				// Only numbers whose charaDataFlg is 1 are unloaded.
				if (g_db.UIParam.get_charaDataFlg(array[i]) != 1)
				{
					continue;
				}
				string bundleName = g_db.UIParam.get_bundleName(array[i]);
				if (m_ditResourceData.ContainsKey(array[i]))
				{
					int refCount = m_ditResourceData[array[i]].GetHandle().GetRef();
					for (int j = 0; j < refCount; j++)
					{
						m_ditResourceData[array[i]].GetHandle().Release();
					}
					Debug.Log("Gacha Character Atlas Remove : " + array[i]);
					TBassetBundleManager.CloseHandle(bundleName, m_ditResourceData[array[i]], false);
					m_ditResourceData.Remove(array[i]);
				}
			}
			int[] array2 = new int[m_ditTextureData.Keys.Count];
			m_ditTextureData.Keys.CopyTo(array2, 0);
			for (int k = 0; k < array2.Length; k++)
			{
				if (g_db.UIParam.get_charaDataFlg(array2[k]) != 1)
				{
					continue;
				}
				if (m_ditTextureData.ContainsKey(array2[k]))
				{
					Debug.Log("Gacha Character Tex Remove : " + array2[k]);
					UnityEngine.Object.DestroyImmediate(m_ditTextureData[array2[k]], true);
					m_ditTextureData.Remove(array2[k]);
				}
			}
		}

		/// <summary>
		/// Does the same as AllCharacterDataUnload but for every handle and texture, with no flag
		/// check.
		/// </summary>
		public void AllUIDataUnload()
		{
			int[] array = new int[m_ditResourceData.Keys.Count];
			m_ditResourceData.Keys.CopyTo(array, 0);
			for (int i = 0; i < array.Length; i++)
			{
				string bundleName = g_db.UIParam.get_bundleName(array[i]);
				if (m_ditResourceData.ContainsKey(array[i]))
				{
					int refCount = m_ditResourceData[array[i]].GetHandle().GetRef();
					for (int j = 0; j < refCount; j++)
					{
						m_ditResourceData[array[i]].GetHandle().Release();
					}
					TBassetBundleManager.CloseHandle(bundleName, m_ditResourceData[array[i]], false);
					m_ditResourceData.Remove(array[i]);
				}
			}
			int[] array2 = new int[m_ditTextureData.Keys.Count];
			m_ditTextureData.Keys.CopyTo(array2, 0);
			for (int k = 0; k < array2.Length; k++)
			{
				if (m_ditTextureData.ContainsKey(array2[k]))
				{
					UnityEngine.Object.DestroyImmediate(m_ditTextureData[array2[k]], true);
					m_ditTextureData.Remove(array2[k]);
				}
			}
		}

		public void AddTextureList(int in_itemicon, Texture2D in_t_tex)
		{
			// Only the first texture for a number is kept.
			if (!m_ditTextureData.ContainsKey(in_itemicon))
			{
				m_ditTextureData.Add(in_itemicon, in_t_tex);
			}
		}

		/// <summary>
		/// The out parameter is null when no texture is stored for the number.
		/// </summary>
		public void GetTextureList(int no, out Texture2D in_tex_tex)
		{
			if (m_ditTextureData.ContainsKey(no))
			{
				in_tex_tex = m_ditTextureData[no];
			}
			else
			{
				in_tex_tex = null;
			}
		}
	}
}
