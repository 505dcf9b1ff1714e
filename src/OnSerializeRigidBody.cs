/// <summary>
/// Options for what a PhotonView does on Serialize, when OnSerializeRigidBody is used in view's ObservableSetting.
/// </summary>
public enum OnSerializeRigidBody
{
    /// <summary>Only velocity requires less performance but sends less.</summary>
    OnlyVelocity,

    /// <summary>Only angular velocity requires less performance but sends less.</summary>
    OnlyAngularVelocity,

    /// <summary>All sends Position, Rotation, Velocity and AngularVelocity, which requires more performance but gives the most accuracy.</summary>
    All
}
