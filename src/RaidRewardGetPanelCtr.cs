/*
 * Shows one raid reward popup. Awake finds the child widgets, hides them and makes a click on the
 * black background destroy the popup. Start waits until rewardInfo is assigned, plays the opening
 * animation, then fills in the item name, icon and count and plays the item-get sound.
 * isNextReward switches between an earned-reward popup and a next-reward preview, changing the
 * title sprite and dropping the earned suffix from the name, and RaidResultPanelCtr waits for this
 * object's destruction before it opens the next popup.
 */
using System.Linq;
using Holoville.HOTween;
using Model;
using UnityEngine;
using System.Collections;

public class RaidRewardGetPanelCtr : MonoBehaviour {
  /// <summary>
  /// Read only after rewardInfo becomes non-null, so it must be set no later than rewardInfo.
  /// </summary>
  public bool isNextReward = false;

  private UISprite panelTitle;
  private UISprite panelBackground;
  private UISprite sprTopLine;
  private UISprite sprBottomLine;
  private UILabel itemName;
  private UISprite itemNameBg;
  private UISprite itemSprite;
  private UILabel itemCount;

  /// <summary>
  /// The BlackBg object whose click handler destroys the popup.
  /// </summary>
  private GameObject backgroudPanel;

  private GameObject rewardCard;
  private GameObject rewardEquipment;

  private UISprite sprBlackBg;

  /// <summary>
  /// Start polls until this is non-null; RaidResultPanelCtr assigns it right after adding the
  /// component.
  /// </summary>
  public Data_RaidRewardPersonal rewardInfo { get; set; }

  void Awake() {
    panelTitle = transform.FindChild("Title").FindChild("TitleSprite").GetComponent<UISprite>();
    panelBackground = transform.FindChild("PanelBackground").GetComponent<UISprite>();
    sprBottomLine = transform.FindChild("Line").FindChild("BottomSprite").GetComponent<UISprite>();
    sprTopLine = transform.FindChild("Line").FindChild("TopSprite").GetComponent<UISprite>();
    itemName = transform.FindChild("ItemName").FindChild("Label").GetComponent<UILabel>();
    itemNameBg = transform.FindChild("ItemName").FindChild("Background").GetComponent<UISprite>();
    itemSprite = transform.FindChild("ItemInfo").FindChild("ItemSprite").GetComponent<UISprite>();
    itemCount = transform.FindChild("ItemInfo").FindChild("CountLabel").GetComponent<UILabel>();
    rewardCard = transform.FindChild("ItemInfo").FindChild("RewardCard").FindChild("pf_CardMini").gameObject;
    rewardEquipment = transform.FindChild("ItemInfo").FindChild("RewardEquipment").FindChild("PF_EquipmentNeoIcon").gameObject;
    sprBlackBg = transform.FindChild("BlackBg").GetComponent<UISprite>();
    backgroudPanel = transform.FindChild("BlackBg").gameObject;

    // Everything starts invisible; OpenPanelDirection and UpdateRewardInfo reveal the pieces in
    // order.
    sprBottomLine.alpha = 0;
    sprTopLine.alpha = 0;
    itemName.alpha = 0;
    itemNameBg.alpha = 0;
    itemSprite.alpha = 0;
    itemCount.alpha = 0;
    panelBackground.alpha = 0;
    panelTitle.alpha = 0;

    // A click anywhere on the black background destroys the whole popup.
    UIEventListener.Get(backgroudPanel).onClick = PanelClick;
  }

  IEnumerator Start() {
    while (rewardInfo == null) {
      yield return null;
    }
    // Waits for the opening animation so the content appears only after the frame has opened.
    yield return StartCoroutine(OpenPanelDirection());
    UpdateRewardInfo();
    StartCoroutine(GetSound());
  }

  IEnumerator OpenPanelDirection() {

    //타이틀 효과

    if (isNextReward) {
      panelTitle.spriteName = "next_reward_title";
    }

    panelTitle.alpha = 1;
    // From animates the title from twice its current scale back to it over 0.4 seconds; this tween
    // is not awaited.
    HOTween.From(panelTitle.transform, 0.4f,
        new TweenParms()
        .Prop("localScale", Vector3.one * 2.0f));


    //패널 배경 효과
    panelBackground.transform.localScale = new Vector3(1, 0, 1);

    // The background, squashed to zero height just above, grows back to full scale linearly in 0.3
    // seconds, and the loop holds the sequence until it completes.
    panelBackground.alpha = 1;
    Tweener tw = HOTween.To(panelBackground.transform, 0.3f,
                  new TweenParms()
                  .Prop("localScale", Vector3.one)
                  .Ease(EaseType.Linear));
    while (!tw.isComplete) {
      yield return null;
    }

    //패널 라인 효과
    Vector3 originPosTopLine = new Vector3(sprTopLine.transform.localPosition.x, sprTopLine.transform.localPosition.y, sprTopLine.transform.localPosition.z);
    // The lines are pushed 100 units outward, left and right, and tweened back to these saved
    // positions in 0.3 seconds; only 0.1 seconds is waited, so they finish while later steps run.
    Vector3 originPosBottomLine = new Vector3(sprBottomLine.transform.localPosition.x, sprBottomLine.transform.localPosition.y, sprBottomLine.transform.localPosition.z);

    sprTopLine.transform.localPosition += Vector3.left * 100.0f;
    sprBottomLine.transform.localPosition += Vector3.right * 100.0f;

    sprTopLine.alpha = 1;
    sprBottomLine.alpha = 1;

    HOTween.To(sprTopLine.transform, 0.3f,
        new TweenParms()
            .Prop("localPosition", originPosTopLine));
    HOTween.To(sprBottomLine.transform, 0.3f,
        new TweenParms()
            .Prop("localPosition", originPosBottomLine));
    yield return new WaitForSeconds(0.1f);

    //아이템 위치 창 팝업 효과
    itemNameBg.alpha = 1;
    // The name background grows vertically from zero; the coroutine returns one frame later
    // without waiting for it.
    itemNameBg.transform.localScale = new Vector3(1, 0, 1);
    HOTween.To(itemNameBg.transform, 0.3f,
                 new TweenParms()
                 .Prop("localScale", Vector3.one));
    yield return null;
  }

  IEnumerator GetSound() {
    // PlaySFX is itself a coroutine started on this component, so it stops if the popup is
    // destroyed first.
    StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_ITEM_GET_960102));
    yield return null;
  }

  void PanelClick(GameObject go) {
    // Destroys the whole popup object, which ends the waits in RaidResultPanelCtr.
    Destroy(this.gameObject);
  }

  void UpdateRewardInfo() {
    itemSprite.alpha = 1;
    itemCount.alpha = 1;
    itemName.alpha = 1;
    // Named item codes use an atlas sprite; other ids resolve to an equipment entry when one
    // exists, otherwise to a card, matching the preview logic in RaidResultPanelCtr.
    switch (rewardInfo.rewardId) {
      case State.ITEM_CODE.PREMIUM_TICKET:
        if (isNextReward) {
          itemName.text = "티켓";
        }
        else {
          itemName.text = "티켓 획득!!";
        }
        itemSprite.spriteName = "720101";
        break;
      case State.ITEM_CODE.LON:
        if (isNextReward) {
          itemName.text = "론";
        }
        else {
          itemName.text = "론 획득!!";
        }
        itemSprite.spriteName = "710105";
        break;
      case State.ITEM_CODE.LUNA:
        if (isNextReward) {
          itemName.text = "루나";
        }
        else {
          itemName.text = "루나 획득!!";
        }
        itemSprite.spriteName = "710104";
        break;
      case State.ITEM_CODE.FP:
        if (isNextReward) {
          itemName.text = "FP";
        }
        else {
          itemName.text = "FP 획득!!";
        }
        itemSprite.spriteName = "710103";
        break;
      case State.ITEM_CODE.RING_1:
        if (isNextReward) {
          itemName.text = "격이 다른 보호의 반지";
        }
        else {
          itemName.text = "격이 다른 보호의 반지 획득";
        }
        itemSprite.spriteName = "733003";
        break;
      case State.ITEM_CODE.RING_2:
        if (isNextReward) {
          itemName.text = "격이 다른 집중의 반지";
        }
        else {
          itemName.text = "격이 다른 집중의 반지 획득";
        }
        itemSprite.spriteName = "733009";
        break;
      default:
        // Hidden because the card or equipment icon replaces the item sprite.
        itemSprite.gameObject.SetActive(false);
        if (InitGameManager.Ins.data_ref_equipmentNeo_list.Exists(x => x.equipment_id == (int)rewardInfo.rewardId)) {
          rewardEquipment.transform.parent.gameObject.SetActive(true);
          int equipmentNumber = (int)rewardInfo.rewardId;
          ref_equipmentNeo refEquipment = InitGameManager.Ins.data_ref_equipmentNeo_list.Single(x => x.equipment_id == equipmentNumber);
          rewardEquipment.AddComponent<EquipmentNeoIconCtr>().Init_RefEquNeoIcon(refEquipment);
          if (isNextReward) {
            itemName.text = refEquipment.name;
          }
          else {
            itemName.text = refEquipment.name + "획득 !!";
          }
        }
        else {
          rewardCard.transform.parent.gameObject.SetActive(true);
          int cardNumber = (int)rewardInfo.rewardId;
          // Single throws unless exactly one card has this id.
          ref_card refCard = InitGameManager.Ins.data_ref_card_list.Single(card => card.card_id == cardNumber);
          rewardCard.AddComponent<CardMiniInfoCtr>().UpdateCardInfoforRefCard(refCard, 1);
          if (isNextReward) {
            itemName.text = refCard.name;
          }
          else {
            itemName.text = refCard.name + "획득 !!";
          }
        }
        break;
    }

    // Turns on the black background's collider, through which PanelClick receives clicks.
    sprBlackBg.GetComponent<BoxCollider>().enabled = true;

    // The count is shown for every reward type, cards and equipment included.
    itemCount.text = rewardInfo.rewardCount.ToString();
  }
}
