/*
 * Keeps a single live trap manager for a battle and tracks two sets of grid objects. Terrain traps
 * are fetched by uid from an object list that is already loaded. Mines are built asynchronously
 * from ObjectBase.DATA records: CreateMines queues the records and starts InstallMines, which for
 * each record loads resources, spawns the object under this GameObject, waits for it to
 * initialize, places and hides it, and then lists it. InstalledTraps turns true only after the
 * whole queue is done. The lists are created in Start, so every list method depends on Start
 * having run.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using BattleLoad;

namespace Battle
{
	/// <summary>
	/// トラップの管理を行うクラス
	/// </summary>
	public class TrapManager : BattleBehaviour {
		//####################################################################################################
		// 変数宣言


		/// <summary>
		/// このスクリプト名
		/// </summary>
		const string MY_OBJECT_NAME = "TrapManage";

		/// <summary>
		/// インスタンス
		/// </summary>
		static private TrapManager	m_Instance		= null;

		/// <summary>
		/// インスタンスの取得
		/// </summary>
		static public TrapManager		Instance		{
			get		{
				return ( m_Instance );
			}
		}

		/// <summary>
		/// 戦場配置オブジェクトデータのリスト
		/// </summary>
		private	List<ObjectBase.DATA>	m_ObjDataList;

		[SerializeField]
		private	List<ObjectBase>		m_ObjectList;

		[SerializeField]
		private	List<ObjectBase>		m_MineObjectList;

		/// <summary>
		/// Each CreateMines call sets this false, and InstallMines sets it true after placing every
		/// queued record.
		/// </summary>
		[SerializeField]
		private	bool					m_MineCreate;

		//####################################################################################################
		// 関数郡

		static public TrapManager CreateInstance( GameObject parent = null )
		{
			GameObject goNew = new GameObject( MY_OBJECT_NAME );
			if( parent != null	) {
				goNew.transform.parent = parent.transform;
			} // end if

			return goNew.AddComponent<TrapManager>();
		}

		public bool	InstalledTraps
		{
			get {
				return m_MineCreate;
			} // end get
		} // end property

		/// <summary>
		/// 無効化
		/// </summary>
		void OnDisable()
		{
			// Disabling the live instance clears the static instance, so Instance is null until
			// another TrapManager wakes.
			if( m_Instance == this ) {
				m_Instance	= null;
			} // end if
		}

		/// <summary>
		/// 初期化
		/// </summary>
		void Awake()
		{
			if( m_Instance != null ) {
				// A second manager destroys only its own component and leaves its GameObject, so
				// the first manager stays the Instance.
				GameObject.Destroy( this );
				return;
			} // end if

			// 生成時チェック
			m_Instance	= this;
		}

		void Start()
		{
			// The lists are built here rather than in Awake, so Reset, SetupTerrainTraps and
			// CreateMines must not run before Start.
			m_ObjDataList		= new List<ObjectBase.DATA>();
			m_ObjectList		= new List<ObjectBase>();
			m_MineObjectList	= new List<ObjectBase>();

			initialized			= true;
		}

		public void		Reset()
		{
			m_ObjDataList.Clear();
			m_ObjectList.Clear();
			m_MineObjectList.Clear();
		}

		/// <summary>
		/// 更新
		/// </summary>
		void Update()
		{
			// Entries that compare equal to null are dropped from both lists every frame, so the
			// tile lookups, which read fields of each entry, never meet one left over from an
			// earlier frame.
			m_ObjectList.RemoveAll(
				delegate( ObjectBase a ) {
					return ( a == null );
				} );
			m_MineObjectList.RemoveAll(
				delegate( ObjectBase a ) {
					return ( a == null );
				} );
		}


		/// <summary>
		/// 地形系のトラップをロードして有効にし、Listに保持します
		/// </summary>
		public void SetupTerrainTraps( DataAccessor data, ObjectBase.DATA[] objectData )
		{
			ObjectBase instObjBase = null;

			// Each record's uid is looked up in the loaded object list. Records with no match are
			// skipped, and a uid given twice is added twice.
			for( int ui = 0; ui != objectData.Length; ui++ ) {

				// オブジェクトを取得する
				instObjBase = data.objectList.GetObject( objectData[ ui ].uid );
				if( null != instObjBase ) {
					m_ObjectList.Add( instObjBase );
				} // end if
			} // end for
		} // end SetupTerrainTraps()


		/// <summary>
		/// 埋まっている地雷を取得します
		/// </summary>
		public ObjectBase GetTerrainTrap( int xIndex, int zIndex )
		{
			// A linear search that ignores objects flagged IsEmptyObject and returns the first
			// object whose tile indices equal (xIndex, zIndex), or null if there is none.
			foreach( ObjectBase o in m_ObjectList ) {
				if( o.IsEmptyObject ){
					continue;
				}

				if( xIndex != o.tileIndexX ){
					continue;
				}

				if( zIndex != o.tileIndexZ ){
					continue;
				}

				return o;

			}
			return null;
		}


		public void CreateMines( ObjectBase.DATA[] datas )
		{
			m_MineCreate	= false;

			m_ObjDataList.AddRange( datas );
			// The coroutine is started by its name as a string, so renaming InstallMines breaks
			// this call without a compile error.
			StartCoroutine( "InstallMines" );
		}

		public void CreateMines( int wave )
		{
			m_MineCreate	= false;

			m_ObjDataList.AddRange( MissionDatabase.Instance.GetWaveMineArray( wave ) );
			// The wave number is not passed on, because InstallMines takes no parameters.
			StartCoroutine( "InstallMines" );
		}

		/// <summary>
		/// 地雷の設置
		/// </summary>
		private IEnumerator InstallMines()
		{
			foreach( ObjectBase.DATA data in m_ObjDataList ) {
				// Records are handled one after another, and each record's resources finish
				// loading before its object is created.
				yield return StartCoroutine( LoadResource( data ) );

				ObjectBase target = ObjectBase.CreateGameObject<ObjectBase>( data, gameObject );

				while( target != null && target.initialized == false ) {
					yield return null;
				}

				target.UpdatePosition();
				target.SetVisibility( false );

				m_MineObjectList.Add( target );
			}

			yield return null;

			m_MineCreate	= true;
		}

		/// <summary>
		/// リソースロード
		/// </summary>
		private IEnumerator LoadResource( ObjectBase.DATA data )
		{
			List<BattleLoadManager._LoadCategoryHandle> handleData = new List<BattleLoadManager._LoadCategoryHandle>();
			handleData.AddRange( BattleLoadManager.Instance.LoadUnit( data.huid ) );

			EffectLoadDataManager.Instance.LoadUnitId( data.huid, false );

			handleData.ForEach(
				delegate( BattleLoadManager._LoadCategoryHandle a ) {
					BattleLoadManager.Instance.LoadResourceByHandle( a );
				} );

			EffectLoadDataManager.Instance.StartLoadData();

			// ロード完了を待つ
			while( handleData.TrueForAll( delegate(BattleLoadManager._LoadCategoryHandle a) {
				return BattleLoadManager.Instance.CheckFinishLoadByHandle( a );
			} ) == false ) {
				yield return null;
			}
			while( EffectLoadDataManager.Instance.IsLoadedUnitId( data.huid, false ) == false ) {
				yield return null;
			}
		} // end func

		/// <summary>
		/// 地雷を削除する
		/// </summary>
		public void EraseInstalledTrap( ObjectBase trap )
		{
			m_MineObjectList.Remove( trap );
		}

		public ObjectBase GetInstalledTrap( int xIndex, int zIndex )
		{
			foreach( ObjectBase o in m_MineObjectList ) {
				if( o.IsEmptyObject ){
					continue;
				}

				if( xIndex != o.tileIndexX ){
					continue;
				}

				if( zIndex != o.tileIndexZ ){
					continue;
				}

				return o;

			}
			return null;
		}

		public ObjectBase[] GetInstalledTrapObjects()
		{
			// ToArray gives a separate array, so callers can keep it while the list changes. A
			// null list yields an empty array.
			if( null != m_MineObjectList )
				return m_MineObjectList.ToArray();
			else
				return new ObjectBase[0];
		} // end func

		public  int  GetInstalledTrapCount()
		{
			return GetInstalledTrapObjects().Length;
		} // end func
	} // end of class
} // end of namespace
