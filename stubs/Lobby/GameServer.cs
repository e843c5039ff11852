// Stands in for the lobby program's far side: the game server whose messages the lobby relays.

/// <summary>
/// The game server behind the lobby. The lobby hands it every main-100 package from the game and
/// calls Tick from its own thread about every 50 ms; it answers through Lobby.SendSocket.
/// </summary>
public class GameServer
{
	public GameServer(Lobby lobby)
	{
		// filled by the game server stand-in
	}

	public void OnGameMessage(ushort sub, byte[] payload)
	{
		// filled by the game server stand-in
	}

	public void Tick()
	{
		// filled by the game server stand-in
	}
}
