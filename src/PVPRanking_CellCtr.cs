/*
 * Drives one row of the PVP ranking list. The row shows either one player's ranking entry or a
 * paging button that loads the neighbouring ten players. Awake resolves the child widgets and
 * wires click handlers, and the owning popup then sets the row up through Init_Data or
 * Init_GetInfoMode, each of which hides the other mode's widgets. A paging click writes
 * PVPDataManager's shared headUser_Num, waits for the ranking reload and calls back through
 * init_UserRanking_List so the popup rebuilds its rows. The leader card fetches that player's deck
 * from the server and opens a deck popup, and the detail button opens a profile popup.
 */
using UnityEngine;
using System.Collections;
using System.Linq;

public class PVPRanking_CellCtr : MonoBehaviour
{
	private GameObject noInfoMode;
    private UISprite tierIcon_Spr;
    private UILabel rankNumber_Label;
    private UILabel nickName;
    private UILabel userRank;
    private UILabel rankPoint_Label;
    private GameObject detailView_Button;

    private GameObject totalPower;
    private UILabel totalPower_Label;

    private UILabel getInfo_Label;

    /// <summary>
    /// Entry shown in data mode; the detail and leader card handlers read its player_uid, so they
    /// rely on Init_Data having run.
    /// </summary>
    private Model.pvpUserInfo user_info;

    public bool get_InfoMode;
    /// <summary>
    /// False marks the upward paging button and true the downward one.
    /// </summary>
    public bool previous_or_Next;
    /// <summary>
    /// Page head this paging cell will request, fixed when Init_GetInfoMode runs.
    /// </summary>
    private int headUser_Num;

    /// <summary>
    /// Assigned by the popup after Init_GetInfoMode; Co_Click_GetRankInfo calls it without a null
    /// check, so a paging cell needs it before it is clicked.
    /// </summary>
    public delegate void Init_UserRanking_List_Delegate();
    public Init_UserRanking_List_Delegate init_UserRanking_List;

    private GameObject pf_CardMini;

    /// <summary>
    /// AddComponent runs Awake on an active object before returning, so these lookups finish before
    /// the caller's Init call. A child name that does not match the cell prefab gives a null
    /// Transform, and the chained access then throws.
    /// </summary>
    void Awake()
    {
        noInfoMode = transform.FindChild("NoInfoMode").gameObject;
        tierIcon_Spr = noInfoMode.transform.FindChild("TierIcon_Spr").GetComponent<UISprite>();
        rankNumber_Label = noInfoMode.transform.FindChild("RankNumber_Label").GetComponent<UILabel>();
        userRank = noInfoMode.transform.FindChild("UserRank").GetComponent<UILabel>();
        nickName = noInfoMode.transform.FindChild("labelNickName").GetComponent<UILabel>();

        totalPower = transform.FindChild("TotalPower").gameObject;
        totalPower_Label = transform.FindChild("TotalPower").FindChild("LabelTotalPower").GetComponent<UILabel>();
        rankPoint_Label = noInfoMode.transform.FindChild("RankPoint_Label").GetComponent<UILabel>();

        pf_CardMini = noInfoMode.transform.FindChild("pf_CardMini").gameObject;
        UIEventListener.Get(pf_CardMini).onClick = Click_LeaderCard;

        detailView_Button = noInfoMode.transform.FindChild("DetailView_Button").gameObject;
        UIEventListener.Get(detailView_Button).onClick = Click_DetailView;

        getInfo_Label = transform.FindChild("GetInfo_Label").GetComponent<UILabel>();
    }
	
	/// <summary>
	/// Turns the cell into a paging button. The target head comes from the shared headUser_Num at
	/// setup time: ten lower for the upward button and ten higher for the downward one. For a
	/// current head of 20, the buttons request 10 and 30. The entry widgets and the total power
	/// block are hidden.
	/// </summary>
	public void Init_GetInfoMode( bool _previous_or_Next )
	{
		previous_or_Next = _previous_or_Next;
        headUser_Num = PVPDataManager.Ins.headUser_Num;

        get_InfoMode = true;

        noInfoMode.SetActive(false);
        totalPower.SetActive(false);
        if( !_previous_or_Next )
        {
            headUser_Num = PVPDataManager.Ins.headUser_Num - 10;
            getInfo_Label.text = "상위 10명 정보 가져오기 ▲";
        }
        else if( _previous_or_Next )
        {
            headUser_Num = PVPDataManager.Ins.headUser_Num + 10;
            getInfo_Label.text = "하위 10명 정보 가져오기 ▼";
        }

        // The whole cell is the click target, so the handler receives this cell's own GameObject.
        UIEventListener.Get(this.gameObject).onClick = Click_GetRankInfo;
	}

	/// <summary>
	/// Fills the entry widgets from one ranking record and hides the paging label. The leader card
	/// is rebuilt as a player_card, with its rarity looked up in the reference card table; Single
	/// throws unless exactly one row has that card id.
	/// </summary>
	public void Init_Data( Model.pvpUserInfo _info )
	{
        user_info = _info;

        tierIcon_Spr.spriteName = PVPDataManager.Ins.TierIcon_Select(user_info.pvp_score, user_info.ranking);
        rankNumber_Label.text = user_info.ranking + "위";
        userRank.text = "[FFFE00]Rank. " + user_info.player_level;
        nickName.text = user_info.nickname;
        rankPoint_Label.text = "점수 : " + user_info.pvp_score.ToString() + "점";

        Model.player_card temp_Model = new Model.player_card();
        temp_Model.card_id = user_info.leader_Card_Id;
        temp_Model.card_level = user_info.leader_Card_Level;
        temp_Model.enhance_cnt = user_info.leader_Card_EnhanceCnt;
        temp_Model.rare_type = InitGameManager.Ins.data_ref_card_list.Where(r => r.card_id == user_info.leader_Card_Id).Single().rare_type;
        pf_CardMini.AddComponent<CardMiniInfoCtr>().UpdateCardInfo(temp_Model);

        // N0 groups thousands with no decimals; for example, 1234567 shows as 1,234,567 under an
        // English culture.
        totalPower_Label.text = _info.deck_rank.ToString("N0");
        getInfo_Label.gameObject.SetActive(false);
	}

	/// <summary>
	/// Disabling the clicked collider blocks repeat requests until the coroutine turns it back on
	/// after the reload, and the wait indicator stays up in the meantime.
	/// </summary>
	void Click_GetRankInfo(GameObject go)
	{
        go.collider.enabled = false;
        StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_BUTTON));
        SceneManager.Ins.WaitSpr_On_Off(true);
        StartCoroutine(Co_Click_GetRankInfo(go));
	}

    /// <summary>
    /// Writing the head into the shared manager before loading lets the rebuilt paging cells
    /// compute their targets from the new page. The callback then destroys and recreates every row
    /// in the grid, this cell included.
    /// </summary>
    IEnumerator Co_Click_GetRankInfo(GameObject go)
    {
        PVPDataManager.Ins.headUser_Num = headUser_Num;
        yield return StartCoroutine(PVPDataManager.Ins.Load_Ranking_List(headUser_Num, 0, 1));
        init_UserRanking_List();
        SceneManager.Ins.WaitSpr_On_Off(false);
        go.collider.enabled = true;
    }

    /// <summary>
    /// Shows the wait indicator and creates the profile popup before its data exists. The coroutine
    /// waits for Init_Profile with the selected player's uid, then hides the indicator and
    /// re-enables the button.
    /// </summary>
    void Click_DetailView( GameObject go )
    {
        go.collider.enabled = false;
        SceneManager.Ins.WaitSpr_On_Off(true);
        StartCoroutine( EffectManager.Ins.ClickButton( go ) );
        GameObject temp_P_Ins = Instantiate(PrefabManager.Ins.PF_Profile_Popup) as GameObject;
        ProfilePopup_Ctr temp_Compo = temp_P_Ins.AddComponent<ProfilePopup_Ctr>();
        StartCoroutine( Co_Click_DetailView( go, temp_Compo ) );
    }
    IEnumerator Co_Click_DetailView( GameObject go, ProfilePopup_Ctr tmpCompo )
    {
        yield return StartCoroutine(tmpCompo.Init_Profile(user_info.player_uid));
        SceneManager.Ins.WaitSpr_On_Off(false);
        go.collider.enabled = true;
    }
    void Click_LeaderCard(GameObject go)
    {
        go.collider.enabled = false;
        StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_BUTTON));
        SceneManager.Ins.WaitSpr_On_Off(true);
        StartCoroutine(Co_Click_LeaderCard(go));
        go.collider.enabled = true;
    }
    /// <summary>
    /// Requests the selected player's PVP deck, rebuilds it as a pl_carddeck plus a list of its
    /// cards, and opens the enemy deck popup with them. The wait indicator is hidden on the success
    /// path and on the final failure path.
    /// </summary>
    IEnumerator Co_Click_LeaderCard(GameObject go)
    {
        yield return null;

        int reconnect_Count = 0;

        int player_uid = UserDataManager.Ins.player_uid;
        string send_url = Define.Ins.serverPath + "page/PVP/Get_PVPUserDeck.aspx";
        WWWForm form = new WWWForm();
        form.AddField("user_puid", user_info.player_uid);

		WWW www          = null;
		string serializeString = string.Empty;
		// At most three requests are sent. Each error waits three seconds and adds one to the
		// count, so failures on attempts one, two and three bring it to 3, show the connection
		// error popup and end the coroutine. Any success breaks out with www holding the response.
		while(reconnect_Count < 3)
		{
			www = new WWW(send_url, form);
			yield return www;
			if(www.error != null)
			{
				yield return new WaitForSeconds(3);
				reconnect_Count++;
				print("reconnect_Count : " + reconnect_Count);
				if( reconnect_Count >= 3)
				{
					PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.PVP_CONNECTION_ERROR, null);
					SceneManager.Ins.WaitSpr_On_Off(false);
					yield break;
				}
			}
			else
				break;
		}
		// The response body is Base64 text wrapping JSON, so it is decoded first and then parsed
		// into a string-keyed dictionary.
		serializeString = Common.Base64Decode(www.text);
		var reader = JsonFx.Json.JsonReader.Deserialize< System.Collections.Generic.Dictionary<string, object> >(serializeString);              

		var pvpDeck = (System.Collections.IList)reader["pvpUserCardDeck"];
		Model.pl_carddeck pvpUserDeck = new Model.pl_carddeck();
		// Only the first deck record is read, and an empty pvpUserCardDeck array makes this index
		// throw. Every field passes through ToString and Convert, so a missing key or a
		// non-numeric value throws before any popup appears.
		System.Collections.IDictionary dataDeck = pvpDeck[0] as System.Collections.IDictionary;
		pvpUserDeck.player_uid          = System.Convert.ToInt32(dataDeck["player_uid"].ToString());
		pvpUserDeck.deck_no             = System.Convert.ToInt32(dataDeck["deck_no"].ToString());
		// Slots 0 through 6 are filled from the ps0 to ps6 keys, so ps_cardUid must already hold
		// seven entries after construction.
		pvpUserDeck.ps_cardUid[0]       = System.Convert.ToInt32(dataDeck["ps0_cardUid"].ToString());
		pvpUserDeck.ps_cardUid[1]       = System.Convert.ToInt32(dataDeck["ps1_cardUid"].ToString());
		pvpUserDeck.ps_cardUid[2]       = System.Convert.ToInt32(dataDeck["ps2_cardUid"].ToString());
		pvpUserDeck.ps_cardUid[3]       = System.Convert.ToInt32(dataDeck["ps3_cardUid"].ToString());
		pvpUserDeck.ps_cardUid[4]       = System.Convert.ToInt32(dataDeck["ps4_cardUid"].ToString());
		pvpUserDeck.ps_cardUid[5]       = System.Convert.ToInt32(dataDeck["ps5_cardUid"].ToString());
		pvpUserDeck.ps_cardUid[6]       = System.Convert.ToInt32(dataDeck["ps6_cardUid"].ToString());
		pvpUserDeck.active_deck         = System.Convert.ToInt32(dataDeck["active_deck"].ToString());
		pvpUserDeck.deck_rank           = System.Convert.ToInt32(dataDeck["deck_rank"].ToString());            
		

		var pvpUserCardList = (System.Collections.IList)reader["pvpUserCardList"];
		System.Collections.Generic.List<Model.player_card>  pvpUserCard_List = new System.Collections.Generic.List<Model.player_card>();
		// One player_card is built per element of pvpUserCardList; the two date fields are parsed
		// with Convert.ToDateTime under the current culture.
		for (int i = 0; i < pvpUserCardList.Count; i++)
		{
			System.Collections.IDictionary data = pvpUserCardList[i] as System.Collections.IDictionary;
			Model.player_card pvpEC = new Model.player_card();
			pvpEC.card_uid              = System.Convert.ToInt32(data["card_uid"].ToString());          
			pvpEC.player_uid            = System.Convert.ToInt32(data["player_uid"].ToString());        
			pvpEC.card_id               = System.Convert.ToInt32(data["card_id"].ToString());           
			pvpEC.origin_id             = System.Convert.ToInt32(data["origin_id"].ToString());         
			pvpEC.rare_type             = System.Convert.ToInt32(data["rare_type"].ToString());         
			pvpEC.attribute             = System.Convert.ToInt32(data["attribute"].ToString());         
			pvpEC.card_level            = System.Convert.ToInt32(data["card_level"].ToString());        
			pvpEC.state_type            = System.Convert.ToInt32(data["state_type"].ToString());
            pvpEC.enhance_cnt           = System.Convert.ToInt32(data["enhance_cnt"].ToString());       
			pvpEC.enhance_bpoint        = System.Convert.ToInt32(data["enhance_bpoint"].ToString());    
			pvpEC.cur_exp               = System.Convert.ToInt32(data["cur_exp"].ToString());           
			pvpEC.atk                   = System.Convert.ToInt32(data["atk"].ToString());               
			pvpEC.def                   = System.Convert.ToInt32(data["def"].ToString());               
			pvpEC.hp                    = System.Convert.ToInt32(data["hp"].ToString());                
			pvpEC.speed                 = System.Convert.ToInt32(data["speed"].ToString());             
			pvpEC.cri                   = System.Convert.ToInt32(data["cri"].ToString());               
			pvpEC.awake_point_date      = System.Convert.ToDateTime(data["awake_point_date"].ToString());
            pvpEC.awake_point           = System.Convert.ToInt32(data["awake_point"].ToString());       
			pvpEC.skill1_id             = System.Convert.ToInt32(data["skill1_id"].ToString());         
			pvpEC.skill1_level          = System.Convert.ToInt32(data["skill1_level"].ToString());       
			pvpEC.skill2_id             = System.Convert.ToInt32(data["skill2_id"].ToString());         
			pvpEC.skill2_level          = System.Convert.ToInt32(data["skill2_level"].ToString());      
			pvpEC.support_card          = System.Convert.ToInt32(data["support_card"].ToString());      
			pvpEC.passive_skill_id      = System.Convert.ToInt32(data["passive_skill_id"].ToString());
            pvpEC.equipment_weapon      = System.Convert.ToInt32(data["equipment_weapon"].ToString());   
			pvpEC.equipment_defense     = System.Convert.ToInt32(data["equipment_defense"].ToString());  
			pvpEC.equipment_accessory1  = System.Convert.ToInt32(data["equipment_accessory1"].ToString());
            pvpEC.equipment_accessory2  = System.Convert.ToInt32(data["equipment_accessory2"].ToString()); 
			pvpEC.getTime               = System.Convert.ToDateTime(data["getTime"].ToString());        
			pvpEC.checkCard             = System.Convert.ToInt32(data["checkCard"].ToString());         
            pvpEC.leader_skill          = System.Convert.ToInt32(data["leader_skill"].ToString());               
            pvpEC.equipment_helmet      = System.Convert.ToInt32(data["equipment_helmet"].ToString());   
            pvpEC.equipment_gloves      = System.Convert.ToInt32(data["equipment_gloves"].ToString());   

            pvpUserCard_List.Add(pvpEC);
		}
		// The popup is parented under the scene's top panel, then placed at that panel's origin at
		// unit scale.
		GameObject tmpPopup = Instantiate(PrefabManager.Ins.PF_PVPViewEnemyDeck_Popup) as GameObject;
		tmpPopup.AddComponent<PVPViewEnemyDeck_PopupCtr>().Init_DataForRankingPopup(pvpUserDeck, pvpUserCard_List);
		tmpPopup.transform.parent = SceneManager.Ins.topPanel.transform;
		tmpPopup.transform.localPosition = Vector3.zero;
		tmpPopup.transform.localScale = Vector3.one;

		SceneManager.Ins.WaitSpr_On_Off(false);
    }
}
