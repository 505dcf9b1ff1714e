/// <summary>
/// Log output description. Used in PhotonNetwork.logLevel.
/// </summary>
public enum PhotonLogLevel
{
    /// <summary>
    /// Only errors are logged.
    /// </summary>
    ErrorsOnly,

    /// <summary>
    /// Informational logs some more details for debugging.
    /// </summary>
    Informational,

    /// <summary>
    /// Full log level gives detailed information.
    /// </summary>
    Full
}
