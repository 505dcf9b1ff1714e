/// <summary>The ways a client can get into a room.</summary>
internal enum JoinType
{
    /// <summary>Creating a room.</summary>
    CreateGame,

    /// <summary>Joining a room by name.</summary>
    JoinGame,

    /// <summary>Joining a random room.</summary>
    JoinRandomGame,

    /// <summary>Joining a room by name and creating it if needed.</summary>
    JoinOrCreateOnDemand = 3
}
