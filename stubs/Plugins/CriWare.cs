// Stand-in for the CriWare ADX2 audio SDK (no sound here): cue sheets kept in a table, category volumes kept, playbacks end at once.
using System.Collections.Generic;
using UnityEngine;

public class CriAtom : MonoBehaviour
{
	public string acfFile;
	static readonly Dictionary<string, CriAtomCueSheet> cueSheets = new Dictionary<string, CriAtomCueSheet>();
	static readonly Dictionary<string, float> categoryVolumes = new Dictionary<string, float>();

	public static CriAtomCueSheet AddCueSheet(string name, string acbFile, string awbFile, byte[] acbData = null)
	{
		CriAtomCueSheet sheet = new CriAtomCueSheet { name = name, acbFile = acbFile, awbFile = awbFile };
		cueSheets[name] = sheet;
		return sheet;
	}

	public static void RemoveCueSheet(string name) { cueSheets.Remove(name); }

	public static void SetCategoryVolume(string name, float volume) { categoryVolumes[name] = volume; }

	public static float GetCategoryVolume(string name)
	{
		float v;
		return categoryVolumes.TryGetValue(name, out v) ? v : 1f;
	}
}

public class CriAtomCueSheet
{
	public string name, acbFile, awbFile;
}

public class CriAtomSource : MonoBehaviour
{
	public string cueSheet;
	public float volume = 1f;
	public bool paused;

	public CriAtomExPlayback Play(string cueName) { return new CriAtomExPlayback(); }
	public void Pause(bool sw) { paused = sw; }
	public void Stop() { }
}

public static class CriAtomEx
{
	public static string acfPath;
	public static bool RegisterAcf(byte[] data, string path) { acfPath = path; return true; }
}

// Nothing is heard, so a playback has finished (Removed) as soon as it starts.
public struct CriAtomExPlayback
{
	public enum Status { Prep, Playing, Removed }
	public void Stop() { }
	public void Stop(bool ignoresReleaseTime) { }
	public Status GetStatus() { return Status.Removed; }
}

public class CriWareInitializer : MonoBehaviour { }

public static class CriWare
{
	public static string streamingAssetsPath { get { return Application.streamingAssetsPath; } }
}
