/*
 * Stores system values in PlayerPrefs: the application, server and resource versions, a device
 * UUID, a push ID, a port number and a packed int of service flags. LocalSaveData.Initialize calls
 * Initialize here, which generates a UUID only when none is stored. SetApplicationVersion with two
 * arguments sets the version-up flag by comparing the running app version with the last stored one
 * before it overwrites that value. The three service flags share one key as the bits 1, 2 and 4.
 */
using System;
using UnityEngine;

public static partial class LocalSaveData
{
	public static class SystemInfo
	{
		private const string KEY_APPLICATION_VERSION = "ApplicationVersion";

		private const string KEY_SERVER_VERSION = "ServerVersion";

		private const string KEY_RESOURCE_VERSION = "ResourceVersion";

		private const string KEY_UUID = "UUID";

		private const string KEY_PUSH_ID = "PushId";

		private const string KEY_PORT_NO = "PortNo";

		private const string KEY_VERSION_UP_FLAG = "VersionUpFlag";

		private const string KEY_APPLI_SERVICE_FLAG = "AppliServiceFlag";

		private const int FLAG_SERVICE_END = 1;

		private const int FLAG_PURCHASE_END = 2;

		private const int FLAG_FREE_SCENARIO_OPEN = 4;

		public static void Initialize()
		{
			// A missing key returns the default string.Empty, so a UUID is generated on the first
			// run; a stored empty string would also trigger one.
			if (GetUUID() == string.Empty)
			{
				ResetUUID();
			}
		}

		public static void SetVersionUpFlag(bool flag)
		{
			PlayerPrefs.SetInt(KEY_VERSION_UP_FLAG, flag ? 1 : 0);
			Save();
		}

		public static bool GetVersionUpFlag()
		{
			// Only an exact stored 1 counts as true; a missing key reads as 0.
			if (PlayerPrefs.GetInt(KEY_VERSION_UP_FLAG) == 1)
			{
				return true;
			}
			return false;
		}

		public static void SetApplicationVersion(string appliver, string push_id)
		{
			// This comparison runs before "ApplicationVersion" is overwritten, so it sees the
			// previously saved version. For example, stored "1.0" and running "1.1" set the flag
			// to true, and then appliver replaces the stored value.
			SetVersionUpFlag(brivovio.TBversion.GetAppVersion() != GetApplicationVersion());
			PlayerPrefs.SetString("ApplicationVersion", appliver);
			PlayerPrefs.SetString("PushId", push_id);
			Save();
		}

		/// <summary>
		/// Writes the version without touching the version-up flag.
		/// </summary>
		public static void SetApplicationVersion(string appliver)
		{
			PlayerPrefs.SetString("ApplicationVersion", appliver);
			Save();
		}

		public static string GetApplicationVersion()
		{
			return PlayerPrefs.GetString("ApplicationVersion", string.Empty);
		}

		public static string GetPushId()
		{
			return PlayerPrefs.GetString("PushId", string.Empty);
		}

		public static void SetServerVersion(string serverver)
		{
			PlayerPrefs.SetString("ServerVersion", serverver);
			Save();
		}

		public static string GetServerVersion()
		{
			return PlayerPrefs.GetString("ServerVersion", string.Empty);
		}

		public static void SetResourceVersion(int resourceVer)
		{
			PlayerPrefs.SetInt("ResourceVersion", resourceVer);
			Save();
		}

		public static int GetResourceVersion()
		{
			// Returns -1 when nothing is stored, which tells "never set" apart from a stored
			// version 0.
			return PlayerPrefs.GetInt("ResourceVersion", -1);
		}

		public static string ResetUUID()
		{
			// Replaces any existing UUID with a new GUID string, flushes, and returns the new
			// value.
			string text = System.Guid.NewGuid().ToString();
			PlayerPrefs.SetString("UUID", text);
			Save();
			return text;
		}

		public static string GetUUID()
		{
			return PlayerPrefs.GetString("UUID", string.Empty);
		}

		public static void SetPortNo(int portno)
		{
			PlayerPrefs.SetInt("PortNo", portno);
		}

		public static int GetPortNo()
		{
			return PlayerPrefs.GetInt("PortNo");
		}

		public static void SetAppliServiceEnd(bool isEnd, bool purchaseEnd, bool IsFreeScenarioOpen)
		{
			// Builds the flags from zero, so each call overwrites all three bits. For example,
			// (false, true, true) stores 2|4 = 6: service end reads false, purchase end true, free
			// scenario true.
			int num = 0;
			if (isEnd)
			{
				num |= 1;
			}
			if (purchaseEnd)
			{
				num |= 2;
			}
			if (IsFreeScenarioOpen)
			{
				num |= 4;
			}
			PlayerPrefs.SetInt(KEY_APPLI_SERVICE_FLAG, num);
			Save();
		}

		public static bool GetAppliServiceEnd()
		{
			// Each getter masks its own bit; with no key stored, all three return false.
			return (PlayerPrefs.GetInt(KEY_APPLI_SERVICE_FLAG) & 1) != 0;
		}

		public static bool GetAppliPurchaseEnd()
		{
			return (PlayerPrefs.GetInt(KEY_APPLI_SERVICE_FLAG) & 2) != 0;
		}

		public static bool GetFreeScenarioOpen()
		{
			return (PlayerPrefs.GetInt(KEY_APPLI_SERVICE_FLAG) & 4) != 0;
		}
	}
}
