/// <summary>
/// This interface defines all PUN callbacks.
/// </summary>
public interface IPunCallbacks
{
    /// <summary>
    /// Called when the initial connection got established but before you can use the server.
    /// </summary>
    void OnConnectedToPhoton();

    /// <summary>
    /// Called when the local user/client left a room.
    /// </summary>
    void OnLeftRoom();

    /// <summary>Called after switching to a new MasterClient when the current one leaves.</summary>
    void OnMasterClientSwitched(PhotonPlayer newMasterClient);

    /// <summary>Called when a CreateRoom() call failed. Parameter provides ErrorCode and message.</summary>
    /// <param name="codeAndMsg">codeAndMsg[0] is an ErrorCode. codeAndMsg[1] is a string debug msg.</param>
    void OnPhotonCreateRoomFailed(object[] codeAndMsg);

    /// <summary>Called when a JoinRoom() call failed. Parameter provides ErrorCode and message.</summary>
    /// <param name="codeAndMsg">codeAndMsg[0] is an ErrorCode. codeAndMsg[1] is a string debug msg.</param>
    void OnPhotonJoinRoomFailed(object[] codeAndMsg);

    /// <summary>
    /// Called when this client created a room and entered it.
    /// </summary>
    void OnCreatedRoom();

    /// <summary>
    /// Called on entering a lobby on the Master Server.
    /// </summary>
    void OnJoinedLobby();

    /// <summary>Called after leaving a lobby.</summary>
    void OnLeftLobby();

    /// <summary>Called if a connect call to the Photon server failed before the connection was established.</summary>
    void OnFailedToConnectToPhoton(DisconnectCause cause);

    /// <summary>Called when something causes the connection to fail (after it was established).</summary>
    void OnConnectionFail(DisconnectCause cause);

    /// <summary>
    /// Called after disconnecting from the Photon server.
    /// </summary>
    void OnDisconnectedFromPhoton();

    /// <summary>Called on all scripts on a GameObject (and children) that have been instantiated over the network.</summary>
    void OnPhotonInstantiate(PhotonMessageInfo info);

    /// <summary>Called for any update of the room-listing while in a lobby.</summary>
    void OnReceivedRoomListUpdate();

    /// <summary>Called when entering a room (by creating or joining it).</summary>
    void OnJoinedRoom();

    /// <summary>Called when a remote player entered the room.</summary>
    void OnPhotonPlayerConnected(PhotonPlayer newPlayer);

    /// <summary>Called when a remote player left the room.</summary>
    void OnPhotonPlayerDisconnected(PhotonPlayer otherPlayer);

    /// <summary>
    /// Called when a JoinRandom() call failed. The parameter provides ErrorCode and message (as array).
    /// </summary>
    /// <param name="codeAndMsg">codeAndMsg[0] is an ErrorCode. codeAndMsg[1] is a string debug msg.</param>
    void OnPhotonRandomJoinFailed(object[] codeAndMsg);

    /// <summary>
    /// Called after the connection to the master is established and authenticated.
    /// </summary>
    void OnConnectedToMaster();

    /// <summary>
    /// Called when the concurrent user limit was reached.
    /// </summary>
    void OnPhotonMaxCccuReached();

    /// <summary>
    /// Called when a room's custom properties changed.
    /// </summary>
    void OnPhotonCustomRoomPropertiesChanged(ExitGames.Client.Photon.Hashtable propertiesThatChanged);

    /// <summary>
    /// Called when custom player-properties are changed. Player and the changed properties are passed as object[].
    /// </summary>
    /// <param name="playerAndUpdatedProps">Contains PhotonPlayer and the properties that changed.</param>
    void OnPhotonPlayerPropertiesChanged(object[] playerAndUpdatedProps);

    /// <summary>Called when the server sent the response to a FindFriends request.</summary>
    void OnUpdatedFriendList();

    /// <summary>
    /// Called when the custom authentication failed.
    /// </summary>
    /// <param name="debugMessage">Contains a debug message why authentication failed.</param>
    void OnCustomAuthenticationFailed(string debugMessage);

    /// <summary>
    /// Called when the response to a WebRPC is available.
    /// </summary>
    /// <param name="response">Contains the OperationResponse of the WebRPC.</param>
    void OnWebRpcResponse(ExitGames.Client.Photon.OperationResponse response);

    /// <summary>
    /// Called when another player requests ownership of a PhotonView from you (the current owner).
    /// </summary>
    /// <remarks>
    /// The parameter viewAndPlayer contains the PhotonView and the requesting PhotonPlayer.
    /// </remarks>
    void OnOwnershipRequest(object[] viewAndPlayer);

    /// <summary>
    /// Called when the server sends the response to a LobbyStats request.
    /// </summary>
    void OnLobbyStatisticsUpdate();
}
