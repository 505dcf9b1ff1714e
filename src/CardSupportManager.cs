/*
 * Drives the support-card screen for one base card. LoadSupportList shows the base card, builds
 * the list of eligible cards, draws the equipped-support slot and the skill icons, then fades the
 * panel in. A list card's click opens the confirm pop-up, whose OK calls ReadyEquipSupportCard;
 * that stores the pending material card and shows the select slot. Clicking that slot, unless the
 * base card's support slot is locked, posts both card uids in SaveSettingSupportSlotToWeb, and a
 * success reply swaps in the returned base card and redraws everything. A campaign listener at the
 * end only logs or ignores its callbacks.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using JsonFx.Json;

public class CardSupportManager : MonoBehaviour
{
    /// <summary>
    /// Base card whose support slot is edited. After a successful server reply it is replaced by
    /// the card the server returns, so later redraws and the close button use the new data.
    /// </summary>
    private Model.player_card _baseCardInfo;
    /// <summary>
    /// Pending material card. It is set by ReadyEquipSupportCard and cleared at the end of each
    /// server exchange that gets past the null check.
    /// </summary>
    private Model.player_card _materialCardInfo;

    private GameObject go_Label_Available;
    private GameObject go_AnchorCenter;
    private GameObject go_SelectSlot;                   // 서포트카드 세팅준비 완료표시

    private GameObject go_SlotCard;
    private GameObject go_SlotLabel_Value;

    /// <summary>
    /// Holds the outer list entries, not the inner mini cards. Each entry's CardMiniInfoCtr sits on
    /// a child, which is why lookups use GetComponentInChildren with inactive objects included.
    /// </summary>
    private List<GameObject> go_SupportCardList;            // 리스트에 있는 카드 Gameobjs

    private Transform table;

    void Awake()
    {
        go_SupportCardList = new List<GameObject>();
        // Starts as an empty scene object. UpdateSupportCardSlot overwrites the field when it
        // draws an equipped support card.
        go_SlotCard = new GameObject();

        go_Label_Available = transform.FindChild("AnchorCenter").FindChild("Right").FindChild("List").FindChild("Scroll View").FindChild("Label_Available").gameObject;
        go_Label_Available.SetActive(false);
        go_AnchorCenter = transform.FindChild("AnchorCenter").gameObject;
        // The panel starts fully transparent, and LoadSupportList fades it to 1 as its last step.
        go_AnchorCenter.GetComponent<UIPanel>().alpha = 0;
        table = transform.FindChild("AnchorCenter").FindChild("Right").FindChild("List").FindChild("Scroll View").FindChild("Table");

        go_SelectSlot = transform.FindChild("AnchorCenter").FindChild("Right").FindChild("Support").FindChild("Left").FindChild("Select").gameObject;

        go_SlotLabel_Value = transform.FindChild("AnchorCenter").FindChild("Right").FindChild("Support").FindChild("Right").FindChild("Label_Value").gameObject;

        UIEventListener.Get(go_SelectSlot).onClick = ClickSelectSlot;
        // Stays hidden until ReadyEquipSupportCard has a material card to confirm.
        go_SelectSlot.SetActive(false);
    }


    private void ClickSelectSlot(GameObject go)
    {
        // The slot hides before the lock check, so a locked slot also clears the prompt, while
        // _materialCardInfo keeps its value.
        go_SelectSlot.SetActive(false);

        if (CardDeckDataManager.Ins.isLockSupportSlot(_baseCardInfo))
        {
            PopUpManager.Instance.displayerPopup_ReadyToTouch("슬롯이 닫혀 있어 착용 할 수 없습니다.");
            return;
        }
        else
        {
            StartCoroutine(SaveSettingSupportSlotToWeb());
        }
    }

    public IEnumerator LoadSupportList(Model.player_card cardInfo)
    {
        // One frame passes before the null check and another after it, so nothing is built in the
        // frame the coroutine starts.
        yield return null;

        if (cardInfo == null) yield break;

        yield return null;

        _baseCardInfo = cardInfo;

        GameObject PF_CardFront = Instantiate(PrefabManager.Ins.PF_Card) as GameObject;
        PF_CardFront.transform.parent = transform.FindChild("AnchorCenter").FindChild("Left");
        PF_CardFront.transform.localPosition = new Vector3(0f, 15f, 0f);
        PF_CardFront.transform.localScale = new Vector3(.9f, .9f, 1f);
        PF_CardFront.layer = LayerMask.NameToLayer("TOP");
        CardFrontInfoCtr cardFrontInfoCtr = PF_CardFront.AddComponent<CardFrontInfoCtr>();
        cardFrontInfoCtr.UpdateCardInfo(_baseCardInfo);
        PF_CardFront.AddComponent<BoxCollider>().size = new Vector3(273, 410f, 1f);

        // Tapping the large card calls its CardExpand.
        UIEventListener.Get(PF_CardFront).onClick = cardFrontInfoCtr.CardExpand;

        // Starting from y 15, the card bobs between 15 and 20, taking 2 seconds each way.
        TweenPosition.Begin(PF_CardFront, 2f, new Vector3(0f, 20f, 0f)).style = UITweener.Style.PingPong;

        // 닫기버튼
        UIEventListener.Get(transform.FindChild("AnchorCenter").FindChild("CloseButton").gameObject).onClick = ClickCloseButton;

        // Support Cards
        yield return StartCoroutine(UpdateSupporCardList());

        // 착용한 서포트 정보
        UpdateSupportCardSlot();

        // 스킬 UI
        SetSkill();

        // The fade starts only after the list coroutine has been awaited, so every new entry
        // exists before the panel becomes visible.
        TweenAlpha.Begin(go_AnchorCenter, 0.5f, 1f);
    }

    /// <summary>
    /// Pass 0 places the base card's first skill with its level set. Passes 1 to 3 look up the
    /// equipped support card's skill and are skipped when there is none.
    /// </summary>
    private void SetSkill()
    {
        int activeCnt = 0;
        int passiveCnt = 0;

        for (int i = 0; i < 4; i++)
        {
            Model.ref_skill skillInfo;
            if (i == 0)
            {
                skillInfo = InitGameManager.Ins.data_ref_skill
                                                    .Where(r => r.skill_id == _baseCardInfo.skill1_id)
                                                    .Single();
                skillInfo.skill_lv = _baseCardInfo.skill1_level;
            }
            else
            {
                // A support_card of 0 or below means nothing is equipped.
                if (_baseCardInfo.support_card <= 0) continue;

                // support_card holds a reference card_id, not a player card uid. Single throws
                // unless exactly one reference card and one skill row match.
                int skill_id = InitGameManager.Ins.data_ref_card_list.Where(r => r.card_id == _baseCardInfo.support_card).Select(r => r.skill1_id).Single();
                skillInfo = InitGameManager.Ins.data_ref_skill
                                                    .Where(r => r.skill_id == skill_id)
                                                    .Single();
            }

            var SlotBox_active = transform.FindChild("AnchorCenter").FindChild("Right").FindChild("Skill").FindChild("Active");
            var SlotBox_passive = transform.FindChild("AnchorCenter").FindChild("Right").FindChild("Skill").FindChild("Passive");

            Transform SkillSlot;
            switch ((State.SKILL_TYPE)skillInfo.skill_type)
            {
                // The post-increment fills slots in order per type. For example, an active base
                // skill lands in Active/Slot0 and a passive support skill in Passive/Slot0.
                case State.SKILL_TYPE.ACTIVE: SkillSlot = SlotBox_active.FindChild("Slot" + activeCnt++); break;
                case State.SKILL_TYPE.PASSIVE: SkillSlot = SlotBox_passive.FindChild("Slot" + passiveCnt++); break;
                // Here continue applies to the enclosing for loop, so a skill of any other type
                // gets no icon.
                default: continue;
            }


            GameObject skill_lv1 = Instantiate(PrefabManager.Ins.PF_SkillIcon) as GameObject;
            skill_lv1.transform.parent = SkillSlot;
            skill_lv1.transform.localPosition = Vector3.zero;
            skill_lv1.transform.localScale = new Vector3(.8f, .8f, 1f);
            skill_lv1.layer = LayerMask.NameToLayer("TOP");
            SkillIconViewCtr skillIconViewCtr = skill_lv1.AddComponent<SkillIconViewCtr>();
            skillIconViewCtr.UpdateSkillIconView(_baseCardInfo, skillInfo);
            // Tooltips are enabled on this screen's icons but not on the confirmation pop-up's
            // icon.
            skillIconViewCtr.isShowToolTip = true;

            skill_lv1.AddComponent<BoxCollider>().size = new Vector3(64, 64, 1f);
        }
    }

    //load support card list
    private IEnumerator UpdateSupporCardList()
    {
        // Eligible support cards have never been enhanced and are in no deck.
        List<Model.player_card> usableSupportCards = CardDataManager.Ins.cardInfoList
                                                    .Where(r => r.enhance_cnt == 0)
                                                    .Where(r => r.cardDeckInState == State.CARDDECK_LIST.NONE)
                                                    .ToList();

        // Existing entries whose card is no longer eligible are detached from the table by setting
        // their parent to null, and they stay in go_SupportCardList. Entries still eligible are
        // reactivated.
        foreach (var card1 in go_SupportCardList)
        {
            bool isInclude = false;
            foreach (var card2 in usableSupportCards)
            {
                if (card1.GetComponentInChildren<CardMiniInfoCtr>(true)._cardInfo.card_uid == card2.card_uid)
                {
                    isInclude = true;
                    break;
                }
            }
                if (!isInclude) card1.transform.parent = null;
                else card1.SetActive(true);
        }

        for (int i = 0; i < usableSupportCards.Count; ++i)
        {

            bool isExistCard = false;

            // The label shows when the base card has no support equipped. It is set inside the
            // loop, so with no eligible cards it keeps its previous state, which is hidden after
            // Awake.
            if (_baseCardInfo.support_card == 0)
            {
                go_Label_Available.SetActive(true);
            }
            else
            {
                go_Label_Available.SetActive(false);
            }



            // Only cards with no entry matching their card_uid get a new one, so a refresh reuses
            // existing entries.
            if (!go_SupportCardList.Exists(r => r.GetComponentInChildren<CardMiniInfoCtr>(true)._cardInfo.card_uid == usableSupportCards[i].card_uid))
            {
                // Waiting a frame per new entry spreads instantiation across frames.
                yield return null;

                GameObject PF_CardListCardMini = Instantiate(PrefabManager.Ins.PF_CardListCardMini) as GameObject;
                PF_CardListCardMini.transform.parent = table;
                // Four columns 120 apart from x -370, and rows 180 apart downward from y 90. For i
                // = 5: x = -370 + 120 × 1 = -250, y = 90 - 180 × 1 = -90. i counts every eligible
                // card, reused or not.
                PF_CardListCardMini.transform.localPosition = new Vector3(-370f + (120f * (i % 4)), 90f + (-180f * (Mathf.Floor(i / 4))), 0f);
                PF_CardListCardMini.transform.localScale = new Vector3(1f, 1f, 1f);
                PF_CardListCardMini.name = "CardMini" + i;

                foreach (var card in go_SupportCardList)
                {
                    if (card.name == PF_CardListCardMini.name)
                    {
                        // On a name clash, the integer 1 is appended as text, so "CardMini5"
                        // becomes "CardMini51".
                        PF_CardListCardMini.name = PF_CardListCardMini.name + 1;
                    }
                }


                GameObject go_Card = Instantiate(PrefabManager.Ins.PF_CardMini) as GameObject;
                go_Card.transform.parent = PF_CardListCardMini.transform;
                go_Card.transform.localPosition = new Vector3(0f, 0f, 0f);
                go_Card.transform.localScale = new Vector3(1f, 1f, 1f);

                CardMiniInfoCtr cardMiniInfoCtr = go_Card.AddComponent<CardMiniInfoCtr>();

                cardMiniInfoCtr.UpdateCardInfo(usableSupportCards[i]);
                // The small sprite name is built from res_id with an "_s" suffix.
                cardMiniInfoCtr.spriteName[0] = "card_" + usableSupportCards[i].res_id + "_s";
                cardMiniInfoCtr.UpdateSpriteImg(cardMiniInfoCtr.spriteName[0]);

                go_Card.AddComponent<BoxCollider>().size = new Vector3(56, 96f, 1f);
                // Both objects get matching colliders. The outer one takes presses through
                // onPress, and the inner one's CardSupportListCardCtr opens the pop-up on click.
                PF_CardListCardMini.AddComponent<BoxCollider>().size = new Vector3(56, 96f, 1f);

                go_Card.AddComponent<CardSupportListCardCtr>();

                UIEventListener.Get(PF_CardListCardMini).onPress = cardMiniInfoCtr.PressedCard;

                // Tracked so the next refresh can reuse or detach this entry.
                go_SupportCardList.Add(PF_CardListCardMini);
            }

        }
    }

    private void UpdateSupportCardSlot()
    {
        if (_baseCardInfo == null) return;

        GameObject slotLock = transform.FindChild("AnchorCenter").FindChild("Right").FindChild("Support").FindChild("Left").FindChild("SlotLock").gameObject;

        // When the slot is locked, the lock object stays visible and nothing else is drawn.
        if (CardDeckDataManager.Ins.isLockSupportSlot(_baseCardInfo))
        {
        }
        else
        {
            slotLock.SetActive(false);
            // A slot card and bonus label are drawn only when support_card is above 1.
            if (_baseCardInfo.support_card > 1)
            {
                go_SlotCard = Instantiate(PrefabManager.Ins.PF_CardMini) as GameObject;
                go_SlotCard.name = "support_card";
                go_SlotCard.transform.parent = transform.FindChild("AnchorCenter").FindChild("Right").FindChild("Support").FindChild("Left").FindChild("Card");
                go_SlotCard.transform.localPosition = Vector3.zero;
                go_SlotCard.transform.localScale = new Vector3(.8f, .8f, 1f);
                go_SlotCard.AddComponent<CardMiniInfoCtr>();

                Model.ref_card refCardInfo = InitGameManager.Ins.data_ref_card_list
                                                        .Where(r => r.card_id == _baseCardInfo.support_card)
                                                        .Single();

                // The reference card is converted so the mini view gets a player_card, and its
                // rare_type sets the bonus shown.
                Model.player_card cardInfo = CardDataManager.Ins.ConvertRefCardToPlCard(refCardInfo);

                CardMiniInfoCtr cardMiniCtr = go_SlotCard.GetComponent<CardMiniInfoCtr>();
                cardMiniCtr.UpdateCardInfo(cardInfo);

                go_SlotLabel_Value.GetComponent<UILabel>().text = "Atk,Def,Hp +" + CardDataManager.Ins.GetSupportCardAllStat(cardInfo.rare_type) + "%";
            }


        }
    }

    private void ClickCloseButton(GameObject go)
    {
        go.GetComponent<BoxCollider>().enabled = false;
        // GameObject.Find returns null when no active object has that name, and the .gameObject
        // access would then throw.
        GameObject go_TopInfo = GameObject.Find("PF_TopInfoMain(Clone)").gameObject;
        TweenPosition.Begin(go_TopInfo, 0.2f, new Vector3(go_TopInfo.transform.localPosition.x, go_TopInfo.transform.localPosition.y + 200f, go_TopInfo.transform.localPosition.z));

        // Because Destroy is deferred to the end of the frame, the calls below still run and can
        // use _baseCardInfo.
        if (gameObject != null)
            Destroy(gameObject);
        CardDeckDataManager.Ins.cardDeckManager.MainDeckOn(true);
        // After a successful equip, the detail view opens with the card the server returned.
        CardDetailViewManager.Ins.ShowCardDetail(_baseCardInfo);
    }

    public void ReadyEquipSupportCard(Model.player_card materialCardInfo)
    {
        // A null argument is logged and ignored, and any earlier pending card stays in place.
        if (materialCardInfo == null)
        {
            Debug.Log("베이스카드가 null 입니다.");
            return;
        }

        _materialCardInfo = materialCardInfo;
        go_SelectSlot.SetActive(true);
    }

    private IEnumerator SaveSettingSupportSlotToWeb()
    {
        yield return null;

        // This early exit comes before the loading panel is switched on, so the panel needs no
        // reset here.
        if (_baseCardInfo == null || _materialCardInfo == null)
        {
            Debug.Log("!!!!!!!!!!!!!!!!!!!!!!!!NULL!!!!!!!!!!!!!!!!!!!!!!!!!!!!!");
            yield break;
        }

        // The loading panel stays on for the whole request and is switched off on both the error
        // path and the normal path.
        yield return SceneManager.Ins.LoadPanelOnOff(true);

        string send_url = Define.Ins.serverPath + "page/Support/RequestAddSupportCard.aspx";

        WWWForm form = new WWWForm();

        form.AddField("puid", UserDataManager.Ins.player_uid);
        form.AddField("bcuid", _baseCardInfo.card_uid);
        form.AddField("mcuid", _materialCardInfo.card_uid);

        WWW www = new WWW(send_url, form);
        yield return www;
        // On a network error the loading panel goes off and the pending choice is cleared, as after
        // an answer.
        if (www.error != null)
        {
            SceneManager.Ins.FailToLoadData();
            yield return SceneManager.Ins.LoadPanelOnOff(false);
            _materialCardInfo = null;
            yield break;
        }

        // The reply body is Base64 text holding JSON with a "data1" list of status rows and a
        // "data2" list of cards.
        string serializeString = Common.Base64Decode(www.text);

        var reader = JsonReader.Deserialize<Dictionary<string, object>>(serializeString);

        Model.Return_status eps = new Model.Return_status();
        IList data1 = (IList)reader["data1"];

        // When data1 has several rows, the last row's values win.
        foreach (IDictionary data in data1)
        {
            eps.rt_type = System.Convert.ToInt32(data["rt_type"].ToString());
            eps.rt_desc = data["rt_desc"].ToString();
        }

        // The returned card is parsed before rt_type is checked. Single throws unless data2 holds
        // exactly one card, on failure replies as well.
        Model.player_card afterCardInfo = FromWeb.GetPlCardInfoFromIlist((IList)reader["data2"]).Single();

        // Codes 0 and -1 only show the server's message. Any other code except 1 shows nothing,
        // and the panel is still switched off below.
        switch (eps.rt_type)
        {
            case 0: PopUpManager.Instance.displayerPopup_ReadyToTouch(eps.rt_desc); break;
            case 1:
                PopUpManager.Instance.displayerPopup_ReadyToTouch(eps.rt_desc);

                // The cached base card is updated first, then the material is removed by uid while
                // _materialCardInfo is still set, since it is cleared only at the end.
                CardDataManager.Ins.UpdateCardInfoData(afterCardInfo);
                CardDataManager.Ins.RemoveCardInfo(_materialCardInfo.card_uid);
                _baseCardInfo = afterCardInfo;

                // The list refresh is started rather than awaited, so its per-entry frame waits
                // run while the slot and skills redraw.
                StartCoroutine(UpdateSupporCardList());
                UpdateSupportCardSlot();
				
				// 스킬 UI
				SetSkill();

                break;
            case -1:
                PopUpManager.Instance.displayerPopup_ReadyToTouch(eps.rt_desc);
                break;
        }


        yield return SceneManager.Ins.LoadPanelOnOff(false);
        // Cleared for every reply that reaches this point, so a new choice must go through
        // ReadyEquipSupportCard again.
        _materialCardInfo = null;
    }
}

//////////////// Analytics///////////////////////////

#pragma warning disable 0618
public class MyCampaignListener : Toast.Analytics.CampaignListener
{
    //캠페인 가시 상태가 바뀔 대 호출됩니다.
    public void OnCampaignVisibilityChanged(string adspaceName, bool show)
    {
        // Each callback here writes a fixed log line at most; adspaceName and the error details go
        // unused.
        Debug.Log("------------StartOnCampaignVisibilityChanged()---------------");
    }

    //캠페인이 성공적으로 로드되었을 때 호출됩니다.
    public void OnCampaignLoadSuccess(string adspaceName)
    {
        Debug.Log("------------Success CompaignLoad---------------");
    }

    //캠페인 로드에 실패 하였을 때 호출됩니다.
    public void OnCampaignLoadFail(string adspaceName, int errorCode, string errorMessage)
    {
        Debug.Log("------------Fail CompaignLoad---------------");
    }

    //미션이 완료 되었을 때 호출됩니다.
    public void OnMissionComplete(List<string> missionList)
    {

    }

    //promotion Dialog의  가시 상태가 바뀔 때 호출됩니다.
    public void OnPromotionVisibilityChanged(bool show)
    {

    }

    //캠페인이 클릭되었을때 호출됩니다.
    //auto signal을 설정할 경우 콜백 아큐먼트로 location, executeTime, executeDateTime 이 전달됩니다.
    //추가 configuration 설정이 필요한 경우 https://help.cloud.toast.com/ko/toast_sdk_session/ToastAnalytics/7.0.1/HowTo_Configuration.html 문서를 참고해서 설정해주세요.
    public void OnCampaignClick(string callbakInfo)
    {

    }
}
