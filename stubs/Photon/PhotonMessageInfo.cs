// Stand-in for Photon Unity Networking's PhotonMessageInfo: the sender and time of a network
// message. The game only names the type; no message ever arrives here.
public struct PhotonMessageInfo
{
}
