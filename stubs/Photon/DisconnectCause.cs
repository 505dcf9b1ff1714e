// Stand-in for Photon Unity Networking's DisconnectCause: why a connection failed. The game only
// names the type in its callbacks, which are never called here (nothing connects).
public enum DisconnectCause
{
}
