using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Holds the stage select's screen objects by slot (0 solo button, 1 multi button (each a frame around its
/// Btn_Solo_001 / Btn_Multi_001), 2 world map,
/// 3 stage window, 4 its fade, 5 main menu, 8 matching panel), built from 2D/Prefabs/SelectStage_Set01
/// whose top children go under 2DUI (the back button under 2DUI/FrontPanel), and the banner atlases
/// the stage list asked for.
/// </summary>
public class SelectStageObjectManager : MonoBehaviour
{
	static readonly string[] SLOT_NAMES = { "Btn_Solo", "Btn_Multi", "WorldMap_Set_01", "StageSelectViewContainer", "Fade_Set01", null, null, null, "Matching_Set01" };

	private GameObject[] m_objects = new GameObject[SLOT_NAMES.Length];
	private List<GameObject> m_created = new List<GameObject>();
	private List<int> m_bannerAtlas = new List<int>();
	private bool m_loadCharaMask = false;

	public bool Load_CharaMask { get { return m_loadCharaMask; } }

	void Awake()
	{
		if( GameObject.Find( "2DUI" ) == null )
		{
			GameObject ui = Instantiate( Resources.Load( "Prefabs/2DUI" ) ) as GameObject;
			ui.name = "2DUI";
		}
		Transform root = GameObject.Find( "2DUI" ).transform;
		GameObject layout = Instantiate( Resources.Load( "2D/Prefabs/SelectStage_Set01" ) ) as GameObject;
		while( layout.transform.childCount > 0 )
		{
			Transform child = layout.transform.GetChild( 0 );
			child.parent = child.name == "Main_BackBtn" ? root.Find( "FrontPanel" ) : root;
			m_created.Add( child.gameObject );
		}
		Destroy( layout );
		for( int i = 0; i < SLOT_NAMES.Length; i++ )
		{
			if( SLOT_NAMES[i] != null ) m_objects[i] = root.Find( SLOT_NAMES[i] ).gameObject;
		}
	}

	IEnumerator Start()
	{
		while( !brivovio.BrivoVioInstance.Instance.IsInitialize() ) yield return null;
		UIToolCommon.CreateMainStatusWindow();
		UIToolCommon.CreateBackBtnHeader();
		GameObject menu = UIToolCommon.CreateMainMenuWindow();
		menu.GetComponentInChildren<MenuControl>().Initialize( true );
		m_objects[5] = menu;
		m_loadCharaMask = true;
	}

	public void SetObjectActive( int slot, bool active )
	{
		if( m_objects[slot] != null ) m_objects[slot].SetActive( active );
	}

	public GameObject GetGameObject( int slot )
	{
		return m_objects[slot];
	}

	public void SettingBtnSolo( EventDelegate del )		{ EventDelegate.Set( m_objects[0].transform.Find( "Btn_Solo_001" ).GetComponent<UIButton>().onClick, del ); }
	public void SettingBtnMulti( EventDelegate del )	{ EventDelegate.Set( m_objects[1].transform.Find( "Btn_Multi_001" ).GetComponent<UIButton>().onClick, del ); }

	// Banner atlases named by the stage list; each id is asked for once.
	public void BannerAtlasLoad( int atlasId, bool common )
	{
		if( !m_bannerAtlas.Contains( atlasId ) ) m_bannerAtlas.Add( atlasId );
	}

	// The screen objects go before the scenario; the main menu stays (it is resident).
	public void AllDestroy()
	{
		foreach( GameObject obj in m_created )
		{
			if( obj != null ) Destroy( obj );
		}
		m_created.Clear();
		for( int i = 0; i < m_objects.Length; i++ )
		{
			if( i != 5 ) m_objects[i] = null;
		}
	}
}
