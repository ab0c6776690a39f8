/*
 * Manages a black full-screen NGUI texture used to dim the screen behind dialogs. CreateScreenFade
 * first reuses an object with the given name parked under UIResident, then one found anywhere in
 * the scene, and otherwise builds a new one. Each of these is placed under the folder object with
 * the requested depth and alpha. DeleteScreenFade hides the overlay and parks it back under
 * UIResident for reuse instead of destroying it. m_FadeScreen remembers the overlay last used, so
 * SetDepth only works after a create or delete has set it.
 */
using UnityEngine;

namespace MenuCommon
{
public class ScreenFade
{
	GameObject m_FadeScreen;

	public void CreateScreenFade( string folder, int depth, float alpha, string screenName = "FADE_SCREEN" )
	{
		GameObject uicom = GameObject.Find( folder );
		GameObject residentObj = GameObject.Find ("UIResident");
		// transform.Find also finds inactive children, so an overlay parked and hidden by
		// DeleteScreenFade is found here.
		Transform fscTrans = residentObj != null ? residentObj.transform.Find(screenName) : null;
		//ResidentにFADESCREENがいる場合
		if( uicom != null && (fscTrans != null))
		{
			//FINシナリオ用カスタム処理
			fscTrans.parent = uicom.transform;	
			// The overlay takes the folder's layer and a zero local offset at unit scale so the
			// folder's UI camera draws it in place.
			fscTrans.gameObject.layer = uicom.layer;
			fscTrans.localPosition = Vector3.zero;
			fscTrans.localScale = Vector3.one;	
			UpdateFade(fscTrans,depth,alpha);
			fscTrans.gameObject.SetActive(true);
			m_FadeScreen = fscTrans.gameObject;
		}
		//無い場合(本来のNGUI処理)
		else
		{
			// If the folder object is not found, nothing is created and m_FadeScreen keeps its
			// previous value.
			if( uicom != null )
			{
				// GameObject.Find only returns active objects, so this matches an overlay that
				// exists but was never parked under UIResident.
				GameObject tmp = GameObject.Find(screenName);
				//一回生成してアクティベートだけしたFADESCREENがいるとき
				if( tmp )
				{
					tmp.transform.parent = uicom.transform;
					tmp.layer = uicom.layer;
					tmp.transform.localPosition = Vector3.zero;
					tmp.transform.localScale = Vector3.one;
					UpdateFade( tmp.transform, depth, alpha  );
					tmp.SetActive( true );
					m_FadeScreen = tmp;
				}
				//生成から
				else
				{
					tmp = new GameObject( screenName );
					tmp.layer = uicom.layer;
					tmp.transform.parent = uicom.transform;
					
					tmp.transform.localPosition = Vector3.zero;
					tmp.transform.localScale = Vector3.one;
					CreateFadeTexture( tmp, depth, alpha );
					m_FadeScreen = tmp;
				}
			}
		}
	}

	/// <summary>
	/// Changes depth and alpha only if the object already has a UITexture.
	/// </summary>
	void UpdateFade( Transform tra, int depth, float alpha )
	{	
		UITexture uitex = tra.GetComponent<UITexture>();
		if( uitex != null )
		{
			uitex.alpha = alpha;
			uitex.depth = depth;
		}
	}

	void CreateFadeTexture( GameObject go, int depth, float alpha )
	{
		// The new overlay is a fixed 1290×778 texture filled with black pixel by pixel;
		// MakePixelPerfect then sizes the widget to those dimensions.
		int width = 1290;
		int height = 778;
		Texture2D texture = new Texture2D( width, height, TextureFormat.ARGB32, false );
		
		for (int y = 0; y < height; ++y)
			{
				for (int x = 0; x < width; ++x)
				{
					texture.SetPixel(x, y, Color.black);
				}
			}
		
		texture.Apply();
		
		UITexture uitex = go.AddComponent<UITexture>();
		uitex.mainTexture = texture;
		uitex.MakePixelPerfect();
		
		uitex.depth = depth;
		uitex.alpha = alpha;
	}

	public void DeleteScreenFade( string screenName = "FADE_SCREEN"  )
	{
		GameObject residentObj = GameObject.Find ("UIResident");
		//FADESCREENをアクティベートで生成済みならfalse化するだけで再利用可能性をのこす
		//NGUI標準の暗転画面削除は専用オブジェクトのためdestroyだったがここも残す
		if(m_FadeScreen && m_FadeScreen.activeSelf && residentObj)
		{
			// The tracked overlay is hidden and moved under UIResident, where CreateScreenFade
			// will find it next time.
			m_FadeScreen.SetActive(false);
			m_FadeScreen.transform.parent = residentObj.transform;
		}
		else
		{
			// Fallback when nothing active is tracked: the overlay is looked up by name, and
			// without UIResident it is left as it is.
			GameObject tmp = GameObject.Find( screenName );
			if( residentObj && tmp )
			{
				tmp.SetActive(false);
				tmp.transform.parent = residentObj.transform;
				m_FadeScreen = tmp;
			}
		}
	}

	public void SetDepth(int depth)
	{
		// Acts on the overlay from the last create or delete.
		UITexture uitex = m_FadeScreen.GetComponent<UITexture>();
		if( uitex != null )
		{
			uitex.depth = depth;
		}
	}
}
}
