/*
 * Shows a one-button league-end reward dialog whose scroll list is rebuilt from the reward data.
 * Setup caches the window parts and the grid. SetupResultData empties the grid, writes the class
 * name followed by a reason text, and adds one cell per reward item. Each cell is a clone of a
 * template row held by the dialog manager, with a nested CellObject attached. The item is handed
 * to the cell before the cell's Start runs, and Start then fills in the icon and the
 * name-and-amount text. Finally the grid is flagged to lay out the new cells.
 */
namespace PvP.Menu.Dialog
{
	internal class DialogLeagueEndReward : global::PvP.Menu.Dialog.DialogBase
	{
		/// <summary>
		/// One row of the reward list: it stores what to show through SetSetupper and draws it in
		/// Start, once its child objects have been found.
		/// </summary>
		private class CellObject : global::Common.Dialog.BaseComponent
		{
			public enum RewardState
			{
				TITLE,
				REWARD
			}

			private global::UnityEngine.GameObject itemTextSet;

			private global::UnityEngine.GameObject itemLabel;

			private global::UnityEngine.GameObject iconObject;

			private string titleText = string.Empty;

			private global::PvP.Menu.Dialog.DialogLeagueEndReward.CellObject.RewardState rewardState;

			private global::PvP.LeagueEndData.RewardData.Item rewardItem;

			/// <summary>
			/// Runs as a coroutine only after the AddComponent call that created it has returned,
			/// so the data that AddCell passes to SetSetupper is already stored when
			/// SetupResultData below reads it.
			/// </summary>
			protected override global::System.Collections.IEnumerator Start()
			{
				itemTextSet = ((global::UnityEngine.Component)base.transform.Find("ItemTxt_Set")).gameObject;
				itemLabel = ((global::UnityEngine.Component)itemTextSet.transform.Find("Label_Item")).gameObject;
				iconObject = ((global::UnityEngine.Component)itemTextSet.transform.Find("Icon")).gameObject;
				// Forces the row to full opacity, and the added UIDragScrollView lets a drag on
				// the row scroll the list that contains it.
				base.gameObject.GetComponent<global::UIWidget>().alpha = 1f;
				base.gameObject.AddComponent<global::UIDragScrollView>();
				SetupResultData(rewardState, rewardItem);
				AttachFont(base.gameObject);
				// Waits for the base Start to finish before this coroutine ends.
				yield return StartCoroutine(base.Start());
			}

			public void SetSetupper(global::PvP.Menu.Dialog.DialogLeagueEndReward.CellObject.RewardState state, global::PvP.LeagueEndData.RewardData.Item item)
			{
				rewardState = state;
				rewardItem = item;
			}

			public void SetSetupper(global::PvP.Menu.Dialog.DialogLeagueEndReward.CellObject.RewardState state, string title)
			{
				rewardState = state;
				titleText = title;
			}

			/// <summary>
			/// Shows the item text set, then fills the icon and the name label from the item.
			/// </summary>
			private void SetupResultData(global::PvP.Menu.Dialog.DialogLeagueEndReward.CellObject.RewardState state, global::PvP.LeagueEndData.RewardData.Item item)
			{
				itemTextSet.SetActive(true);
				rewardIconSet(item);
				rewardNameSet(item);
			}

			private void rewardIconSet(global::PvP.LeagueEndData.RewardData.Item item)
			{
				global::UIAtlas atlas = null;
				string spriteName = string.Empty;
				// The converter fills the atlas and the sprite name through ref parameters, using
				// the item type and id; both are assigned to the sprite because a sprite name is
				// looked up inside its atlas.
				global::Common.Item.Converter.GetSpriteSettingData(item.type, item.id, ref atlas, ref spriteName);
				iconObject.GetComponent<global::UISprite>().atlas = atlas;
				iconObject.GetComponent<global::UISprite>().spriteName = spriteName;
			}

			private void rewardNameSet(global::PvP.LeagueEndData.RewardData.Item item)
			{
				string itemName = global::Common.Item.Converter.GetItemName(item.type, item.id);
				// Builds the label as the item name, then message 399, then the amount: for an
				// amount of 3, the text ends with message 399 followed by 3.
				itemLabel.GetComponent<global::UILabel>().text = itemName + g_db.UIMessageTable.get_message(399) + item.amount;
			}
		}

		private global::UnityEngine.GameObject headerObject;

		private global::UnityEngine.GameObject messageObject;

		private global::UnityEngine.GameObject scrollViewObject;

		private global::UnityEngine.Transform gridTransform;

		protected override global::Common.Dialog.BUTTON_DATA[] buttons
		{
			get
			{
				return new global::Common.Dialog.BUTTON_DATA[1]
				{
					new global::Common.Dialog.BUTTON_DATA("Btn_Dialog_C", "Label_BtnTxt", g_db.UIMessageTable.get_btnC_Text(510))
				};
			}
		}

		protected override global::System.Collections.IEnumerator Setup()
		{
			global::UnityEngine.GameObject Window_Set = ((global::UnityEngine.Component)base.transform.Find("Window_Set")).gameObject;
			headerObject = ((global::UnityEngine.Component)Window_Set.transform.Find("Label_DialogHeader")).gameObject;
			messageObject = ((global::UnityEngine.Component)Window_Set.transform.Find("Label_Txt_001")).gameObject;
			scrollViewObject = ((global::UnityEngine.Component)base.transform.Find("LeagueRewardScroll_View")).gameObject;
			// Grid is a direct child of the scroll view; CreateCell parents new cells here and the
			// grid's UIGrid arranges them.
			gridTransform = scrollViewObject.transform.Find("Grid");
			SetupDialog(510);
			SetupLayerName(base.gameObject, "FrontGUI");
			AttachFont(base.gameObject);
			yield break;
		}

		public static global::PvP.Menu.Dialog.DialogLeagueEndReward CreateComponent(global::PvP.Menu.DialogManage manage, global::UnityEngine.GameObject parent)
		{
			global::UnityEngine.GameObject gameObject = global::Common.Dialog.BaseComponent.SearchObject(((global::UnityEngine.Component)manage).gameObject, "Win_PvPDialog008");
			global::UnityEngine.GameObject gameObject2 = global::UnityEngine.Object.Instantiate(gameObject) as global::UnityEngine.GameObject;
			gameObject2.transform.parent = parent.transform;
			gameObject2.transform.localPosition = global::UnityEngine.Vector3.zero;
			gameObject2.transform.localScale = global::UnityEngine.Vector3.one;
			return gameObject2.AddComponent<global::PvP.Menu.Dialog.DialogLeagueEndReward>().Initialize<global::PvP.Menu.Dialog.DialogLeagueEndReward>(manage);
		}

		public override void Cancel()
		{
			OnClickButton(0);
			base.Cancel();
		}

		public override void SetMessageText(string text)
		{
			global::UnityEngine.GameObject gameObject = global::Common.Dialog.BaseComponent.SearchObject(((global::UnityEngine.Component)this).gameObject, "Label_Txt_001");
			global::UILabel component = gameObject.GetComponent<global::UILabel>();
			component.text = text;
		}

		public void SetupResultData(global::PvP.LeagueEndData.RewardData rewardData)
		{
			// Destroy takes effect at the end of the frame, so childCount and the child indices
			// stay stable during this loop and every old cell is visited once.
			for (int i = 0; i < ((global::UnityEngine.Component)gridTransform).transform.childCount; i++)
			{
				global::UnityEngine.Object.Destroy(((global::UnityEngine.Component)gridTransform).transform.GetChild(i).gameObject);
			}
			// With no league reward, the method only clears and repositions the grid, and
			// Label_Txt_002 keeps its previous text.
			if (rewardData.leagueReward != null)
			{
				string newValue = string.Empty;
				// Reason codes 1 to 4 choose the suffix that follows the class name, and code 2
				// joins messages 513 and 514; any other code leaves the suffix empty. For reason 3
				// the label reads the class name followed by message 514.
				switch (rewardData.leagueReward.reason)
				{
				case 1:
					newValue = g_db.UIMessageTable.get_message(515);
					break;
				case 2:
					newValue = g_db.UIMessageTable.get_message(513) + g_db.UIMessageTable.get_message(514);
					break;
				case 3:
					newValue = g_db.UIMessageTable.get_message(514);
					break;
				case 4:
					newValue = g_db.UIMessageTable.get_message(516);
					break;
				}
				global::UnityEngine.GameObject gameObject = global::Common.Dialog.BaseComponent.SearchObject(((global::UnityEngine.Component)this).gameObject, "Label_Txt_002");
				gameObject.GetComponent<global::UILabel>().text = g_db.PvPClassParam.get_className(rewardData.leagueReward.classId) + newValue;
				// One cell is added per item, in list order; an empty itemList leaves the grid
				// empty.
				for (int j = 0; j < rewardData.leagueReward.itemList.Length; j++)
				{
					AddCell(CellObject.RewardState.REWARD, rewardData.leagueReward.itemList[j]);
				}
			}
			((global::UnityEngine.Component)gridTransform).GetComponent<global::UIGrid>().repositionNow = true;
		}

		/// <summary>
		/// Attaches a CellObject to a fresh cell and hands it the item before the cell's Start
		/// runs; this overload sets the cell to the REWARD state.
		/// </summary>
		private void AddCell(global::PvP.Menu.Dialog.DialogLeagueEndReward.CellObject.RewardState state, global::PvP.LeagueEndData.RewardData.Item item)
		{
			global::UnityEngine.GameObject gameObject = CreateCell();
			CellObject cellObject = gameObject.AddComponent<CellObject>();
			cellObject.SetSetupper(global::PvP.Menu.Dialog.DialogLeagueEndReward.CellObject.RewardState.REWARD, item);
		}

		/// <summary>
		/// The title overload follows the same flow, storing a title string and the TITLE state.
		/// </summary>
		private void AddCell(global::PvP.Menu.Dialog.DialogLeagueEndReward.CellObject.RewardState state, string title)
		{
			global::UnityEngine.GameObject gameObject = CreateCell();
			CellObject cellObject = gameObject.AddComponent<CellObject>();
			cellObject.SetSetupper(global::PvP.Menu.Dialog.DialogLeagueEndReward.CellObject.RewardState.TITLE, title);
		}

		private global::UnityEngine.GameObject CreateCell()
		{
			// The template row lives under the dialog manager, which deactivates it in its Start,
			// so each clone is switched on here.
			global::UnityEngine.GameObject gameObject = global::Common.Dialog.BaseComponent.SearchObject(((global::UnityEngine.Component)_manage).gameObject, "List_PvPDialog08_Set");
			global::UnityEngine.GameObject gameObject2 = global::UnityEngine.Object.Instantiate(gameObject) as global::UnityEngine.GameObject;
			gameObject2.SetActive(true);
			// Parented to the grid with zero local position and unit scale; the grid moves it into
			// place when it repositions.
			gameObject2.transform.parent = ((global::UnityEngine.Component)gridTransform).transform;
			gameObject2.transform.localPosition = global::UnityEngine.Vector3.zero;
			gameObject2.transform.localScale = global::UnityEngine.Vector3.one;
			return gameObject2;
		}
	}
}
