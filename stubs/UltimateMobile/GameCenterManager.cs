// Stand-in for iOS Game Center (GameCenterManager, GK_Player): never initialised, since the platform is Android.
public static class GameCenterManager
{
	public static bool IsInitialized { get { return false; } }

	public static GK_Player GetPlayerById(string playerId) { return null; }
}

public class GK_Player
{
	public string Alias { get; private set; }
}
