/// <summary>
/// Options for what a PhotonView does on Serialize, when OnSerializeTransform is used in view's ObservableSetting.
/// </summary>
public enum OnSerializeTransform
{
    /// <summary>Only position requires less performance but less accuracy.</summary>
    OnlyPosition,

    /// <summary>Only rotation requires less performance but less accuracy.</summary>
    OnlyRotation,

    /// <summary>Only scale requires less performance but less accuracy.</summary>
    OnlyScale,

    /// <summary>Position and rotation requires more performance and gives some accuracy.</summary>
    PositionAndRotation,

    /// <summary>All sends position, rotation, scale.</summary>
    All
}
