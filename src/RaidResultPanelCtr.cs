/*
 * Runs the raid result screen. Once refArea is assigned, it computes the raid points earned and
 * sends them to the server in a parallel coroutine. It then slides the panel in and counts the
 * earned and current point labels toward their new values. After the reward table has loaded, it
 * splits the personal rewards above the old point total into those now reached and the next one
 * still ahead, fills the next-reward preview, and opens one RaidRewardGetPanelCtr popup per
 * reached reward and then one for the next reward, each waiting until the previous popup is
 * destroyed. isWorkFinish becomes true only after that whole sequence ends.
 */
using System.Linq;
using System.Collections.Generic;
using JsonFx.Json;
using Model;
using UnityEngine;
using System;
using System.Collections;

public class RaidResultPanelCtr : MonoBehaviour {
  private UILabel getRpLabel;
  private UILabel currentLabel;
  private UILabel nextRewardRemainCountLabel;
  /// <summary>
  /// Icon objects under the next-reward preview; their parent is switched on and they get an icon
  /// controller only when the next reward is a card or an equipment piece rather than one of the
  /// named item codes.
  /// </summary>
  private GameObject nextRewardCard;
  private GameObject nextRewardEquipment;
  private UISprite nextRewardItemSprite;
  private UILabel nextRewardItemName;

  /// <summary>
  /// Supplies area_capsule for the point formula; Start idles until something outside this class
  /// assigns it.
  /// </summary>
  public ref_area refArea { get; set; }

  /// <summary>
  /// Set true when Start finishes the whole result sequence; SignalShowButtonFroBattleResult can
  /// also overwrite it at any time.
  /// </summary>
  public bool isWorkFinish { get; set; }

  void Awake() {
    getRpLabel = transform
        .FindChild("GetRP_Panel")
        .FindChild("RP_Show")
        .FindChild("RP_Count")
        .GetComponent<UILabel>();
    currentLabel = transform
        .FindChild("CurrentRP_Panel")
        .FindChild("RP_Show")
        .FindChild("RP_Count")
        .GetComponent<UILabel>();
    nextRewardRemainCountLabel = transform.FindChild("NextRewardCount").FindChild("CountLabel").GetComponent<UILabel>();
    nextRewardItemSprite = transform.FindChild("NextRewardItem").FindChild("ItemSprite").GetComponent<UISprite>();
    nextRewardCard = transform.FindChild("NextRewardItem").FindChild("CardReward").FindChild("pf_CardMini").gameObject;
    nextRewardEquipment = transform.FindChild("NextRewardItem").FindChild("EquipmentReward").FindChild("PF_EquipmentNeoIcon").gameObject;
    nextRewardItemName = transform.FindChild("NextRewardItem").FindChild("Label").GetComponent<UILabel>();

    // The preview stays invisible until UpdatePanelInfo decides which reward, if any, to show.
    nextRewardItemSprite.alpha = 0;
    nextRewardItemName.alpha = 0;
    nextRewardRemainCountLabel.alpha = 0;
  }

  IEnumerator Start() {
    // Polls once per frame, so refArea may be assigned after this component is created without
    // breaking the sequence.
    while (refArea == null) {
      yield return null;
    }
    // Starts the reward data load here; UpdatePanelInfo later waits on isLoadRewardData before it
    // reads raidRewardPersonalInfo.
    RaidLobbyDataManager.Ins.InitRaidLobbyDataManager();
    yield return StartCoroutine(UpdatePanelInfo());

    isWorkFinish = true;
  }

  /// <summary>
  /// Copies the caller's flag into isWorkFinish; the ref parameter is only read, never written
  /// back.
  /// </summary>
  public void SignalShowButtonFroBattleResult(ref bool aIsShowButton) {
    isWorkFinish = aIsShowButton;
  }

  IEnumerator UpdatePanelInfo() {
    yield return null;

    int getRP;

    // Only normal areas earn points: a random factor of 1.1 to 1.3 times area_capsule, plus 10% of
    // that per raid level. Example: area_capsule 100, factor 1.2 and raidLevel 3 give tmpRp 120, a
    // bonus of 36 and getRP 156 after truncation.
    if (BattleDataManager.Ins.raidAreaType == State.RAID_AREA_TYPE.NORMAL) {
      float tmpRp = UnityEngine.Random.Range(1.1f, 1.3f) * refArea.area_capsule;
      float levelBonusRP = (BattleDataManager.Ins.raidLevel * 0.1f) * tmpRp;
      getRP = (int)(levelBonusRP + tmpRp);
    }
    else {
      getRP = 0;
    }

    // For other area types getRP is already 0; this branch adds the popup saying the boss had
    // already died.
    if (BattleDataManager.Ins.raidAreaType != State.RAID_AREA_TYPE.NORMAL &&
        RaidBossDataManager.Ins.raidBossBattleResult == State.RAID_BOSS_BATTLE_RESULT.RAID_BOSS_ALREADY_DIED) {
      getRP = 0;
      PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.RAID_BOSS_AREADY_DIED);
    }

    // Captured before the server reply overwrites raidPoint, so the labels and reward thresholds
    // below all use the pre-raid total.
    int currentRP = UserDataManager.Ins.userData.raidPoint;

    //레이드 포인트 업데이트 웹통신
    StartCoroutine(UpdateRaidPointDataToWeb(getRP));

    getRpLabel.text = getRP.ToString();
    currentLabel.text = currentRP.ToString();

    // Slides the panel to (256, -30, 0) over 0.2 seconds; the loop below waits while the tween
    // component stays enabled, then pauses one more second.
    TweenPosition tp = TweenPosition.Begin(gameObject, 0.2f, new Vector3(256, -30, 0));

    while (tp.enabled) {
      yield return null;
    }

    yield return new WaitForSeconds(1.0f);

    // progress grows by twice the frame time, so the count-up takes about half a second;
    // intermediate labels show truncated Lerp values, and the final pass writes the exact 0 and
    // currentRP + getRP.
    float progress = 0.0f;
    while (true) {
      if (progress >= 1.0f) {
        getRpLabel.text = "0";
        currentLabel.text = (currentRP + getRP).ToString();
        break;
      }

      getRpLabel.text = ((int)Mathf.Lerp((float)getRP, (float)0, progress)).ToString();
      currentLabel.text = ((int)Mathf.Lerp((float)currentRP, (float)(currentRP + getRP), progress)).ToString();

      progress += Time.deltaTime * 2;
      yield return null;
    }
    //애니메이션이 끝나면 오픈

    //보상 획득 패널들 구현

    while (!RaidLobbyDataManager.Ins.isLoadRewardData) {
      // Waits for the reward data requested in Start before filtering it.
      yield return null;
    }
    
    // Keeps only rewards above the pre-raid total, sorted ascending by threshold. Example:
    // currentRP 100, getRP 156, thresholds 50, 200, 300, 500: 50 is dropped, 200 goes to
    // getReward, 300 becomes nextReward and the loop breaks, so 500 is never looked at.
    List<Data_RaidRewardPersonal> remainReward = RaidLobbyDataManager.Ins.raidRewardPersonalInfo
        .Where(reward => reward.rewardRaidPoint > currentRP)
        .OrderBy(reward => reward.rewardRaidPoint)
        .ToList();

    List<Data_RaidRewardPersonal> getReward = new List<Data_RaidRewardPersonal>();
    Data_RaidRewardPersonal nextReward = new Data_RaidRewardPersonal();
    nextReward = null;

    // Because the list is sorted, every entry before the first threshold above currentRP + getRP
    // is reached; nextReward stays null only when all remaining thresholds are reached.
    foreach (Data_RaidRewardPersonal reward in remainReward) {
      if (currentRP + getRP >= reward.rewardRaidPoint) {
        getReward.Add(reward);
      }
      if (currentRP + getRP < reward.rewardRaidPoint) {
        nextReward = reward;
        break;
      }
    }

    // Three outcomes: some rewards reached (preview shows nextReward or MAX, then popups), none
    // reached but some remain (preview shows the lowest remaining), or nothing above the old total
    // (MAX).
    if (getReward.Count > 0) {

      if (nextReward != null) {
        // Named item codes set a label and an atlas sprite; any other rewardId is treated as an
        // equipment id when the equipment table contains it, otherwise as a card id.
        switch (nextReward.rewardId) {
          case State.ITEM_CODE.PREMIUM_TICKET:
            nextRewardItemName.text = "티켓 X" + nextReward.rewardCount.ToString();
            nextRewardItemSprite.spriteName = "720101";
            break;
          case State.ITEM_CODE.LON:
            nextRewardItemName.text = "론 X" + nextReward.rewardCount.ToString();
            nextRewardItemSprite.spriteName = "710105";
            break;
          case State.ITEM_CODE.LUNA:
            nextRewardItemName.text = "루나 X" + nextReward.rewardCount.ToString();
            nextRewardItemSprite.spriteName = "710104";
            break;
          case State.ITEM_CODE.FP:
            nextRewardItemName.text = "FP X" + nextReward.rewardCount.ToString();
            nextRewardItemSprite.spriteName = "710103";
            break;
          case State.ITEM_CODE.RING_1:
            nextRewardItemName.text = "격이 다른 보호의 반지";
            nextRewardItemSprite.spriteName = "733003";
            break;
          case State.ITEM_CODE.RING_2:
            nextRewardItemName.text = "격이 다른 집중의 반지";
            nextRewardItemSprite.spriteName = "733009";
            break;
          default:
            // The fixed item sprite is hidden because the card or equipment icon takes its place.
            nextRewardItemSprite.gameObject.SetActive(false);
            if (InitGameManager.Ins.data_ref_equipmentNeo_list.Exists(x => x.equipment_id == (int)nextReward.rewardId)) {
              nextRewardEquipment.transform.parent.gameObject.SetActive(true);
              int equipmentNumber = (int)nextReward.rewardId;
              // The icon gets its own UIPanel at depth 21 before its controller is added.
              nextRewardEquipment.AddComponent<UIPanel>().depth = 21;
              // Single throws unless exactly one entry matches; the Exists check above only
              // guarantees at least one.
              ref_equipmentNeo refEquipment = InitGameManager.Ins.data_ref_equipmentNeo_list.Single(x => x.equipment_id == equipmentNumber);
              nextRewardEquipment.AddComponent<EquipmentNeoIconCtr>().Init_RefEquNeoIcon(refEquipment);
              nextRewardItemName.text = refEquipment.name + " X " + nextReward.rewardCount.ToString();
            }
            else {
              nextRewardCard.transform.parent.gameObject.SetActive(true);
              int cardNumber = (int)nextReward.rewardId;
              nextRewardCard.AddComponent<UIPanel>().depth = 21;
              // No existence check precedes this lookup, so rewardId must match exactly one
              // card_id or Single throws.
              ref_card refCard = InitGameManager.Ins.data_ref_card_list.Single(card => card.card_id == cardNumber);
              nextRewardCard.AddComponent<CardMiniInfoCtr>().UpdateCardInfoforRefCard(refCard, 1);
              nextRewardItemName.text = refCard.name + " X " + nextReward.rewardCount.ToString();
            }
            break;
        }
        // Shows progress as total / threshold, e.g. 256 / 300 in the example above.
        nextRewardRemainCountLabel.text = (currentRP + getRP).ToString() + " / " + nextReward.rewardRaidPoint.ToString();
        nextRewardItemSprite.alpha = 1;
        nextRewardItemName.alpha = 1;
        nextRewardRemainCountLabel.alpha = 1;
      }
      else {
        nextRewardRemainCountLabel.alpha = 1;
        nextRewardItemName.alpha = 1;
        nextRewardRemainCountLabel.text = "MAX";
        nextRewardItemName.text = "모든 보상 획득!!";
        // Moved to (-70, -5, 0) because the item sprite keeps alpha 0 in this case.
        nextRewardItemName.transform.localPosition = new Vector3(-70, -5, 0);
      }

      foreach (Data_RaidRewardPersonal reward in getReward) {
        // One popup per reached reward, in ascending threshold order, parented beside this panel.
        GameObject goRewardGetPanel = Instantiate(PrefabManager.Ins.PF_RaidRewardGetPanel) as GameObject;
        goRewardGetPanel.GetComponent<UIPanel>().alpha = 1;
        goRewardGetPanel.transform.parent = (transform.parent);
        goRewardGetPanel.transform.localScale = Vector3.zero;
        goRewardGetPanel.transform.localScale = Vector3.one;
        var raidRewardGetPanelCtr = goRewardGetPanel.AddComponent<RaidRewardGetPanelCtr>();
        raidRewardGetPanelCtr.rewardInfo = reward;
        raidRewardGetPanelCtr.isNextReward = false;
        // A destroyed GameObject compares equal to null in Unity, so this waits until the popup is
        // destroyed by its click before the next one opens.
        while (goRewardGetPanel != null) {
          yield return null;
        }
      }
      // After the reached rewards, one more popup previews the next reward, with isNextReward
      // switching its title and text.
      if (nextReward != null) {
        GameObject goNextRewardPanel = Instantiate(PrefabManager.Ins.PF_RaidRewardGetPanel) as GameObject;
        goNextRewardPanel.GetComponent<UIPanel>().alpha = 1;
        goNextRewardPanel.transform.parent = (transform.parent);
        goNextRewardPanel.transform.localScale = Vector3.one;
        goNextRewardPanel.transform.localPosition = Vector3.zero;
        var nextRewardGetPanelctr = goNextRewardPanel.AddComponent<RaidRewardGetPanelCtr>();
        nextRewardGetPanelctr.rewardInfo = nextReward;
        nextRewardGetPanelctr.isNextReward = true;
        // Destroying the popup's GameObject also destroys this component, which then compares
        // equal to null and ends the wait; only then can Start set isWorkFinish.
        while (nextRewardGetPanelctr != null) {
          yield return null;
        }
      }
    }
    else if (remainReward.Count != 0) {
      // With nothing reached, the lowest remaining threshold is still above currentRP + getRP, so
      // it is the next reward.
      nextReward = remainReward[0];
      // Same mapping from rewardId to label, sprite or icon as the preview in the branch above.
      switch (nextReward.rewardId) {
        case State.ITEM_CODE.PREMIUM_TICKET:
          nextRewardItemName.text = "티켓 X" + nextReward.rewardCount.ToString();
          nextRewardItemSprite.spriteName = "720101";
          break;
        case State.ITEM_CODE.LON:
          nextRewardItemName.text = "론 X" + nextReward.rewardCount.ToString();
          nextRewardItemSprite.spriteName = "710105";
          break;
        case State.ITEM_CODE.LUNA:
          nextRewardItemName.text = "루나 X" + nextReward.rewardCount.ToString();
          nextRewardItemSprite.spriteName = "710104";
          break;
        case State.ITEM_CODE.FP:
          nextRewardItemName.text = "FP X" + nextReward.rewardCount.ToString();
          nextRewardItemSprite.spriteName = "710103";
          break;

        case State.ITEM_CODE.RING_1:
          nextRewardItemName.text = "격이 다른 보호의 반지";
          nextRewardItemSprite.spriteName = "733003";
          break;
        case State.ITEM_CODE.RING_2:
          nextRewardItemName.text = "격이 다른 집중의 반지";
          nextRewardItemSprite.spriteName = "733009";
          break;
        default:
          nextRewardItemSprite.gameObject.SetActive(false);
          if (InitGameManager.Ins.data_ref_equipmentNeo_list.Exists(x => x.equipment_id == (int)nextReward.rewardId)) {
            nextRewardEquipment.transform.parent.gameObject.SetActive(true);
            int equipmentNumber = (int)nextReward.rewardId;
            nextRewardEquipment.AddComponent<UIPanel>().depth = 21;
            ref_equipmentNeo refEquipment = InitGameManager.Ins.data_ref_equipmentNeo_list.Single(x => x.equipment_id == equipmentNumber);
            nextRewardEquipment.AddComponent<EquipmentNeoIconCtr>().Init_RefEquNeoIcon(refEquipment);
            nextRewardItemName.text = refEquipment.name + " X " + nextReward.rewardCount.ToString();
          }
          else {
            nextRewardCard.transform.parent.gameObject.SetActive(true);
            int cardNumber = (int)nextReward.rewardId;
            nextRewardCard.AddComponent<UIPanel>().depth = 21;
            ref_card refCard = InitGameManager.Ins.data_ref_card_list.Single(card => card.card_id == cardNumber);
            nextRewardCard.AddComponent<CardMiniInfoCtr>().UpdateCardInfoforRefCard(refCard, 1);
            nextRewardItemName.text = refCard.name + " X " + nextReward.rewardCount.ToString();
          }
          break;
      }
      nextRewardRemainCountLabel.text = (currentRP + getRP).ToString() + " / " + nextReward.rewardRaidPoint.ToString();
      nextRewardItemSprite.alpha = 1;
      nextRewardItemName.alpha = 1;
      nextRewardRemainCountLabel.alpha = 1;
    }
    else {
      // remainReward is empty here: no reward lies above the pre-raid total.
      nextRewardRemainCountLabel.alpha = 1;
      nextRewardItemName.alpha = 1;
      nextRewardRemainCountLabel.text = "MAX";
      nextRewardItemName.text = "모든 보상 획득!!";
      nextRewardItemName.transform.localPosition = new Vector3(-70, -5, 0);
    }
  }

  /// <summary>
  /// Sends the earned points to the server and stores the total the server returns in
  /// userData.raidPoint; UpdatePanelInfo does not wait for it.
  /// </summary>
  IEnumerator UpdateRaidPointDataToWeb(int aGetRP) {
    yield return null;

    var sendTime = DateTime.UtcNow;

    // The send time uses the one-argument overload, while the player uid and points are encrypted
    // with that same sendTime passed in, so all three fields share one timestamp.
    var encryptTime = Common.EncryptString_AES(sendTime.ToString());
    var encrypt_player_uid = Common.EncryptString_AES(UserDataManager.Ins.player_uid.ToString(), sendTime);
    var encrypt_get_raid_point = Common.EncryptString_AES(aGetRP.ToString(), sendTime);

    string send_url = Define.Ins.serverPath + "page/Raid/updateRaidPoint.aspx";

    WWWForm form = new WWWForm();
    form.AddField("pr", encryptTime);
    form.AddField("pd", encrypt_player_uid);
    form.AddField("gt", encrypt_get_raid_point);

    // Posts fields pr, pd and gt; yielding the WWW waits until the request completes.
    WWW www = new WWW(send_url, form);

    yield return www;

    // On failure it only logs and stops, leaving raidPoint at its local value.
    if (www.error != null) {
      Debug.Log(send_url);
      Debug.LogError("Webload sequence failded! " + www.error);
      yield break;
    }

    // The reply body is Base64-decoded into a JSON object whose rt entry is stored as the new raid
    // point total; Convert.ToInt32 throws if that entry is not numeric.
    var serializeString = Common.Base64Decode(www.text);

    var reader = JsonReader.Deserialize<Dictionary<string, object>>(serializeString);
    var raidPoint = Convert.ToInt32(reader["rt"].ToString());
    UserDataManager.Ins.userData.raidPoint = raidPoint;
  }
}
