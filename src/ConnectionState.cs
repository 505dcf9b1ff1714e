/// <summary>
/// Available connection states of the game client.
/// </summary>
public enum ConnectionState
{
    /// <summary>Not running. Time to start!</summary>
    Disconnected,

    /// <summary>Is trying to connect to a Photon server. Wait.</summary>
    Connecting,

    /// <summary>Is connected to some Photon server.</summary>
    Connected,

    /// <summary>Is disconnecting from the server.</summary>
    Disconnecting,

    /// <summary>The connection is established and the application is being initialized.</summary>
    InitializingApplication
}
