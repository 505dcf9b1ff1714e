/*
 * Shows a popup for one planet's card or story collection: it lists that planet's completion-quest
 * rows and shows how many of its collection entries the player has cleared. Awake caches the close
 * button, labels and grid found under the child named Main. The caller then invokes
 * Init_CompleteReward_Popup, which picks the reference rows by mode and planet code, counts
 * matches against CardCollectionDataManager's clear lists, and builds one cell per quest row. The
 * clear count is computed first so it can be handed to every cell, and the close button plays a
 * cancel sound and destroys the popup.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Model;

public class CardCollectionCompletePopup_Ctr : MonoBehaviour {

    /// <summary>
    /// Order matters: the int passed to Init_CompleteReward_Popup is cast straight to this enum, so
    /// 0 selects ARES and 6 selects DIMENTION_CRACK, and each member maps to its own planet code in
    /// the switches.
    /// </summary>
    enum PLANET
    {
        ARES,       //아레스
        MERCURIA,   //머큐리아
        APHRODITE,  //아프로디테
        CRONOS,     //크로노스
        JUPITER,    //쥬피터
        GAIA,       //가이아
        DIMENTION_CRACK     //차원균열        
    }

    
    /// <summary>
    /// Cast from the first Init_CompleteReward_Popup argument, so 0 means card collection and 1
    /// means story collection; the same int is passed on to each cell.
    /// </summary>
    enum CARDANDSTORY
    {
        CARD,       //카드
        STORY       //스토리
    }

    /// <summary>
    /// Completion-quest rows for the chosen mode and planet, sorted by ascending quest_id;
    /// Init_Cells makes one cell per row in this order.
    /// </summary>
    List<ref_cardcollection_complete> nowStateQuest_refList;
    List<ref_cardcollection_complete> nowStateQuest_playerList;
    /// <summary>
    /// Number of the planet's collection entries whose quest_id appears in the player's clear list,
    /// recomputed from zero on each count and given to every cell.
    /// </summary>
    int clearQuest_Count;

    /// <summary>
    /// Filled only in card mode; in story mode refstoryClear_List is filled instead and this one
    /// keeps whatever it held before.
    /// </summary>
    List<ref_cardCollection_Card> refcardClear_List;            //카드

    List<ref_cardCollection_Story> refstoryClear_List;           //스토리

    int totalQuest_Count;


    CARDANDSTORY CardAndStory;
    PLANET Planet;

    GameObject close_Button;

    UILabel title_Label;
    UILabel collectRate_Label;
    GameObject completeList;
    GameObject completeGrid;

    /// <summary>
    /// Children are looked up by exact name under Main, so renaming any of them in the prefab makes
    /// FindChild return null and the following member access throw.
    /// </summary>
    void Awake()
    {
        Transform main = transform.FindChild("Main");

        close_Button = main.FindChild("Close_Button").gameObject;
        UIEventListener.Get(close_Button).onClick = Click_CloseButton;

        title_Label = main.FindChild("Title_Label").GetComponent<UILabel>();

        collectRate_Label = main.FindChild("CollectRate_Label").GetComponent<UILabel>();

        completeList = main.FindChild("Complete_List").gameObject;
        completeGrid = completeList.transform.FindChild("Grid").gameObject;
    }

    /// <summary>
    /// Expects cardANDstory 0 or 1 and planet 0 to 6; other values match no branch, so the lists
    /// keep their previous contents (null on a first call) and a later Count access throws. The
    /// switch must set title_Label first, because InitANDCount_ClearQuest appends the count to that
    /// text.
    /// </summary>
    public void Init_CompleteReward_Popup(int cardANDstory, int planet)
    {
        CardAndStory = (CARDANDSTORY)cardANDstory;
        Planet = (PLANET)planet;


        //카드
        if (CardAndStory == CARDANDSTORY.CARD)
        {
            // Each case filters both tables by the same planet code, so the listed quest rows and
            // the counted entries belong to one planet; the title ends in a space before the count
            // suffix is added.
            switch (Planet)
            {
                case PLANET.ARES:
                    nowStateQuest_refList = InitGameManager.Ins.data_ref_cardCollection_cardcomplete.Where(r => r.planet == 130101).OrderBy(r => r.quest_id).ToList();
                    refcardClear_List = InitGameManager.Ins.data_ref_cardCollection_Card.Where(r => r.planet == 130101).ToList();
                    title_Label.text = "아레스 ";
                    break;
                case PLANET.MERCURIA:
                    nowStateQuest_refList = InitGameManager.Ins.data_ref_cardCollection_cardcomplete.Where(r => r.planet == 130102).OrderBy(r => r.quest_id).ToList();
                    refcardClear_List = InitGameManager.Ins.data_ref_cardCollection_Card.Where(r => r.planet == 130102).ToList();
                    title_Label.text = "머큐리아 ";
                    break;
                case PLANET.APHRODITE:
                    nowStateQuest_refList = InitGameManager.Ins.data_ref_cardCollection_cardcomplete.Where(r => r.planet == 130103).OrderBy(r => r.quest_id).ToList();
                    refcardClear_List = InitGameManager.Ins.data_ref_cardCollection_Card.Where(r => r.planet == 130103).ToList();
                    title_Label.text = "아프로디테 ";
                    break;
                case PLANET.CRONOS:
                    nowStateQuest_refList = InitGameManager.Ins.data_ref_cardCollection_cardcomplete.Where(r => r.planet == 130104).OrderBy(r => r.quest_id).ToList();
                    refcardClear_List = InitGameManager.Ins.data_ref_cardCollection_Card.Where(r => r.planet == 130104).ToList();
                    title_Label.text = "크로노스 ";
                    break;
                case PLANET.JUPITER:
                    nowStateQuest_refList = InitGameManager.Ins.data_ref_cardCollection_cardcomplete.Where(r => r.planet == 130105).OrderBy(r => r.quest_id).ToList();
                    refcardClear_List = InitGameManager.Ins.data_ref_cardCollection_Card.Where(r => r.planet == 130105).ToList();
                    title_Label.text = "쥬피터 ";
                    break;
                case PLANET.GAIA:
                    nowStateQuest_refList = InitGameManager.Ins.data_ref_cardCollection_cardcomplete.Where(r => r.planet == 130106).OrderBy(r => r.quest_id).ToList();
                    refcardClear_List = InitGameManager.Ins.data_ref_cardCollection_Card.Where(r => r.planet == 130106).ToList();
                    title_Label.text = "가이아 ";
                    break;
                case PLANET.DIMENTION_CRACK:
                    nowStateQuest_refList = InitGameManager.Ins.data_ref_cardCollection_cardcomplete.Where(r => r.planet == 130100).OrderBy(r => r.quest_id).ToList();
                    refcardClear_List = InitGameManager.Ins.data_ref_cardCollection_Card.Where(r => r.planet == 130100).ToList();
                    title_Label.text = "차원균열 ";
                    break;
            }
        }
        else if (CardAndStory == CARDANDSTORY.STORY)
        {
            // Same pattern as the card branch, but reads the story tables and fills
            // refstoryClear_List.
            switch (Planet)
            {
                case PLANET.ARES:
                    nowStateQuest_refList = InitGameManager.Ins.data_ref_cardCollection_storycomplete.Where(r => r.planet == 130101).OrderBy(r => r.quest_id).ToList();
                    refstoryClear_List = InitGameManager.Ins.data_ref_cardCollection_Story.Where(r => r.planet == 130101).ToList();
                    title_Label.text = "아레스 ";
                    break;
                case PLANET.MERCURIA:
                    nowStateQuest_refList = InitGameManager.Ins.data_ref_cardCollection_storycomplete.Where(r => r.planet == 130102).OrderBy(r => r.quest_id).ToList();
                    refstoryClear_List = InitGameManager.Ins.data_ref_cardCollection_Story.Where(r => r.planet == 130102).ToList();
                    title_Label.text = "머큐리아 ";
                    break;
                case PLANET.APHRODITE:
                    nowStateQuest_refList = InitGameManager.Ins.data_ref_cardCollection_storycomplete.Where(r => r.planet == 130103).OrderBy(r => r.quest_id).ToList();
                    refstoryClear_List = InitGameManager.Ins.data_ref_cardCollection_Story.Where(r => r.planet == 130103).ToList();
                    title_Label.text = "아프로디테 ";
                    break;
                case PLANET.CRONOS:
                    nowStateQuest_refList = InitGameManager.Ins.data_ref_cardCollection_storycomplete.Where(r => r.planet == 130104).OrderBy(r => r.quest_id).ToList();
                    refstoryClear_List = InitGameManager.Ins.data_ref_cardCollection_Story.Where(r => r.planet == 130104).ToList();
                    title_Label.text = "크로노스 ";
                    break;
                case PLANET.JUPITER:
                    nowStateQuest_refList = InitGameManager.Ins.data_ref_cardCollection_storycomplete.Where(r => r.planet == 130105).OrderBy(r => r.quest_id).ToList();
                    refstoryClear_List = InitGameManager.Ins.data_ref_cardCollection_Story.Where(r => r.planet == 130105).ToList();
                    title_Label.text = "쥬피터 ";
                    break;
                case PLANET.GAIA:
                    nowStateQuest_refList = InitGameManager.Ins.data_ref_cardCollection_storycomplete.Where(r => r.planet == 130106).OrderBy(r => r.quest_id).ToList();
                    refstoryClear_List = InitGameManager.Ins.data_ref_cardCollection_Story.Where(r => r.planet == 130106).ToList();
                    title_Label.text = "가이아 ";
                    break;
                case PLANET.DIMENTION_CRACK:
                    nowStateQuest_refList = InitGameManager.Ins.data_ref_cardCollection_storycomplete.Where(r => r.planet == 130100).OrderBy(r => r.quest_id).ToList();
                    refstoryClear_List = InitGameManager.Ins.data_ref_cardCollection_Story.Where(r => r.planet == 130100).ToList();
                    title_Label.text = "차원균열 ";
                    break;
            }
        }

        // Must run before Init_Cells, since each cell is initialised with clearQuest_Count.
        InitANDCount_ClearQuest();

        Init_Cells();
    }


    /// <summary>
    /// Adds cells without removing existing grid children, so calling Init_CompleteReward_Popup
    /// twice on one popup leaves both sets of cells in the grid.
    /// </summary>
    void Init_Cells()
    {
        for (int i = 0; i < nowStateQuest_refList.Count; i++)
        {
            GameObject cell = NGUITools.AddChild(completeGrid, PrefabManager.Ins.PF_CardCollectionComplete_Cell);
            cell.AddComponent<CardCollectionCompleteCell_Ctr>();
            cell.GetComponent<CardCollectionCompleteCell_Ctr>().Init_Cell(nowStateQuest_refList[i], clearQuest_Count, (int)CardAndStory);

            // With three or fewer rows, each cell's collider is switched off, so NGUI sends those
            // cells no clicks or drags.
            if(nowStateQuest_refList.Count <= 3)
            {
                cell.collider.enabled = false;
            }
        }

        // repositionNow asks UIGrid to lay out the new children on its next update, and
        // ResetPosition moves the scroll view back to its starting position.
        completeGrid.GetComponent<UIGrid>().repositionNow = true;
        completeList.GetComponent<UIScrollView>().ResetPosition();
    }


    /// <summary>
    /// Starts the cancel sound as a coroutine on this component, then destroys the whole popup
    /// object.
    /// </summary>
    void Click_CloseButton(GameObject go)
    {
        StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_CANCEL));

        Destroy(gameObject);
    }

    /// <summary>
    /// Compares every collection entry with every id in the matching clear list, so the count grows
    /// once per matching pair: a quest_id listed twice in the clear list counts twice. Example: 2
    /// of 3 entries cleared gives a title suffix of (2/3) and 2 / 3 * 100 = 66.67, which N0 formats
    /// as 67%.
    /// </summary>
    void InitANDCount_ClearQuest()
    {

        // Reset so a repeat call does not add onto an earlier total.
        clearQuest_Count = 0;

        if (CardAndStory == CARDANDSTORY.CARD)
        {
            for(int i = 0; i < refcardClear_List.Count; i++)
            {
                for (int j = 0; j < CardCollectionDataManager.Ins.CardClear_List.Count; j++)
                {
                    if(refcardClear_List[i].quest_id == CardCollectionDataManager.Ins.CardClear_List[j])
                    {
                        clearQuest_Count++;
                    }
                }
            }


            // The bracketed hex codes are NGUI colour tags: the cleared count is drawn in yellow
            // and the rest of the text in white.
            title_Label.text += "([FFFE00]" + clearQuest_Count + "[FFFFFF]/" + refcardClear_List.Count() + ")";

            // Both operands are cast to float so the ratio is not truncated to 0 by integer
            // division; with no entries for the planet it computes 0 / 0, which is NaN, so the
            // label shows NaN instead of a percentage.
            collectRate_Label.text = "수집률 [FFFE00]" + ((float)clearQuest_Count / (float)refcardClear_List.Count() * 100f).ToString("N0") + "%";
        }
        else if(CardAndStory == CARDANDSTORY.STORY)
        {
            // Mirrors the card branch using StoryClear_List and refstoryClear_List.
            for (int i = 0; i < refstoryClear_List.Count; i++)
            {
                for (int j = 0; j < CardCollectionDataManager.Ins.StoryClear_List.Count; j++)
                {
                    if (refstoryClear_List[i].quest_id == CardCollectionDataManager.Ins.StoryClear_List[j])
                    {
                        clearQuest_Count++;
                    }
                }
            }

            title_Label.text += "([FFFE00]" + clearQuest_Count + "[FFFFFF]/" + refstoryClear_List.Count() + ")";

            collectRate_Label.text = "수집률 [FFFE00]" + ((float)clearQuest_Count / (float)refstoryClear_List.Count() * 100f).ToString("N0") + "%";
        }
    }
}
