// Stand-in for Google Play game services (GooglePlayConnection, GooglePlayManager): connected when UM_GameServiceManager signs in; players known by id.
public enum GPConnectionState
{
	STATE_DISCONNECTED,
	STATE_CONNECTED,
}

public class GooglePlayConnection : SA_Singleton<GooglePlayConnection>
{
	internal GPConnectionState state = GPConnectionState.STATE_DISCONNECTED;

	public static GPConnectionState State { get { return Instance.state; } }
}

public class GooglePlayManager : SA_Singleton<GooglePlayManager>
{
	public GooglePlayerTemplate GetPlayerById(string playerId)
	{
		return new GooglePlayerTemplate(UM_GameServiceManager.PlayerName(playerId));
	}
}

public class GooglePlayerTemplate
{
	public readonly string name;

	public GooglePlayerTemplate(string name)
	{
		this.name = name;
	}
}
