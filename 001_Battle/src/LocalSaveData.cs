/*
 * Keeps the sound settings and the per-screen video and microphone switches in static fields that
 * mirror PlayerPrefs entries. Initialize must run before anything reads these fields; it first
 * runs SystemInfo.Initialize and then loads every value. Each setter updates its field, writes the
 * PlayerPrefs key and flushes at once. The three audio categories also push their effective volume
 * to TBaudio: the stored volume when enabled, otherwise 0. A volume setter derives the enabled
 * flag from the value, so 0 switches the category off and any other value switches it on.
 */
using UnityEngine;

public static partial class LocalSaveData
{
	private const float VOLUME_RATE_HIGH = 1f;

	private const float VOLUME_RATE_MIDDLE = 0.75f;

	private const float VOLUME_RATE_LOW = 0.6f;

	/// <summary>
	/// Enable flags are kept as ints, matching PlayerPrefs.GetInt/SetInt; the setters write 0 or 1,
	/// and the getters treat any nonzero value as enabled.
	/// </summary>
	private static int enableBGM;

	private static float volumeBGM;

	private static int enableSE;

	private static float volumeSE;

	private static int enableVOICE;

	private static float volumeVOICE;

	private static int enableVideoGame;

	private static int enableMicGame;

	private static int enableVideoGacha;

	private static int enableMicGacha;

	private static int enableVideoMulti;

	private static int enableMicMulti;

	private static int enableVideoAliceLeague;

	private static int enableMicAliceLeague;

	/// <summary>
	/// These strings are the PlayerPrefs keys, so changing one makes the value saved under the old
	/// key unreachable.
	/// </summary>
	private static string keyEnableBGM = "_enableBGM";

	private static string keyVolumeBGM = "_volumeBGM";

	private static string keyEnableSE = "_enableSE";

	private static string keyVolumeSE = "_volumeSE";

	private static string keyEnableVOICE = "_enableVOICE";

	private static string keyVolumeVOICE = "_volumeVOICE";

	private static string keyEnableVideoGame = "_enableVideoGame";

	private static string keyEnableMicGame = "_enableMicGame";

	private static string keyEnableVideoGacha = "_enableVideoGacha";

	private static string keyEnableMicGacha = "_enableMicGacha";

	private static string keyEnableVideoMulti = "_enableVideoMulti";

	private static string keyEnableMicMulti = "_enableMicMulti";

	private static string keyEnableVideoAliceLeague = "_enableVideoAliceLeague";

	private static string keyEnableMicAliceLeague = "_enableMicAliceLeague";

	public static float GetBGMVolume()
	{
		// When the category is disabled the stored volume is kept but 0 is reported, so enabling
		// it again brings back the previous level.
		return (enableBGM == 0) ? 0f : volumeBGM;
	}

	public static float GetSEVolume()
	{
		return (enableSE == 0) ? 0f : volumeSE;
	}

	public static float GetVoiceVolume()
	{
		return (enableVOICE == 0) ? 0f : volumeVOICE;
	}

	public static void Save()
	{
		// Flushes PlayerPrefs to storage; every setter in LocalSaveData calls it straight after
		// writing its key.
		PlayerPrefs.Save();
	}

	public static void Initialize()
	{
		// Runs first so a device UUID exists before any other setting is touched.
		SystemInfo.Initialize();
		// On a first run, with no keys present, audio starts enabled (1) at volume 0.5.
		enableBGM = PlayerPrefs.GetInt(keyEnableBGM, 1);
		enableSE = PlayerPrefs.GetInt(keyEnableSE, 1);
		enableVOICE = PlayerPrefs.GetInt(keyEnableVOICE, 1);
		volumeBGM = PlayerPrefs.GetFloat(keyVolumeBGM, 0.5f);
		volumeSE = PlayerPrefs.GetFloat(keyVolumeSE, 0.5f);
		volumeVOICE = PlayerPrefs.GetFloat(keyVolumeVOICE, 0.5f);
		// These calls give no default, so PlayerPrefs returns 0 for a missing key and every video
		// and microphone switch starts disabled.
		enableVideoGame = PlayerPrefs.GetInt(keyEnableVideoGame);
		enableMicGame = PlayerPrefs.GetInt(keyEnableMicGame);
		enableVideoGacha = PlayerPrefs.GetInt(keyEnableVideoGacha);
		enableMicGacha = PlayerPrefs.GetInt(keyEnableMicGacha);
		enableVideoMulti = PlayerPrefs.GetInt(keyEnableVideoMulti);
		enableMicMulti = PlayerPrefs.GetInt(keyEnableMicMulti);
		enableVideoAliceLeague = PlayerPrefs.GetInt(keyEnableVideoAliceLeague);
		enableMicAliceLeague = PlayerPrefs.GetInt(keyEnableMicAliceLeague);
	}

	public static void SetVolumeBGM(float value)
	{
		// The volume is assigned before SetEnableBGM runs, because that call pushes volumeBGM to
		// TBaudio. For example, 0.8 stores 0.8, enables BGM and sets the category to 0.8. With 0
		// the category is disabled and the stored volume becomes 0, so a later SetEnableBGM(true)
		// pushes 0.
		volumeBGM = value;
		SetEnableBGM(value != 0f);
		PlayerPrefs.SetFloat(keyVolumeBGM, volumeBGM);
		Save();
	}

	public static void SetVolumeSE(float value)
	{
		volumeSE = value;
		SetEnableSE(value != 0f);
		PlayerPrefs.SetFloat(keyVolumeSE, volumeSE);
		Save();
	}

	public static void SetVolumeVOICE(float value)
	{
		volumeVOICE = value;
		SetEnableVOICE(value != 0f);
		PlayerPrefs.SetFloat(keyVolumeVOICE, volumeVOICE);
		Save();
	}

	public static void Settings()
	{
		// Applies all three effective volumes, with the same rule as the Get*Volume methods.
		// Before Initialize the fields are still zero, so every category would be set to 0.
		brivovio.TBaudio.SetCategoryVolume(brivovio.TBaudio.VOLUME_CATEGORY_ID.BGM, (enableBGM == 0) ? 0f : volumeBGM);
		brivovio.TBaudio.SetCategoryVolume(brivovio.TBaudio.VOLUME_CATEGORY_ID.SE, (enableSE == 0) ? 0f : volumeSE);
		brivovio.TBaudio.SetCategoryVolume(brivovio.TBaudio.VOLUME_CATEGORY_ID.VOICE, (enableVOICE == 0) ? 0f : volumeVOICE);
	}

	public static void SetEnableBGM(bool value)
	{
		// TBaudio gets the stored volume when value is true and 0 when it is false; the stored
		// volume itself is not changed.
		brivovio.TBaudio.SetCategoryVolume(brivovio.TBaudio.VOLUME_CATEGORY_ID.BGM, value ? volumeBGM : 0f);
		enableBGM = value ? 1 : 0;
		PlayerPrefs.SetInt(keyEnableBGM, enableBGM);
		Save();
	}

	public static bool GetEnableBGM()
	{
		return enableBGM != 0;
	}

	public static void SetEnableSE(bool value)
	{
		brivovio.TBaudio.SetCategoryVolume(brivovio.TBaudio.VOLUME_CATEGORY_ID.SE, value ? volumeSE : 0f);
		enableSE = value ? 1 : 0;
		PlayerPrefs.SetInt(keyEnableSE, enableSE);
		Save();
	}

	public static bool GetEnableSE()
	{
		return enableSE != 0;
	}

	public static void SetEnableVOICE(bool value)
	{
		brivovio.TBaudio.SetCategoryVolume(brivovio.TBaudio.VOLUME_CATEGORY_ID.VOICE, value ? volumeVOICE : 0f);
		enableVOICE = value ? 1 : 0;
		PlayerPrefs.SetInt(keyEnableVOICE, enableVOICE);
		Save();
	}

	public static bool GetEnableVOICE()
	{
		return enableVOICE != 0;
	}

	/// <summary>
	/// The video and microphone switches only store and flush their flag; they have no audio side
	/// effect.
	/// </summary>
	public static void SetEnableVideoGame(bool flag)
	{
		enableVideoGame = flag ? 1 : 0;
		PlayerPrefs.SetInt(keyEnableVideoGame, enableVideoGame);
		Save();
	}

	public static bool GetEnableVideoGame()
	{
		return enableVideoGame != 0;
	}

	public static void SetEnableVideoGacha(bool flag)
	{
		enableVideoGacha = flag ? 1 : 0;
		PlayerPrefs.SetInt(keyEnableVideoGacha, enableVideoGacha);
		Save();
	}

	public static bool GetEnableVideoGacha()
	{
		return enableVideoGacha != 0;
	}

	public static void SetEnableMicGame(bool flag)
	{
		enableMicGame = flag ? 1 : 0;
		PlayerPrefs.SetInt(keyEnableMicGame, enableMicGame);
		Save();
	}

	public static bool GetEnableMicGame()
	{
		return enableMicGame != 0;
	}

	public static void SetEnableMicGacha(bool flag)
	{
		enableMicGacha = flag ? 1 : 0;
		PlayerPrefs.SetInt(keyEnableMicGacha, enableMicGacha);
		Save();
	}

	public static bool GetEnableMicGacha()
	{
		return enableMicGacha != 0;
	}

	public static void SetEnableVideoMulti(bool flag)
	{
		enableVideoMulti = flag ? 1 : 0;
		PlayerPrefs.SetInt(keyEnableVideoMulti, enableVideoMulti);
		Save();
	}

	public static bool GetEnableVideoMulti()
	{
		return enableVideoMulti != 0;
	}

	public static void SetEnableMicMulti(bool flag)
	{
		enableMicMulti = flag ? 1 : 0;
		PlayerPrefs.SetInt(keyEnableMicMulti, enableMicMulti);
		Save();
	}

	public static bool GetEnableMicMulti()
	{
		return enableMicMulti != 0;
	}

	public static void SetEnableVideoAliceLeague(bool flag)
	{
		enableVideoAliceLeague = flag ? 1 : 0;
		PlayerPrefs.SetInt(keyEnableVideoAliceLeague, enableVideoAliceLeague);
		Save();
	}

	public static bool GetEnableVideoAliceLeague()
	{
		return enableVideoAliceLeague != 0;
	}

	public static void SetEnableMicAliceLeague(bool flag)
	{
		enableMicAliceLeague = flag ? 1 : 0;
		PlayerPrefs.SetInt(keyEnableMicAliceLeague, enableMicAliceLeague);
		Save();
	}

	public static bool GetEnableMicAliceLeague()
	{
		return enableMicAliceLeague != 0;
	}
}
