using UnityEngine;

/// <summary>
/// One note of the messenger list: the sender's name and note, greyed out with a lock until the
/// player reaches its rank (no player record yet), and marked done once both rewards are taken.
/// </summary>
public class MessengerListItem : MonoBehaviour
{
    public MessengerCtr messengerCtr { get; set; }
    public Model.player_messenger playerMessengerInfo { get; set; }
    public Model.ref_messenger_neo messengerInfo { get; set; }

    private UILabel nameLabel;
    private UILabel commentLabel;
    private GameObject lockSprite;
    private GameObject clearSprite;

    void Awake()
    {
        nameLabel = transform.FindChild("NameLabel").GetComponent<UILabel>();
        commentLabel = transform.FindChild("CommentLabel").GetComponent<UILabel>();
        lockSprite = transform.FindChild("LockSprite").gameObject;
        clearSprite = transform.FindChild("ClearSprite").gameObject;
    }

    void Start()
    {
        nameLabel.text = messengerInfo.name;
        if (playerMessengerInfo == null)
        {
            commentLabel.text = "Rank " + messengerInfo.messenger_id + Message.Ins.MESSENGER_NOT_REACH_RANK;
            lockSprite.SetActive(true);
            clearSprite.SetActive(false);
            return;
        }
        commentLabel.text = messengerInfo.comment;
        lockSprite.SetActive(false);
        clearSprite.SetActive(playerMessengerInfo.get_before_reward == 1 && playerMessengerInfo.get_after_reward == 1);
    }
}
