/*
 * Runs a collection popup that lists card or story entries for one of seven planet tabs, six cards
 * or three stories per page. Awake looks up the child widgets by name, hooks up the click handlers
 * and draws the default view: card mode on the first planet tab. Every tab change goes through
 * Init_CollectionPopup. It filters and sorts the shared reference data into the list field for the
 * current mode, then calls that mode's page renderer and the exclamation-mark refresher. The mode,
 * planet, nowPage and maxPage fields are shared state that the handlers set before they call the
 * renderers.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class CardCollectionPopup_Ctr : MonoBehaviour
{
    /// <summary>
    /// Set by the code that opens this popup. It is only read on close, where it is passed to the
    /// operator notice call.
    /// </summary>
    public csLoadMainPage csLoadMainPage { get; set; }

    private GameObject card_Button, story_Button, close_Button;
    /// <summary>
    /// Exclamation-mark children of the two mode tabs, shown or hidden by Init_ExcMark from the
    /// data manager's flags.
    /// </summary>
    private GameObject card_ExcMark, story_ExcMark;
    /// <summary>
    /// Which list the popup shows. CARD is the first member, so it is the field's default and the
    /// popup opens in card mode.
    /// </summary>
    private enum CARDANDSTORY { CARD, STORY }
    private CARDANDSTORY CardAndStory;

    private GameObject ares_Button, mercuria_Button, aphrodite_Button;
    private GameObject cronos_Button, jupiter_Button, gaia_Button;
    private GameObject dimentionCrack_Button;
    private GameObject ares_ExcMark, mercuria_ExcMark, aphrodite_ExcMark;
    private GameObject cronos_ExcMark, jupiter_ExcMark, gaia_ExcMark;
    private GameObject dimentionCrack_ExcMark;
    /// <summary>
    /// Member order matters outside this class: Click_CompleteCollection casts Planet to int, so
    /// ARES is 0 and DIMENTION_CRACK is 6.
    /// </summary>
    private enum PLANET { ARES, MERCURIA, APHRODITE, CRONOS, JUPITER, GAIA, DIMENTION_CRACK }
    /// <summary>
    /// Defaults to ARES, which matches the planet tab Awake highlights.
    /// </summary>
    private PLANET Planet;

    private GameObject cardSection, storySection;

    /// <summary>
    /// The slot arrays are used from index 1, so size 7 holds CardBox1 to CardBox6 and index 0
    /// stays null. The story arrays of size 4 work the same way with StoryBox1 to StoryBox3.
    /// </summary>
    private GameObject[] cardBox = new GameObject[7];
    private GameObject[] storyBox = new GameObject[4];
    /// <summary>
    /// Awake adds one controller per slot at runtime. Each page render passes a data row to the
    /// controllers of the visible slots.
    /// </summary>
    private CardCollectionCardBox_Ctr[] cardBox_Ctr = new CardCollectionCardBox_Ctr[7];
    private CardCollectionStoryBox_Ctr[] storyBox_Ctr = new CardCollectionStoryBox_Ctr[4];

    private GameObject completeCollection_Button;
    private UILabel completeCollectionButton_Label;

    private GameObject previousPage_Button;
    private UILabel page_Label;
    private GameObject nextPage_Button;
    /// <summary>
    /// One-based page number. Every tab click resets it to 1, and only the page buttons move it by
    /// one.
    /// </summary>
    private int nowPage = 1;
    /// <summary>
    /// Recomputed on each page render from the current list's length: six per page for cards, three
    /// for stories.
    /// </summary>
    private int maxPage = 1;

    /// <summary>
    /// Filtered and sorted rows for the current mode and planet. Init_CollectionPopup replaces this
    /// list on each card-mode call, and the page render and completion count read from it.
    /// </summary>
    private List<Model.ref_cardCollection_Card> nowStateCollectionCard_List = new List<Model.ref_cardCollection_Card>();
    private List<Model.ref_cardCollection_Story> nowStateCollectionStory_List = new List<Model.ref_cardCollection_Story>();

    /// <summary>
    /// Finds every widget by its child name under Main and attaches the click handlers, then draws
    /// the default view. If a child is renamed, Transform lookup returns null and the following
    /// .gameObject access throws.
    /// </summary>
    private void Awake()
    {
        Transform mainFrame = transform.FindChild("Main");
        close_Button = mainFrame.FindChild("Close_Button").gameObject;
        UIEventListener.Get(close_Button).onClick = Click_CloseButton;

        card_Button = mainFrame.FindChild("Card_Button").gameObject;
        card_ExcMark = card_Button.transform.FindChild("ExcMark").gameObject;
        UIEventListener.Get(card_Button).onClick = Click_CardButton;

        story_Button = mainFrame.FindChild("Story_Button").gameObject;
        story_ExcMark = story_Button.transform.FindChild("ExcMark").gameObject;
        UIEventListener.Get(story_Button).onClick = Click_StoryButton;

        completeCollection_Button = mainFrame.FindChild("CompleteCollection_Button").gameObject;
        completeCollectionButton_Label = completeCollection_Button.transform.FindChild("CompleteCollection_Label").GetComponent<UILabel>();
        UIEventListener.Get(completeCollection_Button).onClick = Click_CompleteCollection;

        previousPage_Button = mainFrame.FindChild("PreviousPage_Button").gameObject;
        UIEventListener.Get(previousPage_Button).onClick = Click_PreviousPageButton;

        nextPage_Button = mainFrame.FindChild("NextPage_Button").gameObject;
        UIEventListener.Get(nextPage_Button).onClick = Click_NextPageButton;

        page_Label = mainFrame.FindChild("Page_Label").GetComponent<UILabel>();

        Transform planetNameButtons = transform.FindChild("Main").FindChild("PlanetNameButtons");

        ares_Button = planetNameButtons.FindChild("Ares_Button").gameObject;
        ares_ExcMark = ares_Button.transform.FindChild("ExcMark").gameObject;
        UIEventListener.Get(ares_Button).onClick = Click_AresButton;

        mercuria_Button = planetNameButtons.FindChild("Mercuria_Button").gameObject;
        mercuria_ExcMark = mercuria_Button.transform.FindChild("ExcMark").gameObject;
        UIEventListener.Get(mercuria_Button).onClick = Click_MercuriaButton;

        aphrodite_Button = planetNameButtons.FindChild("Aphrodite_Button").gameObject;
        aphrodite_ExcMark = aphrodite_Button.transform.FindChild("ExcMark").gameObject;
        UIEventListener.Get(aphrodite_Button).onClick = Click_AphroditeButton;

        cronos_Button = planetNameButtons.FindChild("Cronos_Button").gameObject;
        cronos_ExcMark = cronos_Button.transform.FindChild("ExcMark").gameObject;
        UIEventListener.Get(cronos_Button).onClick = Click_CronosButton;

        jupiter_Button = planetNameButtons.FindChild("Jupiter_Button").gameObject;
        jupiter_ExcMark = jupiter_Button.transform.FindChild("ExcMark").gameObject;
        UIEventListener.Get(jupiter_Button).onClick = Click_JupiterButton;

        gaia_Button = planetNameButtons.FindChild("Gaia_Button").gameObject;
        gaia_ExcMark = gaia_Button.transform.FindChild("ExcMark").gameObject;
        UIEventListener.Get(gaia_Button).onClick = Click_GaiaButton;

        dimentionCrack_Button = planetNameButtons.FindChild("DimentionCrack_Button").gameObject;
        dimentionCrack_ExcMark = dimentionCrack_Button.transform.FindChild("ExcMark").gameObject;
        UIEventListener.Get(dimentionCrack_Button).onClick = Click_DimentionCrackButton;

        // The card and story sections share the Main frame. The mode tabs keep exactly one of them
        // active.
        Transform cardSectionFrame = transform.FindChild("Main").FindChild("CardSection");
        cardSection = cardSectionFrame.gameObject;

        // Starts at 1 to match the CardBox1 to CardBox6 child names, leaving array slot 0 unused.
        for (int i = 1; i <= 6; i++)
        {
            cardBox[i] = cardSectionFrame.FindChild("CardBox" + i).gameObject;
            cardBox_Ctr[i] = cardBox[i].AddComponent<CardCollectionCardBox_Ctr>();
        }

        Transform storySectionFrame = transform.FindChild("Main").FindChild("StorySection");
        storySection = storySectionFrame.gameObject;

        for (int i = 1; i <= 3; i++)
        {
            storyBox[i] = storySectionFrame.FindChild("StoryBox" + i).gameObject;
            storyBox_Ctr[i] = storyBox[i].AddComponent<CardCollectionStoryBox_Ctr>();
        }

        // Highlights the tabs that match the enum defaults (CARD and ARES) and shows only the card
        // section, so the first render agrees with the visible tabs.
        card_Button.GetComponent<UISprite>().spriteName = "book_tab_1_on";
        ares_Button.GetComponent<UISprite>().spriteName = "book_tab_2_on";
        cardSection.SetActive(true);
        storySection.SetActive(false);
        nowPage = 1;

        // The first render runs last because it needs every lookup and slot controller above to
        // exist.
        Init_CollectionPopup();
    }

    /// <summary>
    /// Picks the reference rows whose planet code matches the selected tab and sorts them by
    /// quest_id. The six named planets sort highest first, DIMENTION_CRACK lowest first. For
    /// example, rows with quest_id 3, 1, 2 list as 3, 2, 1 under ARES but as 1, 2, 3 under
    /// DIMENTION_CRACK. Only the current mode's list is rebuilt; the other list keeps its earlier
    /// contents.
    /// </summary>
    private void Init_CollectionPopup()
    {
        if (CardAndStory == CARDANDSTORY.CARD)
        {
            switch (Planet)
            {
                case PLANET.ARES:
                    // Each planet tab maps to one fixed planet code. Rows carrying a code not
                    // named in this switch never appear under any tab.
                    nowStateCollectionCard_List = InitGameManager.Ins.data_ref_cardCollection_Card.Where(r => r.planet == 130101).OrderByDescending(r => r.quest_id).ToList();
                    break;

                case PLANET.MERCURIA:
                    nowStateCollectionCard_List = InitGameManager.Ins.data_ref_cardCollection_Card.Where(r => r.planet == 130102).OrderByDescending(r => r.quest_id).ToList();
                    break;

                case PLANET.APHRODITE:
                    nowStateCollectionCard_List = InitGameManager.Ins.data_ref_cardCollection_Card.Where(r => r.planet == 130103).OrderByDescending(r => r.quest_id).ToList();
                    break;

                case PLANET.CRONOS:
                    nowStateCollectionCard_List = InitGameManager.Ins.data_ref_cardCollection_Card.Where(r => r.planet == 130104).OrderByDescending(r => r.quest_id).ToList();
                    break;

                case PLANET.JUPITER:
                    nowStateCollectionCard_List = InitGameManager.Ins.data_ref_cardCollection_Card.Where(r => r.planet == 130105).OrderByDescending(r => r.quest_id).ToList();
                    break;

                case PLANET.GAIA:
                    nowStateCollectionCard_List = InitGameManager.Ins.data_ref_cardCollection_Card.Where(r => r.planet == 130106).OrderByDescending(r => r.quest_id).ToList();
                    break;

                case PLANET.DIMENTION_CRACK:
                    // DIMENTION_CRACK alone uses OrderBy, so its list runs from the lowest
                    // quest_id up.
                    nowStateCollectionCard_List = InitGameManager.Ins.data_ref_cardCollection_Card.Where(r => r.planet == 130100).OrderBy(r => r.quest_id).ToList();
                    break;
            }
            // The render must follow the list rebuild, because slot contents, page count and the
            // completion label all read the new list.
            Init_CardPage(nowPage);
        }
        else if (CardAndStory == CARDANDSTORY.STORY)
        {
            switch (Planet)
            {
                case PLANET.ARES:
                    nowStateCollectionStory_List = InitGameManager.Ins.data_ref_cardCollection_Story.Where(r => r.planet == 130101).OrderByDescending(r => r.quest_id).ToList();
                    break;

                case PLANET.MERCURIA:
                    nowStateCollectionStory_List = InitGameManager.Ins.data_ref_cardCollection_Story.Where(r => r.planet == 130102).OrderByDescending(r => r.quest_id).ToList();
                    break;

                case PLANET.APHRODITE:
                    nowStateCollectionStory_List = InitGameManager.Ins.data_ref_cardCollection_Story.Where(r => r.planet == 130103).OrderByDescending(r => r.quest_id).ToList();
                    break;

                case PLANET.CRONOS:
                    nowStateCollectionStory_List = InitGameManager.Ins.data_ref_cardCollection_Story.Where(r => r.planet == 130104).OrderByDescending(r => r.quest_id).ToList();
                    break;

                case PLANET.JUPITER:
                    nowStateCollectionStory_List = InitGameManager.Ins.data_ref_cardCollection_Story.Where(r => r.planet == 130105).OrderByDescending(r => r.quest_id).ToList();
                    break;

                case PLANET.GAIA:
                    nowStateCollectionStory_List = InitGameManager.Ins.data_ref_cardCollection_Story.Where(r => r.planet == 130106).OrderByDescending(r => r.quest_id).ToList();
                    break;

                case PLANET.DIMENTION_CRACK:
                    nowStateCollectionStory_List = InitGameManager.Ins.data_ref_cardCollection_Story.Where(r => r.planet == 130100).OrderBy(r => r.quest_id).ToList();
                    break;
            }
            Init_StoryPage(nowPage);
        }
        // Marks are refreshed after every view change because the planet-tab marks depend on the
        // mode just selected.
        Init_ExcMark();
    }

    /// <summary>
    /// Draws the six card slots for the page in nowPage. maxPage is the list length divided by 6,
    /// rounded up: 13 cards give 13 / 6 + 1 = 3 pages, 12 cards give exactly 2, and an empty list
    /// gives 0 with all slots hidden.
    /// </summary>
    private void Init_CardPage(int page)
    {
        if (nowStateCollectionCard_List.Count() % 6 == 0)
        {
            maxPage = nowStateCollectionCard_List.Count() / 6;
        }
        else
        {
            maxPage = nowStateCollectionCard_List.Count() / 6 + 1;
        }

        // Shows nowPage over maxPage, so a 13-card list on its first page reads 1/3.
        page_Label.text = "페이지 " + nowPage + "/" + maxPage;

        for (int i = 1; i <= 6; i++)
        {
            // Slot i is shown only if the list holds at least (nowPage - 1) * 6 + i rows. With 13
            // cards on page 3, slot 1 needs 13 rows and is shown, while slot 2 needs 14 and is
            // hidden.
            if (nowStateCollectionCard_List.Count() >= (nowPage * 6) - (6 - i))
            {
                cardBox[i].SetActive(true);
                // The same position minus one converts the one-based slot count to a zero-based
                // list index, so slot 1 on page 3 reads row 12.
                cardBox_Ctr[i].Init_CardBox(nowStateCollectionCard_List[(nowPage * 6) - (6 - i) - 1]);
            }
            else
            {
                cardBox[i].SetActive(false);
            }
        }

        // Grey (100, 100, 100) marks a page button with nowhere to go, and white marks a live one.
        // The colour is only visual; the click handlers do their own bounds checks.
        if (nowPage == 1)
        {
            previousPage_Button.GetComponent<UISprite>().color = new Color32(100, 100, 100, 255);
        }
        else
        {
            previousPage_Button.GetComponent<UISprite>().color = new Color32(255, 255, 255, 255);
        }

        // On a single-page list nowPage equals maxPage, so the next button turns grey along with
        // the previous one.
        if (nowPage != maxPage)
        {
            nextPage_Button.GetComponent<UISprite>().color = new Color32(255, 255, 255, 255);
        }
        else if (nowPage == maxPage)
        {
            nextPage_Button.GetComponent<UISprite>().color = new Color32(100, 100, 100, 255);
        }

        // The completion label depends only on the current list, so redrawing it here keeps it in
        // step after each tab change.
        Init_CompleteCollectionButton_Label();
    }

    /// <summary>
    /// Story version of Init_CardPage with three slots per page. For example, 7 stories give 7 / 3
    /// + 1 = 3 pages, and page 3 shows only slot 1, holding row index 6.
    /// </summary>
    private void Init_StoryPage(int page)
    {
        if (nowStateCollectionStory_List.Count() % 3 == 0)
        {
            maxPage = nowStateCollectionStory_List.Count() / 3;
        }
        else
        {
            maxPage = nowStateCollectionStory_List.Count() / 3 + 1;
        }

        page_Label.text = "페이지 " + nowPage + "/" + maxPage;

        for (int i = 1; i <= 3; i++)
        {
            // Slot i on page p needs at least (p - 1) * 3 + i rows. With 7 stories on page 3, slot
            // 1 needs 7 and is shown, while slot 2 needs 8 and is hidden.
            if (nowStateCollectionStory_List.Count() >= (nowPage * 3) - (3 - i))
            {
                storyBox[i].SetActive(true);
                storyBox_Ctr[i].Init_StoryBox(nowStateCollectionStory_List[(nowPage * 3) - (3 - i) - 1]);
            }
            else
            {
                storyBox[i].SetActive(false);
            }
        }

        if (nowPage == 1)
        {
            previousPage_Button.GetComponent<UISprite>().color = new Color32(100, 100, 100, 255);
        }
        else
        {
            previousPage_Button.GetComponent<UISprite>().color = new Color32(255, 255, 255, 255);
        }

        if (nowPage != maxPage)
        {
            nextPage_Button.GetComponent<UISprite>().color = new Color32(255, 255, 255, 255);
        }
        else if (nowPage == maxPage)
        {
            nextPage_Button.GetComponent<UISprite>().color = new Color32(100, 100, 100, 255);
        }

        Init_CompleteCollectionButton_Label();
    }

    /// <summary>
    /// Copies notification flags from CardCollectionDataManager onto the marks. The two mode-tab
    /// marks always follow their own flags. The seven planet-tab marks are one shared set of
    /// objects that read the card flags in card mode and the story flags in story mode, so
    /// switching mode can change which planet tabs show a mark.
    /// </summary>
    public void Init_ExcMark()
    {
        if (CardCollectionDataManager.Ins.excMark_Card == true)
        {
            card_ExcMark.SetActive(true);
        }
        else
        {
            card_ExcMark.SetActive(false);
        }

        if (CardCollectionDataManager.Ins.excMark_Story == true)
        {
            story_ExcMark.SetActive(true);
        }
        else
        {
            story_ExcMark.SetActive(false);
        }

        if (CardAndStory == CARDANDSTORY.CARD)
        {
            if (CardCollectionDataManager.Ins.excMarkCard_Ares == true)
            {
                ares_ExcMark.SetActive(true);
            }
            else
            {
                ares_ExcMark.SetActive(false);
            }

            if (CardCollectionDataManager.Ins.excMarkCard_Mercuria == true)
            {
                mercuria_ExcMark.SetActive(true);
            }
            else
            {
                mercuria_ExcMark.SetActive(false);
            }

            if (CardCollectionDataManager.Ins.excMarkCard_Aphrodite == true)
            {
                aphrodite_ExcMark.SetActive(true);
            }
            else
            {
                aphrodite_ExcMark.SetActive(false);
            }

            if (CardCollectionDataManager.Ins.excMarkCard_Cronos == true)
            {
                cronos_ExcMark.SetActive(true);
            }
            else
            {
                cronos_ExcMark.SetActive(false);
            }

            if (CardCollectionDataManager.Ins.excMarkCard_Jupiter == true)
            {
                jupiter_ExcMark.SetActive(true);
            }
            else
            {
                jupiter_ExcMark.SetActive(false);
            }

            if (CardCollectionDataManager.Ins.excMarkCard_Gaia == true)
            {
                gaia_ExcMark.SetActive(true);
            }
            else
            {
                gaia_ExcMark.SetActive(false);
            }

            if (CardCollectionDataManager.Ins.excMarkCard_DimentionCrack == true)
            {
                dimentionCrack_ExcMark.SetActive(true);
            }
            else
            {
                dimentionCrack_ExcMark.SetActive(false);
            }
        }
        else if (CardAndStory == CARDANDSTORY.STORY)
        {
            // Story mode drives the same seven planet marks, now from the story flags.
            if (CardCollectionDataManager.Ins.excMarkStory_Ares == true)
            {
                ares_ExcMark.SetActive(true);
            }
            else
            {
                ares_ExcMark.SetActive(false);
            }

            if (CardCollectionDataManager.Ins.excMarkStory_Mercuria == true)
            {
                mercuria_ExcMark.SetActive(true);
            }
            else
            {
                mercuria_ExcMark.SetActive(false);
            }

            if (CardCollectionDataManager.Ins.excMarkStory_Aphrodite == true)
            {
                aphrodite_ExcMark.SetActive(true);
            }
            else
            {
                aphrodite_ExcMark.SetActive(false);
            }

            if (CardCollectionDataManager.Ins.excMarkStory_Cronos == true)
            {
                cronos_ExcMark.SetActive(true);
            }
            else
            {
                cronos_ExcMark.SetActive(false);
            }

            if (CardCollectionDataManager.Ins.excMarkStory_Jupiter == true)
            {
                jupiter_ExcMark.SetActive(true);
            }
            else
            {
                jupiter_ExcMark.SetActive(false);
            }

            if (CardCollectionDataManager.Ins.excMarkStory_Gaia == true)
            {
                gaia_ExcMark.SetActive(true);
            }
            else
            {
                gaia_ExcMark.SetActive(false);
            }

            if (CardCollectionDataManager.Ins.excMarkStory_DimentionCrack == true)
            {
                dimentionCrack_ExcMark.SetActive(true);
            }
            else
            {
                dimentionCrack_ExcMark.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Counts the rows of the current list whose quest_id appears in the data manager's clear list
    /// for the same mode, comparing every row against every cleared id. The text uses NGUI colour
    /// tags, so the count shows in yellow and the slash and total in white. For example, 5 cards
    /// with 2 cleared end the label in 2/5.
    /// </summary>
    public void Init_CompleteCollectionButton_Label()
    {
        // Match counter for the active mode. It starts at 0 on every call, so the label never
        // carries over counts from an earlier list.
        int a = 0;
        if (CardAndStory == CARDANDSTORY.CARD)
        {
            for (int i = 0; i < nowStateCollectionCard_List.Count; i++)
            {
                for (int j = 0; j < CardCollectionDataManager.Ins.CardClear_List.Count; j++)
                {
                    if (nowStateCollectionCard_List[i].quest_id == CardCollectionDataManager.Ins.CardClear_List[j])
                    {
                        a++;
                    }
                }
            }

            completeCollectionButton_Label.text = "완성한 컬렉션    [FFFE00]" + a + "[FFFFFF]/" + nowStateCollectionCard_List.Count;
        }
        else if (CardAndStory == CARDANDSTORY.STORY)
        {
            for (int i = 0; i < nowStateCollectionStory_List.Count; i++)
            {
                for (int j = 0; j < CardCollectionDataManager.Ins.StoryClear_List.Count; j++)
                {
                    if (nowStateCollectionStory_List[i].quest_id == CardCollectionDataManager.Ins.StoryClear_List[j])
                    {
                        a++;
                    }
                }
            }

            completeCollectionButton_Label.text = "완성한 컬렉션    [FFFE00]" + a + "[FFFFFF]/" + nowStateCollectionStory_List.Count;
        }
    }

    /// <summary>
    /// Plays the cancel sound and hands the stored main-page reference to the operator notice
    /// popup. It then destroys this popup's GameObject; Unity applies Destroy at the end of the
    /// frame, so the calls before it run on a live object.
    /// </summary>
    private void Click_CloseButton(GameObject go)
    {
        StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_CANCEL));
        OperatorDataManager.Ins.OperatorNoticePopup(csLoadMainPage);
        Destroy(gameObject);
    }

    /// <summary>
    /// Switches to card mode and keeps the selected planet, so the same planet's cards are shown.
    /// nowPage goes back to 1 before the rebuild, because the old page number may be past the end
    /// of the new list. The collider is off during the rebuild and is turned back on afterwards.
    /// </summary>
    private void Click_CardButton(GameObject go)
    {
        go.collider.enabled = false;
        StartCoroutine(EffectManager.Ins.ClickButton(go));
        StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_BUTTON));

        nowPage = 1;
        CardAndStory = CARDANDSTORY.CARD;
        // The _on sprite marks the selected tab and the _b sprite the other one. This is the same
        // card-on state Awake set.
        card_Button.GetComponent<UISprite>().spriteName = "book_tab_1_on";
        story_Button.GetComponent<UISprite>().spriteName = "book_tab_1_b";
        // The page render inside Init_CollectionPopup sets both button colours again afterwards,
        // so its result is what stays on screen.
        previousPage_Button.GetComponent<UISprite>().color = new Color32(100, 100, 100, 255);
        nextPage_Button.GetComponent<UISprite>().color = new Color32(255, 255, 255, 255);
        cardSection.SetActive(true);
        storySection.SetActive(false);
        Init_CollectionPopup();

        go.collider.enabled = true;
    }

    /// <summary>
    /// Story version of Click_CardButton: the planet stays, nowPage returns to 1, and the story
    /// section replaces the card section before the list is rebuilt.
    /// </summary>
    private void Click_StoryButton(GameObject go)
    {
        go.collider.enabled = false;
        StartCoroutine(EffectManager.Ins.ClickButton(go));
        StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_BUTTON));

        nowPage = 1;
        CardAndStory = CARDANDSTORY.STORY;
        card_Button.GetComponent<UISprite>().spriteName = "book_tab_1_b";
        story_Button.GetComponent<UISprite>().spriteName = "book_tab_1_on";
        previousPage_Button.GetComponent<UISprite>().color = new Color32(100, 100, 100, 255);
        nextPage_Button.GetComponent<UISprite>().color = new Color32(255, 255, 255, 255);
        cardSection.SetActive(false);
        storySection.SetActive(true);
        Init_CollectionPopup();

        go.collider.enabled = true;
    }

    /// <summary>
    /// Selects ARES and keeps the current mode. nowPage goes back to 1 because the old page may be
    /// past the new planet's page count. Every planet handler follows this pattern: its own tab
    /// gets the _on sprite and the six others get _b.
    /// </summary>
    private void Click_AresButton(GameObject go)
    {
        go.collider.enabled = false;
        StartCoroutine(EffectManager.Ins.ClickButton(go));
        StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_BUTTON));

        nowPage = 1;
        Planet = PLANET.ARES;
        ares_Button.GetComponent<UISprite>().spriteName = "book_tab_2_on";
        mercuria_Button.GetComponent<UISprite>().spriteName = "book_tab_2_b";
        aphrodite_Button.GetComponent<UISprite>().spriteName = "book_tab_2_b";
        cronos_Button.GetComponent<UISprite>().spriteName = "book_tab_2_b";
        jupiter_Button.GetComponent<UISprite>().spriteName = "book_tab_2_b";
        gaia_Button.GetComponent<UISprite>().spriteName = "book_tab_2_b";
        dimentionCrack_Button.GetComponent<UISprite>().spriteName = "book_tab_2_b";
        Init_CollectionPopup();

        go.collider.enabled = true;
    }

    /// <summary>
    /// Same pattern as Click_AresButton, selecting MERCURIA in the current mode.
    /// </summary>
    private void Click_MercuriaButton(GameObject go)
    {
        go.collider.enabled = false;
        StartCoroutine(EffectManager.Ins.ClickButton(go));
        StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_BUTTON));

        nowPage = 1;
        Planet = PLANET.MERCURIA;
        ares_Button.GetComponent<UISprite>().spriteName = "book_tab_2_b";
        mercuria_Button.GetComponent<UISprite>().spriteName = "book_tab_2_on";
        aphrodite_Button.GetComponent<UISprite>().spriteName = "book_tab_2_b";
        cronos_Button.GetComponent<UISprite>().spriteName = "book_tab_2_b";
        jupiter_Button.GetComponent<UISprite>().spriteName = "book_tab_2_b";
        gaia_Button.GetComponent<UISprite>().spriteName = "book_tab_2_b";
        dimentionCrack_Button.GetComponent<UISprite>().spriteName = "book_tab_2_b";
        Init_CollectionPopup();

        go.collider.enabled = true;
    }

    /// <summary>
    /// Same pattern, selecting APHRODITE; the rebuilt list keeps the highest-first quest_id order.
    /// </summary>
    private void Click_AphroditeButton(GameObject go)
    {
        go.collider.enabled = false;
        StartCoroutine(EffectManager.Ins.ClickButton(go));
        StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_BUTTON));

        nowPage = 1;
        Planet = PLANET.APHRODITE;
        ares_Button.GetComponent<UISprite>().spriteName = "book_tab_2_b";
        mercuria_Button.GetComponent<UISprite>().spriteName = "book_tab_2_b";
        aphrodite_Button.GetComponent<UISprite>().spriteName = "book_tab_2_on";
        cronos_Button.GetComponent<UISprite>().spriteName = "book_tab_2_b";
        jupiter_Button.GetComponent<UISprite>().spriteName = "book_tab_2_b";
        gaia_Button.GetComponent<UISprite>().spriteName = "book_tab_2_b";
        dimentionCrack_Button.GetComponent<UISprite>().spriteName = "book_tab_2_b";
        Init_CollectionPopup();

        go.collider.enabled = true;
    }

    /// <summary>
    /// Same pattern, selecting CRONOS.
    /// </summary>
    private void Click_CronosButton(GameObject go)
    {
        go.collider.enabled = false;
        StartCoroutine(EffectManager.Ins.ClickButton(go));
        StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_BUTTON));

        nowPage = 1;
        Planet = PLANET.CRONOS;
        ares_Button.GetComponent<UISprite>().spriteName = "book_tab_2_b";
        mercuria_Button.GetComponent<UISprite>().spriteName = "book_tab_2_b";
        aphrodite_Button.GetComponent<UISprite>().spriteName = "book_tab_2_b";
        cronos_Button.GetComponent<UISprite>().spriteName = "book_tab_2_on";
        jupiter_Button.GetComponent<UISprite>().spriteName = "book_tab_2_b";
        gaia_Button.GetComponent<UISprite>().spriteName = "book_tab_2_b";
        dimentionCrack_Button.GetComponent<UISprite>().spriteName = "book_tab_2_b";
        Init_CollectionPopup();

        go.collider.enabled = true;
    }

    /// <summary>
    /// Same pattern, selecting JUPITER.
    /// </summary>
    private void Click_JupiterButton(GameObject go)
    {
        go.collider.enabled = false;
        StartCoroutine(EffectManager.Ins.ClickButton(go));
        StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_BUTTON));

        nowPage = 1;
        Planet = PLANET.JUPITER;
        ares_Button.GetComponent<UISprite>().spriteName = "book_tab_2_b";
        mercuria_Button.GetComponent<UISprite>().spriteName = "book_tab_2_b";
        aphrodite_Button.GetComponent<UISprite>().spriteName = "book_tab_2_b";
        cronos_Button.GetComponent<UISprite>().spriteName = "book_tab_2_b";
        jupiter_Button.GetComponent<UISprite>().spriteName = "book_tab_2_on";
        gaia_Button.GetComponent<UISprite>().spriteName = "book_tab_2_b";
        dimentionCrack_Button.GetComponent<UISprite>().spriteName = "book_tab_2_b";
        Init_CollectionPopup();

        go.collider.enabled = true;
    }

    /// <summary>
    /// Same pattern, selecting GAIA.
    /// </summary>
    private void Click_GaiaButton(GameObject go)
    {
        go.collider.enabled = false;
        StartCoroutine(EffectManager.Ins.ClickButton(go));
        StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_BUTTON));

        nowPage = 1;
        Planet = PLANET.GAIA;
        ares_Button.GetComponent<UISprite>().spriteName = "book_tab_2_b";
        mercuria_Button.GetComponent<UISprite>().spriteName = "book_tab_2_b";
        aphrodite_Button.GetComponent<UISprite>().spriteName = "book_tab_2_b";
        cronos_Button.GetComponent<UISprite>().spriteName = "book_tab_2_b";
        jupiter_Button.GetComponent<UISprite>().spriteName = "book_tab_2_b";
        gaia_Button.GetComponent<UISprite>().spriteName = "book_tab_2_on";
        dimentionCrack_Button.GetComponent<UISprite>().spriteName = "book_tab_2_b";
        Init_CollectionPopup();


        go.collider.enabled = true;
    }

    /// <summary>
    /// Same pattern for DIMENTION_CRACK. Init_CollectionPopup sorts this tab's list by ascending
    /// quest_id, unlike the other six tabs.
    /// </summary>
    private void Click_DimentionCrackButton(GameObject go)
    {
        go.collider.enabled = false;
        StartCoroutine(EffectManager.Ins.ClickButton(go));
        StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_BUTTON));

        nowPage = 1;
        Planet = PLANET.DIMENTION_CRACK;
        ares_Button.GetComponent<UISprite>().spriteName = "book_tab_2_b";
        mercuria_Button.GetComponent<UISprite>().spriteName = "book_tab_2_b";
        aphrodite_Button.GetComponent<UISprite>().spriteName = "book_tab_2_b";
        cronos_Button.GetComponent<UISprite>().spriteName = "book_tab_2_b";
        jupiter_Button.GetComponent<UISprite>().spriteName = "book_tab_2_b";
        gaia_Button.GetComponent<UISprite>().spriteName = "book_tab_2_b";
        dimentionCrack_Button.GetComponent<UISprite>().spriteName = "book_tab_2_on";
        Init_CollectionPopup();

        go.collider.enabled = true;
    }

    /// <summary>
    /// Moves one page back in the current mode. The early return on page 1 keeps nowPage from
    /// reaching 0, where the slot index formula would go negative.
    /// </summary>
    private void Click_PreviousPageButton(GameObject go)
    {
        if (nowPage == 1) return;

        go.collider.enabled = false;
        StartCoroutine(EffectManager.Ins.ClickButton(go));
        StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_BUTTON));

        nowPage--;

        // Only the active mode's renderer runs. The other mode's list and slots are left as they
        // are.
        if (CardAndStory == CARDANDSTORY.CARD)
        {
            Init_CardPage(nowPage);
        }
        else if (CardAndStory == CARDANDSTORY.STORY)
        {
            Init_StoryPage(nowPage);
        }

        if (nowPage == 1)
        {
            previousPage_Button.GetComponent<UISprite>().color = new Color32(100, 100, 100, 255);
            nextPage_Button.GetComponent<UISprite>().color = new Color32(255, 255, 255, 255);
        }

        go.collider.enabled = true;
    }

    /// <summary>
    /// Moves one page forward. The early return at maxPage keeps nowPage from going past the last
    /// page, where every slot would be hidden.
    /// </summary>
    private void Click_NextPageButton(GameObject go)
    {
        if (nowPage == maxPage) return;

        go.collider.enabled = false;
        StartCoroutine(EffectManager.Ins.ClickButton(go));
        StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_BUTTON));

        nowPage++;

        if (CardAndStory == CARDANDSTORY.CARD)
        {
            Init_CardPage(nowPage);
        }
        else if (CardAndStory == CARDANDSTORY.STORY)
        {
            Init_StoryPage(nowPage);
        }

        // On the last page, forward is grey and back is white, since any page past the first can
        // go back.
        if (nowPage == maxPage)
        {
            previousPage_Button.GetComponent<UISprite>().color = new Color32(255, 255, 255, 255);
            nextPage_Button.GetComponent<UISprite>().color = new Color32(100, 100, 100, 255);
        }

        go.collider.enabled = true;
    }

    /// <summary>
    /// Opens the completion reward popup under the scene's top panel. Setting transform.parent
    /// keeps the world position and scale, so local scale and position are reset afterwards to fit
    /// the new parent.
    /// </summary>
    private void Click_CompleteCollection(GameObject go)
    {
        go.collider.enabled = false;
        StartCoroutine(EffectManager.Ins.ClickButton(go));
        StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_BUTTON));

        GameObject cardCollectionComplete_Popup = Instantiate(PrefabManager.Ins.PF_CardCollectionComplete_Popup) as GameObject;
        cardCollectionComplete_Popup.transform.parent = SceneManager.Ins.topPanel.transform;
        cardCollectionComplete_Popup.transform.localScale = Vector3.one;
        cardCollectionComplete_Popup.transform.localPosition = Vector3.zero;

        // The controller is added at runtime and then fetched with GetComponentInChildren, which
        // checks the root object first and so returns the one just added. It gets the mode and
        // planet as ints: 0 for card or 1 for story, and 0 for ARES up to 6 for DIMENTION_CRACK.
        cardCollectionComplete_Popup.AddComponent<CardCollectionCompletePopup_Ctr>();
        cardCollectionComplete_Popup.GetComponentInChildren<CardCollectionCompletePopup_Ctr>().Init_CompleteReward_Popup((int)CardAndStory, (int)Planet);

        go.collider.enabled = true;
    }
}
