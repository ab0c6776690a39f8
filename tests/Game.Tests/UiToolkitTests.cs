using System.Collections.Generic;
using System.Linq;
using Common.Menu;
using LitJson;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class UiToolkitTests
	{
		static void LoadTables()
		{
			g_db.Initialize();
			Assert.True(Engine.RunUntil(() => !g_db.IsLoading, 3000));
		}

		// The scene's UI root as the out-game scenes have it: 2DUI with the dialog and front panels.
		static GameObject NewUiRoot()
		{
			var ui = new GameObject("2DUI");
			new GameObject("dlgPanel").transform.parent = ui.transform;
			new GameObject("FrontPanel").transform.parent = ui.transform;
			return ui;
		}

		static string Label(GameObject root, string path)
		{
			return root.transform.Find(path).GetComponent<UILabel>().text;
		}

		// Common.Dialog: a two-button dialog shows UIMessageTable row 3, reports the pressed button
		// once it is open, and runs the close callback after its close animation.
		[Fact]
		public void CommonDialogShowsMessageReportsButtonAndCloses()
		{
			TestDevice.New();
			LoadTables();
			NewUiRoot();

			var dialog = Common.Dialog.Manage.CreateDialog(2);
			Assert.True(Engine.RunUntil(() => dialog.initialized, 100));
			dialog.SetupDialog(3);
			int pressed = -1;
			bool closed = false;
			dialog.RegisterClickCallback(i => { pressed = i; dialog.Close(); });
			dialog.RegisterCloseCallback(() => closed = true);
			var left = dialog.transform.Find("Btn_Dialog_L").gameObject;
			Engine.Click(left);
			Assert.Equal(-1, pressed);   // not open yet

			dialog.Open();
			Assert.True(Engine.RunUntil(() => dialog.IsActive(), 100));
			Assert.Equal("Confirm", Label(dialog.gameObject, "Label_DialogHeader"));
			Assert.Equal("Are you sure?", Label(dialog.gameObject, "Label_Text_001"));
			Assert.Equal("No", Label(dialog.gameObject, "Btn_Dialog_R/Label_BtnTxt"));
			Assert.False(dialog.transform.Find("Btn_Dialog_C").gameObject.activeSelf);

			Engine.Click(dialog.transform.Find("Btn_Dialog_R").gameObject);
			Assert.Equal(Common.Dialog.CommonSingle.BUTTON_RIGHT, pressed);
			Assert.True(Engine.RunUntil(() => closed, 100));
			Assert.False(dialog.IsVisibility());
		}

		// CommonDlgCtrl002: only the first press counts; the dialog closes, reports the button
		// and is destroyed.
		[Fact]
		public void CommonDlgCtrlTakesFirstPressOnly()
		{
			TestDevice.New();
			LoadTables();
			NewUiRoot();

			CommonDlgCtrl002 dlg = UIToolCommon.CreateCommonDialog();
			bool ended = false;
			string calls = "";
			dlg.CommonDlg02_Initialize(false, 3, () => ended = true, true, false, "FADE_SCREEN", 1);
			dlg.SetClickCallL(() => calls += "L");
			dlg.SetClickCallR(() => calls += "R");
			Assert.Equal("Yes", Label(dlg.gameObject, "Btn_Dialog_L/Label_BtnTxt"));

			Engine.Click(dlg.transform.Find("Btn_Dialog_R").gameObject);
			Engine.Click(dlg.transform.Find("Btn_Dialog_L").gameObject);
			Assert.True(Engine.RunUntil(() => ended, 100));
			Assert.Equal("R", calls);
			Assert.Equal(CommonDlgCtrl001.INPUTBTN_TYPE.RIGHT, dlg._inputBtnType);
			Engine.RunFrames(1);
			Assert.True(dlg == null);
		}

		class Element : Common.Menu.Scroll.ElementObject { }

		// ScrollManage: ten 40-high rows in a 100-high view show rows 0..3 in a pool of five
		// elements; scrolling to 200 frees those and binds rows 5..8.
		[Fact]
		public void ScrollListLaysOutAndRecyclesElements()
		{
			TestDevice.New();
			var ui = NewUiRoot();
			var root = new GameObject("List");
			root.transform.parent = ui.transform;
			root.AddComponent<UIPanel>().baseClipRegion = new Vector4(0f, 0f, 200f, 100f);
			var panel = root.AddComponent<Common.Menu.Scroll.ScrollPanel>();
			var manage = root.AddComponent<Common.Menu.Scroll.ScrollManage<Common.Menu.Scroll.DATA>>();
			var bar = new GameObject("Bar").AddComponent<UIScrollBar>();
			var elements = new List<Element>();
			for (int i = 0; i < 5; i++)
			{
				var e = new GameObject("Element" + i).AddComponent<Element>();
				e.transform.parent = root.transform;
				elements.Add(e);
				manage.RegisterElementObject(e);
			}
			manage.Initialize(Common.Menu.Scroll.Type.Vertical, panel, bar);
			Engine.RunFrames(1);
			var rows = Enumerable.Range(0, 10).Select(i => new Common.Menu.Scroll.DATA().SetWidth(200f).SetHeight(40f)).ToArray();

			manage.SetupDataList(rows);
			Assert.Equal(0.25f, bar._fillAmount);
			Assert.Equal(new[] { 0, 1, 2, 3 }, Bound(elements, rows));
			var first = elements.First(e => e.GetData() == rows[0]);
			Assert.Equal(-40f, elements.First(e => e.GetData() == rows[1]).transform.localPosition.y);

			manage.Reset(new Vector3(0f, 200f));
			Assert.Equal(new[] { 5, 6, 7, 8 }, Bound(elements, rows));
			Assert.Contains(first.GetData(), rows.Skip(5));
			Assert.Equal(new Vector3(0f, 200f), manage.GetScrollPosition());
		}

		static int[] Bound(List<Element> elements, Common.Menu.Scroll.DATA[] rows)
		{
			return elements.Where(e => e.GetData() != null && e.IsVisibility())
				.Select(e => System.Array.IndexOf(rows, e.GetData())).OrderBy(i => i).ToArray();
		}

		// PoPUpManager: a notice from the server's dialog_data shows in the PopUpDlg prefab; once
		// closed and recorded as seen it is not offered again, also after a restart.
		[Fact]
		public void NoticePopUpShowsAndIsRecordedAsSeen()
		{
			TestDevice.New();
			NewUiRoot();
			var notice = new REM_STRUCT_dialog_data(JsonMapper.ToObject(
				"{\"pid\":7,\"type\":1,\"flg_slot_id\":3,\"title\":\"News\",\"button_str\":[\"OK\",\"\"],\"location_id\":1," +
				"\"dialog_msg\":\"Event started\",\"dialog_img\":\"\",\"transition_id\":0,\"icon_disp_id\":0,\"end_date\":0,\"opt_string\":\"\"}"));
			PoPUpManager.PopUpMgrInitialize();
			PoPUpManager.SetPoPUpDlgData(new List<REM_STRUCT_dialog_data> { notice });
			Assert.True(PoPUpManager.IsPoPUpDlgData(1));
			bool ended = false;
			PoPUpManager._endEvent += () => ended = true;

			PoPUpManager.StartPopUpDlg(1);
			Engine.RunFrames(2);
			var dlg = GameObject.Find("2DUI/dlgPanel/PopUpDlg");
			Assert.Equal("News", Label(dlg, "Label_DialogHeader"));
			Assert.Equal("Event started", Label(dlg, "Label_Text_002"));
			Assert.False(dlg.transform.Find("Btn_Dialog_L").gameObject.activeSelf);
			Engine.Click(dlg.transform.Find("Btn_Dialog_C").gameObject);
			Assert.True(Engine.RunUntil(() => ended, 100));
			Assert.True(dlg == null);

			PoPUpManager.UpdatePoPUpDlgData(1);
			Assert.False(PoPUpManager.IsPoPUpDlgData(1));
			PoPUpManager.PopUpMgrInitialize();
			Assert.False(PoPUpManager.IsPoPUpDlgData(1));
		}

		// CommonMoveScene: the shared windows survive the scene change, the scene's own objects
		// do not, the next scene is built, and the next screen gets the same window back.
		[Fact]
		public void SceneChangeKeepsSharedUiAndLoadsNextScene()
		{
			TestDevice.New();
			Start.StartScenes.Table["UiToolkitNext"] = new (string, string, (string, object)[])[0];
			NewUiRoot();
			GameObject resident = new GameObject("UIResident");
			Object.DontDestroyOnLoad(resident);
			GameObject status = UIToolCommon.CreateMainStatusWindow();
			GameObject loading = UIToolCommon.CreateLoading();
			int moved = 0;
			CommonMoveScene._moveSceneEvent += () => moved++;

			CommonMoveScene.MoveScene("UiToolkitNext");
			Engine.RunFrames(1);
			Assert.Equal(1, moved);
			Assert.Equal("UiToolkitNext", Engine.SceneName);
			Assert.Null(GameObject.Find("2DUI"));
			Assert.True(status != null && loading != null);
			Assert.Same(resident.transform, status.transform.parent);

			NewUiRoot();
			Assert.Same(status, UIToolCommon.CreateMainStatusWindow());
			Assert.NotNull(GameObject.Find("2DUI/FrontPanel/MainStatus_Win/Label_AP_Num"));
			CommonMoveScene.MoveScene("UiToolkitNext");
			Engine.RunFrames(1);
			Assert.Equal(1, moved);   // the event was for one change only
		}
	}
}
