/*
 * Sets up the raid lobby scene. Awake gives each page object its controller and registers this
 * manager with RaidLobbyDataManager. Start loads the raid prefabs on first entry, creates the top
 * info bar with its back button, and then loads card decks, season and boss data in turn. After
 * that it starts the background load, scales every page to the screen and reports that the scene
 * has finished loading. Each yield return StartCoroutine waits for that load to finish, so later
 * steps see its data.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using JsonFx.Json;
using Model;

public class RaidLobbyManager : MonoBehaviour 
{
    const string BG_SPRITE_NAME = "Raid_Lobby_Background";

    public GameObject goRaidLobbyMain;
    public GameObject goRaidBossList;
    public GameObject goJoinRaidBoss;
    public GameObject goBattleUserRecord;
    public GameObject goRaidRewardAndRanking;
    /// <summary>
    /// Null until Start instantiates the top bar; other pages reach it through RaidLobbyDataManager
    /// to hide it or restore it.
    /// </summary>
    public GameObject goTopInfo;

    public Transform tranUIRoot;
    UISprite backgroundSprite;
   
    /// <summary>
    /// A bit mask with only the GUI layer's bit set.
    /// </summary>
    int layerMask;



    void Awake()
    {
        tranUIRoot = GameObject.Find("UIRoot").transform;
        backgroundSprite = tranUIRoot.FindChild("Background").GetComponent<UISprite>();
       
        // Only the main page controller receives a back reference to this manager.
        goRaidLobbyMain.AddComponent<RaidLobbyMainPageCtr>().raidLobbyManager = this;
        goRaidBossList.AddComponent<RaidBossListCtr>();
        goJoinRaidBoss.AddComponent<JoinRaidBossCtr>();
        goBattleUserRecord.AddComponent<BattleUserRecordCtr>();
        goRaidRewardAndRanking.AddComponent<RaidRewardAndRankingCtr>();
        // Registering in Awake makes the manager reachable before the page controllers' Start
        // methods run.
        RaidLobbyDataManager.Ins.raidLobbyManager = this;

        DisableSystemUI.DisableNavUI();
        
        layerMask = 1 << LayerMask.NameToLayer("GUI");
    }

    IEnumerator Start()
    {
        CardDeckDataManager.Ins.mainSceneType = State.MAIN_SCENE_TYPE.RAID_LOBBY;

        // Raid prefabs are loaded only while the first-load flag is still false.
        if (false == PrefabManager.Ins.isFirstLoadDoneRaidScene)
        {
            yield return StartCoroutine(PrefabManager.Ins.LoadRaidScenePrefab());
        }

        GameObject goTopInfoMain = Instantiate(PrefabManager.Ins.PF_TopInfo) as GameObject;
        goTopInfoMain.transform.parent = tranUIRoot.FindChild("AnchorTopLeft");
        goTopInfoMain.transform.localScale = Vector3.one;
        goTopInfoMain.transform.localPosition = Vector3.zero;
        goTopInfoMain.AddComponent<TopInfoForRaidCtr>();
        GameObject help = goTopInfoMain.transform.FindChild("help").gameObject;
        goTopInfo = goTopInfoMain;

        // The back button lives inside the instantiated top bar, so it can only be wired up after
        // instantiation.
        UIEventListener.Get(goTopInfoMain.transform.FindChild("BackButton").gameObject).onClick = ClickBackButton;

        yield return StartCoroutine(LoadCarddeckDataFromWeb());
        yield return StartCoroutine(RaidLobbyDataManager.Ins.SetPlayerRaidSeason());
        yield return StartCoroutine(RaidMapDataManager.Ins.GetRaidBossData());

        // The background load is not awaited, so it runs alongside the scaling and the
        // load-complete call that follow.
        StartCoroutine(SceneManager.Ins.LoadSpriteBG((int)AssetbundleNames.RAID_BACKGROUND_1,
                                                       "Etc",
                                                       BG_SPRITE_NAME,
                                                       backgroundSprite));

        SceneManager.Ins.SetScaleScreenSize(tranUIRoot.FindChild("RaidLobbyMain").gameObject);
        SceneManager.Ins.SetScaleScreenSize(tranUIRoot.FindChild("RaidBossList").gameObject);
        SceneManager.Ins.SetScaleScreenSize(tranUIRoot.FindChild("JoinRaidBoss").gameObject);
        SceneManager.Ins.SetScaleScreenSize(tranUIRoot.FindChild("BattleUserRecord").gameObject);
        SceneManager.Ins.SetScaleScreenSize(tranUIRoot.FindChild("RaidRewardAndRanking").gameObject);
        SceneManager.Ins.SetScaleScreenSize(tranUIRoot.FindChild("AnchorTopLeft").gameObject);
        SceneManager.Ins.CompleteToLoadScene();

        PlayerPrefs.SetInt("gate_raid", 1);

        yield return null;
    }

    /// <summary>
    /// Posts the player uid, decodes the Base64 JSON reply and rebuilds the deck list from its
    /// "data2" entries. A network error is logged and ends the coroutine before the list is
    /// replaced.
    /// </summary>
    IEnumerator LoadCarddeckDataFromWeb()
    {
        Debug.Log("1212121");
        string send_url = Define.Ins.serverPath + "page/Mission/MissionStage.aspx";
        WWWForm form = new WWWForm();
        form.AddField("player_uid", UserDataManager.Ins.player_uid);

        WWW www = new WWW(send_url, form);

        yield return www;

        if (www.error != null)
        {
            Debug.Log(www.error);
            yield break;
        }


        string serializeString = Common.Base64Decode(www.text);

        Dictionary<string, object> reader = JsonReader.Deserialize<Dictionary<string, object>>(serializeString);

        // The list is replaced only after a successful response, so any earlier list stays in
        // place on error.
        CardDeckDataManager.Ins.cardDeckInfoList = new List<pl_carddeck>();

        var DataList = (IList)reader["data2"];

        foreach (IDictionary data in DataList)
        {
            pl_carddeck pcd = new pl_carddeck();
            
            pcd.player_uid = Convert.ToInt32(data["player_uid"].ToString());
            pcd.deck_no = Convert.ToInt32(data["deck_no"].ToString());
            // Slots 0 to 6 are filled, which needs ps_cardUid to hold at least seven entries.
            pcd.ps_cardUid[1] = Convert.ToInt32(data["ps1_cardUid"].ToString());
            pcd.ps_cardUid[2] = Convert.ToInt32(data["ps2_cardUid"].ToString());
            pcd.ps_cardUid[3] = Convert.ToInt32(data["ps3_cardUid"].ToString());
            pcd.ps_cardUid[4] = Convert.ToInt32(data["ps4_cardUid"].ToString());
            pcd.ps_cardUid[5] = Convert.ToInt32(data["ps5_cardUid"].ToString());
            pcd.ps_cardUid[6] = Convert.ToInt32(data["ps6_cardUid"].ToString());
            pcd.ps_cardUid[0] = Convert.ToInt32(data["ps0_cardUid"].ToString());
            pcd.deck_rank = Convert.ToInt32(data["deck_rank"].ToString());
            pcd.active_deck = Convert.ToInt32(data["active_deck"].ToString());

            CardDeckDataManager.Ins.cardDeckInfoList.Add(pcd);

            // When several decks are marked active, the last one wins; when none is,
            // selectedCardDeckNo keeps its previous value.
            if (pcd.active_deck == 1)
            {
                CardDeckDataManager.Ins.selectedCardDeckNo = pcd.deck_no;
            }
        }

        yield break;
    }

    /// <summary>
    /// Disables the button against repeat clicks, plays the cancel sound, sets the scene type and
    /// loads the main scene.
    /// </summary>
    void ClickBackButton(GameObject go)
    {
        go.GetComponent<BoxCollider>().enabled = false;

        StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_CANCEL));

        CardDeckDataManager.Ins.mainSceneType = State.MAIN_SCENE_TYPE.RAID_LOBBY;

      
        SceneManager.Ins.LoadScene("MainScene");

    }
}
