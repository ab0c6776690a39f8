// Stand-in for the Google Play Games SDK names that the game's three copied SDK files use.
namespace GooglePlayGames
{
	public class PlayGamesUserProfile
	{
		public string userName { get; private set; }
		public string id { get; private set; }
		public string AvatarURL { get; private set; }
		public PlayGamesUserProfile(string displayName, string playerId, string avatarUrl) { userName = displayName; id = playerId; AvatarURL = avatarUrl; }
	}
}

namespace GooglePlayGames.OurUtils
{
	public static class Misc
	{
		public static T CheckNotNull<T>(T value)
		{
			if (value == null) throw new System.ArgumentNullException();
			return value;
		}
	}

	public static class Logger
	{
		public static void d(string msg) { UnityEngine.Debug.Log("[Play Games] " + msg); }
	}
}

namespace GooglePlayGames.BasicApi
{
	/// <summary>
	/// Only two of the SDK's response statuses are declared in this stub.
	/// </summary>
	public enum ResponseStatus { Success = 1, InternalError = -2 }
}

namespace GooglePlayGames.BasicApi.Nearby
{
	public struct EndpointDetails
	{
		public readonly string Name, Os, EndpointId, ServiceId;
		public EndpointDetails(string name, string os, string endpointId, string serviceId) { Name = name; Os = os; EndpointId = endpointId; ServiceId = serviceId; }
	}
}
