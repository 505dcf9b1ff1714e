/*
 * Manages the in-game popup shops. It loads the sale catalogue, the player's purchase log and the
 * bonus-shop states from the server into shared lists. It decides when to open each popup prefab
 * and reports purchases and bonus-shop events back to the server. Get_refPopupShopSellList must
 * finish first, because every Show method and the bonus coroutines read the lists it fills. A Show
 * method builds a prefab, attaches a PopupShop_PopupCtr, parents it under the top panel, and
 * pf_PopupShop then blocks any other popup until it is gone.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using JsonFx.Json;
using System;
using System.Linq;

/*
1. Get_refPopupShopSellList                     :   ref_PopupShop_Sell 상품 판매 정보
2. Check_BonusPopupShop_View             :   보너스 상점 처음보는 여부 검사 및 상점 정보 요청
3. Buy_PopupshopPackage                     :   Google 결제 성공시 상품 구매 요청
4. Give_BonusShop_Goods                        :   보너스 상점 상품 요청 
5. Set_ViewRankUpBonusShop                  :   Rank Up 시 보너스 상점 보는지 않는지 여부 변경
 */
public class PopupShopManager : MonoBehaviour
{
    /// <summary>
    /// Counters used as one-shot triggers. ShowPopupShop_RandomView_id100 goes on only when
    /// battle_Count reaches exactly 5. Each enhance counter lets only its first increment through.
    /// Nothing in this class resets them, so after that they keep rising and no longer match.
    /// </summary>
    public int battle_Count,
                   knife_EnhanceEnter_Count,
                   gun_EnhanceEnter_Count,
                   cannon_EnhanceEnter_Count;

    public bool battle_defeat;

    /// <summary>
    /// The popup currently open. Every Show method returns early while it is non-null, so only one
    /// popup exists at a time. A destroyed popup compares equal to null through Unity's overloaded
    /// equality, which opens the gate again.
    /// </summary>
    GameObject pf_PopupShop = null;
    /// <summary>
    /// Controller added to the open popup. Buy_PopupshopPackage wires the ask-move-station buttons
    /// to it, so it must belong to a popup that is still open.
    /// </summary>
    PopupShop_PopupCtr poupShop_Crt = null;

    /// <summary>
    /// The catalogue can hold several rows with the same package_id. The random shop collapses them
    /// to distinct IDs, and each Init call receives every row of one package.
    /// </summary>
    public List<Model.ref_PopupShop_Sell> list_ref_PopupShop_Sell = null;             //  갯수 있어서 계속 살 수 있음
    /// <summary>
    /// Checked by package_id to decide whether a limited package was already bought.
    /// Buy_PopupshopPackage also appends entries locally with only package_id set, so later checks
    /// see the purchase without a reload.
    /// </summary>
    public List<Model.buy_PopupShop_Log> list_PopupShop_BuyLog = null;                      //  갯수 없어서 한번만 살 수 있음

    //  보느스 상점만 해당 : 굳이 list로 안만들어도 되지만, 나중을 위해서 큰 틀만 만들어 놓음
    public List<Model.popupShop_BonusShop_State> bonusShop_State = null;            //  상점 구매 내역 및 팝업 보여진 여부

    /// <summary>
    /// Set by other code. After any purchase response that gets through the retry loop, this button
    /// is disabled and greyed. The confirm popup below is destroyed at the same point.
    /// </summary>
    public GameObject off_BuyButton = null;
    public GameObject off_BuyConfirmPopup = null;

    public bool popupShop_StationOn = false;

    #region Singleton
    private static PopupShopManager instance = null;

    /// <summary>
    /// Returns a PopupShopManager already in the scene if there is one. Otherwise it creates a new
    /// GameObject to host one, so callers never get null.
    /// </summary>
    public static PopupShopManager Ins
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType(typeof(PopupShopManager)) as PopupShopManager;
            }
            if (instance == null)
            {
                GameObject container = new GameObject("_PopupShopManager");
                instance = container.AddComponent(typeof(PopupShopManager)) as PopupShopManager;
            }
            return instance;
        }
    }
    #endregion

    void Awake()
    {
        // Keeps the manager and its loaded lists alive across scene loads.
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// 0. ref_PopupShop_Sell          : ref_PopupShop_Sell 상품 판매 정보 가져옴
    /// 1. List of Byuing 상품 이력      : 유저의 갯수 제한이 있는 상품 구매 이력
    /// 2. 보너스 상점 정보                 : 보너스 상점만 해당
    /// </summary>
    /// <returns></returns>
    public IEnumerator Get_refPopupShopSellList()
    {
        // Waits one frame before starting any network work.
        yield return null;

        // Acts as the load-once guard. The list is assigned only after a successful response, so a
        // call that failed all three attempts leaves it null and a later call tries again.
        if (list_ref_PopupShop_Sell != null)
            yield break;

        int reconnect_Count = 0;

        #region 1. 서버로 부터 정보 받아옴
        string send_url = Define.Ins.serverPath + "page/PopupShop/Get_refPopupShopSellList.aspx";

        WWWForm form = new WWWForm();
        form.AddField("player_uid", UserDataManager.Ins.player_uid);

        WWW www = null;

        // Retry pattern shared by every coroutine here. Each failed attempt waits 3 seconds and
        // counts up. The third failure shows the connection-error popup and ends the coroutine. On
        // success the loop breaks with www holding the response.
        while (reconnect_Count < 3)
        {
            www = new WWW(send_url, form);

            yield return www;

            if (www.error != null)
            {
                yield return new WaitForSeconds(3.0f);

                ++reconnect_Count;
                print("reconnect_Count : " + reconnect_Count);

                if (reconnect_Count >= 3)
                {
                    PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.PVP_CONNECTION_ERROR, null);
                    yield break;
                }
            }
            else break;
        }

        // The response body is Base64 text that decodes to a JSON object. Its data1, data2 and
        // data3 arrays fill the catalogue, the purchase log and the bonus states.
        string serializeString = Common.Base64Decode(www.text);
        Dictionary<string, object> reader = JsonReader.Deserialize<Dictionary<string, object>>(serializeString);
        #endregion

        #region 2. 데이터 분리

        //  1. ref_PopupShop_Sell 상품 판매 정보 가져옴
        list_ref_PopupShop_Sell = new List<Model.ref_PopupShop_Sell>();
        // Each value arrives as a JSON scalar, so it is turned into a string and then converted. A
        // value that is not numeric makes Convert.ToInt32 throw, which ends the coroutine partway,
        // after the earlier lists have already been replaced.
        var data1 = (System.Collections.IList)reader["data1"];
        for (int i = 0; i < data1.Count; i++)
        {
            var data = data1[i] as System.Collections.IDictionary;
            Model.ref_PopupShop_Sell tmplist = new Model.ref_PopupShop_Sell();

            tmplist.package_id = Convert.ToInt32(data["package_id"].ToString());                    //      패키지 ID : 
            tmplist.item_id = Convert.ToInt32(data["item_id"].ToString());                            //      아이템 ID : 
            tmplist.shop_name = data["shop_name"].ToString();                                                //      상점 이름
            tmplist.cash_price = Convert.ToInt32(data["cash_price"].ToString());                    //      캐쉬 가격
            tmplist.lon_price = Convert.ToInt32(data["lon_price"].ToString());                        //      행운의 동전 가격
            tmplist.item1 = Convert.ToInt32(data["item1"].ToString());                                      //      상품 아이템 ID    
            tmplist.item1_num = Convert.ToInt32(data["item1_num"].ToString());                      //      상품 아이템 갯수
            tmplist.item2 = Convert.ToInt32(data["item2"].ToString());                                      //      상품 아이템 ID
            tmplist.item2_num = Convert.ToInt32(data["item2_num"].ToString());                      //      상품 아이템 갯수
            tmplist.item3 = Convert.ToInt32(data["item3"].ToString());                                       //      상품 아이템 ID
            tmplist.item3_num = Convert.ToInt32(data["item3_num"].ToString());                        //      상품 아이템 갯수    
            tmplist.item4 = Convert.ToInt32(data["item4"].ToString());                                       //      상품 아이템 ID
            tmplist.item4_num = Convert.ToInt32(data["item4_num"].ToString());                       //      상품 아이템 갯수        
            tmplist.item5 = Convert.ToInt32(data["item5"].ToString());                                       //      상품 아이템 ID
            tmplist.item5_num = Convert.ToInt32(data["item5_num"].ToString());                        //      상품 아이템 갯수

            list_ref_PopupShop_Sell.Add(tmplist);
        }
        //  2. 유저의 갯수 제한이 있는 상품 구매 이력
        list_PopupShop_BuyLog = new List<Model.buy_PopupShop_Log>();
        var data2 = (System.Collections.IList)reader["data2"];
        for (int i = 0; i < data2.Count; i++)
        {
            var data = data2[i] as System.Collections.IDictionary;
            Model.buy_PopupShop_Log tmplist = new Model.buy_PopupShop_Log();

            tmplist.player_uid = Convert.ToInt32(data["player_uid"].ToString());                    //      유저 ID : Key
            tmplist.package_id = Convert.ToInt32(data["package_id"].ToString());                    //      패키지 Key : 
            tmplist.item_id = Convert.ToInt32(data["item_id"].ToString());                            //      아이템 ID : 
            tmplist.buy_time = Convert.ToDateTime(data["buy_time"].ToString());                      //       구입 날짜

            list_PopupShop_BuyLog.Add(tmplist);
        }
        //  3. 보너스 상점 정보
        bonusShop_State = new List<Model.popupShop_BonusShop_State>();
        var data3 = (System.Collections.IList)reader["data3"];

        for (int i = 0; i < data3.Count; i++)
        {
            var data = data3[i] as System.Collections.IDictionary;
            Model.popupShop_BonusShop_State tmplist = new Model.popupShop_BonusShop_State();

            tmplist.player_uid = Convert.ToInt32(data["player_uid"].ToString());                    //      유저 ID :
            tmplist.package_id = Convert.ToInt32(data["package_id"].ToString());                    //      패키지 ID   
            tmplist.package_state = Convert.ToInt32(data["package_state"].ToString());         //     패키지 상태

            bonusShop_State.Add(tmplist);
        }
        #endregion
    }

    /// <summary>
    /// Marks a bonus package as viewed. The local state is set to 1 before the request, so the
    /// local copy changes even if every attempt fails. It needs bonusShop_State to be loaded
    /// already.
    /// </summary>
    public IEnumerator Check_BonusPopupShop_View(int package_id)
    {
        yield return null;

        for (int i = 0; i < bonusShop_State.Count(); i++)
        {
            if (bonusShop_State[i].package_id == package_id)
                bonusShop_State[i].package_state = 1;
        }

        int reconnect_Count = 0;

        #region 서버로부터 정보 받기
        string send_url = Define.Ins.serverPath + "page/PopupShop/Check_BonusPopupShop_View.aspx";

        WWWForm form = new WWWForm();
        form.AddField("player_uid", UserDataManager.Ins.player_uid);
        form.AddField("package_id", package_id);

        WWW www = null;

        while (reconnect_Count < 3)
        {
            www = new WWW(send_url, form);

            yield return www;

            if (www.error != null)
            {
                yield return new WaitForSeconds(3.0f);

                ++reconnect_Count;
                print("reconnect_Count : " + reconnect_Count);

                if (reconnect_Count >= 3)
                {
                    PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.PVP_CONNECTION_ERROR, null);
                    // Turns off the wait sprite that ShowPopupShop_BonusStore_id300 turned on,
                    // both here on failure and at the end on success.
                    SceneManager.Ins.WaitSpr_On_Off(false);
                    yield break;
                }
            }
            else break;
        }


        //      데이터 분리
        string serializeString = Common.Base64Decode(www.text);
        Dictionary<string, object> reader = JsonReader.Deserialize<Dictionary<string, object>>(serializeString);
        int rt = Convert.ToInt32(reader["rt"].ToString());

        SceneManager.Ins.WaitSpr_On_Off(false);
        #endregion
    }

    #region 1. Buy_PopupshopPackage : 상점 팝업에서 상품 구매했을 때 성공 여부

    /// <summary>
    /// Called after a successful store payment. go is the button that was pressed. It has its
    /// collider re-enabled if the request fails, or is disabled and greyed for a limited package.
    /// </summary>
    public IEnumerator Buy_PopupshopPackage(string googleGoodsID, GameObject go)
    {
        SceneManager.Ins.WaitSpr_On_Off(true);      //  WaitSprite On

        //      구글 결제 성공 후 패키지 아이템 번호로 변환
        int item_id = Ins.Swich_ItemID_FromGoogleGoodsID(googleGoodsID);

        // Waits for the network check to finish before building the request.
        yield return StartCoroutine(SceneManager.Ins.VerifyNetworkState());

        int reconnect_Count = 0;

        #region 1-1. 상품 구입 : Check_BuyPackage
        string send_url = Define.Ins.serverPath + "page/PopupShop/Buy_PopupshopPackage.aspx";

        WWWForm form = new WWWForm();
        // One UTC timestamp is encrypted into ct and also passed to the other two encryptions, so
        // all three fields come from the same sendTime.
        System.DateTime sendTime = DateTime.UtcNow;

        string encryptTime = Common.EncryptString_AES(sendTime.ToString());
        string encrypt_player_uid = Common.EncryptString_AES(UserDataManager.Ins.player_uid.ToString(), sendTime);
        string encrypt_item_id = Common.EncryptString_AES(item_id.ToString(), sendTime);

        form.AddField("ct", encryptTime);
        form.AddField("pu", encrypt_player_uid);
        form.AddField("ii", encrypt_item_id);

        WWW www = null;

        while (reconnect_Count < 3)
        {
            www = new WWW(send_url, form);

            yield return www;

            if (www.error != null)
            {
                yield return new WaitForSeconds(3.0f);

                ++reconnect_Count;
                print("reconnect_Count : " + reconnect_Count);

                if (reconnect_Count >= 3)
                {
                    PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.PVP_CONNECTION_ERROR, null);
                    SceneManager.Ins.WaitSpr_On_Off(false);      //  WaitSprite Off
                    if (go != null)
                        go.collider.enabled = true;
                    yield break;
                }
            }
            else break;
        }

        string serializeString = Common.Base64Decode(www.text);
        Dictionary<string, object> reader = JsonReader.Deserialize<Dictionary<string, object>>(serializeString);

        // The reply is treated as a package ID. A value in 301–399 takes the bonus-shop path
        // below. Any other nonzero value is handled as a limited package. 0 skips both paths, but
        // the buy-button cleanup at the end still runs.
        int package_id = Convert.ToInt32(reader["rt"].ToString());      //  package_id, 예외가 생기면 0번
        #endregion

        #region 1-2. 아이템 획득?
        // Bounds are exclusive. For example, 315 passes, while 300 and 400 fall to the
        // limited-package branch.
        if (300 < package_id && package_id < 400)
        {
            PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.POPUPSHOP_BUY_SUCCESS, null);

            //      만료된 스테이지 보상 받아오기
            yield return StartCoroutine(StationDataManager.Ins.GetStationReward());

            //      최신이상태 업데이트
            yield return StartCoroutine(UserDataManager.Ins.UpdateData());

            // Only one top-info bar is refreshed, in this order: main scene, dungeon, then the
            // plain one. The plain PF_TopInfo(Clone) is also driven through TopInfoDungeonCtr.
            GameObject topinfoMain = GameObject.Find("PF_TopInfoMainScene(Clone)");
            GameObject topinfoDungeon = GameObject.Find("PF_TopInfoDungeon(Clone)");
            GameObject topinfo = GameObject.Find("PF_TopInfo(Clone)");

            //  3. TopInfo
            if (topinfoMain != null)
            {
                topinfoMain.GetComponent<TopInfoMainSceneCtr>().UpdateTopInfo();
            }
            else if (topinfoDungeon != null)
            {
                topinfoDungeon.GetComponent<TopInfoDungeonCtr>().UpdateTopInfo();
            }
            else if (topinfo != null)
            {
                topinfo.GetComponent<TopInfoDungeonCtr>().UpdateTopInfo();
            }

            //      보너스 상점 일 때, package_state :
            if (item_id == 787012 || item_id == 787022 || item_id == 787032 || item_id == 787042)
            {
                for (int i = 0; i < bonusShop_State.Count; i++)
                {
                    if (bonusShop_State[i].package_id == package_id)
                    {
                        bonusShop_State[i].package_state = 2;

                        SceneManager.Ins.WaitSpr_On_Off(false);      //  WaitSprite Off  
                        break;
                    }
                }
            }
        }
        else if (package_id != 0)
        {
            // A limited package can be bought only once, so its button is disabled and greyed. A
            // log entry is added so the Show methods treat it as bought.
            if (go != null)
            {
                go.collider.enabled = false;
                go.GetComponent<UISprite>().color = new Color32(150, 150, 150, 255);
            }

            Model.buy_PopupShop_Log tmp = new Model.buy_PopupShop_Log();
            tmp.package_id = package_id;
            Ins.list_PopupShop_BuyLog.Add(tmp);

            // The follow-up dialog is parented to pf_PopupShop and wired to poupShop_Crt, so this
            // branch needs a shop popup that is still open.
            GameObject tmpObj = Instantiate(PrefabManager.Ins.PF_PopupShopAskMoveStation) as GameObject;
            UIEventListener.Get(tmpObj.transform.FindChild("Confirm_Button").gameObject).onClick = poupShop_Crt.Click_inAskMoveStation_ConfirmButton;
            UIEventListener.Get(tmpObj.transform.FindChild("Move_Button").gameObject).onClick = poupShop_Crt.Click_inAskMoveStation_MoveButton;
            tmpObj.transform.parent = pf_PopupShop.transform;
            tmpObj.transform.localPosition = Vector3.zero;
            tmpObj.transform.localScale = Vector3.one;
        }
        #endregion

        if (off_BuyButton != null)
        {
            off_BuyButton.collider.enabled = false;
            off_BuyButton.GetComponent<UISprite>().color = new Color32(150, 150, 150, 255);
        }

        if (off_BuyConfirmPopup != null)
        {
            Destroy(off_BuyConfirmPopup);
        }

        SceneManager.Ins.WaitSpr_On_Off(false);      //  WaitSprite Off
    }

    #endregion

    #region 4. Give_BonusShop_Goods : 보너스 상점 쿠폰 요청
    /// <summary>
    /// Asks the server to grant a bonus package. user_level is sent as the current level plus one.
    /// </summary>
    public IEnumerator Give_BonusShop_Goods(int package_id)
    {
        yield return null;

        int reconnect_Count = 0;

        #region 1. 서버로부터 정보 받기
        string send_url = Define.Ins.serverPath + "page/PopupShop/Give_BonusShop_Goods.aspx";

        WWWForm form = new WWWForm();
        form.AddField("player_uid", UserDataManager.Ins.player_uid);
        form.AddField("user_level", UserDataManager.Ins.userData.player_level + 1);
        form.AddField("package_id", package_id);

        WWW www = null;

        while (reconnect_Count < 3)
        {
            www = new WWW(send_url, form);

            yield return www;

            if (www.error != null)
            {
                yield return new WaitForSeconds(3.0f);

                ++reconnect_Count;
                print("reconnect_Count : " + reconnect_Count);

                if (reconnect_Count >= 3)
                {
                    PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.PVP_CONNECTION_ERROR, null);
                    yield break;
                }
            }
            else break;
        }


        //      데이터 분리
        string serializeString = Common.Base64Decode(www.text);
        Dictionary<string, object> reader = JsonReader.Deserialize<Dictionary<string, object>>(serializeString);

        int rt_package_state = Convert.ToInt32(reader["rt"].ToString());
        //      0 = 대기, 1 = 결제 가능, 2 = 결제 완료
        #endregion

        if (rt_package_state != 0)
        {
            for (int i = 0; i < bonusShop_State.Count; i++)
            {
                if (bonusShop_State[i].package_id == package_id)
                {
                    bonusShop_State[i].package_state = rt_package_state;        //      각각의 패키지의 statte를 0(대기) 1(결제가능) 2(결제 완료)
                    Debug.Log("여기?");
                    break;
                }
            }
            PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.POPUPSHOP_BONUSPACKAGE_GIVE, null);
        }
    }
    #endregion

    #region 5. Set_ViewRankUpBonusShop : 보너스 상점 보았는지 설정
    /// <summary>
    /// Sends the player's current level. The reply is awaited through the retry loop but not read.
    /// </summary>
    public IEnumerator Set_ViewRankUpBonusShop()
    {
        yield return null;

        int reconnect_Count = 0;

        #region 1.서버로 부터 정보 받아옴
        string send_url = Define.Ins.serverPath + "page/PopupShop/Set_ViewRankUpBonusShop.aspx";

        WWWForm form = new WWWForm();
        form.AddField("player_uid", UserDataManager.Ins.player_uid);
        form.AddField("player_level", UserDataManager.Ins.userData.player_level);

        WWW www = null;

        while (reconnect_Count < 3)
        {
            www = new WWW(send_url, form);

            yield return www;

            if (www.error != null)
            {
                yield return new WaitForSeconds(3.0f);

                ++reconnect_Count;
                print("reconnect_Count : " + reconnect_Count);

                if (reconnect_Count >= 3)
                {
                    PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.PVP_CONNECTION_ERROR, null);
                    yield break;
                }
            }
            else break;
        }
        #endregion
    }
    #endregion

    #region // Battle 중 random 상점

    /// <summary>
    /// 100번대
    /// </summary>
    public void ShowPopupShop_RandomView_id100()
    {
        // The open-popup check comes before the counter, so battles that end while a popup is open
        // do not count toward the fifth.
        if (pf_PopupShop != null)
            return;

        battle_Count++;
        if (battle_Count != 5)
            return;

        // Limits the popup to once per day by comparing only the day of the month with the stored
        // one. The -1 default never matches. The day is stored before the purchase checks, so an
        // attempt that stops there still uses up the day.
        if (DateTime.Now.Day == PlayerPrefs.GetInt("PopupShopID100_View", -1))
            return;

        PlayerPrefs.SetInt("PopupShopID100_View", DateTime.Now.Day);

        // Only packages 101–199 are considered, with exclusive bounds on both sides.
        List<Model.ref_PopupShop_Sell> tmpSell = Ins.list_ref_PopupShop_Sell.Where(r => 100 < r.package_id && r.package_id < 200).ToList();
        List<Model.buy_PopupShop_Log> tmpLog = Ins.list_PopupShop_BuyLog.Where(r => 100 < r.package_id && r.package_id < 200).ToList();

        List<int> tmpPackageID = new List<int> { };
        int tmpUserBuyChance = 0;

        // Builds the distinct package IDs. For example, rows for 101, 101, 102, 103 give [101,
        // 102, 103] and a buy chance of 3.
        for (int i = 0; i < tmpSell.Count(); ++i)
        {
            if (tmpPackageID.Contains(tmpSell[i].package_id))
                continue;
            tmpPackageID.Add(tmpSell[i].package_id);
        }
        tmpUserBuyChance = tmpPackageID.Count();

        // Removes packages already bought. Continuing the example, a log containing 102 leaves
        // [101, 103]. Since 3 > 1 a shop opens, and rand.Next(0, 2) picks index 0 or 1.
        for (int i = 0; i < tmpLog.Count; ++i)
        {
            if (tmpPackageID.Contains(tmpLog[i].package_id))
            {
                tmpPackageID.Remove(tmpLog[i].package_id);
            }
        }
        for (int i = 0; i < tmpLog.Count; ++i)
        {
            Debug.Log(tmpLog[i].package_id);
        }

        // Once the log holds at least as many entries in this range as there are distinct
        // packages, no popup opens.
        if (tmpUserBuyChance <= tmpLog.Count())
            return;

        //  상점 오픈
        System.Random rand = new System.Random();
        int uncount = tmpPackageID.Count();

        pf_PopupShop = null;
        int show_PopupShopID = tmpPackageID[rand.Next(0, uncount)];

        // Only packages 101–104 have a prefab here. Any other picked ID logs an error and returns
        // with pf_PopupShop left null.
        if (show_PopupShopID == 101)
        {
            pf_PopupShop = Instantiate(PrefabManager.Ins.PF_PopupShop101) as GameObject;
            poupShop_Crt = pf_PopupShop.AddComponent<PopupShop_PopupCtr>();
            poupShop_Crt.Init_Shop101(Ins.list_ref_PopupShop_Sell.Where(r => r.package_id == 101).ToList());
        }
        else if (show_PopupShopID == 102)
        {
            pf_PopupShop = Instantiate(PrefabManager.Ins.PF_PopupShop102) as GameObject;
            poupShop_Crt = pf_PopupShop.AddComponent<PopupShop_PopupCtr>();
            poupShop_Crt.Init_Shop102(Ins.list_ref_PopupShop_Sell.Where(r => r.package_id == 102).ToList());
        }
        else if (show_PopupShopID == 103)
        {
            pf_PopupShop = Instantiate(PrefabManager.Ins.PF_PopupShop103) as GameObject;
            poupShop_Crt = pf_PopupShop.AddComponent<PopupShop_PopupCtr>();
            poupShop_Crt.Init_Shop103(Ins.list_ref_PopupShop_Sell.Where(r => r.package_id == 103).ToList());
        }
        else if (show_PopupShopID == 104)
        {
            pf_PopupShop = Instantiate(PrefabManager.Ins.PF_PopupShop104) as GameObject;
            poupShop_Crt = pf_PopupShop.AddComponent<PopupShop_PopupCtr>();
            poupShop_Crt.Init_Shop104(Ins.list_ref_PopupShop_Sell.Where(r => r.package_id == 104).ToList());
        }
        else
        {
            Debug.Log("Package : error");
            return;
        }

        if (pf_PopupShop != null)
        {
            Init_PopupShopTransform();
        }
    }

    /// <summary>
    /// 로비에서
    /// </summary>
    public void ShowPopupShop_AfterLose()
    {
        // Opens package 501 at most once per day and never after it has been bought. The day is
        // recorded before the purchase check, the same as in the random shop.
        if (pf_PopupShop != null)
            return;

        if (DateTime.Now.Day == PlayerPrefs.GetInt("PopupShopID500_View", -1))
            return;

        PlayerPrefs.SetInt("PopupShopID500_View", DateTime.Now.Day);

        for (int i = 0; i < Ins.list_PopupShop_BuyLog.Count(); i++)
        {
            if (Ins.list_PopupShop_BuyLog[i].package_id == 501)
                return;
        }

        List<Model.ref_PopupShop_Sell> tmpSell = Ins.list_ref_PopupShop_Sell.Where(r => r.package_id == 501).ToList();

        pf_PopupShop = Instantiate(PrefabManager.Ins.PF_PopupShop501) as GameObject;
        poupShop_Crt = pf_PopupShop.AddComponent<PopupShop_PopupCtr>();
        poupShop_Crt.Init_Shop501(Ins.list_ref_PopupShop_Sell.Where(r => r.package_id == 501).ToList());

        Init_PopupShopTransform();
    }



    /// <summary>
    /// 4성 뽑기 시연
    /// </summary>
    public void ShowPopupShop_AfterGet4StarCard_id200()
    {
        // Here the day check runs before the open-popup check and records the day even when a
        // popup is already open, so that day's chance is lost. The 0 default never equals a day of
        // the month.
        if (PlayerPrefs.GetInt("PopupShop_AfterGet4StarCard", 0) != DateTime.Now.Day)
            PlayerPrefs.SetInt("PopupShop_AfterGet4StarCard", DateTime.Now.Day);
        else return;

        if (pf_PopupShop != null)
            return;

        List<Model.ref_PopupShop_Sell> tmpSell = Ins.list_ref_PopupShop_Sell.Where(r => r.package_id == 201).ToList();

        pf_PopupShop = Instantiate(PrefabManager.Ins.PF_PopupShop201) as GameObject;
        poupShop_Crt = pf_PopupShop.AddComponent<PopupShop_PopupCtr>();
        poupShop_Crt.Init_Shop201(Ins.list_ref_PopupShop_Sell.Where(r => r.package_id == 201).ToList());

        Init_PopupShopTransform();
    }

    /// <summary>
    /// 보너스 상점
    /// </summary>
    /// <param name="player_level">유저 레벨</param>
    public void ShowPopupShop_BonusStore_id300(int player_level)
    {
        if (pf_PopupShop != null)
            return;

        SceneManager.Ins.WaitSpr_On_Off(true);

        // Picks the bonus package by level band, with lower bounds inclusive. 15–24 gives 315,
        // 25–34 gives 325, 35–44 gives 335, and 45 or higher gives 345. For example, level 30
        // opens 325. Below 15 no branch runs, and the wait sprite turned on above stays on.
        if (15 <= player_level && player_level < 25)
        {
            List<Model.ref_PopupShop_Sell> tmpSell = Ins.list_ref_PopupShop_Sell.Where(r => r.package_id == 315).ToList();    //  15레벨 용

            pf_PopupShop = Instantiate(PrefabManager.Ins.PF_PopupShopBonusStore) as GameObject;
            poupShop_Crt = pf_PopupShop.AddComponent<PopupShop_PopupCtr>();
            poupShop_Crt.Init_BonusStore_Shop300(Ins.list_ref_PopupShop_Sell.Where(r => r.package_id == 315).ToList());

            Init_PopupShopTransform();
            // Started after the popup is placed, so the viewed-state report runs while the popup
            // is showing. That coroutine turns the wait sprite off.
            StartCoroutine(Check_BonusPopupShop_View(315));
        }
        else if (25 <= player_level && player_level < 35)
        {
            List<Model.ref_PopupShop_Sell> tmpSell = Ins.list_ref_PopupShop_Sell.Where(r => r.package_id == 325).ToList();     //  25레벨 용

            pf_PopupShop = Instantiate(PrefabManager.Ins.PF_PopupShopBonusStore) as GameObject;
            poupShop_Crt = pf_PopupShop.AddComponent<PopupShop_PopupCtr>();
            poupShop_Crt.Init_BonusStore_Shop300(Ins.list_ref_PopupShop_Sell.Where(r => r.package_id == 325).ToList());

            Init_PopupShopTransform();
            StartCoroutine(Check_BonusPopupShop_View(325));
        }
        else if (35 <= player_level && player_level < 45)
        {
            List<Model.ref_PopupShop_Sell> tmpSell = Ins.list_ref_PopupShop_Sell.Where(r => r.package_id == 335).ToList();     //  35레벨 용

            pf_PopupShop = Instantiate(PrefabManager.Ins.PF_PopupShopBonusStore) as GameObject;
            poupShop_Crt = pf_PopupShop.AddComponent<PopupShop_PopupCtr>();
            poupShop_Crt.Init_BonusStore_Shop300(Ins.list_ref_PopupShop_Sell.Where(r => r.package_id == 335).ToList());

            Init_PopupShopTransform();
            StartCoroutine(Check_BonusPopupShop_View(335));
        }
        else if (45 <= player_level)
        {
            List<Model.ref_PopupShop_Sell> tmpSell = Ins.list_ref_PopupShop_Sell.Where(r => r.package_id == 345).ToList();     //  45레벨 용

            pf_PopupShop = Instantiate(PrefabManager.Ins.PF_PopupShopBonusStore) as GameObject;
            poupShop_Crt = pf_PopupShop.AddComponent<PopupShop_PopupCtr>();
            poupShop_Crt.Init_BonusStore_Shop300(Ins.list_ref_PopupShop_Sell.Where(r => r.package_id == 345).ToList());

            Init_PopupShopTransform();
            StartCoroutine(Check_BonusPopupShop_View(345));
        }
    }


    /// <summary>
    /// 강화석 할인
    /// </summary>
    /// <param name="attribute">타입 : 숏 : 130301, 롱 :   130302, 체인짜 : 130303</param>
    public void ShowPopupShop_EnhanceCard_id400(int attribute)
    {
        // The once-per-day gate is recorded before the per-weapon counter and purchase checks. A
        // call that returns at those checks still uses up the day for all three weapon types.
        if (pf_PopupShop != null)
            return;

        //      강화석 할인 패키지 : 조건
        //      1. 하루 한 번만
        if (DateTime.Now.Day == PlayerPrefs.GetInt("PopupShopID400_View", -1))
            return;

        PlayerPrefs.SetInt("PopupShopID400_View", DateTime.Now.Day);

        List<Model.ref_PopupShop_Sell> tmpSell = new List<Model.ref_PopupShop_Sell>();

        //      2. 무기의 강화석 상점 진입 횟수가 첫 번째 일 때
        if (attribute == 130301)
        {
            knife_EnhanceEnter_Count++;
            if (knife_EnhanceEnter_Count != 1)
                return;

            //  강화석 할인 패키지 1(문) 샀으면 리턴
            if (Ins.list_PopupShop_BuyLog.Exists(r => r.package_id == 401))
                return;

            tmpSell = Ins.list_ref_PopupShop_Sell.Where(r => r.package_id == 401).ToList();
        }
        else if (attribute == 130302)
        {
            gun_EnhanceEnter_Count++;
            if (gun_EnhanceEnter_Count != 1)
                return;

            if (Ins.list_PopupShop_BuyLog.Exists(r => r.package_id == 402))
                return;

            tmpSell = Ins.list_ref_PopupShop_Sell.Where(r => r.package_id == 402).ToList();
        }
        else if (attribute == 130303)
        {
            cannon_EnhanceEnter_Count++;
            if (cannon_EnhanceEnter_Count != 1)
                return;

            if (Ins.list_PopupShop_BuyLog.Exists(r => r.package_id == 403))
                return;

            tmpSell = Ins.list_ref_PopupShop_Sell.Where(r => r.package_id == 403).ToList();
        }

        //  3. 상점 표시
        pf_PopupShop = Instantiate(PrefabManager.Ins.PF_PopupShopEnhanceCard) as GameObject;
        poupShop_Crt = pf_PopupShop.AddComponent<PopupShop_PopupCtr>();
        poupShop_Crt.Init_ShopEnhanceCard(tmpSell);

        Init_PopupShopTransform();
    }
    #endregion


    /// <summary>
    /// 매칭을 위한 googleGoodsID와 item_id 매칭 : 주의: 현재 구글상점에서 판매하고 있는 상품을 대상으로 한다.
    /// </summary>
    /// <param name="googleGoodsID"></param>
    /// <returns></returns>
    public int Swich_ItemID_FromGoogleGoodsID(string googleGoodsID)
    {
        // Maps a store product ID to an item ID by exact, case-sensitive string match. Any
        // unmatched ID returns 0.
        int item_id = 0;

        if (googleGoodsID == "enhance_card_package_1_knife")
        {
            item_id = 786011;
        }
        else if (googleGoodsID == "enhance_card_package_1_gun")
        {
            item_id = 786012;
        }
        else if (googleGoodsID == "enhance_card_package_1_cannon")
        {
            item_id = 786013;
        }
        else if (googleGoodsID == "piece_package_50")
        {
            item_id = 786031;
        }
        else if (googleGoodsID == "piece_package_150")
        {
            item_id = 786032;
        }
        else if (googleGoodsID == "gacha_package_knife")
        {
            item_id = 786041;
        }
        else if (googleGoodsID == "gacha_package_gun")
        {
            item_id = 786042;
        }
        else if (googleGoodsID == "gacha_package_cannon")
        {
            item_id = 786043;
        }
        else if (googleGoodsID == "burning_package1_1hour")
        {
            item_id = 786051;
        }
        else if (googleGoodsID == "burning_package1_2hour")
        {
            item_id = 786052;
        }
        else if (googleGoodsID == "enhance_card_package_2_knife")
        {
            item_id = 786021;
        }
        else if (googleGoodsID == "enhance_card_package_2_gun")
        {
            item_id = 786022;
        }
        else if (googleGoodsID == "enhance_card_package_2_cannon")
        {
            item_id = 786023;
        }
        else if (googleGoodsID == "rankup_15_lon250")
        {
            item_id = 787012;
        }
        else if (googleGoodsID == "rankup_25_lon750")
        {
            item_id = 787022;
        }
        else if (googleGoodsID == "rankup_35_lon1000")
        {
            item_id = 787032;
        }
        else if (googleGoodsID == "rankup_45_lon1300")
        {
            item_id = 787042;
        }
        else if (googleGoodsID == "Rank.15 보너스 상점")
        {
            item_id = 787011;
        }
        else if (googleGoodsID == "Rank.25 보너스 상점")
        {
            item_id = 787021;
        }
        else if (googleGoodsID == "Rank.35 보너스 상점")
        {
            item_id = 787031;
        }
        else if (googleGoodsID == "Rank.45 보너스 상점")
        {
            item_id = 787041;
        }
        else if (googleGoodsID == "knife_enhance_card_package_rare2")
        {
            item_id = 786061;
        }
        else if (googleGoodsID == "knife_enhance_card_package_rare3")
        {
            item_id = 786062;
        }
        else if (googleGoodsID == "gun_enhance_card_package_rare2")
        {
            item_id = 786063;
        }
        else if (googleGoodsID == "gun_enhance_card_package_rare3")
        {
            item_id = 786064;
        }
        else if (googleGoodsID == "cannon_enhance_card_package_rare2")
        {
            item_id = 786065;
        }
        else if (googleGoodsID == "cannon_enhance_card_package_rare3")
        {
            item_id = 786066;
        }

        return item_id;
    }

    #region 다른 함수에서 사용됨
    private void Init_PopupShopTransform()
    {
        // Setting parent keeps the world transform, so local position and scale are reset
        // afterwards. That centres the popup on the top panel at its authored size.
        pf_PopupShop.transform.parent = SceneManager.Ins.topPanel.transform;
        pf_PopupShop.transform.localPosition = Vector3.zero;
        pf_PopupShop.transform.localScale = Vector3.one;
    }

    public void PopupShop_AnimationStart()
    {
        if (pf_PopupShop != null)
        {
            // TweenScale.Begin sets the target and starts the tween on the MainPanel child. from
            // and duration are then overridden, so the panel grows from 0.2 to full scale in 0.3
            // seconds.
            TweenScale obj1 = TweenScale.Begin(pf_PopupShop.transform.FindChild("MainPanel").gameObject, 0.2f, new Vector3(1f, 1f, 1f));
            obj1.from = new Vector3(0.2f, 0.2f);
            obj1.to = new Vector3(1f, 1f);
            obj1.duration = 0.3f;
        }
    }
    #endregion
}
