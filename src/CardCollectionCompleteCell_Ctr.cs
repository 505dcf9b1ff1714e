using UnityEngine;
using Model;

/// <summary>
/// One goal row of the card collection completion popup: how many collections the goal needs, how
/// many are cleared, its reward, and a clear mark once reached.
/// </summary>
public class CardCollectionCompleteCell_Ctr : MonoBehaviour
{
    private UILabel goal_Label;
    private UILabel count_Label;
    private UILabel reward_Label;
    private UISprite reward_Sprite;
    private GameObject clear_Sprite;

    void Awake()
    {
        goal_Label = transform.FindChild("Goal_Label").GetComponent<UILabel>();
        count_Label = transform.FindChild("Count_Label").GetComponent<UILabel>();
        reward_Label = transform.FindChild("Reward_Label").GetComponent<UILabel>();
        reward_Sprite = transform.FindChild("Reward_Sprite").GetComponent<UISprite>();
        clear_Sprite = transform.FindChild("Clear_Sprite").gameObject;
    }

    /// <summary>
    /// cardAndStory is 0 for card collections and 1 for story collections.
    /// </summary>
    public void Init_Cell(ref_cardcollection_complete refComplete, int clearCount, int cardAndStory)
    {
        goal_Label.text = (cardAndStory == 0 ? "카드 수집 " : "스토리 수집 ") + refComplete.collect_count + "개 달성";
        count_Label.text = Mathf.Min(clearCount, refComplete.collect_count) + "/" + refComplete.collect_count;
        reward_Sprite.spriteName = refComplete.reward.ToString();
        reward_Label.text = "X " + refComplete.reward_count.ToString("N0");
        clear_Sprite.SetActive(clearCount >= refComplete.collect_count);
    }
}
