/*
 * Manages a card sitting in one numbered deck slot and reacts to taps, drags and drops through
 * callbacks the UI camera sends by name (OnClick, OnDrag, OnDrop, OnPress). Awake reads the slot
 * number from the parent object's name and attaches the drag and collider components. The handlers
 * then read and change shared state on CardDeckDataManager.Ins: the selected deck's ps_cardUid
 * array, droppedCard, nowDraggedCard and the info manager's _cardDeckSetState. They apply the
 * change through CardDeckSetting or CardDeckSettingDone. On release, a slot card stores its own
 * card in droppedCard, and OnDrop on a receiving slot reads that value when the source is another
 * slot card.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// GetComponent in Awake relies on this attribute to guarantee a CardMiniInfoCtr is present.
/// </summary>
[RequireComponent(typeof(CardMiniInfoCtr))]
public class CardDeckInfoCardCtr : MonoBehaviour
{
    /// <summary>
    /// Cached in Awake; its _cardInfo is the card this slot currently shows.
    /// </summary>
    private CardMiniInfoCtr cardMiniInfoCtr;
    /// <summary>
    /// Marker object named "ChangeCard" under the parent slot. While it is active, OnPress disables
    /// dragging and a release changes nothing.
    /// </summary>
    private GameObject go_ChangeCardSpr;

    /// <summary>
    /// Parsed from the parent's name. For example, "CardSlot_3" splits into ["CardSlot", "3"] and
    /// gives (CARDDECK_SLOT_POSITION)3.
    /// </summary>
    State.CARDDECK_SLOT_POSITION carddeck_slot_positon;

    /// <summary>
    /// Set on release from the collider under the pointer; its card is the one passed for
    /// CHANGEORDER.
    /// </summary>
    CardMiniInfoCtr dropSurfaceCardMiniInfoCtr;

    /// <summary>
    /// The card being placed into this slot by OnDrop, taken either from the manager or from the
    /// dropped list card.
    /// </summary>
    Model.player_card droppedCard;

    /// <summary>
    /// Parent slot, looked up once on the first press. The flag is cleared in Start so the lookup
    /// happens after scene setup.
    /// </summary>
    GameObject parentObject;
    bool findParentObjectFlag;

    private void Awake()
    {
        // 카드 미니 정보창 붙여줌.
        cardMiniInfoCtr = GetComponent<CardMiniInfoCtr> ();

        // OnPress switches this drag component on and off depending on the ChangeCard marker.
        gameObject.AddComponent<UIDragDropItem>();

        // 줬던 카드를 비활성화.
        if (cardMiniInfoCtr._cardInfo != null)
            cardMiniInfoCtr._cardInfo.cardDeckInState = State.CARDDECK_LIST.INDECK;

        // Transform.Find returns null when the child is missing, so reading .gameObject would
        // throw. The parent must have a "ChangeCard" child.
        go_ChangeCardSpr = transform.parent.Find("ChangeCard").gameObject;
        // The marker starts hidden.
        ChangeCardSlotDone();

        // Gives the card a hit area so the UI camera raycasts can hit it for press, drag and drop.
        gameObject.AddComponent<BoxCollider>().size = new Vector3(106, 118, 1);

        // The parent's name must contain an underscore followed by an integer, or the indexing or
        // Int32.Parse throws.
        string[] textArr = transform.parent.gameObject.name.Split(new char[] { '_' });
        carddeck_slot_positon = (State.CARDDECK_SLOT_POSITION)Int32.Parse(textArr[1]);
    }

    private void Start()
    {
        // Forces OnPress to look up the parent again on the next press.
        findParentObjectFlag = false;
    }

    void OnClick()
    {
        StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_BUTTON));

        // Records which slot was tapped before the mode-specific handling.
        CardDeckDataManager.Ins.numberOfSlot = (int)carddeck_slot_positon;
        // Only the IDLE and SET_NEW_LEADER modes react to a tap; any other mode only plays the
        // sound and records the slot.
        switch (CardDeckDataManager.Ins.cardDeckManager.cardDeckInfoManager._cardDeckSetState)
        {
            case State.CARDDECK_IN_SET_TYPE.IDLE:

                // An empty slot has no card info, so a tap there does nothing in IDLE. Otherwise
                // the userInfo panel slides up 200 units over 0.2 seconds and the card detail
                // opens.
                if (gameObject.GetComponent<CardMiniInfoCtr>()._cardInfo != null)
                {
                    CardDeckDataManager.Ins.isInDeck = true;

                    GameObject userInfo = CardDeckDataManager.Ins.cardDeckManager.cardDeckListManager.userInfo;
                    TweenPosition.Begin(userInfo, 0.2f, new Vector3(userInfo.transform.localPosition.x, userInfo.transform.localPosition.y + 200, userInfo.transform.localPosition.z));

                    CardDetailViewManager.Ins.ShowCardDetail(cardMiniInfoCtr._cardInfo);
                }

                break;


            case State.CARDDECK_IN_SET_TYPE.SET_NEW_LEADER:
                // In leader-setting mode, this slot's card is passed with this slot's position.
                // Returning on false leaves the method just as break would.
                if ( CardDeckDataManager.Ins.cardDeckManager.cardDeckInfoManager.CardDeckSettingDone( gameObject.GetComponent<CardMiniInfoCtr>()._cardInfo, carddeck_slot_positon)==false )
                {
                    return;
                }

                break;
        }

    }

    void OnDrag(Vector2 delta)
    {
        // In PVP deck 1, the code counts occupied slots at indices 1 to 6; index 0 is skipped
        // because it holds the leader uid checked in OnDrop. If only one card remains, a popup is
        // shown and the layer is not changed.
        if (CardDeckDataManager.Ins.cardDeckType == State.CARDDECK_TYPE.PVP && CardDeckDataManager.Ins.selectedCardDeckNo ==1 )
        {
            int slotCheck = 0;
            for (int i = 1; i < 7; i++)
            {
                if (CardDeckDataManager.Ins.cardDeckInfoList[CardDeckDataManager.Ins.selectedCardDeckNo-1].ps_cardUid[i] != 0)
                {
                    slotCheck ++;
                }
            }

            if (slotCheck == 1)
            {
                PopUpManager.Instance.displayerPopupForChatting_ReadyToTouch(Message.Ins.PVP_LASTONECARD);
                return;
            }
        }

        // Moves the card to the DIALOGUE layer while it is dragged. The release branch of OnPress
        // moves it back to GUI.
        gameObject.layer = LayerMask.NameToLayer("DIALOGUE");
	}


	void OnDrop(GameObject dropped)
    {
        Debug.Log("drop");

        // Because of the &&, the drop is rejected only when the dropped object's parent is not
        // CardListTable and its name is also not pf_CardMini.
        if (dropped.transform.parent.name != "CardListTable" && dropped.name !="pf_CardMini")
        {
            return;
        }

        // Drops are ignored while a new leader is being chosen.
        if (CardDeckDataManager.Ins.cardDeckManager.cardDeckInfoManager._cardDeckSetState == State.CARDDECK_IN_SET_TYPE.SET_NEW_LEADER)
        {
            return;
        }

        StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_SETCARD));

        string targetSlotNumber = string.Empty;
        // Searches slots 1 to 6 of the selected deck for a card whose origin_id equals
        // nowDraggedCard. Single throws unless exactly one card in cardInfoList has that uid. If
        // several slots match, the last one is used.
        for (int i = 1; i <= 6; i++)
        {
            if(CardDeckDataManager.Ins.cardDeckInfoList[CardDeckDataManager.Ins.selectedCardDeckNo - 1].ps_cardUid[i] != 0)
            {
                Model.player_card temp = CardDataManager.Ins.cardInfoList.Where(r => r.card_uid == CardDeckDataManager.Ins.cardDeckInfoList[CardDeckDataManager.Ins.selectedCardDeckNo - 1].ps_cardUid[i]).Single();
                
                if(temp.origin_id == CardDeckDataManager.Ins.nowDraggedCard){
                    targetSlotNumber = "CardSlot_" + i;
                }
            }
        }

        string swapTargetCardSlotNumber = string.Empty;
        // Tutorial chapters 3, 6 and 6_1 force a fixed target slot. Otherwise the target is this
        // card's own slot.
        if (TutorialDataManager.Ins.currentChapter == State.TUTORIAL_CHAPTER.TUTORIAL_3 )
        {
            swapTargetCardSlotNumber = "CardSlot_6";                
        }
        else if (TutorialDataManager.Ins.currentChapter == State.TUTORIAL_CHAPTER.TUTORIAL_6)
        {
            swapTargetCardSlotNumber = "CardSlot_1";                
        }
        else if (TutorialDataManager.Ins.currentChapter == State.TUTORIAL_CHAPTER.TUTORIAL_6_1)
        {
            swapTargetCardSlotNumber = "CardSlot_2";                
        }
        else
        {
            swapTargetCardSlotNumber = gameObject.transform.parent.gameObject.name;
        }


        // Once tutorial2 is past 6, a list card is refused if a card with the same origin sits in
        // a different slot. For example, with the origin in CardSlot_2, a drop on CardSlot_4 shows
        // the popup and clears nowDraggedCard, while a drop on CardSlot_2 continues.
        if (UserDataManager.Ins.userData.tutorial2 > 6 )
        {
            if ( (dropped.GetComponent<CardDeckListCardCtr>() != null) &&  (targetSlotNumber != string.Empty) && (targetSlotNumber != swapTargetCardSlotNumber) )
            {
                PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.CARDDECK_EXCEPTION_SAME_ORIGIN );
                CardDeckDataManager.Ins.nowDraggedCard = 0;
                return;
            }
        }



        // A slot card as the source uses the card it stored on release. A list card is used only
        // when its valueXforCardDeckInfoCardCtr exceeds 40; otherwise the drop is ignored.
        if (dropped.GetComponent<CardDeckInfoCardCtr>() != null)
        {
            droppedCard = CardDeckDataManager.Ins.droppedCard;

        }
        else if (dropped.GetComponent<CardDeckListCardCtr>().valueXforCardDeckInfoCardCtr > 40)
        {
            droppedCard = dropped.GetComponent<CardMiniInfoCtr>()._cardInfo;
        }
        else
        {
            return;
        }

        State.CARDDECK_SLOT_POSITION spotPosition = State.CARDDECK_SLOT_POSITION.NONE;
        // The mode is set to TEAMPARTICIPATION before the slot is resolved. A name that matches no
        // case leaves NONE, which skips the settle call below.
        CardDeckDataManager.Ins.cardDeckManager.cardDeckInfoManager._cardDeckSetState = State.CARDDECK_IN_SET_TYPE.TEAMPARTICIPATION;
        switch (swapTargetCardSlotNumber)
        {
            case "CardSlot_1":
                spotPosition = State.CARDDECK_SLOT_POSITION.SLOT1;
                break;
            case "CardSlot_2":
                spotPosition = State.CARDDECK_SLOT_POSITION.SLOT2;
                break;
            case "CardSlot_3":
                spotPosition = State.CARDDECK_SLOT_POSITION.SLOT3;
                break;
            case "CardSlot_4":
                spotPosition = State.CARDDECK_SLOT_POSITION.SLOT4;
                break;
            case "CardSlot_5":
                spotPosition = State.CARDDECK_SLOT_POSITION.SLOT5;
                break;
            case "CardSlot_6":
                spotPosition = State.CARDDECK_SLOT_POSITION.SLOT6;
                break;
        }


        // A short scale pulse plays whether or not a slot position was resolved.
        StartCoroutine(TweenMiniCard(0.15f, new Vector3(0.9f, 0.9f, 1f)));
        if (spotPosition != State.CARDDECK_SLOT_POSITION.NONE)
        {
            CardDeckDataManager.Ins.cardDeckManager.cardDeckInfoManager.CardDeckSettingDone(droppedCard, spotPosition);
        }



        // If this slot's card is the deck leader (ps_cardUid[0]), a second settle call runs in the
        // leader slot-change mode using this card's own slot position.
        if ( CardDeckDataManager.Ins.cardDeckInfoList[CardDeckDataManager.Ins.selectedCardDeckNo - 1].ps_cardUid[0] != 0 && cardMiniInfoCtr._cardInfo.card_uid == CardDeckDataManager.Ins.cardDeckInfoList[CardDeckDataManager.Ins.selectedCardDeckNo - 1].ps_cardUid[0] )
        {
            CardDeckDataManager.Ins.cardDeckManager.cardDeckInfoManager._cardDeckSetState = State.CARDDECK_IN_SET_TYPE.SET_NEW_LEADER_CARD_SLOT_CHAINGE;
            CardDeckDataManager.Ins.cardDeckManager.cardDeckInfoManager.CardDeckSettingDone( droppedCard, carddeck_slot_positon);
        }
    }


    /// <summary>
    /// Scales to value, then after a fixed 0.15 seconds (not tweenTime) settles at 0.97.
    /// </summary>
    IEnumerator TweenMiniCard( float tweenTime, Vector3 value)
    {
        TweenScale.Begin(gameObject, tweenTime, value);

        yield return new WaitForSeconds(0.15f);

        TweenScale.Begin(gameObject, tweenTime, new Vector3(0.97f, 0.97f, 1));
    }


    void OnPress(bool pressed)
    {
        // Caches the parent only once, so later presses reuse the same slot even if this card's
        // parent changes in between.
        if (findParentObjectFlag==false)
        {
            parentObject = gameObject.transform.parent.gameObject;
            findParentObjectFlag = true;
        }

        // 순서가 바뀌지 말아주세요!
        if (parentObject.transform.FindChild("ChangeCard").gameObject.activeInHierarchy == true)
        {
            // A slot marked for replacement cannot be dragged.
            gameObject.GetComponent<UIDragDropItem>().enabled = false;
        }

        //카드 상임
        gameObject.transform.FindChild("CardMini").FindChild("Spr_Card").GetComponent<UISprite>().depth = 113;
        //카드 프레임
        gameObject.transform.FindChild("CardMini").FindChild("Spr_Frame").GetComponent<UISprite>().depth = 114;
        //카드 클래스
        gameObject.transform.FindChild("CardMini").FindChild("Spr_Class").GetComponent<UISprite>().depth = 115;
        //카드 속성
        gameObject.transform.FindChild("CardMini").FindChild("Spr_Attribute").GetComponent<UISprite>().depth = 115;
        //추가레벨
        gameObject.transform.FindChild("CardMini").FindChild("Label_Enhance").GetComponent<UILabel>().depth = 120;
        //레벨숫자
        gameObject.transform.FindChild("CardMini").FindChild("Label_Level").GetComponent<UILabel>().depth = 120;
        //별 1
        gameObject.transform.FindChild("CardMini").FindChild("Star").FindChild("Star0").GetComponent<UISprite>().depth = 115;
        //별 2
        gameObject.transform.FindChild("CardMini").FindChild("Star").FindChild("Star1").GetComponent<UISprite>().depth = 115;
        //별 3
        gameObject.transform.FindChild("CardMini").FindChild("Star").FindChild("Star2").GetComponent<UISprite>().depth = 115;
        //별 4
        gameObject.transform.FindChild("CardMini").FindChild("Star").FindChild("Star3").GetComponent<UISprite>().depth = 115;
        //별 5
        gameObject.transform.FindChild("CardMini").FindChild("Star").FindChild("Star4").GetComponent<UISprite>().depth = 115;
        //별 6
        gameObject.transform.FindChild("CardMini").FindChild("Star").FindChild("Star5").GetComponent<UISprite>().depth = 115;


        // A press raises each widget's depth by 100 (for example, 13 becomes 113) so the held card
        // draws above its neighbours. A release runs that raise too, then overwrites it with the
        // normal values.
        if (!pressed)
        {
            //카드 상임
            gameObject.transform.FindChild("CardMini").FindChild("Spr_Card").GetComponent<UISprite>().depth = 13;
            //카드 프레임
            gameObject.transform.FindChild("CardMini").FindChild("Spr_Frame").GetComponent<UISprite>().depth = 14;
            //카드 클래스
            gameObject.transform.FindChild("CardMini").FindChild("Spr_Class").GetComponent<UISprite>().depth = 15;
            //카드 속성
            gameObject.transform.FindChild("CardMini").FindChild("Spr_Attribute").GetComponent<UISprite>().depth = 15;
            //추가레벨
            gameObject.transform.FindChild("CardMini").FindChild("Label_Enhance").GetComponent<UILabel>().depth = 20;
            //레벨숫자
            gameObject.transform.FindChild("CardMini").FindChild("Label_Level").GetComponent<UILabel>().depth = 20;
            //별 1
            gameObject.transform.FindChild("CardMini").FindChild("Star").FindChild("Star0").GetComponent<UISprite>().depth = 15;
            //별 2
            gameObject.transform.FindChild("CardMini").FindChild("Star").FindChild("Star1").GetComponent<UISprite>().depth = 15;
            //별 3
            gameObject.transform.FindChild("CardMini").FindChild("Star").FindChild("Star2").GetComponent<UISprite>().depth = 15;
            //별 4
            gameObject.transform.FindChild("CardMini").FindChild("Star").FindChild("Star3").GetComponent<UISprite>().depth = 15;
            //별 5
            gameObject.transform.FindChild("CardMini").FindChild("Star").FindChild("Star4").GetComponent<UISprite>().depth = 15;
            //별 6
            gameObject.transform.FindChild("CardMini").FindChild("Star").FindChild("Star5").GetComponent<UISprite>().depth = 15;

            // Undoes the DIALOGUE layer set in OnDrag.
            gameObject.layer = LayerMask.NameToLayer("GUI");


            // With the marker shown, the release only re-enables dragging and leaves the deck
            // unchanged.
            if (parentObject.transform.FindChild("ChangeCard").gameObject.activeInHierarchy == true)
            {
                gameObject.GetComponent<UIDragDropItem>().enabled = true;
                return;
            }

            // Published so that OnDrop on the receiving slot can read this card.
            CardDeckDataManager.Ins.droppedCard = gameObject.GetComponent<CardMiniInfoCtr>()._cardInfo;

            // The collider under the pointer at release decides among removal, swap, reorder or
            // snapping back.
            Collider col = UICamera.lastHit.collider;
            if (col != null)
            {
                //카드 뒤쪽 리스트에 드롭시킨경우
                if (col.transform.parent.transform.parent.name == "CardListPanel" || col.name == "PF_CardList")
                {
                    // Before the card leaves the team, the leader badge is moved out to the slot's
                    // parent at a fixed position.
                    if (parentObject.transform.FindChild("spriteLeader") != null)
                    {
                        GameObject temp = parentObject.transform.FindChild("spriteLeader").gameObject;
                        temp.transform.parent = parentObject.transform.parent.transform;
                        temp.transform.localPosition = new Vector3(-400, 45, 0);
                    }


                    // Puts the card back at the centre of its own slot before it is removed from
                    // the team.
                    gameObject.transform.parent = parentObject.transform;
                    gameObject.transform.localPosition = Vector3.zero;
                    //팀에서 해제시키기

                    CardDeckDataManager.Ins.cardDeckManager.cardDeckInfoManager.CardDeckSetting(State.CARDDECK_IN_SET_TYPE.TEAMCANCEL, cardMiniInfoCtr._cardInfo);
                    // 화살표 다시 정렬시키기

                    CardDeckDataManager.Ins.cardDeckManager.cardDeckInfoManager.gameObject.SetActive(false);
                    // Turning the info manager object off and on makes Unity call its OnDisable
                    // and OnEnable handlers.
                    CardDeckDataManager.Ins.cardDeckManager.cardDeckInfoManager.gameObject.SetActive(true);
                    return;
                }
                //카드에 드롭시킨경우 swap or 리더.
                else if (gameObject.GetComponent<CardDeckInfoCardCtr>() != null)
                {
                    // Swap and reorder happen only while this card's own CardMini is visible;
                    // otherwise the card snaps back.
                    if ( gameObject.transform.FindChild("CardMini").gameObject.activeInHierarchy == true )
                    {

                        // This is null if the hit collider has no CardMiniInfoCtr.
                        dropSurfaceCardMiniInfoCtr = col.GetComponent<CardMiniInfoCtr>();

                        //자기 자신 CardSlot_0 혹은 상대방 공격 카드 슬롯에 있을 때 교체시.
                        if (col.gameObject.transform.Find("CardMini") != null)
                        {
                            // If the target shows a card, the two cards change order. The target's
                            // card and this card's slot position go to CardDeckSettingDone in
                            // CHANGEORDER mode.
                            if (col.gameObject.transform.FindChild("CardMini").gameObject.activeInHierarchy == true)
                            {
                                gameObject.transform.localPosition = Vector3.zero;

                                //슬룻 포지션 결정
                                State.CARDDECK_SLOT_POSITION spotPosition = State.CARDDECK_SLOT_POSITION.NONE;
                                // This uses the current parent's name, not the position parsed in
                                // Awake.
                                switch (gameObject.transform.parent.gameObject.name)
                                {
                                    case "CardSlot_1":
                                        spotPosition = State.CARDDECK_SLOT_POSITION.SLOT1;
                                        break;
                                    case "CardSlot_2":
                                        spotPosition = State.CARDDECK_SLOT_POSITION.SLOT2;
                                        break;
                                    case "CardSlot_3":
                                        spotPosition = State.CARDDECK_SLOT_POSITION.SLOT3;
                                        break;
                                    case "CardSlot_4":
                                        spotPosition = State.CARDDECK_SLOT_POSITION.SLOT4;
                                        break;
                                    case "CardSlot_5":
                                        spotPosition = State.CARDDECK_SLOT_POSITION.SLOT5;
                                        break;
                                    case "CardSlot_6":
                                        spotPosition = State.CARDDECK_SLOT_POSITION.SLOT6;
                                        break;
                                }


                                CardDeckDataManager.Ins.cardDeckManager.cardDeckInfoManager._cardDeckSetState = State.CARDDECK_IN_SET_TYPE.CHANGEORDER;
                                CardDeckDataManager.Ins.cardDeckManager.cardDeckInfoManager.CardDeckSettingDone(dropSurfaceCardMiniInfoCtr._cardInfo, spotPosition);
                                return;
                            }
                            // 카드 지정 순서변경.
                            else
                            {
                                // If the target's CardMini is hidden, this card is cancelled from
                                // its slot for a move, and the leader badge under it is moved to
                                // the target's parent.
                                gameObject.transform.localPosition = Vector3.zero;

                                CardDeckDataManager.Ins.cardDeckManager.cardDeckInfoManager._cardDeckSetState = State.CARDDECK_IN_SET_TYPE.TEAMCANCEL_FOR_CARD_SLOT_MOVE;
                                CardDeckDataManager.Ins.cardDeckManager.cardDeckInfoManager.CardDeckSetting(State.CARDDECK_IN_SET_TYPE.TEAMCANCEL_FOR_CARD_SLOT_MOVE, cardMiniInfoCtr._cardInfo);

                                //열등생 밑에 있던거 명찰 옮기기
                                if (gameObject.transform.parent.transform.FindChild("spriteLeader") != null)
                                {
                                    gameObject.transform.parent.transform.FindChild("spriteLeader").transform.parent = col.transform.parent.transform;
                                }

                                return;
                            }
                        }
                        else
                        {
                            // The target has no CardMini child, so the card just returns to its
                            // slot.
                            gameObject.transform.localPosition = Vector3.zero;
                        }
                    }
                    else
                    {
                        // This card has no visible CardMini, so it returns to its slot.
                        gameObject.transform.localPosition = Vector3.zero;
                    }

                }

                else
                {
                    // This branch snaps the card back to the centre of its slot.
                    gameObject.transform.localPosition = Vector3.zero;
                }
            }

            else
            {
                // If nothing was hit, the card returns to the centre of its slot.
                gameObject.transform.localPosition = Vector3.zero;
            }
        }
        
    }

    /// <summary>
    /// Shows the replacement marker, which blocks dragging in OnPress until ChangeCardSlotDone
    /// hides it.
    /// </summary>
    public void ChangeCardSlot(Model.player_card select_cardInfo)
    {
        // 교체될 카드를 포시해줌
        go_ChangeCardSpr.SetActive(true);

    }

    /// <summary>
    /// Awake also calls this to start with the marker hidden.
    /// </summary>
    public void ChangeCardSlotDone()
    {
        //교체 해줌.
        go_ChangeCardSpr.SetActive(false);
    }

}
