/// <summary>
/// What the friend request dialog confirms: accepting or refusing the request.
/// </summary>
public enum RECEIVE_REQUEST_DLG_STATE
{
	ACCEPT_FRIEND,
	REFUSAL_FRIEND,
}
