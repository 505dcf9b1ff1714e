using UnityEngine;
using System.Collections;

/// <summary>
/// One note of the messenger list: the sender's name and note, greyed out with a lock until the
/// player reaches its rank (no player record yet), and marked done once both rewards are taken.
/// A finished mission (get_after_reward 1) offers its final reward: the server gives it to the
/// station, the reward popup shows it and the note leaves the list.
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
    private GameObject finalRewardButton;

    void Awake()
    {
        nameLabel = transform.FindChild("NameLabel").GetComponent<UILabel>();
        commentLabel = transform.FindChild("CommentLabel").GetComponent<UILabel>();
        lockSprite = transform.FindChild("LockSprite").gameObject;
        clearSprite = transform.FindChild("ClearSprite").gameObject;
        finalRewardButton = transform.FindChild("FinalRewardButton").gameObject;
        UIEventListener.Get(finalRewardButton).onClick = ClickFinalReward;
    }

    void Start()
    {
        nameLabel.text = messengerInfo.name;
        if (playerMessengerInfo == null)
        {
            commentLabel.text = "Rank " + messengerInfo.messenger_id + Message.Ins.MESSENGER_NOT_REACH_RANK;
            lockSprite.SetActive(true);
            clearSprite.SetActive(false);
            finalRewardButton.SetActive(false);
            return;
        }
        commentLabel.text = messengerInfo.comment;
        lockSprite.SetActive(false);
        clearSprite.SetActive(playerMessengerInfo.get_before_reward == 1 && playerMessengerInfo.get_after_reward == 1);
        finalRewardButton.SetActive(playerMessengerInfo.get_after_reward == 1);
    }

    void ClickFinalReward(GameObject go)
    {
        go.GetComponent<BoxCollider>().enabled = false;
        StartCoroutine(EffectManager.Ins.ClickButton(go));
        StartCoroutine(CoClickFinalReward(go));
    }

    IEnumerator CoClickFinalReward(GameObject go)
    {
        // A reward given goes to the station, which the manager then asks to be checked (the lobby
        // takes the request on its next Update); no check asked means the server kept it (the
        // station has no room).
        yield return StartCoroutine(MessengerDataManager.Ins.GetMessengerFinalReward(messengerInfo.messenger_id));
        if (!StationDataManager.Ins.isCheckStation)
        {
            PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.MESSENGER_RECEIVE_FINAL_REWARD_FAIL, null);
            go.GetComponent<BoxCollider>().enabled = true;
            yield break;
        }

        GameObject rewardGet = Instantiate(PrefabManager.Ins.PF_RewardGet) as GameObject;
        rewardGet.transform.parent = SceneManager.Ins.topPanel.transform;
        rewardGet.transform.localPosition = Vector3.zero;
        rewardGet.transform.localScale = Vector3.one;
        RewardGetCtr rewardGetCtr = rewardGet.AddComponent<RewardGetCtr>();
        rewardGetCtr.refMessenger = messengerInfo;
        rewardGetCtr.getType = "MessengerReward";

        messengerCtr.ResetGridPosition(gameObject);
    }
}
