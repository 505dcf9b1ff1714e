// Stand-in for Photon Unity Networking's PhotonPlayer: a player of a room. The game only names
// the type in its callback interface; nobody ever connects or joins here.
public class PhotonPlayer
{
}
