/*
 * Drives one row of the PVP opponent list. Awake caches the row's labels, icon and buttons and
 * wires the leader-card tap and the battle button. Init_Data then fills the row from one enemy's
 * info and deck and keeps both for the click handlers. The battle button opens a battle-ready
 * screen with the player's selected deck and this enemy's deck, and tapping the card opens a popup
 * that shows the enemy deck.
 */
using UnityEngine;
using State;

public class PVPBattleList_CellCtr : MonoBehaviour {

    private UILabel rank_Label;
    private UILabel nick_Label;
    private UILabel score_Label;
    private UILabel totalPower;

    private UISprite tier_Icon;

    private GameObject pf_CardMini;

    private GameObject battleStart_Button;
    private GameObject underButton_NoVictorySet;
    private UILabel underButton_VictoryLabel;


    private Model.pvpUserInfo thisEnemy_Info;
    private Model.pl_carddeck thisEnemy_CardDeck;

    public delegate void AllButtonsCollider_Off_Delegate();
    public AllButtonsCollider_Off_Delegate allButtonsCollider_Off_Delegate;

    void Awake()
    {
        rank_Label = transform.FindChild("Rank_Label").GetComponent<UILabel>();
        nick_Label = transform.FindChild("Nick_Label").GetComponent<UILabel>();
        score_Label = transform.FindChild("Score_Label").GetComponent<UILabel>();
        
        tier_Icon = transform.FindChild("Tier_Icon").GetComponent<UISprite>();

        pf_CardMini = transform.FindChild("pf_CardMini").gameObject;
        UIEventListener.Get(pf_CardMini).onClick = Click_ViewEnemyDeck;

        battleStart_Button = transform.FindChild("BattleStart_Button").gameObject;
        UIEventListener.Get(battleStart_Button).onClick = Click_BattleStartButton;

        underButton_NoVictorySet = battleStart_Button.transform.FindChild("NoVictory_Set").gameObject;
        underButton_VictoryLabel = battleStart_Button.transform.FindChild("Victory_Label").GetComponent<UILabel>();

        totalPower = transform.FindChild("TotalPower").FindChild("LabelTotalPower").GetComponent<UILabel>();
    }

    /// <summary>
    /// Awake must have run first, because every label, sprite and button used here is cached there.
    /// </summary>
    public void Init_Data(Model.pvpUserInfo info, Model.player_card _thisEnemy_leaderCard, Model.pl_carddeck _thisEnemy_CardDeck)
    {
        tier_Icon.spriteName = PVPDataManager.Ins.TierIcon_Select(info.pvp_score, info.ranking);
        // The Rank label shows player_level, while ranking only feeds the tier icon choice above.
        rank_Label.text = "Rank." + info.player_level;
        nick_Label.text = info.nickname;
        score_Label.text = "점수 : " + info.pvp_score + "점";
        
        // With victory 0 the victory label is hidden and the button stays usable; with victory 1
        // the no-victory set is hidden and the button's collider is disabled and tinted grey (150,
        // 150, 150); any other value changes neither.
        if(info.victory == 0)
        {
            underButton_VictoryLabel.gameObject.SetActive(false);
        }
        else if(info.victory == 1)
        {
            underButton_NoVictorySet.SetActive(false);
            battleStart_Button.collider.enabled = false;
            battleStart_Button.GetComponent<UISprite>().color = new Color32(150, 150, 150, 255);
        }

        thisEnemy_Info = info;

        thisEnemy_CardDeck = _thisEnemy_CardDeck;

        pf_CardMini.AddComponent<CardMiniInfoCtr>().UpdateCardInfo(_thisEnemy_leaderCard);
        // The N0 format prints deck_rank with group separators and no decimals, so 12345 shows as
        // 12,345 in a culture that uses commas.
        totalPower.text = thisEnemy_CardDeck.deck_rank.ToString("N0");
    }

    void Click_BattleStartButton(GameObject go)
    {
        // The collider stays off during the checks so a double tap cannot open two screens; every
        // exit path below turns it back on.
        go.collider.enabled = false;

        StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_BUTTON));

        // A curBattery below 1 blocks the battle, shows a popup and returns early.
        if (UserDataManager.Ins.userData.curBattery < 1)
        {
            PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.NO_MASTER_KEY, null);
            go.collider.enabled = true;
            SceneManager.Ins.WaitSpr_On_Off(false);
            return;
        }

		// selectedPVPCardDeckNo is 1-based, so deck 1 is list index 0; a zero in the deck's first
		// ps_cardUid slot is treated as an empty deck.
		if(PVPDataManager.Ins.pvpCardDeck_List [(int)PVPDataManager.Ins.selectedPVPCardDeckNo - 1].ps_cardUid [0] == 0) 
		{
			PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.PVP_SELECTED_DECK_NO_CARD, null);
			SceneManager.Ins.WaitSpr_On_Off(false);
			go.collider.enabled = true;
			return;
		}

		// The ready screen receives both players' info and both decks, marked with
		// PVP_USER_STATE.Enemy, and is placed under topPanel at its origin with unit scale.
		GameObject PF_PVPBattleReady_Screen = Instantiate(PrefabManager.Ins.PF_PVPBattleReady_Screen) as GameObject;
		PF_PVPBattleReady_Screen.AddComponent<PVPBattleReady_ScreenCtr>().Init_Data(PVPDataManager.Ins.myPVPInfo, thisEnemy_Info, 
		                                                                            PVPDataManager.Ins.pvpCardDeck_List[(int)PVPDataManager.Ins.selectedPVPCardDeckNo - 1],
		                                                                            thisEnemy_CardDeck, PVP_USER_STATE.Enemy);
		PF_PVPBattleReady_Screen.transform.parent = SceneManager.Ins.topPanel.transform;
		PF_PVPBattleReady_Screen.transform.localPosition = Vector3.zero;
		PF_PVPBattleReady_Screen.transform.localScale = Vector3.one;

        go.collider.enabled = true;
    }

    void Click_ViewEnemyDeck(GameObject go)
    {
        // Each tap creates a new popup holding this row's enemy deck, attached under topPanel like
        // the ready screen.
        GameObject PF_PVPViewEnemyDeck_Popup = Instantiate(PrefabManager.Ins.PF_PVPViewEnemyDeck_Popup) as GameObject;
        PF_PVPViewEnemyDeck_Popup.AddComponent<PVPViewEnemyDeck_PopupCtr>().Init_Data(thisEnemy_CardDeck, 0);
        PF_PVPViewEnemyDeck_Popup.transform.parent = SceneManager.Ins.topPanel.transform;
        PF_PVPViewEnemyDeck_Popup.transform.localPosition = Vector3.zero;
        PF_PVPViewEnemyDeck_Popup.transform.localScale = Vector3.one;
    }
}
