/// <summary>
/// Lobby type defines how a Lobby behaves and how Matchmaking should treat it.
/// </summary>
public enum LobbyType : byte
{
    /// <summary>Default lobby type.</summary>
    Default = 0,

    /// <summary>Matchmaking by SQL filters</summary>
    SqlLobby = 2,

    /// <summary>Matchmaking for best random results.</summary>
    AsyncRandomLobby = 3
}
