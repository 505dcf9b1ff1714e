// Stand-in for Photon Unity Networking's PhotonStream: the data stream of OnPhotonSerializeView.
// The game only names the type; no view is ever serialized here.
public class PhotonStream
{
}
