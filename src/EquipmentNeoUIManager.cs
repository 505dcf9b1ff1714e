/*
 * Runs the equipment screen for one card: six slot icons around the card, a paged 3 by 4 grid of
 * the player's unattached equipment, stat labels, set-effect markers, and the sell and level-up
 * selection modes. Awake finds the scene objects and builds every icon once.
 * Init_EnterEquipmentNeoInven must then run with a card before the slots or grid show anything,
 * because it sets base_card, the filtered list and the page count that the other methods read.
 * Each icon click goes through Click_EquNeoIcon, which chooses a handler from the icon's state and
 * from EquNeo_Inven_Mode. The Init_After coroutines rewrite the shared card and equipment lists
 * after a sale, attach, detach, enhance or expansion, then re-sort and redraw the open page, the
 * slots and the stats.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using Model;

/// <summary>
/// All screen state lives in fields, and the methods pass it along through base_card,
/// noReinfoceEquipmentNeoList, nowPagenum, maxPagenum, mequNeoList_ForSell, equNeoInfoPopUp and
/// EquNeo_Inven_Mode rather than through parameters.
/// </summary>
public class EquipmentNeoUIManager : MonoBehaviour {

    // 최대 25페이지까지만 존재한다
    const int MAX_INVENPAGE_NUM = 25;
    // 인벤내 보여지는 장비 갯수
    public int pabeView_MaxCount = 12;
    /// <summary>
    /// Controller of the most recently clicked icon. Click_EquNeoIcon sets it before dispatching,
    /// and the three mode handlers read it instead of the go they receive.
    /// </summary>
    EquipmentNeoIconCtr equNeoIcon_Ctr;	//함수에서 보내줌.

    #region 기본 카드 강화창에 들어있는 변수
    // 기본 카드 강화창에 들어있는 변수
    Model.player_card base_card = null; //장비를 장착할 기본 카드 정보
    GameObject pf_Card;//강화 대상 카드만 보여줌
    /// <summary>
    /// Icons per page. It sizes invenIcon and matches the 3 rows by 4 columns laid out in Awake. It
    /// also turns a 1-based page number into a list offset as page * 12 - 12.
    /// </summary>
    const int PAGEVIEW_MAXCOUNT = 12; //한 페이지에 표시 할 장비아이콘 갯수
    
    // 기본카드 정보에 들어있는 장비강화 반영한 스텟정보
    UILabel atkBase_Label;
    UILabel defBase_Label;
    UILabel hpBase_Label;
    UILabel criBase_Label;
    UILabel speedBase_Label;
    /// <summary>
    /// Card totals from the last Init_CardStatLabels run: base plus enhance plus equipment for
    /// attack, defense and HP, and base plus equipment for critical and speed. Each info popup
    /// opened in normal mode receives them.
    /// </summary>
    EquNeo_stat saveCardStat = new EquNeo_stat();
    // 장비강화 반영한 점멸 스텟정보
    UILabel atkEqu_Label;
    UILabel defEqu_Label;
    UILabel hpEqu_Label;
    UILabel criEqu_Label;
    UILabel spdEqu_Label;

    //기본카드 강화칸에 있는 6개
    GameObject reinforceHelmet;
    GameObject reinforceDefense;
    GameObject reinforceGloves;
    GameObject reinforceWeapon;
    GameObject reinforceRing;
    GameObject reinforcePendant;

    // 기본카드 강화창에 있는 세트 효과 명시
    UILabel[] setEffectMarking_Label = new UILabel[3];
    UISprite[] setEffectMarking_IconSpr = new UISprite[3];
    #endregion

    #region 장비목록 들어있는 변수
    //인벤 변수
    int total_PlayerEquNeoInvenCount;    // 보유하고 있는 전체 장비목록 갯수
    /// <summary>
    /// The 1-based page currently drawn. Init_InvenPage does not store the page it draws, so the
    /// entry call, the sort click and the page buttons set this field themselves.
    /// </summary>
    public int nowPagenum = 1;              // 현재 페이지 값
    UILabel page_Label;                     // 페이지 텍스트  

    /// <summary>
    /// Twelve grid icons created once in Awake. Init_InvenPage rebinds them to whichever page is
    /// shown instead of creating an icon per item.
    /// </summary>
    public GameObject[] invenIcon;            // 인벤목록에 보여줄 Icon들
    /// <summary>
    /// A single highlight marker moved onto the selected grid icon. Setting its local x to 500
    /// takes it off the grid, which spans x -180 to 180.
    /// </summary>
    GameObject yellowSelectedEffect;        // 선택된 장비 표시 효과

    GameObject sellBundle_Button;           // 일괄 판매 버튼
    GameObject sellSelect_Button;           // 선택 판매 버튼
    GameObject sellCancel_Button;           // 선택 판매 취소 버튼
    GameObject sellConfirm_Button;          // 선택 판매 확인 버튼

    GameObject page_LeftButton;             // 인벤목록페이지 왼쪽
    GameObject page_RightButton;            // 인벤목록페이지 오른쪽
    #endregion
    
    #region 목록 기능
    // 판매, 레벨팝업중인지 기본상태인지 판단용 변수
    public State.EQUNEO_INVEN_MODE EquNeo_Inven_Mode = State.EQUNEO_INVEN_MODE.NOMAL;
    bool SELECT_SELLMODE = false;		    //true이면 판매선택 false이면 판매선택이 아닌거
    public bool SELECT_LVUPMODE = false;    //true이면 레벨선택 false이면 레벨선택이 아닌거
	
	//정렬 관리 팝업
	public GameObject popUpListForSort;
	UILabel popUpListForSort_Label;
    
    // 인벤토리상의 거래버튼(이름아님) 눌렸을시 나오는 장비 정보창
    GameObject equNeoInfoPopUp;
    #endregion
    
    #region 미니팝업
    //거래버튼 미니팝업
    public int MAX_SELL_NUM = 20;           // 한번에 판매 가능한 최대 갯수
    /// <summary>
    /// Equipment picked in selection sell mode, capped at MAX_SELL_NUM entries. Init_InvenPage
    /// reads it to restore check marks when the page changes. It is cleared on entry, on cancel and
    /// after a sale.
    /// </summary>
    List<Model.player_equipmentNeo> mequNeoList_ForSell = new List<Model.player_equipmentNeo>();	//판매리스트 추가
    
    // 강화 버튼 미니팝업
    GameObject equNeoEnhancePopup;

    // 거래버튼 미니팝업 부모
    GameObject pf_EquNeoSell_miniPopup;
    // 인벤토리 확장 클릭시 미니팝업
    GameObject pf_EquNeoInvenExpend_miniPopup;

	//레벨업버튼 미니팝업 부모
    public GameObject pf_EquNeoLvUp_Popup;
    /// <summary>
    /// Must be assigned before EquNeo_Inven_Mode becomes LVUP, since in that mode both
    /// Init_InvenPage and the level-up click handler read its mainEquNeo and its offering list.
    /// </summary>
    public EquipmentNeoLevelUpPopupCtr EquNeoLvUpPopup_Ctr;
    #endregion
    #region 리스트를 담을 변수
    // 장비 리스트 -> 강화된장비를 제외하고
    List<Model.player_equipmentNeo> noReinfoceEquipmentNeoList = new List<Model.player_equipmentNeo>();

    // 한 구역에 들어가는 최대 페이지 수
    int maxPagenum = 11;
    #endregion
    /// <summary>
    /// Runs once to cache labels and buttons by child path and to build all icons from the shared
    /// prefab. If a child is renamed or missing, FindChild returns null and the next chained call
    /// throws here, before any entry call.
    /// </summary>
    void Awake() {
        #region 기본 카드 강화창에 들어있는 변수 초기화
        //기본 카드 강화창에 들어있는 변수 초기화
        pf_Card = transform.FindChild("CardPanel").FindChild("pf_Card").gameObject;
        // The card preview's controller is added here so that Init_EnterEquipmentNeoInven can call
        // UpdateCardInfo on it.
        pf_Card.AddComponent<CardFrontInfoCtr>();


        // Each stat row holds two labels: the Base label gets the total and the Equ label gets the
        // equipment bonus. Init_CardStatLabels writes both.
        Transform statInfo_Transform = transform.FindChild("CardPanel").FindChild("StatInfo");
        atkBase_Label = statInfo_Transform.FindChild("Atk").FindChild("AtkBase_Label").GetComponent<UILabel>();
        defBase_Label = statInfo_Transform.FindChild("Def").FindChild("DefBase_Label").GetComponent<UILabel>();
        hpBase_Label = statInfo_Transform.FindChild("Hp").FindChild("HpBase_Label").GetComponent<UILabel>();
        criBase_Label = statInfo_Transform.FindChild("Cri").FindChild("CriBase_Label").GetComponent<UILabel>();
        speedBase_Label = statInfo_Transform.FindChild("Spd").FindChild("SpdBase_Label").GetComponent<UILabel>();

        atkEqu_Label = statInfo_Transform.FindChild("Atk").FindChild("AtkEqu_Label").GetComponent<UILabel>();
        defEqu_Label = statInfo_Transform.FindChild("Def").FindChild("DefEqu_Label").GetComponent<UILabel>();
        hpEqu_Label = statInfo_Transform.FindChild("Hp").FindChild("HpEqu_Label").GetComponent<UILabel>();
        criEqu_Label = statInfo_Transform.FindChild("Cri").FindChild("CriEqu_Label").GetComponent<UILabel>();
        spdEqu_Label = statInfo_Transform.FindChild("Spd").FindChild("SpdEqu_Label").GetComponent<UILabel>();


        Transform equipmentSlotTransform = transform.FindChild("CardPanel").FindChild("EquipmentSlot");

        // One slot icon per equipment type is instantiated into its slot sprite, with scale and
        // position reset so it sits at the slot centre. Slot icons share Click_EquNeoIcon with the
        // grid icons, and the icon's own state tells the clicks apart.
        reinforceHelmet = Instantiate(PrefabManager.Ins.PF_EquipmentNeoIcon) as GameObject;
        reinforceHelmet.transform.parent = equipmentSlotTransform.FindChild("HelmetSlotSprite").transform;
        reinforceHelmet.transform.localScale = Vector3.one;
        reinforceHelmet.transform.localPosition = Vector3.zero;
        reinforceHelmet.name = "PF_EquipmentNeoIcon_Helmet";
        reinforceHelmet.AddComponent<EquipmentNeoIconCtr>();
        UIEventListener.Get(reinforceHelmet).onClick = Click_EquNeoIcon;

        reinforceDefense = Instantiate(PrefabManager.Ins.PF_EquipmentNeoIcon) as GameObject;
        reinforceDefense.transform.parent = equipmentSlotTransform.FindChild("DefenseSlotSprite").transform;
        reinforceDefense.transform.localScale = Vector3.one;
        reinforceDefense.transform.localPosition = Vector3.zero;
        reinforceDefense.name = "PF_EquipmentNeoIcon_Defense";
        reinforceDefense.AddComponent<EquipmentNeoIconCtr>();
        UIEventListener.Get(reinforceDefense).onClick = Click_EquNeoIcon;

        reinforceGloves = Instantiate(PrefabManager.Ins.PF_EquipmentNeoIcon) as GameObject;
        reinforceGloves.transform.parent = equipmentSlotTransform.FindChild("GlovesSlotSprite").transform;
        reinforceGloves.transform.localScale = Vector3.one;
        reinforceGloves.transform.localPosition = Vector3.zero;
        reinforceGloves.name = "PF_EquipmentNeoIcon_Gloves";
        reinforceGloves.AddComponent<EquipmentNeoIconCtr>();
        UIEventListener.Get(reinforceGloves).onClick = Click_EquNeoIcon;

        reinforceWeapon = Instantiate(PrefabManager.Ins.PF_EquipmentNeoIcon) as GameObject;
        reinforceWeapon.transform.parent = equipmentSlotTransform.FindChild("WeaponSlotSprite").transform;
        reinforceWeapon.transform.localScale = Vector3.one;
        reinforceWeapon.transform.localPosition = Vector3.zero;
        reinforceWeapon.name = "PF_EquipmentNeoIcon_Weapon";
        reinforceWeapon.AddComponent<EquipmentNeoIconCtr>();
        UIEventListener.Get(reinforceWeapon).onClick = Click_EquNeoIcon;

        reinforceRing = Instantiate(PrefabManager.Ins.PF_EquipmentNeoIcon) as GameObject;
        reinforceRing.transform.parent = equipmentSlotTransform.FindChild("RingSlotSprite").transform;
        reinforceRing.transform.localScale = Vector3.one;
        reinforceRing.transform.localPosition = Vector3.zero;
        reinforceRing.name = "PF_EquipmentNeoIcon_Ring";
        reinforceRing.AddComponent<EquipmentNeoIconCtr>();
        UIEventListener.Get(reinforceRing).onClick = Click_EquNeoIcon;

        reinforcePendant = Instantiate(PrefabManager.Ins.PF_EquipmentNeoIcon) as GameObject;
        reinforcePendant.transform.parent = equipmentSlotTransform.FindChild("PendantSlotSprite").transform;
        reinforcePendant.transform.localScale = Vector3.one;
        reinforcePendant.transform.localPosition = Vector3.zero;
        reinforcePendant.name = "PF_EquipmentNeoIcon_Pendant";
        reinforcePendant.AddComponent<EquipmentNeoIconCtr>();
        UIEventListener.Get(reinforcePendant).onClick = Click_EquNeoIcon;

        // The three markers are indexed like CardDataManager.Apply_setEffect_id, so marker i shows
        // that array's i-th entry.
        setEffectMarking_Label[0] = equipmentSlotTransform.FindChild("SetEffect1Marking").FindChild("Label").GetComponent<UILabel>();
        setEffectMarking_Label[1] = equipmentSlotTransform.FindChild("SetEffect2Marking").FindChild("Label").GetComponent<UILabel>();
        setEffectMarking_Label[2] = equipmentSlotTransform.FindChild("SetEffect3Marking").FindChild("Label").GetComponent<UILabel>();

        setEffectMarking_IconSpr[0] = equipmentSlotTransform.FindChild("SetEffect1Marking").FindChild("Icon").GetComponent<UISprite>();
        setEffectMarking_IconSpr[1] = equipmentSlotTransform.FindChild("SetEffect2Marking").FindChild("Icon").GetComponent<UISprite>();
        setEffectMarking_IconSpr[2] = equipmentSlotTransform.FindChild("SetEffect3Marking").FindChild("Icon").GetComponent<UISprite>();

        // The click is bound to the marker's parent object. Click_SetEffectMark goes back down to
        // the Icon child to read the set id, which is stored as the sprite name.
        UIEventListener.Get(setEffectMarking_IconSpr[0].transform.parent.gameObject).onClick = Click_SetEffectMark;
        UIEventListener.Get(setEffectMarking_IconSpr[1].transform.parent.gameObject).onClick = Click_SetEffectMark;
        UIEventListener.Get(setEffectMarking_IconSpr[2].transform.parent.gameObject).onClick = Click_SetEffectMark;
        #endregion
        #region 목록 칸 초기화

        //장비창 모드 초기화 =  일반모드
        EquNeo_Inven_Mode = State.EQUNEO_INVEN_MODE.NOMAL;


		//상단
        page_Label = transform.FindChild("EquipmentNeoInvenPanel").FindChild("PageControl").FindChild("Page_Label").GetComponent<UILabel>();
        popUpListForSort = transform.FindChild("EquipmentNeoInvenPanel").FindChild("GameObjectForSort").FindChild("SortEquNeoList").gameObject;
        // The sort controller is given its popup list component here.
        popUpListForSort.GetComponent<EquipmentNeoListSortCtr>().equipmentNeoSortType = popUpListForSort.GetComponent<UIPopupList>();
        popUpListForSort_Label = popUpListForSort.transform.FindChild("Label").GetComponent<UILabel>();
        

		//중단
        Transform equCellSet_Transform = transform.FindChild("EquipmentNeoInvenPanel").FindChild("EquCellSet");
        // Grid icons are scaled to 1.3 and named with their index; the next loop sets their
        // positions.
        invenIcon = new GameObject[PAGEVIEW_MAXCOUNT];

        for (int i = 0; i < PAGEVIEW_MAXCOUNT; i++) {
            invenIcon[i] = Instantiate(PrefabManager.Ins.PF_EquipmentNeoIcon) as GameObject;
            invenIcon[i].transform.parent = equCellSet_Transform;
            invenIcon[i].transform.localScale = new Vector3(1.3f, 1.3f, 1f);
            invenIcon[i].name = "PF_EquipmentNeoIcon" + i;
            invenIcon[i].AddComponent<EquipmentNeoIconCtr>();
            UIEventListener.Get(invenIcon[i]).onClick = Click_EquNeoIcon;
        }
        
        // Lays out the 12 icons row by row at 120-unit spacing, with icon n in row n / 4 and
        // column n % 4. Icon 5 goes to x = -180 + 1*120 = -60, y = 110 - 1*120 = -10, and the last
        // icon goes to (180, -130).
        int x = -180;   //x 시작점
        int y = 110;   //y 시작점
        int n = 0;
        for (int i = 0; i < 3; i++) {
            for (int j = 0; j < 4; j++) {
                invenIcon[n].transform.localPosition = new Vector3(x + j * 120, y + i * -120, 0);
                n++;
            }
        }

        // The highlight is a child of the cell set, so moving it by world position onto an icon
        // keeps it inside the grid panel.
        yellowSelectedEffect = equCellSet_Transform.FindChild("YellowSelectedEffect").gameObject;


		//하단
        Transform buttonSetTransform = transform.FindChild("EquipmentNeoInvenPanel").FindChild("ButtonSet");
        sellBundle_Button = buttonSetTransform.FindChild("SellBundle_Button").gameObject;  
        sellSelect_Button = buttonSetTransform.FindChild("SellSelect_Button").gameObject;  
        sellCancel_Button = buttonSetTransform.FindChild("SellCancel_Button").gameObject;  
        sellConfirm_Button = buttonSetTransform.FindChild("SellConfirm_Button").gameObject;  

        // Bundle and select are shown in normal mode. Cancel and confirm replace them while
        // selection sell mode is on.
        UIEventListener.Get(sellBundle_Button).onClick = Click_SellBundleButton;  
        UIEventListener.Get(sellSelect_Button).onClick = Click_SellSelectButton;   
        UIEventListener.Get(sellCancel_Button).onClick = Click_SelectSellCancelButton;  
        UIEventListener.Get(sellConfirm_Button).onClick = Click_SelectSellConfirmButton;


		//페이지설정 버튼
        Transform pageControlTransform = transform.FindChild("EquipmentNeoInvenPanel").FindChild("PageControl");
        page_LeftButton = pageControlTransform.FindChild("Left_Button").gameObject;
        page_RightButton = pageControlTransform.FindChild("Right_Button").gameObject;

        UIEventListener.Get(page_LeftButton).onClick = Click_PageLeftButton;
        UIEventListener.Get(page_RightButton).onClick = Click_PageRightButton;
        #endregion
        #region 강화 버튼 클릭시 나오는 미니팝업 초기화
        //강화 버튼 클릭시 나오는 미니팝업 초기화
        equNeoEnhancePopup = transform.FindChild("EquNeoEnhance_PopUp").gameObject;
        // The enhance popup already exists in the scene as a child. Here it only gets its
        // controller and is centred, and Init_EnterEquipmentNeoInven hides it.
        equNeoEnhancePopup.AddComponent<EquipmentNeoEnhancePopupCtr>();
        equNeoEnhancePopup.transform.localPosition = Vector3.zero; 
        #endregion

        transform.localPosition = new Vector3(-10, 30, 0);
    }

    #region 강화창 들어가면 초기화 해야 하는 것
    //장비강화창 들어가면 초기화 해야 하는 것 - InGameManager.Ins.card_inven_Panel_Script 에서 작동
	public void Init_EnterEquipmentNeoInven(Model.player_card cardInfo)
    {
        #region 장비강화창 처음들어왔을때 이것저것 초기화
        //새로고침칸
        EquipmentDataManager.Ins.plCardAfterEquipment = cardInfo;
        // Entry point for a card. The card is stored on EquipmentDataManager before this check, so
        // a null call still records null there but leaves the screen untouched. Otherwise the
        // order matters: base_card must be set before Init_CardStatLabels reads it, and the
        // filtered list must be rebuilt before Init_ListSort and Init_InvenPage index it.
        if (cardInfo == null) {
            return;
        }

        // Each time a card is opened, the enhance popup is hidden and the mode goes back to
        // normal.
        equNeoEnhancePopup.SetActive(false);

        EquNeo_Inven_Mode = State.EQUNEO_INVEN_MODE.NOMAL;

        base_card = cardInfo;


        pf_Card.GetComponent<CardFrontInfoCtr>().UpdateCardInfo(cardInfo);

        // Fills the six slot icons from the card's equipment uid fields.
        Init_ReinforceEquipment(cardInfo);
        Model.ref_card refcard = InitGameManager.Ins.data_ref_card_list.Where(r => r.card_id == base_card.card_id).Single();
        Init_CardStatLabels();
        Init_SetEffectMark();
        #endregion
        #region 목록 처음들어왔을때 이것저것 초기화
        //페이지 중 마지막숫자
        //보유장비보다 페이지 칸이 느리다면 초과된 페이지는 갯수가 안쌓이니 초과되는 값만큼 맞춰준다.
        maxPagenum = UserDataManager.Ins.userData.equInvenCnt / PAGEVIEW_MAXCOUNT + 1;
        // The last page comes from the slot count, 12 per page plus one: 30 slots give 30 / 12 + 1
        // = 3. When the player owns more items than slots, the item count decides instead, and
        // that count includes items attached to cards: 40 items with 30 slots give 40 / 12 + 1 =
        // 4. The result is capped at MAX_INVENPAGE_NUM, which is 25.
        if (UserDataManager.Ins.userData.equInvenCnt < EquipmentDataManager.Ins.playerEquipmentNeoList.Count) {
            maxPagenum = EquipmentDataManager.Ins.playerEquipmentNeoList.Count / PAGEVIEW_MAXCOUNT + 1;
        }
        if (MAX_INVENPAGE_NUM < maxPagenum) {
            maxPagenum = MAX_INVENPAGE_NUM;
        }

        // Init_InvenPage writes the same label again when it draws page 1 below.
        page_Label.text = " 1 / " + maxPagenum;
        
        sellBundle_Button.SetActive(true);
        sellSelect_Button.SetActive(true);
        sellCancel_Button.SetActive(false);
        sellConfirm_Button.SetActive(false);
        
        // Only equipment whose card_reinforced is 0 goes in the grid. An attached item stores the
        // uid of its card in that field, as Init_AfterReinforce sets.
        noReinfoceEquipmentNeoList = EquipmentDataManager.Ins.playerEquipmentNeoList.Where(r => r.card_reinforced == 0).ToList();
        
        nowPagenum = 1;
        Init_ListSort();
        Init_InvenPage(1);
        
        // Page 1 is shown, so the left button is greyed and its collider turned off. The right
        // button is enabled whatever maxPagenum is.
        page_LeftButton.GetComponent<UISprite>().color = new Color(0.5f, 0.5f, 0.5f);
        page_LeftButton.collider.enabled = false;
        page_RightButton.GetComponent<UISprite>().color = new Color(1f, 1f, 1f);
        page_RightButton.collider.enabled = true;


        // Clears the check marks and the sell list so that no selection carries over from an
        // earlier visit.
        for (int i = 0; i < PAGEVIEW_MAXCOUNT; i++) {
            invenIcon[i].GetComponent<EquipmentNeoIconCtr>().sellCheck_Spr.SetActive(false);
        }
        mequNeoList_ForSell.Clear();
        #endregion
    }

    //장비강화창 들어가면 카드스텟 초기화
    void Init_CardStatLabels() {
        
        // Single throws unless exactly one reference card has this card_id. The equipment bonus
        // then comes from CardDataManager.CalCulateEquNeoStat for the card and its reference row.
        Model.ref_card refcard = InitGameManager.Ins.data_ref_card_list.Where(r => r.card_id == base_card.card_id).Single();

        #region 강화할 카드 정보창 아래에 각스텟 보여줌 - 강화할 카드에 열백장비 정보를 더해
        #region 스텟의 변화량 정보를 담는 곳
        EquNeo_stat equCardStat = new EquNeo_stat();
        equCardStat = CardDataManager.Ins.CalCulateEquNeoStat(base_card, refcard, null);
        #endregion

        #region 각 스텟 현재 변화량 표시 라벨
        //현재 변화상황을 표시
        atkEqu_Label.text = "(+"+equCardStat.atk.ToString("N0")+")";
        defEqu_Label.text = "(+"+equCardStat.def.ToString("N0")+")";
        hpEqu_Label.text = "(+"+equCardStat.hp.ToString("N0")+")";
        criEqu_Label.text = "(+"+equCardStat.cri.ToString("N0")+")";
        spdEqu_Label.text = "(+"+equCardStat.speed.ToString("N0")+")";
        #endregion

        #region 각 스텟 현재 표시 라벨  (기존스텟 + 장비스텟)
        //변화상황반영된 스텟 형성
        if (equCardStat.atk == 0) {
            atkBase_Label.text = "[FFFFFF]"+(base_card.basicAtk + base_card.enhanceAtk + equCardStat.atk).ToString("N0");
        }
        else {
            atkBase_Label.text = "[00A5FF]" + (base_card.basicAtk + base_card.enhanceAtk + equCardStat.atk).ToString("N0");
        }

        if (equCardStat.def == 0) {
            defBase_Label.text = "[FFFFFF]" + (base_card.basicDef + base_card.enhanceDef + equCardStat.def).ToString("N0");
        }
        else {
            defBase_Label.text = "[00A5FF]" + (base_card.basicDef + base_card.enhanceDef + equCardStat.def).ToString("N0");
        }

        if (equCardStat.hp == 0) {
            hpBase_Label.text = "[FFFFFF]" + (base_card.basicHp + base_card.enhanceHp + equCardStat.hp).ToString("N0");
        }
        else {
            hpBase_Label.text = "[00A5FF]" + (base_card.basicHp + base_card.enhanceHp + equCardStat.hp).ToString("N0");
        }

        if (equCardStat.cri == 0) {
            criBase_Label.text = "[FFFFFF]" + (base_card.basicCri + equCardStat.cri).ToString("N0");
        }
        else {
            criBase_Label.text = "[00A5FF]" + (base_card.basicCri + equCardStat.cri).ToString("N0");
        }

        if (equCardStat.speed == 0) {
            speedBase_Label.text = "[FFFFFF]" + (base_card.basicSpeed + equCardStat.speed).ToString("N0");
        }
        else {
            speedBase_Label.text = "[00A5FF]" + (base_card.basicSpeed + equCardStat.speed).ToString("N0");
        }
        #endregion

        // The same totals are kept in saveCardStat, so this must run before a normal-mode click
        // opens an info popup if that popup is to see current numbers.
        saveCardStat.atk = base_card.basicAtk + base_card.enhanceAtk + equCardStat.atk;
        saveCardStat.def = base_card.basicDef + base_card.enhanceDef + equCardStat.def;
        saveCardStat.hp = base_card.basicHp + base_card.enhanceHp + equCardStat.hp;
        saveCardStat.cri = base_card.basicCri + equCardStat.cri;
        saveCardStat.speed = base_card.basicSpeed + equCardStat.speed;

        #endregion
    }

    //강화창 들어가면 세트효과 표시
    void Init_SetEffectMark() {
        // Fills the three set markers from CardDataManager.Apply_setEffect_id. A nonzero id shows
        // its modifier text from the reference table and also becomes the icon sprite name as
        // digits; 0 clears both. Each caller in this class runs it right after
        // Init_CardStatLabels.
        for (int i = 0; i < 3; i++)
        {
            if (CardDataManager.Ins.Apply_setEffect_id[i] != 0)
            {
                // Single throws if the reference table holds no row, or more than one row, for
                // this id.
                setEffectMarking_Label[i].text = InitGameManager.Ins.data_ref_equipmentNeo_set_effect.Where(r => r.set_effect_id == CardDataManager.Ins.Apply_setEffect_id[i]).Single().modifier;
                setEffectMarking_IconSpr[i].spriteName = CardDataManager.Ins.Apply_setEffect_id[i].ToString();
            }
            else { 
                setEffectMarking_Label[i].text = string.Empty;
                setEffectMarking_IconSpr[i].spriteName = null;
            }
        }
    }
    #endregion

    #region 인벤페이지 초기화
    //게임이 실행하고 난후 인벤에서 다른 장비 청소된거 갱신
    public void Init_InvenPage(int page_num)
    {
        if (page_num < 0 && 21 < page_num)
        {
            Debug.LogError("정상적이지 않은 페이지");
            return;
        }

        // Draws one page of the 12-icon grid. The highlight is parked off the grid first and
        // placed again only if this page holds the selected item. Indices run from page * 12 - 12,
        // so page 3 covers list indices 24 to 35.
        yellowSelectedEffect.transform.localPosition = new Vector3(500, 0, 0);

        int pageViewStartCount = page_num * PAGEVIEW_MAXCOUNT - PAGEVIEW_MAXCOUNT;
        int j = 0;  //icon_enum index

        for (int i = pageViewStartCount; i < pageViewStartCount + PAGEVIEW_MAXCOUNT; i++)
        {
            EquipmentNeoIconCtr invenIcon_j_Ctr = invenIcon[j].GetComponent<EquipmentNeoIconCtr>();
            // Every icon's check mark is cleared and then restored from the selection lists below,
            // because the icons are reused across pages.
            invenIcon_j_Ctr.sellCheck_Spr.SetActive(false);

            #region 인벤창에 장비가 들어 있지 않으면 clear해준다
            // Each index becomes a list item, an empty owned cell, or a locked cell at or past
            // equInvenCnt. With 20 unattached items and 30 slots, page 2 (12 to 23) shows items at
            // 12 to 19 and empty cells at 20 to 23. Page 3 (24 to 35) shows empty cells at 24 to
            // 29 and locked cells at 30 to 35.
            if (i < noReinfoceEquipmentNeoList.Count)
            {
                invenIcon_j_Ctr.InInven_UpdateIcon(noReinfoceEquipmentNeoList[i]);
                //셀모드일때 체크했던 장비표시 해줌
                if (EquNeo_Inven_Mode == State.EQUNEO_INVEN_MODE.SELL) {

                    // In sell mode an icon is checked again when its uid is in
                    // mequNeoList_ForSell. SingleOrDefault throws if that uid was added twice.
                    if (mequNeoList_ForSell.SingleOrDefault(r => r.equipment_uid == invenIcon_j_Ctr.nowequNeo.equipment_uid) != null) {
                        invenIcon_j_Ctr.sellCheck_Spr.SetActive(true);
                    }
                }

                //레벨업모드일때 체크했던 장비표시 해줌
                if (EquNeo_Inven_Mode == State.EQUNEO_INVEN_MODE.LVUP)
                {
					// In level-up mode the check marks follow the popup's offering list, and the
					// highlight goes to the popup's main equipment if that item is on this page.
					if (EquNeoLvUpPopup_Ctr.offeringEquNeo_List.SingleOrDefault(r => r.equipment_uid == invenIcon_j_Ctr.nowequNeo.equipment_uid) != null)
					{
						invenIcon_j_Ctr.sellCheck_Spr.SetActive(true);
					}

					//현재 보고있는 장비칸에 소환재료칸에 장비가 있다면. 
					if (EquNeoLvUpPopup_Ctr.mainEquNeo.equipment_uid == invenIcon_j_Ctr.nowequNeo.equipment_uid)
					{
						yellowSelectedEffect.transform.position = invenIcon_j_Ctr.transform.position;
					}
                }


                //보고있는 장비가 인벤창에 있다면 셀모드 해제 후 정보팝업 표시된 상황에 다른 장비 청소, 강화, 해체작업을 한 경우 정보팝업 장비 아이콘 표시
                if (EquNeo_Inven_Mode == State.EQUNEO_INVEN_MODE.NOMAL) {
                    // In normal mode the highlight follows the item shown in the open info popup.
                    // With no popup, it stays parked.
                    if (equNeoInfoPopUp != null && equNeoInfoPopUp.GetComponent<EquipmentNeoInfoPopupCtr>().nowEquNeo.equipment_uid == invenIcon_j_Ctr.nowequNeo.equipment_uid) {
                        yellowSelectedEffect.transform.position = invenIcon_j_Ctr.transform.position;
                    }

                }
            }

			// 인벤에 있는 장비 갯수보다 많고 보유하고있는 인벤칸 수보다 작으면
			// 빈칸으로 만든다.
			else if (noReinfoceEquipmentNeoList.Count <= i && i < UserDataManager.Ins.userData.equInvenCnt)
				{
					// An owned but unused slot shows as empty. A slot beyond equInvenCnt shows as
					// locked, and Click_EquNeoIcon turns a click on it into the expansion offer.
					invenIcon_j_Ctr.EmptyInvenIcon();
				} // 보유하고 있는 인벤칸 수보다 더 크면
				else if (UserDataManager.Ins.userData.equInvenCnt <= i)
				{
					invenIcon_j_Ctr.LockInvenIcon();
				}
            #endregion
			// j advances for every index, so the 12 icons map one to one onto the 12 indices of
			// the page.
			j++;
        }

        //페이지표시
        page_Label.text = page_num + " / " + maxPagenum;
    }
	#endregion
    
    #region 리스트에 담겨있는 데이터 기반으로 기본카드 강화창 해당칸에 아이콘 초기화
    //리스트에 담겨있는 데이터 기반으로 기본카드 강화창 해당칸에 아이콘 초기화
    void Init_ReinforceEquipment(Model.player_card cardInfo)
    {
        #region 강화칸에 장비아이콘 세팅
        // Each slot icon is bound to the owned item whose uid matches the card's field for that
        // slot. SingleOrDefault passes null when no item matches, for example when the field is 0,
        // and throws if two items share the uid. Ring reads accessory1 and pendant reads
        // accessory2.
        reinforceHelmet.GetComponent<EquipmentNeoIconCtr>().ReinfoceIcon(EquipmentDataManager.Ins.playerEquipmentNeoList.Where(r => r.equipment_uid == cardInfo.equipment_helmet).SingleOrDefault());
        reinforceDefense.GetComponent<EquipmentNeoIconCtr>().ReinfoceIcon(EquipmentDataManager.Ins.playerEquipmentNeoList.Where(r => r.equipment_uid == cardInfo.equipment_defense).SingleOrDefault());
        reinforceGloves.GetComponent<EquipmentNeoIconCtr>().ReinfoceIcon(EquipmentDataManager.Ins.playerEquipmentNeoList.Where(r => r.equipment_uid == cardInfo.equipment_gloves).SingleOrDefault());
        reinforceWeapon.GetComponent<EquipmentNeoIconCtr>().ReinfoceIcon(EquipmentDataManager.Ins.playerEquipmentNeoList.Where(r => r.equipment_uid == cardInfo.equipment_weapon).SingleOrDefault());
        reinforceRing.GetComponent<EquipmentNeoIconCtr>().ReinfoceIcon(EquipmentDataManager.Ins.playerEquipmentNeoList.Where(r => r.equipment_uid == cardInfo.equipment_accessory1).SingleOrDefault());
        reinforcePendant.GetComponent<EquipmentNeoIconCtr>().ReinfoceIcon(EquipmentDataManager.Ins.playerEquipmentNeoList.Where(r => r.equipment_uid == cardInfo.equipment_accessory2).SingleOrDefault());
        #endregion
    }
    #endregion

    #region 리스트를 정렬
    //보유한 장비 정보를 저장된 정렬 기준에 따라 리스트정렬해준다.
    public void Init_ListSort()
    {
		//저장된 정렬 기준에 맞춰 정렬을 해준다.
        EquipmentDataManager.Ins.equipmentNeoListSortState = (State.EQUIPMENTNEO_SORT_TYPE)PlayerPrefs.GetInt("EquipNeoSort", 0);
        // The sort type saved under the EquipNeoSort key (0 when never saved) is cast to the enum
        // and kept on EquipmentDataManager. The matching branch then sets the popup label and
        // rebuilds the list in that order. A value with no case leaves both the list and the label
        // as they were.
        switch (EquipmentDataManager.Ins.equipmentNeoListSortState)
		{
			case State.EQUIPMENTNEO_SORT_TYPE.RARE_DESCENDING:
				popUpListForSort_Label.text = "레어도 ▲";
				// Rarity sorts break ties by sub_effect_grade, highest first.
				noReinfoceEquipmentNeoList = noReinfoceEquipmentNeoList.OrderByDescending(r => r.rare_type).ThenByDescending(r => r.sub_effect_grade).ToList();
				break;
			case State.EQUIPMENTNEO_SORT_TYPE.RARE_ASCENDING:
				popUpListForSort_Label.text = "레어도 ▼";
				noReinfoceEquipmentNeoList = noReinfoceEquipmentNeoList.OrderBy(r => r.rare_type).ThenByDescending(r => r.sub_effect_grade).ToList();
				break;

			case State.EQUIPMENTNEO_SORT_TYPE.GRADE_DESCENDING:
				popUpListForSort_Label.text = "등급 ▲";
				// Grade sorts break ties by rare_type, highest first.
				noReinfoceEquipmentNeoList = noReinfoceEquipmentNeoList.OrderByDescending(r => r.sub_effect_grade).ThenByDescending(r => r.rare_type).ThenByDescending(r => r.sub_effect_grade).ToList();
				break;
			case State.EQUIPMENTNEO_SORT_TYPE.GRADE_ASCENDING:
				popUpListForSort_Label.text = "등급 ▼";
				noReinfoceEquipmentNeoList = noReinfoceEquipmentNeoList.OrderBy(r => r.sub_effect_grade).ThenByDescending(r => r.rare_type).ThenByDescending(r => r.sub_effect_grade).ToList();
				break;

			case State.EQUIPMENTNEO_SORT_TYPE.WEAPON:
				popUpListForSort_Label.text = "무기 순";
				// Type sorts order by a bool key descending, which puts true before false. All
				// type-1 items come first and then the rest, with each group ordered by rarity and
				// then grade, highest first. Type numbers follow the slot mapping in
				// Init_AfterReinforce.
				noReinfoceEquipmentNeoList = noReinfoceEquipmentNeoList.OrderByDescending(r => r.equipment_type == 1).ThenByDescending(r => r.rare_type).ThenByDescending(r => r.sub_effect_grade).ToList();
				break;
			case State.EQUIPMENTNEO_SORT_TYPE.DEFENSE:
				popUpListForSort_Label.text = "의복 순";
				noReinfoceEquipmentNeoList = noReinfoceEquipmentNeoList.OrderByDescending(r => r.equipment_type == 2).ThenByDescending(r => r.rare_type).ThenByDescending(r => r.sub_effect_grade).ToList();
				break;
			case State.EQUIPMENTNEO_SORT_TYPE.HELMET:
				popUpListForSort_Label.text = "헬멧 순";
				noReinfoceEquipmentNeoList = noReinfoceEquipmentNeoList.OrderByDescending(r => r.equipment_type == 3).ThenByDescending(r => r.rare_type).ThenByDescending(r => r.sub_effect_grade).ToList();
				break;
			case State.EQUIPMENTNEO_SORT_TYPE.GLOVES:
				popUpListForSort_Label.text = "장갑 순";
				noReinfoceEquipmentNeoList = noReinfoceEquipmentNeoList.OrderByDescending(r => r.equipment_type == 4).ThenByDescending(r => r.rare_type).ThenByDescending(r => r.sub_effect_grade).ToList();
				break;
			case State.EQUIPMENTNEO_SORT_TYPE.RING:
				popUpListForSort_Label.text = "반지 순";
				noReinfoceEquipmentNeoList = noReinfoceEquipmentNeoList.OrderByDescending(r => r.equipment_type == 5).ThenByDescending(r => r.rare_type).ThenByDescending(r => r.sub_effect_grade).ToList();
				break;
			case State.EQUIPMENTNEO_SORT_TYPE.PENDANT:
				popUpListForSort_Label.text = "목걸이 순";
				noReinfoceEquipmentNeoList = noReinfoceEquipmentNeoList.OrderByDescending(r => r.equipment_type == 6).ThenByDescending(r => r.rare_type).ThenByDescending(r => r.sub_effect_grade).ToList();
				break;

		case State.EQUIPMENTNEO_SORT_TYPE.SET_767001:
				popUpListForSort_Label.text = "세트-광폭";
				// Set sorts work the same way, moving items whose set_effect equals the given id
				// to the front.
				noReinfoceEquipmentNeoList = noReinfoceEquipmentNeoList.OrderByDescending(r => r.set_effect == 767001).ThenByDescending(r => r.rare_type).ThenByDescending(r => r.sub_effect_grade).ToList();
				break;
			case State.EQUIPMENTNEO_SORT_TYPE.SET_767002:
				popUpListForSort_Label.text = "세트-의지";
				noReinfoceEquipmentNeoList = noReinfoceEquipmentNeoList.OrderByDescending(r => r.set_effect == 767002).ThenByDescending(r => r.rare_type).ThenByDescending(r => r.sub_effect_grade).ToList();
				break;
			case State.EQUIPMENTNEO_SORT_TYPE.SET_767003:
				popUpListForSort_Label.text = "세트-철벽";
				noReinfoceEquipmentNeoList = noReinfoceEquipmentNeoList.OrderByDescending(r => r.set_effect == 767003).ThenByDescending(r => r.rare_type).ThenByDescending(r => r.sub_effect_grade).ToList();
				break;
			case State.EQUIPMENTNEO_SORT_TYPE.SET_767004:
				popUpListForSort_Label.text = "세트-바람";
				noReinfoceEquipmentNeoList = noReinfoceEquipmentNeoList.OrderByDescending(r => r.set_effect == 767004).ThenByDescending(r => r.rare_type).ThenByDescending(r => r.sub_effect_grade).ToList();
				break;
			case State.EQUIPMENTNEO_SORT_TYPE.SET_767005:
				popUpListForSort_Label.text = "세트-노림수";
				noReinfoceEquipmentNeoList = noReinfoceEquipmentNeoList.OrderByDescending(r => r.set_effect == 767005).ThenByDescending(r => r.rare_type).ThenByDescending(r => r.sub_effect_grade).ToList();
				break;
		}

        //정렬 후 정보창 팝업 삭제
        if(equNeoInfoPopUp != null){
            // Sorting moves items to other cells, so an open info popup is destroyed and the field
            // nulled. Init_InvenPage then finds no popup and leaves the highlight parked.
            Destroy(equNeoInfoPopUp);
            equNeoInfoPopUp = null;
        }
    }
	#endregion
    
    //판매후 장비리스트들 갱신되는곳. (미니팝업창EquipmentNeoIconCtr에서 작동)
    public IEnumerator Init_AfterSell() {
        // Runs after a sale as the callback handed to the sell popup. It reloads owned equipment
        // and the top info bar, rebuilds the unattached list, clears the selection, re-sorts and
        // redraws the page that was open. The page is drawn while the mode may still be SELL, but
        // the sell list was just cleared, so no check marks come back. The mode and buttons are
        // reset afterwards.
        yield return StartCoroutine(EquipmentDataManager.Ins.GetPlayerEquipmentNeoData());
		yield return StartCoroutine(CardDeckDataManager.Ins.cardDeckManager.topInfoCtr.CrUpdateTopinfo());
        noReinfoceEquipmentNeoList = EquipmentDataManager.Ins.playerEquipmentNeoList.Where(r => r.card_reinforced == 0).ToList();   //판매후 보유 리스를 다시 받아온다
        mequNeoList_ForSell.Clear();
        Init_ListSort();
        Init_InvenPage(nowPagenum);    //판매후 그대로 nowPagenum의 페이지를 보여줌.
        EquNeo_Inven_Mode = State.EQUNEO_INVEN_MODE.NOMAL;
        sellBundle_Button.gameObject.SetActive(true);
        sellSelect_Button.gameObject.SetActive(true);
        sellCancel_Button.gameObject.SetActive(false);
        sellConfirm_Button.gameObject.SetActive(false);
        // Closes any info popup left over from the selection.
        Destroy(equNeoInfoPopUp);
    }

    // 강화창에서 강화 후 - (미니팝업창EquipmentNeoIconCtr에서 작동)
    public IEnumerator Init_AfterReinforce(Model.player_card reinforce_baseCard, Model.player_equipmentNeo reinforced_equNeo) {
        
        #region 추가칸에 이미 장착된 장비가 있을떄 장비 제거시 제거될 장비 등록

        // Applies an attach to the local card and equipment lists. First it records which uid the
        // card already holds in the slot for this equipment type. Then it writes the new uid into
        // the card and the card's uid into the item's card_reinforced, and finally it refreshes
        // the whole screen.
        int already_reinforce_equNeoUid = 0;

        // 무기 장비면 해당칸에 장착된 장비id 저장
        if (reinforced_equNeo.equipment_type == 1)
        {
            // Slot mapping by equipment_type: 1 weapon, 2 defense, 3 helmet, 4 gloves, 5
            // accessory1, 6 accessory2. The current uid is read from the card's entry in
            // cardInfoList, matched by card_uid, and Single throws unless exactly one entry
            // matches. A type outside 1 to 6 keeps 0 here, skips every branch below, and goes
            // straight to the refresh.
            already_reinforce_equNeoUid = CardDataManager.Ins.cardInfoList.Where(r => r.card_uid == reinforce_baseCard.card_uid).Single().equipment_weapon;
        }// 방어구 장비면 해당칸에 장착된 장비id 저장
        else if (reinforced_equNeo.equipment_type == 2)
        {
            already_reinforce_equNeoUid = CardDataManager.Ins.cardInfoList.Where(r => r.card_uid == reinforce_baseCard.card_uid).Single().equipment_defense;
        }// 도구 장비면 해당칸에 장착된 장비id 저장
        else if (reinforced_equNeo.equipment_type == 3)
        {
            already_reinforce_equNeoUid = CardDataManager.Ins.cardInfoList.Where(r => r.card_uid == reinforce_baseCard.card_uid).Single().equipment_helmet;
        }// 치장 장비면 해당칸에 장착된 장비id 저장
        else if (reinforced_equNeo.equipment_type == 4)
        {
            already_reinforce_equNeoUid = CardDataManager.Ins.cardInfoList.Where(r => r.card_uid == reinforce_baseCard.card_uid).Single().equipment_gloves;
        }// 악세서리 1 장비면 해당칸에 장착된 장비id 저장
        else if (reinforced_equNeo.equipment_type == 5)
        {
            already_reinforce_equNeoUid = CardDataManager.Ins.cardInfoList.Where(r => r.card_uid == reinforce_baseCard.card_uid).Single().equipment_accessory1;
        }// 악세서리 2 장비면 해당칸에 장착된 장비id 저장
        else if (reinforced_equNeo.equipment_type == 6)
        {
            already_reinforce_equNeoUid = CardDataManager.Ins.cardInfoList.Where(r => r.card_uid == reinforce_baseCard.card_uid).Single().equipment_accessory2;
        }

        #endregion

        #region 들어온 장비에 타입에 맞는 곳에 강화 칸에 비어있으면 장비 등록(강화 추가 확인함) 
        // 무기 장비인지 확인
        if (reinforced_equNeo.equipment_type == 1 && reinforce_baseCard.equipment_weapon == 0)
        {
            // 베이스 카드 칸에 넣은 소환수 카드에 데이터 입력
            CardDataManager.Ins.cardInfoList.Where(r => r.card_uid == reinforce_baseCard.card_uid).Single().equipment_weapon = reinforced_equNeo.equipment_uid;
            // 인벤토리에서 장비 찾기
            EquipmentDataManager.Ins.playerEquipmentNeoList.Where(r => r.equipment_uid == reinforced_equNeo.equipment_uid).Single().card_reinforced = reinforce_baseCard.card_uid;
        }
        else if (reinforced_equNeo.equipment_type == 1 && reinforce_baseCard.equipment_weapon != 0)
        {
            // 바꾸고자 하는 장비가 베이스 카드 칸에 있으면 카드 내 장비 칸에서 장비 데이터 삭제
            EquipmentDataManager.Ins.playerEquipmentNeoList.Remove(EquipmentDataManager.Ins.playerEquipmentNeoList.Where(r => r.equipment_uid == already_reinforce_equNeoUid).Single());
            // 베이스 카드 칸에 입력된 소환수 카드 확인
            CardDataManager.Ins.cardInfoList.Where(r => r.card_uid == reinforce_baseCard.card_uid).Single().equipment_weapon = reinforced_equNeo.equipment_uid;
            // 인벤토리에서 장비 찾기
            EquipmentDataManager.Ins.playerEquipmentNeoList.Where(r => r.equipment_uid == reinforced_equNeo.equipment_uid).Single().card_reinforced = reinforce_baseCard.card_uid;
        }

        // 방어구 장비인지 확인
        if (reinforced_equNeo.equipment_type == 2 && reinforce_baseCard.equipment_defense == 0)
        {
            // 베이스 카드
            CardDataManager.Ins.cardInfoList.Where(r => r.card_uid == reinforce_baseCard.card_uid).Single().equipment_defense = reinforced_equNeo.equipment_uid;
            // 인벤토리에서 장비 찾기
            EquipmentDataManager.Ins.playerEquipmentNeoList.Where(r => r.equipment_uid == reinforced_equNeo.equipment_uid).Single().card_reinforced = reinforce_baseCard.card_uid;
        }
        else if (reinforced_equNeo.equipment_type == 2 && reinforce_baseCard.equipment_defense != 0) {
            // 바꾸고자 하는 장비가 베이스 카드 칸에 있으면 카드 내 장비 칸에서 장비 데이터 삭제
            EquipmentDataManager.Ins.playerEquipmentNeoList.Remove(EquipmentDataManager.Ins.playerEquipmentNeoList.Where(r => r.equipment_uid == already_reinforce_equNeoUid).Single());

            // The item recorded earlier has already been removed from playerEquipmentNeoList
            // entirely rather than returned to the grid, and the new item takes the slot. For
            // example, attaching type-2 item 900 to a card whose defense slot holds 500 removes
            // item 500, sets defense to 900, and sets item 900's card_reinforced to the card's
            // uid. The removal's Single throws if 500 is not in the list.
            CardDataManager.Ins.cardInfoList.Where(r => r.card_uid == reinforce_baseCard.card_uid).Single().equipment_defense = reinforced_equNeo.equipment_uid;
            // Marking the item with the card's uid is what drops it from the unattached list
            // rebuilt below.
            EquipmentDataManager.Ins.playerEquipmentNeoList.Where(r => r.equipment_uid == reinforced_equNeo.equipment_uid).Single().card_reinforced = reinforce_baseCard.card_uid;
        }
        
        // 도구 장비인지 확인
        if (reinforced_equNeo.equipment_type == 3 && reinforce_baseCard.equipment_helmet == 0)
        {
            // 베이스 카드
            CardDataManager.Ins.cardInfoList.Where(r => r.card_uid == reinforce_baseCard.card_uid).Single().equipment_helmet = reinforced_equNeo.equipment_uid;
            // 인벤토리에서 장비 찾기
            EquipmentDataManager.Ins.playerEquipmentNeoList.Where(r => r.equipment_uid == reinforced_equNeo.equipment_uid).Single().card_reinforced = reinforce_baseCard.card_uid;
        }
        else if (reinforced_equNeo.equipment_type == 3 && reinforce_baseCard.equipment_helmet != 0)
        {
            // 바꾸고자 하는 장비가 베이스 카드 칸에 있으면 카드 내 장비 칸에서 장비 데이터 삭제
            EquipmentDataManager.Ins.playerEquipmentNeoList.Remove(EquipmentDataManager.Ins.playerEquipmentNeoList.Where(r => r.equipment_uid == already_reinforce_equNeoUid).Single());
            
            // Same replace step for the helmet slot, type 3.
            CardDataManager.Ins.cardInfoList.Where(r => r.card_uid == reinforce_baseCard.card_uid).Single().equipment_helmet = reinforced_equNeo.equipment_uid;
            EquipmentDataManager.Ins.playerEquipmentNeoList.Where(r => r.equipment_uid == reinforced_equNeo.equipment_uid).Single().card_reinforced = reinforce_baseCard.card_uid;
        }

        // 치장 장비인지 확인
        if (reinforced_equNeo.equipment_type == 4 && reinforce_baseCard.equipment_gloves == 0)
        {
            // 베이스 카드
            CardDataManager.Ins.cardInfoList.Where(r => r.card_uid == reinforce_baseCard.card_uid).Single().equipment_gloves = reinforced_equNeo.equipment_uid;
            // 인벤토리에서 장비 찾기
            EquipmentDataManager.Ins.playerEquipmentNeoList.Where(r => r.equipment_uid == reinforced_equNeo.equipment_uid).Single().card_reinforced = reinforce_baseCard.card_uid;
        }
        else if (reinforced_equNeo.equipment_type == 4 && reinforce_baseCard.equipment_gloves != 0)
        {
            // 바꾸고자 하는 장비가 베이스 카드 칸에 있으면 카드 내 장비 칸에서 장비 데이터 삭제
            EquipmentDataManager.Ins.playerEquipmentNeoList.Remove(EquipmentDataManager.Ins.playerEquipmentNeoList.Where(r => r.equipment_uid == already_reinforce_equNeoUid).Single());

            // Same replace step for the gloves slot, type 4.
            CardDataManager.Ins.cardInfoList.Where(r => r.card_uid == reinforce_baseCard.card_uid).Single().equipment_gloves = reinforced_equNeo.equipment_uid;
            EquipmentDataManager.Ins.playerEquipmentNeoList.Where(r => r.equipment_uid == reinforced_equNeo.equipment_uid).Single().card_reinforced = reinforce_baseCard.card_uid;
        }

        // 악세서리 1칸 장비인지 확인
        if (reinforced_equNeo.equipment_type == 5 && reinforce_baseCard.equipment_accessory1 == 0)
        {
            // 베이스 카드
            CardDataManager.Ins.cardInfoList.Where(r => r.card_uid == reinforce_baseCard.card_uid).Single().equipment_accessory1 = reinforced_equNeo.equipment_uid;
            // 인벤토리에서 장비 찾기
            EquipmentDataManager.Ins.playerEquipmentNeoList.Where(r => r.equipment_uid == reinforced_equNeo.equipment_uid).Single().card_reinforced = reinforce_baseCard.card_uid;
        }
        else if (reinforced_equNeo.equipment_type == 5 && reinforce_baseCard.equipment_accessory1 != 0) {
            // 바꾸고자 하는 장비가 베이스 카드 칸에 있으면 카드 내 장비 칸에서 장비 데이터 삭제
            EquipmentDataManager.Ins.playerEquipmentNeoList.Remove(EquipmentDataManager.Ins.playerEquipmentNeoList.Where(r => r.equipment_uid == already_reinforce_equNeoUid).Single());

            // Same replace step for the accessory1 slot, type 5.
            CardDataManager.Ins.cardInfoList.Where(r => r.card_uid == reinforce_baseCard.card_uid).Single().equipment_accessory1 = reinforced_equNeo.equipment_uid;
            EquipmentDataManager.Ins.playerEquipmentNeoList.Where(r => r.equipment_uid == reinforced_equNeo.equipment_uid).Single().card_reinforced = reinforce_baseCard.card_uid;
        }

        // 악세서리 2칸 장비인지 확인
        if (reinforced_equNeo.equipment_type == 6 && reinforce_baseCard.equipment_accessory2 == 0)
        {
            // 베이스 카드
            CardDataManager.Ins.cardInfoList.Where(r => r.card_uid == reinforce_baseCard.card_uid).Single().equipment_accessory2 = reinforced_equNeo.equipment_uid;
            // 인벤토리에서 장비 찾기
            EquipmentDataManager.Ins.playerEquipmentNeoList.Where(r => r.equipment_uid == reinforced_equNeo.equipment_uid).Single().card_reinforced = reinforce_baseCard.card_uid;
        }
        else if (reinforced_equNeo.equipment_type == 6 && reinforce_baseCard.equipment_accessory2 != 0) {
            // 바꾸고자 하는 장비가 베이스 카드 칸에 있으면 카드 내 장비 칸에서 장비 데이터 삭제
            EquipmentDataManager.Ins.playerEquipmentNeoList.Remove(EquipmentDataManager.Ins.playerEquipmentNeoList.Where(r => r.equipment_uid == already_reinforce_equNeoUid).Single());

            // Same replace step for the accessory2 slot, type 6.
            CardDataManager.Ins.cardInfoList.Where(r => r.card_uid == reinforce_baseCard.card_uid).Single().equipment_accessory2 = reinforced_equNeo.equipment_uid;
            EquipmentDataManager.Ins.playerEquipmentNeoList.Where(r => r.equipment_uid == reinforced_equNeo.equipment_uid).Single().card_reinforced = reinforce_baseCard.card_uid;
        }
        #endregion

        #region 강화후 정보갱신
        // 강화하였을때 리스트 저장용 변수에 강화 적용한 장비 데이터 불러옴
        yield return StartCoroutine(CardDeckDataManager.Ins.cardDeckManager.topInfoCtr.CrUpdateTopinfo());
        // The rebuild runs after the top info refresh. The attached item now has a nonzero
        // card_reinforced and so leaves the grid.
        noReinfoceEquipmentNeoList = EquipmentDataManager.Ins.playerEquipmentNeoList.Where(r => r.card_reinforced == 0).ToList();
        // base_card is re-read from cardInfoList by its own card_uid, not taken from the
        // parameter, so the slots and stats reflect the entry just edited.
        base_card = CardDataManager.Ins.cardInfoList.Where(r => r.card_uid == base_card.card_uid).Single();
        Init_ReinforceEquipment(base_card);

        // Plays the attach animation on the slot icon for this type, using the same type-to-slot
        // mapping as above.
        switch (reinforced_equNeo.equipment_type) {
            case 1:
                reinforceWeapon.GetComponent<EquipmentNeoIconCtr>().Animation_AfterReinforce();
                break;
            case 2:
                reinforceDefense.GetComponent<EquipmentNeoIconCtr>().Animation_AfterReinforce();
                break;
            case 3:
                reinforceHelmet.GetComponent<EquipmentNeoIconCtr>().Animation_AfterReinforce();
                break;
            case 4:
                reinforceGloves.GetComponent<EquipmentNeoIconCtr>().Animation_AfterReinforce();
                break;
            case 5:
                reinforceRing.GetComponent<EquipmentNeoIconCtr>().Animation_AfterReinforce();
                break;
            case 6:
                reinforcePendant.GetComponent<EquipmentNeoIconCtr>().Animation_AfterReinforce();
                break;
        }



        // Refresh order: sort before paging, and stats before set markers. Then the edited card is
        // passed to CardDataManager.UpdateCardInfoData and the info popup is closed.
        Init_ListSort();
        Init_InvenPage(nowPagenum);
        Init_CardStatLabels();
        Init_SetEffectMark();
        CardDataManager.Ins.UpdateCardInfoData(base_card);
        
        Destroy(equNeoInfoPopUp);
        #endregion
    }

    // 강화창에서 해체 후 - (미니팝업창EquipmentNeoIconCtr에서 작동)
    public IEnumerator Init_AfterDisarming(Model.player_card disarming_baseCard, Model.player_equipmentNeo disarming_equNeo) {

        // 강화창에 있는 베이스 카드칸에 해체할 장비 데이터 제거
        if (disarming_equNeo.equipment_type == 1)
        {
            // A detach reverses the attach mapping by setting the card's slot for this type to 0.
            // A type outside 1 to 6 clears no slot, but the item below is still marked unattached.
            CardDataManager.Ins.cardInfoList.Where(r => r.card_uid == disarming_baseCard.card_uid).Single().equipment_weapon = 0;
        }
        else if (disarming_equNeo.equipment_type == 2)
        {
            CardDataManager.Ins.cardInfoList.Where(r => r.card_uid == disarming_baseCard.card_uid).Single().equipment_defense = 0;
        }
        else if (disarming_equNeo.equipment_type == 3)
        {
            CardDataManager.Ins.cardInfoList.Where(r => r.card_uid == disarming_baseCard.card_uid).Single().equipment_helmet = 0;
        }
        else if (disarming_equNeo.equipment_type == 4)
        {
            CardDataManager.Ins.cardInfoList.Where(r => r.card_uid == disarming_baseCard.card_uid).Single().equipment_gloves = 0;
        }
        else if (disarming_equNeo.equipment_type == 5)
        {
            CardDataManager.Ins.cardInfoList.Where(r => r.card_uid == disarming_baseCard.card_uid).Single().equipment_accessory1 = 0;
        }
        else if (disarming_equNeo.equipment_type == 6)
        {
            CardDataManager.Ins.cardInfoList.Where(r => r.card_uid == disarming_baseCard.card_uid).Single().equipment_accessory2 = 0;
        }

        // 해체할 장비 데이터만 꺼내서 적용 완료
        EquipmentDataManager.Ins.playerEquipmentNeoList.Where(r => r.equipment_uid == disarming_equNeo.equipment_uid).Single().card_reinforced = 0;
        

        #region 강화테이블 갱신
        // With card_reinforced back at 0, the item rejoins the grid on this rebuild. The rest of
        // the refresh matches Init_AfterReinforce without the animation.
        noReinfoceEquipmentNeoList = EquipmentDataManager.Ins.playerEquipmentNeoList.Where(r => r.card_reinforced == 0).ToList();
        base_card = CardDataManager.Ins.cardInfoList.Where(r => r.card_uid == base_card.card_uid).Single();
		yield return StartCoroutine(CardDeckDataManager.Ins.cardDeckManager.topInfoCtr.CrUpdateTopinfo());
        Init_ReinforceEquipment(base_card);
        Init_ListSort();
        Init_InvenPage(nowPagenum);
        Init_CardStatLabels();
        Init_SetEffectMark();
        CardDataManager.Ins.UpdateCardInfoData(base_card);
        Destroy(equNeoInfoPopUp);
        #endregion
    }

    //강화창에서 돈으로 강화 후. - 장비강화테이블 강화단계 1 증가
    public IEnumerator Init_AfterEnhance() {
        // Waits one frame, then reloads owned equipment so the enhanced values are in place.
        // base_card is not re-read here, but the slots still resolve because they look items up by
        // uid in the reloaded list. The set markers are not redrawn here.
        yield return null;
        yield return StartCoroutine(EquipmentDataManager.Ins.GetPlayerEquipmentNeoData());

        //강화리스트 갱신
        noReinfoceEquipmentNeoList = EquipmentDataManager.Ins.playerEquipmentNeoList.Where(r => r.card_reinforced == 0).ToList();
        Init_ListSort();
        Init_InvenPage(nowPagenum);

        //지금 강화 창에 있는 장비도 강화장비단계 수치 1 증가
        Init_ReinforceEquipment(base_card);

        //스텟창도 강화단계 수치 증가
        Init_CardStatLabels();

        //변경 적용
        CardDataManager.Ins.UpdateCardInfoData(base_card);
    }

    //인벤토리 확장 후 - (미니팝업창EquipmentNeoInvenExpandCtr에서 작동)
    public IEnumerator Init_AfterInvenExpend() {
        // Runs as the callback of the expansion popup. After one frame and a top info refresh, it
        // recomputes the last page with the same formula used on entry.
        yield return null;
        yield return StartCoroutine(CardDeckDataManager.Ins.cardDeckManager.topInfoCtr.CrUpdateTopinfo());

        //늘어난 인벤칸에 맞춰 마지막 페이지 다시 계산
        maxPagenum = UserDataManager.Ins.userData.equInvenCnt / PAGEVIEW_MAXCOUNT + 1;
        if (UserDataManager.Ins.userData.equInvenCnt < EquipmentDataManager.Ins.playerEquipmentNeoList.Count) {
            maxPagenum = EquipmentDataManager.Ins.playerEquipmentNeoList.Count / PAGEVIEW_MAXCOUNT + 1;
        }
        if (MAX_INVENPAGE_NUM < maxPagenum) {
            maxPagenum = MAX_INVENPAGE_NUM;
        }

        //다음 페이지가 생겼으면 오른쪽 버튼 활성화
        if (nowPagenum < maxPagenum && maxPagenum <= MAX_INVENPAGE_NUM) {
            // For example, 24 slots give 3 pages and the right button was off on page 3. After
            // expanding to 36 slots the last page becomes 4, so the button is turned back on. This
            // method only turns it on, never off.
            page_RightButton.GetComponent<UISprite>().color = new Color(1f, 1f, 1f);
            page_RightButton.collider.enabled = true;
        }

        // Redrawing turns newly owned cells from locked into empty.
        Init_InvenPage(nowPagenum);
    }

    //정렬 선택 후 첫 페이지부터 다시 보여줌
    public void Init_AfterSortClick() {
        // Any sort choice returns to page 1, with the page buttons reset as on entry.
        Init_ListSort();
        Init_InvenPage(1);
        nowPagenum = 1;
        page_LeftButton.GetComponent<UISprite>().color = new Color(0.5f, 0.5f, 0.5f);
        page_LeftButton.collider.enabled = false;
        page_RightButton.GetComponent<UISprite>().color = new Color(1f, 1f, 1f);
        page_RightButton.collider.enabled = true;
    }

    //인벤목록 > 페이지넘김 버튼 - 왼쪽(이전 페이지)
    void Click_PageLeftButton(GameObject go) {
        //클릭효과
        StartCoroutine(EffectManager.Ins.ClickButton(go));
        // The left button is turned off on reaching page 1 and stays off there, which keeps
        // nowPagenum at 1 or more. Stepping left always leaves a next page, so the right button is
        // turned back on.
        nowPagenum--;

        if (nowPagenum == 1) {
            page_LeftButton.GetComponent<UISprite>().color = new Color(0.5f, 0.5f, 0.5f);
            page_LeftButton.collider.enabled = false;
        }
        page_RightButton.GetComponent<UISprite>().color = new Color(1f, 1f, 1f);
        page_RightButton.collider.enabled = true;

        Init_InvenPage(nowPagenum);
    }

    //인벤목록 > 페이지넘김 버튼 - 오른쪽(다음 페이지)
    void Click_PageRightButton(GameObject go) {
        //클릭효과
        StartCoroutine(EffectManager.Ins.ClickButton(go));
        // The right button is turned off on reaching maxPagenum or the 25-page cap. With
        // maxPagenum 3, clicks from page 1 go to 2 and then 3, where the button turns grey.
        nowPagenum++;


        if (nowPagenum == maxPagenum || nowPagenum == MAX_INVENPAGE_NUM) {
            page_RightButton.GetComponent<UISprite>().color = new Color(0.5f, 0.5f, 0.5f);
            page_RightButton.collider.enabled = false;
        }

        page_LeftButton.GetComponent<UISprite>().color = new Color(1f, 1f, 1f);
        page_LeftButton.collider.enabled = true;

        Init_InvenPage(nowPagenum);
    }

    #region 장비 아이콘 클릭 이벤트
    //장비 아이콘 클릭해서 작동하는 이벤트 팝업창
    void Click_EquNeoIcon(GameObject go) {
        #region 클릭 이벤트 처리

        // The collider is off while the click is handled, so repeat taps on the same icon are
        // ignored until it is turned back on at the end. equNeoIcon_Ctr is set here for the mode
        // handlers.
        go.collider.enabled = false;

        State.EquNeoIconState checkState = go.GetComponent<EquipmentNeoIconCtr>().ICONSTATE;
        equNeoIcon_Ctr = go.GetComponent<EquipmentNeoIconCtr>();

        //잠긴 칸이면 인벤토리 확장 팝업
        if (checkState == State.EquNeoIconState.LOCK) {
            // A locked cell opens the expansion popup, unless equInvenCnt is already 625 or more.
            // In that case a message is shown and nothing else happens.
            if (625 <= UserDataManager.Ins.userData.equInvenCnt) {
                PopUpManager.Instance.displayerPopup_ReadyToTouch("더 이상 인벤토리를 확장 할 수 없습니다.", null);
                go.collider.enabled = true;
                return;
            }

            //클릭해서 팝업창 형성
            pf_EquNeoInvenExpend_miniPopup = Instantiate(PrefabManager.Ins.PF_EquNeoInvenExpend_miniPopup) as GameObject;
            EquipmentNeoInvenExpandCtr equNeoInvenExpendCtr = pf_EquNeoInvenExpend_miniPopup.AddComponent<EquipmentNeoInvenExpandCtr>();
            // The popup is given Init_AfterInvenExpend to run once the expansion completes, and it
            // is parented under this panel.
            equNeoInvenExpendCtr.Init_AfterInvenExpend_inInvenExpendminiPopup = Init_AfterInvenExpend;
            pf_EquNeoInvenExpend_miniPopup.transform.parent = transform;
        }
        else {
            //클릭한곳이 비어있는 칸이면 그냥 리턴시켜줌
            if (checkState == State.EquNeoIconState.EMPTY) {
                go.collider.enabled = true;
                return;
            }
            #endregion

            // The three checks are separate ifs, and each reads EquNeo_Inven_Mode as it stands
            // after the previous handler has run.
            if (EquNeo_Inven_Mode == State.EQUNEO_INVEN_MODE.LVUP)
            {
                Click_EquNeoIcon_LvUpMode(checkState, go);
            }
            if (EquNeo_Inven_Mode == State.EQUNEO_INVEN_MODE.SELL)
            {
                Click_EquNeoIcon_SellMode(checkState, go);
            }
            if (EquNeo_Inven_Mode == State.EQUNEO_INVEN_MODE.NOMAL)
            {
                Click_EquNeoIcon_NomalMode(checkState, go);
            }
        }
        
        go.collider.enabled = true;
    }

    //장비 아이콘 클릭 - 장비정보레벨업 모드일때
    void Click_EquNeoIcon_LvUpMode(State.EquNeoIconState checkState_L, GameObject go)
    {
        // Toggles an EQU_IN_INVEN item into or out of the level-up offering list; icons in other
        // states are ignored. A pick is refused silently for the main item, when 10 offerings are
        // already chosen, or when the expected level has reached maxEquLv. These early returns
        // leave the collider off here, and Click_EquNeoIcon turns it back on after this returns.
        go.collider.enabled = false;
        if (checkState_L == State.EquNeoIconState.EQU_IN_INVEN)
        {
            if (!equNeoIcon_Ctr.sellCheck_Spr.activeSelf)
            {
                //현재 보고있는 장비칸에 소환재료칸에 장비가 있다면. 
                if (equNeoIcon_Ctr.nowequNeo.equipment_uid == EquNeoLvUpPopup_Ctr.mainEquNeo.equipment_uid)
                {
                    // 바로 리턴시켜서 장비선택 체크를 못하게함.
                    return;
                }

                //소환재료에 허용갯수가 다 찼는지 체크
                if (EquNeoLvUpPopup_Ctr.offeringEquNeo_List.Count == 10)
                {
                    // 바로 리턴시켜서 장비선택 체크를 못하게함.
                    return;
                }

                //예상 레벨이 이미 최대 레벨에 도달했는지 체크
                if (EquNeoLvUpPopup_Ctr.maxEquLv <= EquNeoLvUpPopup_Ctr.expect_Lv)
                {
                    return;
                }

                StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_BUTTON));
                equNeoIcon_Ctr.sellCheck_Spr.SetActive(true);
                // The check mark and the popup's list change together, and Init_InvenPage reads
                // that list to restore marks when the page changes.
                EquNeoLvUpPopup_Ctr.Insert_OfferingArray(equNeoIcon_Ctr.nowequNeo);
            }
            else
            {
                StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_CANCEL));
                equNeoIcon_Ctr.sellCheck_Spr.SetActive(false);
                EquNeoLvUpPopup_Ctr.Remove_OfferingArray(equNeoIcon_Ctr.nowequNeo);
            }
        }
        go.collider.enabled = true;
    }

    //장비 아이콘 클릭 - 장비판매을 클릭했을때
    void Click_EquNeoIcon_SellMode(State.EquNeoIconState checkState_S, GameObject go) { 
        // 장비판매모드일때 장비아이콘 리스터 채우기
        if (checkState_S == State.EquNeoIconState.EQU_IN_INVEN) {
            // Only EQU_IN_INVEN icons can be picked. Picking adds the item and a check mark, and
            // picking again removes both. Either way, the info popup is rebuilt in SELL_SELECT
            // state for the clicked item and the highlight moves to it.
            if (!equNeoIcon_Ctr.sellCheck_Spr.activeSelf) {

                //일괄판매 개수 20개 이하
                if (MAX_SELL_NUM <= mequNeoList_ForSell.Count()) {
                    PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.EQUIPMENTNEO_MAXSELL_NUM, null);
                    go.collider.enabled = true;
                    return;
                }

                mequNeoList_ForSell.Add(equNeoIcon_Ctr.nowequNeo);
                equNeoIcon_Ctr.sellCheck_Spr.SetActive(true);
                StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_BUTTON));

                // The old info popup is destroyed before a new one is created under the scene's
                // top panel. The popup is given this object so it can call back.
                Destroy(equNeoInfoPopUp);
                equNeoInfoPopUp = Instantiate(PrefabManager.Ins.PF_EquNeoInfo_PopUp) as GameObject;
                equNeoInfoPopUp.transform.parent = SceneManager.Ins.topPanel.transform;
                EquipmentNeoInfoPopupCtr equNeoInfoPopupCtr = equNeoInfoPopUp.AddComponent<EquipmentNeoInfoPopupCtr>();
                equNeoInfoPopupCtr.InfoPopupOn_Init(equNeoIcon_Ctr.nowequNeo, State.EquNeoIconState.SELL_SELECT, base_card);
                equNeoInfoPopupCtr.equNeoUIManager = gameObject;    //이 스크립트 넘겨줌.
                yellowSelectedEffect.transform.position = equNeoIcon_Ctr.transform.position;
            }
            else {
                StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_CANCEL));

                Destroy(equNeoInfoPopUp);
                equNeoInfoPopUp = Instantiate(PrefabManager.Ins.PF_EquNeoInfo_PopUp) as GameObject;
                equNeoInfoPopUp.transform.parent = SceneManager.Ins.topPanel.transform;
                EquipmentNeoInfoPopupCtr equNeoInfoPopupCtr = equNeoInfoPopUp.AddComponent<EquipmentNeoInfoPopupCtr>();
                equNeoInfoPopupCtr.InfoPopupOn_Init(equNeoIcon_Ctr.nowequNeo, State.EquNeoIconState.SELL_SELECT, base_card);
                equNeoInfoPopupCtr.equNeoUIManager = gameObject;    //이 스크립트 넘겨줌.

                // Single throws unless the uid appears in the sell list exactly once.
                mequNeoList_ForSell.Remove(mequNeoList_ForSell.Where(r => r.equipment_uid == equNeoIcon_Ctr.nowequNeo.equipment_uid).Single());
                equNeoIcon_Ctr.sellCheck_Spr.SetActive(false);
                yellowSelectedEffect.transform.position = equNeoIcon_Ctr.transform.position;
            }
        }
    }

    //장비 아이콘 클릭 - 일반 클릭일때 장비 정보창 열기
    void Click_EquNeoIcon_NomalMode(State.EquNeoIconState checkState_N, GameObject go) {
        #region 해당 칸의 장비정보를 갖고온다.
        // Opens an info popup for inventory items, empty cells and icons in REINFORCE state;
        // REINFORCE is passed on to the popup as EQU_NOT_IN_INVEN. Only normal mode passes
        // saveCardStat, so the popup gets the card totals from the last stat refresh.
        if (checkState_N == State.EquNeoIconState.EQU_IN_INVEN || checkState_N == State.EquNeoIconState.EMPTY || checkState_N == State.EquNeoIconState.REINFORCE) {
            StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_BUTTON));



            Destroy(equNeoInfoPopUp);
            equNeoInfoPopUp = Instantiate(PrefabManager.Ins.PF_EquNeoInfo_PopUp) as GameObject;
            equNeoInfoPopUp.transform.parent = SceneManager.Ins.topPanel.transform;
            EquipmentNeoInfoPopupCtr equNeoInfoPopupCtr = equNeoInfoPopUp.AddComponent<EquipmentNeoInfoPopupCtr>();
            equNeoInfoPopupCtr.oriCardStat = saveCardStat;
            equNeoInfoPopupCtr.InfoPopupOn_Init(equNeoIcon_Ctr.nowequNeo, checkState_N == State.EquNeoIconState.REINFORCE ? State.EquNeoIconState.EQU_NOT_IN_INVEN : checkState_N, base_card);
            equNeoInfoPopupCtr.equNeoUIManager = gameObject;    //이 스크립트 넘겨줌.

            // The highlight moves only for inventory items. Empty cells park it, and REINFORCE
            // icons leave it where it was.
            if (checkState_N == State.EquNeoIconState.EQU_IN_INVEN) {
                yellowSelectedEffect.transform.position = equNeoIcon_Ctr.transform.position;
            }

            if (checkState_N == State.EquNeoIconState.EMPTY) {
                yellowSelectedEffect.transform.localPosition = new Vector3(500, 0, 0);
            }
        }
        #endregion
    }
    #endregion
        
    #region Sell버튼 눌렀을때 작동하는 함수들

    //장비판매버튼을 눌렀을때 - 한번에 판매
    void Click_SellBundleButton(GameObject go) {
        // Sells the whole current page. The first cell is tested because each page fills from its
        // first index: if that cell is empty or locked, the page holds no items and no popup
        // opens.
        go.collider.enabled = false;
        StartCoroutine(EffectManager.Ins.ClickButton(go));

        if (invenIcon[0].GetComponent<EquipmentNeoIconCtr>().ICONSTATE == State.EquNeoIconState.EMPTY ||
            invenIcon[0].GetComponent<EquipmentNeoIconCtr>().ICONSTATE == State.EquNeoIconState.LOCK) {
            go.collider.enabled = true;
            return;
        }
        //팝업창 나옴.
        pf_EquNeoSell_miniPopup = Instantiate(PrefabManager.Ins.PF_EquNeoSell_miniPopup) as GameObject;
        EquipmentNeoSellCtr equNeoSellCtr = pf_EquNeoSell_miniPopup.AddComponent<EquipmentNeoSellCtr>();
        equNeoSellCtr.transform.parent = SceneManager.Ins.topPanel.transform;

        
        //판매리스트 초기화
        equNeoSellCtr.Send_SellList(mequNeoList_ForSell);
        // The sell popup gets Init_AfterSell as its completion callback.
        equNeoSellCtr.Init_AfterSell_inSellminiPopup = Init_AfterSell;
        
        //현재 페이지에 보여지는 만큼 갖고온다.
        int pageViewStartCount = nowPagenum * PAGEVIEW_MAXCOUNT - PAGEVIEW_MAXCOUNT;
        // Collects this page's items and stops at the end of the list. With 15 unattached items on
        // page 2, indices 12 to 14 add 3 items.
        for (int i = pageViewStartCount; i < pageViewStartCount + PAGEVIEW_MAXCOUNT; i++) {

            //아이콘 인벤갯수보다 많이 불렀다면 제한
            if (noReinfoceEquipmentNeoList.Count <= i) {
                break;
            }
            
            mequNeoList_ForSell.Add(noReinfoceEquipmentNeoList[i]);
        }

        //판매리스트 초기화
        equNeoSellCtr.Send_SellList(mequNeoList_ForSell);
        // The list is handed to the popup and then emptied here, so bundle selling leaves no picks
        // behind in the field.
        mequNeoList_ForSell.Clear();
        go.collider.enabled = true;
    }

    //장비판매버튼을 눌렀을때 - 선택하고 판매하기 선택 함수
    void Click_SellSelectButton(GameObject go) {
        // Enters selection sell mode. Later icon clicks go to Click_EquNeoIcon_SellMode, and
        // cancel and confirm replace the other two buttons.
        go.collider.enabled = false;
        StartCoroutine(EffectManager.Ins.ClickButton(go));

        EquNeo_Inven_Mode = State.EQUNEO_INVEN_MODE.SELL;

        sellBundle_Button.gameObject.SetActive(false);
        sellSelect_Button.gameObject.SetActive(false);
        sellCancel_Button.gameObject.SetActive(true);
        sellConfirm_Button.gameObject.SetActive(true);
        go.collider.enabled = true;
    }

    //장비판매버튼을 눌렀을때 - 선택하고 판매취소 함수
    void Click_SelectSellCancelButton(GameObject go) {
        // Leaves selection sell mode by clearing the marks on all 12 icons, the sell list and the
        // info popup.
        go.collider.enabled = false;
        StartCoroutine(EffectManager.Ins.ClickButton(go));

        EquNeo_Inven_Mode = State.EQUNEO_INVEN_MODE.NOMAL;

        sellBundle_Button.gameObject.SetActive(true);
        sellSelect_Button.gameObject.SetActive(true);
        sellCancel_Button.gameObject.SetActive(false);
        sellConfirm_Button.gameObject.SetActive(false);

        //리스트 항목 초기화
        for (int i = 0; i < PAGEVIEW_MAXCOUNT; i++) {
            invenIcon[i].GetComponent<EquipmentNeoIconCtr>().sellCheck_Spr.SetActive(false);
        }
        mequNeoList_ForSell.Clear();
        Destroy(equNeoInfoPopUp);

        go.collider.enabled = true;
    }

    //장비판매버튼을 눌렀을때 - 선택하고 판매확인 함수
    void Click_SelectSellConfirmButton(GameObject go) {
        // Shows a message if nothing is picked. Otherwise it opens the sell popup for the picked
        // items and gives it Init_AfterSell, which clears the list and returns to normal mode
        // after the sale.
        go.collider.enabled = false;
        StartCoroutine(EffectManager.Ins.ClickButton(go));

        #region 클릭 이벤트 처리  - go콜라이더 꺼짐.

        //장비를 아무것도 선택 안했을경우 선택해달라는 말나옴.
        if (mequNeoList_ForSell.Count == 0) {
            PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.EQUIPMENTNEO_PLZ_SELECT_EQU, null);
            go.collider.enabled = true;
            return;
        }

        //팝업창 나옴.
        pf_EquNeoSell_miniPopup = Instantiate(PrefabManager.Ins.PF_EquNeoSell_miniPopup) as GameObject;
        EquipmentNeoSellCtr equNeoSellCtr = pf_EquNeoSell_miniPopup.AddComponent<EquipmentNeoSellCtr>();
        equNeoSellCtr.transform.parent = SceneManager.Ins.topPanel.transform;
        
        //판매리스트 초기화
        equNeoSellCtr.Send_SellList(mequNeoList_ForSell);
        equNeoSellCtr.Init_AfterSell_inSellminiPopup = Init_AfterSell;
        
        #endregion
        go.collider.enabled = true;
    }
    
    #endregion
    #region 세트를 재확인할 수 있도록 한 곳
    /// <summary>
    /// Shows a tooltip for a set marker. The id is parsed from the Icon sprite name that
    /// Init_SetEffectMark set, and Convert.ToInt32 throws on a name that is not a number. The id is
    /// looked up in the set-effect table, and the modifier and explanation appear 35 units below
    /// the marker in its local space, converted to world space.
    /// </summary>
    void Click_SetEffectMark(GameObject go) {
        string str = go.transform.FindChild("Icon").GetComponent<UISprite>().spriteName;
        if (str != string.Empty)
        {
            int setEffectID = Convert.ToInt32(str);
            Model.ref_equipmentNeo_set_effect set_effect = InitGameManager.Ins.data_ref_equipmentNeo_set_effect.Where(r => r.set_effect_id == setEffectID).SingleOrDefault();
            ToolTipManager.Ins.ShowText("세트효과 정보", "[9090FF]" + set_effect.modifier + "[FFFFFF] : " + set_effect.set_effect_explain, go.transform.TransformPoint(new Vector3(0f, -35f, 0f)));
     
        }

    }
    #endregion
    #region NomalMode일때, LvUpMode일때 Sell버튼 활성화, 비활성화
    //장비업모드일때 판매버튼 숨김
    public void SetOff_SellButton_WhenLvUpMode() {
        // Level-up mode hides all four sell buttons.
        sellBundle_Button.SetActive(false);
        sellSelect_Button.SetActive(false);
        sellCancel_Button.SetActive(false);
        sellConfirm_Button.SetActive(false);
    }

	//장비강화일때 판매버튼 보임
	public void SetOn_SellButton_WhenNomalMode()
	{
		// Restores the normal-mode pair, with bundle and select shown and cancel and confirm
		// hidden.
		sellBundle_Button.SetActive(true);
		sellSelect_Button.SetActive(true);
		sellCancel_Button.SetActive(false);
		sellConfirm_Button.SetActive(false);
	}
	#endregion
}
