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
		if (GooglePlayConnection.State != GPConnectionState.STATE_CONNECTED) return null;
		string name = UM_GameServiceManager.PlayerName(playerId);
		return name == null ? null : new GooglePlayerTemplate(playerId, name);
	}
}

public class GooglePlayerTemplate
{
	public readonly string playerId;
	public readonly string name;

	public GooglePlayerTemplate(string playerId, string name)
	{
		this.playerId = playerId;
		this.name = name;
	}
}
