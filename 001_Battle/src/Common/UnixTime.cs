using System;

namespace Common
{
	/// <summary>
	/// Unix time (seconds, UTC) conversions. ServerUnixTimeOffset is the server clock minus the
	/// local clock, set from a server reply, so the "NowServerOffet" values follow the server.
	/// </summary>
	public static class UnixTime
	{
		private static readonly DateTime Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

		public static int ServerUnixTimeOffset = 0;

		// A local DateTime is converted to UTC first.
		public static int FromDateTime(DateTime dateTime)
		{
			return (int)(dateTime.ToUniversalTime() - Epoch).TotalSeconds;
		}

		// Returns local time.
		public static DateTime FromUnixTime(int unixTime)
		{
			return Epoch.AddSeconds(unixTime).ToLocalTime();
		}

		public static int NowServerOffetUnixTime()
		{
			return FromDateTime(DateTime.Now) + ServerUnixTimeOffset;
		}

		public static DateTime NowServerOffetDateTime()
		{
			return FromUnixTime(NowServerOffetUnixTime());
		}
	}
}
