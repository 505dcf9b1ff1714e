/// <summary>Option for PhotonView ownership transfer settings.</summary>
public enum OwnershipOption
{
    /// <summary>Ownership is fixed. A PhotonView creator remains owner until it is destroyed.</summary>
    Fixed,

    /// <summary>PhotonView ownership can be taken over (changed) by anyone.</summary>
    Takeover,

    /// <summary>Ownership requests will be sent to the owner of the targeted PhotonView, as callback. The owner decides to transfer or not.</summary>
    Request
}
