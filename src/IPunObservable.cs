/// <summary>
/// Defines how a PUN observed item gets written and read (in OnPhotonSerializeView).
/// </summary>
public interface IPunObservable
{
    /// <summary>Called by PUN several times per second, to send and receive data.</summary>
    void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info);
}
