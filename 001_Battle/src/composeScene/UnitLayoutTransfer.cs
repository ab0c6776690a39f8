/*
 * Drives the transfer panel. StartLoadRoutine runs TransferLoad, which loads each listed UI
 * resource not yet loaded, keeps textures from texture bundles, applies atlas materials and
 * finally sets IsLoaded. Initialize instantiates the panel under "2DUI" and wires the transfer and
 * reset buttons to OnClick_SellBtn and OnClick_ResetBtn on this object; both buttons start
 * disabled. It also sets up the funds number display. Callers build the total with AddSellValue,
 * clear it with ResetSellVal, and enable the buttons with SellBtnEnable and ResetBtnEnable; the
 * funds methods need Initialize to have created m_NeedFunds.
 */
using UnityEngine;
using composeScene.UnitIcon;
using System.Collections;
using System.Collections.Generic;

namespace composeScene
{
	public class UnitLayoutTransfer : UnitLayoutBase
	{
		/// <summary>
		/// Key used to read the character atlas ids; TransferLoad sets it to 90, and Initialize
		/// uses 90 only when it is still 0.
		/// </summary>
		private int				uiParam = 0;
		
		private GameObject 		uiObject		= null;
		private UILabel			titleLabel;
		private UIButton		sellButton;
		private UIButton		resetButton;
		private NumberSet		m_NeedFunds		= null;
		/// <summary>
		/// Running total shown in the funds display; only ResetSellVal sets it back to 0.
		/// </summary>
		private int				sellValue		= 0;
		
		protected override GameObject InstanceObject
		{
			get
			{
				return uiObject;
			}
		}
	

		//RESOURCE
		public override int[] LODNumbers
		{
			get
			{
				return new int[]
				{
					178,
				};
			}
		}
		
		//Change to SpriteData
		public void StartLoadRoutine()
		{
			// The coroutine is started by its name as a string, so renaming TransferLoad breaks
			// this call.
			StartCoroutine("TransferLoad");
		}

		private IEnumerator TransferLoad()
		{
			uiParam = 90;
			//キャラページ格納
			List<int> loadList = new List<int>();
			// The atlas components at index 0 and 2 are queued before the atlas itself and the
			// layout id, and the loop loads them one at a time in that order.
			int atlaslbl = g_db.CharacterProfile.get_evtAtlas(uiParam);
			loadList.Add(g_db.UIParam.get_atlasComponent(atlaslbl, 0));
			loadList.Add(g_db.UIParam.get_atlasComponent(atlaslbl, 2));
			loadList.Add(atlaslbl);

			for (int i = 0; i < LODNumbers.Length; i++)
			{
				int id = LODNumbers[i];
				loadList.Add(id);
			}
			
			//loadList内にあるUIPARAMIDを先にロードする。
			for (int index = 0; index < loadList.Count; index++)
			{
				int uiParamId = loadList[index];
				UITool.UIPRAM_BUNDLETYPE resourcetype = (UITool.UIPRAM_BUNDLETYPE)g_db.UIParam.get_bundleType(uiParamId);
				// Already loaded ids skip the bundle wait but still reach the atlas check below,
				// so their material is set again.
				if (!AttractInput.AttractUserInput.Singleton.IsLoaded(uiParamId))
				{
					TBassetBundleHandle ObjectHundle = AttractInput.AttractUserInput.Singleton.GetUIBundle().AddBundleLoad(uiParamId);
					//作成前のリソースならロードする
					yield return StartCoroutine(ObjectHundle.Wait());
					
					//テクスチャだった場合は、テーブルに現在のテクスチャを登録し＊＊＊＊Unloadしない＊＊＊＊＊
					//一度Textureに展開させるためタイプで分岐させています。
					switch (resourcetype)
					{
						case UITool.UIPRAM_BUNDLETYPE.OBJECT:
							break;
						case UITool.UIPRAM_BUNDLETYPE.TEXTURE:
							// The texture is taken from the bundle and registered before
							// BundleObjectUnload releases the bundle.
							Texture2D	bundleTex	= AttractInput.AttractUserInput.Singleton.GetUIBundle().CreateBundleObjectFromTable(uiParamId) as Texture2D;
							AttractInput.AttractUserInput.Singleton.AddTextureList(uiParamId, bundleTex);
							AttractInput.AttractUserInput.Singleton.GetUIBundle().BundleObjectUnload(uiParamId);
							break;
						case UITool.UIPRAM_BUNDLETYPE.SHADER:
							break;
					}
					
				}
				if (	 resourcetype == UITool.UIPRAM_BUNDLETYPE.ATLAS
						|| resourcetype == UITool.UIPRAM_BUNDLETYPE.ATLAS_ADD
						|| resourcetype == UITool.UIPRAM_BUNDLETYPE.CULLOFF_ATLAS) 
							AttractInput.AttractUserInput.Singleton.SetAtlasMaterial(uiParamId, (int)resourcetype);
			}
			// Set only after every entry has been handled; anything polling IsLoaded waits for the
			// whole list.
			IsLoaded = true;
		}

		public override IEnumerator Initialize()
		{
			if (uiParam == 0) {
				uiParam = 90;
			}
			
			GameObject rootObject = GameObject.Find( "2DUI" );
			uiObject = AttractInput.AttractUserInput.Singleton.CreateObjectFromTable(178);
			uiObject.transform.parent = rootObject.transform;
			//AttachFont
			AttachFont(uiObject);

			// Looks up the same "Label_Infomation" object as titleLabel below, so SetHeaderLabel
			// replaces this message.
			UILabel resultChrLabel = SearchObject(uiObject, "Label_Infomation").GetComponent<UILabel>();
			resultChrLabel.text = g_db.UIMessageTable.get_message(198);
			
			GameObject button = SearchObject(uiObject, "Btn_Transfer");
			UIButtonMessage message = button.AddComponent<UIButtonMessage>();
			message.target = gameObject;
			message.functionName = "OnClick_SellBtn";
			sellButton = button.GetComponent<UIButton>();
			sellButton.isEnabled = false;
			
			button = SearchObject(uiObject, "Btn_Reset");
			message = button.AddComponent<UIButtonMessage>();
			message.target = gameObject;
			message.functionName = "OnClick_ResetBtn";
			resetButton = button.GetComponent<UIButton>();
			resetButton.isEnabled = false;
			
			NumberSet.Infomation numsetInfo = new NumberSet.Infomation(SearchObject(uiObject, "Num_NeedFunds"), 8, "Num_NeedFunds_", "D03");
			m_NeedFunds = new NumberSet( numsetInfo );
			
			// Must come after m_NeedFunds is created above, since it draws through it.
			ResetSellVal();

			//文字設定
			GameObject header_lbl_object = UnitLayoutBase.SearchObject(uiObject, "Label_Infomation");
			titleLabel = header_lbl_object.GetComponent<UILabel>();

			RegisterTweenAnimation<UITweener>(uiObject, 1, false, true);
			yield break;
		}
		
		public override void FrameIn()
		{
			base.FrameIn();
		}

		public void SetHeaderLabel(string title)
		{
			titleLabel.text = title;
		}
		
		public override void SetActive( bool f )
		{
			base.SetActive( f );

			if( IsLoaded == false )	
			{
				return;
			}
		}

		public override void SetVisibility( bool f )
		{
			base.SetVisibility(f);
			
			if (uiObject != null) {
				uiObject.SetActive( f );
			}
		}
		
		//RESETベース
		public void ResetSellVal()
		{
			sellValue = 0;
			m_NeedFunds.UpdateNumber(sellValue, "Main_Num00_", "D1");
		}

		//必要資金情報追加
		public void AddSellValue(int val)
		{
			// Accepts any int; a negative value lowers the total.
			sellValue += val;
			m_NeedFunds.UpdateNumber(sellValue, "Main_Num00_", "D1");
		}

		public void SellBtnEnable(bool f)
		{
			sellButton.isEnabled = f;
		}
		
		public void ResetBtnEnable(bool f)
		{
			resetButton.isEnabled = f;
		}
	}
}
