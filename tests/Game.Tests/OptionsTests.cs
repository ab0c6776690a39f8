using System.IO;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// The options scene ("Option", My page's Btn_Option) from the start's boot: the sound sliders and the auto ESP switch,
	// kept by LocalSaveData across a restart of the program.
	public class OptionsTests
	{
		const int Port = 18194;
		const string Settings = "2DUI/MenuTop_Set01/Scroll View/Settings/";

		static GameServer.Server Boot()
		{
			var server = TestDevice.Server(Port);
			server.Start();
			TestDevice.New("http://127.0.0.1:" + Port);
			Start.StartScenes.Boot("Option");
			Assert.True(Engine.RunUntil(() => Engine.FindPath(Settings + "MenuOption_001/BattleOption/Btn_Set04") != null
				&& Engine.FindPath(Settings.TrimEnd('/')).activeSelf && !AttractInput.AttractUserInput.Singleton.IsInput, 3000));
			return server;
		}

		// Drags a slider's thumb by dx pixels (the bar is 100 long): the value changes, then the drag ends.
		static void Drag(string slider, float dx)
		{
			Engine.Drag(Engine.FindPath(Settings + "MenuOption_002/" + slider), new Vector2(dx, 0));
		}

		// Back saves the settings and leaves for My page; then the program starts again on the same device.
		static void BackAndRestart()
		{
			Engine.Click(Engine.FindPath("2DUI/FrontPanel/Main_BackBtn"));
			Assert.True(Engine.RunUntil(() => Start.StartScenes.Loaded.Contains("Mypage"), 300));
			Engine.Reset();
			LocalSaveData.Initialize();
		}

		[Fact]
		public void SlidersSetTheVolumesAndAreKeptAcrossARestart()
		{
			var server = Boot();
			try
			{
				Assert.Equal(LocalSaveData.GetBGMVolume(), Engine.FindPath(Settings + "MenuOption_002/Slider_Set01").GetComponent<UISlider>().value);
				Assert.Equal(0.5f, LocalSaveData.GetBGMVolume());
				Drag("Slider_Set01", -25);
				Drag("Slider_Set02", 25);
				Drag("Slider_Set03", 80);
				Assert.Equal(0.25f, CriAtom.GetCategoryVolume("VOLUME_BGM"));
				Assert.Equal(0.75f, CriAtom.GetCategoryVolume("VOLUME_SE"));
				Assert.Equal(1f, CriAtom.GetCategoryVolume("VOLUME_VOICE"));

				BackAndRestart();
				Assert.Equal(0.25f, LocalSaveData.GetBGMVolume());
				Assert.Equal(0.75f, LocalSaveData.GetSEVolume());
				Assert.Equal(1f, LocalSaveData.GetVoiceVolume());
			}
			finally { server.Stop(); }
		}

		// Only the auto ESP pair of switches is shown; Off is kept, and a second tap on the pressed side changes nothing.
		[Fact]
		public void AutoEspSwitchIsKeptAcrossARestart()
		{
			var server = Boot();
			try
			{
				const string esp = Settings + "MenuOption_001/BattleOption/Btn_Set04/";
				Assert.False(Engine.FindPath(Settings + "MenuOption_001/Btn_Set01/Btn_MenuOption_On").activeSelf);
				Assert.True(Engine.FindPath(esp + "Btn_MenuOption_On").GetComponent<UIToggle>().value);
				Engine.Click(Engine.FindPath(esp + "Btn_MenuOption_Off"));
				Engine.Click(Engine.FindPath(esp + "Btn_MenuOption_Off"));
				Engine.RunFrames(2);
				Assert.True(Engine.FindPath(esp + "Btn_MenuOption_Off").GetComponent<UIToggle>().value);
				Assert.False(Engine.FindPath(esp + "Btn_MenuOption_On").GetComponent<UIToggle>().value);

				BackAndRestart();
				Assert.False(LocalSaveData.Battle.GetAutoESP());
			}
			finally { server.Stop(); }
		}
	}
}
