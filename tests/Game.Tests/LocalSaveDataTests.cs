/*
 * Checks that sound settings set through LocalSaveData survive an engine reset followed by a
 * second Initialize, as after a restart.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class LocalSaveDataTests
	{
		[Fact]
		public void SoundSettingsAreKeptAcrossARestart()
		{
			TestDevice.New();
			LocalSaveData.Initialize();
			LocalSaveData.SetVolumeBGM(0.25f);
			LocalSaveData.SetVolumeSE(0f);

			Engine.Reset();
			LocalSaveData.Initialize();

			Assert.Equal(0.25f, LocalSaveData.GetBGMVolume());
			// A volume of 0 is read back as sound effects switched off.
			Assert.False(LocalSaveData.GetEnableSE());
			Assert.Equal(0f, LocalSaveData.GetSEVolume());
			// Voice volume is never set here, so 0.5 must come from Initialize.
			Assert.Equal(0.5f, LocalSaveData.GetVoiceVolume());
		}
	}
}
