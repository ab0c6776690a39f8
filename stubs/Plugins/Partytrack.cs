// Stand-in for the Partytrack install-tracking SDK: start only records the app id.
public static class Partytrack
{
	public static int appId;
	public static void start(int id, string key) { appId = id; }
}
