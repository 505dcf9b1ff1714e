/*
 * Fills a six-slot deck preview popup from a deck record and marks its leader card. Awake caches
 * the card views for slots 1 to 6 and the leader marker, and wires the close button. A caller then
 * runs Init_Data, which looks cards up in one of two PVPDataManager lists, or
 * Init_DataForRankingPopup, which uses a card list the caller passes. Both place the marker on the
 * slot whose uid equals ps_cardUid[0], and closing destroys the popup.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

using Model;

public class PVPViewEnemyDeck_PopupCtr : MonoBehaviour {

    GameObject close_Button;


    GameObject leaderSpr;    
    /// <summary>
    /// Index 0 stays empty so slot numbers match ps_cardUid positions 1 to 6; position 0 of
    /// ps_cardUid holds the leader uid, not a slot.
    /// </summary>
    CardMiniInfoCtr[] array_CardSlot = new CardMiniInfoCtr[7];

    void Awake()
    {
        close_Button = transform.FindChild("Close_Button").gameObject;
        UIEventListener.Get(close_Button).onClick = Click_CloseButton;

        Transform temp = transform.FindChild("PartyMember");
        array_CardSlot[1] = temp.FindChild("CardSlot_1").FindChild("pf_CardMini").GetComponent<CardMiniInfoCtr>();
        array_CardSlot[2] = temp.FindChild("CardSlot_2").FindChild("pf_CardMini").GetComponent<CardMiniInfoCtr>();
        array_CardSlot[3] = temp.FindChild("CardSlot_3").FindChild("pf_CardMini").GetComponent<CardMiniInfoCtr>();
        array_CardSlot[4] = temp.FindChild("CardSlot_4").FindChild("pf_CardMini").GetComponent<CardMiniInfoCtr>();
        array_CardSlot[5] = temp.FindChild("CardSlot_5").FindChild("pf_CardMini").GetComponent<CardMiniInfoCtr>();
        array_CardSlot[6] = temp.FindChild("CardSlot_6").FindChild("pf_CardMini").GetComponent<CardMiniInfoCtr>();

        leaderSpr = transform.FindChild("PartyMember").FindChild("Leader_Spr").gameObject;
    }
	
	/// <summary>
	/// whereView 0 searches pvpEnemyCard_List and 1 searches pvpEnemyAttack_CardList; any other
	/// value leaves temp null for every slot. SingleOrDefault yields null when no card has the uid
	/// and throws when two cards share it.
	/// </summary>
	public void Init_Data(pl_carddeck enemyDeck, int whereView)
    {
        for (int i = 1; i < enemyDeck.ps_cardUid.Count(); i++)
        {            
            player_card temp = null;

            if(whereView == 0)
            temp = PVPDataManager.Ins.pvpEnemyCard_List.Where(r => r.card_uid == enemyDeck.ps_cardUid[i]).SingleOrDefault();

            else if(whereView == 1)
            temp = PVPDataManager.Ins.pvpEnemyAttack_CardList.Where(r => r.card_uid == enemyDeck.ps_cardUid[i]).SingleOrDefault();

            array_CardSlot[i].GetComponent<CardMiniInfoCtr>().UpdateCardInfo(temp);

            // The marker is re-parented to the matching slot and centred: with ps_cardUid [7, 3,
            // 7, 9] it ends under slot 2. When the leader uid is 0, the check below moves the
            // marker 500 units down from whatever parent it has.
            if (enemyDeck.ps_cardUid[0] == enemyDeck.ps_cardUid[i])
            {
                leaderSpr.transform.parent = array_CardSlot[i].transform;
                leaderSpr.transform.localPosition = Vector3.zero;
            }

            if (enemyDeck.ps_cardUid[0] == 0)
            {
                leaderSpr.transform.localPosition = new Vector3(0.0f, -500.0f, 0.0f);
            }
        }
    }

    /// <summary>
    /// Same slot and leader logic as Init_Data, except the cards are looked up in the list the
    /// caller passes in.
    /// </summary>
    public void Init_DataForRankingPopup(pl_carddeck userDeck, List<player_card> userCard_List)
    {
        
        for (int i = 1; i < userDeck.ps_cardUid.Count(); i++)
        {
            player_card temp;

            temp = userCard_List.Where(r => r.card_uid == userDeck.ps_cardUid[i]).SingleOrDefault();

            array_CardSlot[i].GetComponent<CardMiniInfoCtr>().UpdateCardInfo(temp);


            if (userDeck.ps_cardUid[0] == userDeck.ps_cardUid[i])
            {
                leaderSpr.transform.parent = array_CardSlot[i].transform;
                leaderSpr.transform.localPosition = Vector3.zero;
            }

            if (userDeck.ps_cardUid[0] == 0)
            {
                leaderSpr.transform.localPosition = new Vector3(0.0f, -500.0f, 0.0f);
            }
        }
            
    }


    void Click_CloseButton(GameObject go)
    {
        Destroy(gameObject);
    }

}
