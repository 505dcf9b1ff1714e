/*
 * Runs the raid map scene: it finds the scene's UI objects, loads raid and player data from the
 * server, picks the raid level to show, and opens the areas the player has cleared. Awake caches
 * objects and links each area and the fortress back to this manager. Start loads the data in
 * parallel and waits on completion flags before it builds the map. InitRaidMapAreaInfo sets
 * RaidMapDataManager.Ins.raidLevel, and UpdateRaidMapAreaSprite reads it, so the level must be set
 * before the background is drawn. UpdateRaidMapAreaInfo redraws the map for another selected
 * level, and the tween coroutines slide the bottom menu and top bar out of view and back.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;
using UnityEngine;
using Model;
using Holoville.HOTween;
using JsonFx.Json;

public class RaidMapManager : MonoBehaviour {

    /// <summary>
    /// Background sprite names; each level band loads the atlas named after the sprite plus
    /// "Atlas".
    /// </summary>
    const string BG_SPRITE_NAME = "310001_S";
    const string BG_BLUE_SPRITE_NAME = "310001";
    const string BG_BLUE_RED_SPRITE_NAME = "310002";
    const string BG_RED_SPRITE_NAME = "310003";

    public Transform tranUIRoot;

    private GameObject goReturnButton;
    private Transform rootArea;
    /// <summary>
    /// Area objects in the order they sit under the Area root, and that order is the clear order
    /// used to open areas.
    /// </summary>
    private List<GameObject> goRaidArea = new List<GameObject>();
    /// <summary>
    /// The area opened automatically when the scene is entered through a "next area" step after a
    /// raid battle.
    /// </summary>
    private GameObject goNextArea;
    /// <summary>
    /// The area reopened automatically when the scene is entered to replay a raid battle.
    /// </summary>
    private GameObject goReplayArea;

    private GameObject goMainRaidBossFortress;

    private GameObject mainMenu;
    private Vector3 mainMenuOriginPos;

    private Vector3 topInfoOriginPos;
    private Transform topInfoTran;

    private GameObject buttonOption;

    private RaidLevelSelecter raidLevelSelecter;

    private UISprite backgroundSprite;
    private UISprite backgroundLineSprite;

    private GameObject goNextAreaArrow;

    /// <summary>
    /// Set to false in Awake and not read anywhere else in this class.
    /// </summary>
    public bool isReadyToRaidOpen { get; set; }

    /// <summary>
    /// Set by LoadWebDataForRaidMap once it finishes, whether or not a request failed, so that
    /// Start's wait loop can end.
    /// </summary>
    private bool isWebDataLoadComplete;

    private int layerMask;

    public TopInfoMainSceneCtr topInfoCtr;

    private GameObject stationInRaidScene;

    /// <summary>
    /// Only slot 0 is filled in this class, with the effect object under the back button.
    /// </summary>
    GameObject[] goMapEffect = new GameObject[2];

    private void Awake()
    {
        // Builds a bitmask with one bit for the GUI layer; if GUI were layer 5 the mask would be
        // 32.
        isReadyToRaidOpen = false;

        layerMask = (1 << LayerMask.NameToLayer("GUI"));

        // The scene hierarchy must contain these named children, because a missing one makes
        // FindChild return null and the access that follows throws.
        goReturnButton = tranUIRoot.FindChild("AnchorTopRight").FindChild("BackToMissionMapButton").gameObject;
        backgroundSprite = tranUIRoot.FindChild("Background").GetComponent<UISprite>();
        backgroundLineSprite = tranUIRoot.FindChild("BackgroundLine").GetComponent<UISprite>();
        rootArea = tranUIRoot.FindChild("Area");

        // Every child of the Area root must carry a RaidAreaCtr, and each one gets a reference
        // back to this manager.
        foreach (Transform tranArea in rootArea)
        {
            tranArea.GetComponent<RaidAreaCtr>().raidMapManager = this;
            goRaidArea.Add(tranArea.gameObject);
        }

        goMainRaidBossFortress = tranUIRoot.FindChild("Fortress").FindChild("MainRaidBoss").gameObject;
        goMainRaidBossFortress.GetComponent<RaidAreaCtr>().raidMapManager = this;

        UIEventListener.Get(goReturnButton).onClick = this.OnClickReturnButton;

        //미션 씬 정보 초기화

        MissionDataManager.Ins.selectDialogueInfo = new SelectDialogueInfo();
        MissionDataManager.Ins.selectDialogueInfo.isAllDialogueDone = false;
        MissionDataManager.Ins.selectDialogueInfo.isAllFieldClear = 0;

        mainMenu = tranUIRoot.FindChild("AnchorBottomRight").FindChild("mainMenu").gameObject;
        // Adds the bottom-right menu's button handlers and stores the menu's starting position,
        // which the show and hide tweens use as the base.
        mainMenu.AddComponent<RaidMenuCtr>();
        mainMenuOriginPos = mainMenu.transform.localPosition;

        goMapEffect[0] = tranUIRoot.FindChild("AnchorTopRight").FindChild("BackToMissionMapButton").FindChild("Effect").gameObject;

        // Registers this manager with the raid data singleton.
        RaidMapDataManager.Ins.raidMapManager = this;

        DisableSystemUI.DisableNavUI();
    }

	/// <summary>
	/// Runs as a coroutine so it can wait for the server data and prefabs before it builds the map.
	/// </summary>
	private IEnumerator Start()
    {
        StartCoroutine(PrefabManager.Ins.LoadMissionScenePrefab());

        // Creates the shared top info bar under the top-left anchor and hides the parts of it that
        // do not apply to the raid map, such as attendance, deck back, master key and help, while
        // it shows raid fuel.
        GameObject goTopInfoMain = NGUITools.AddChild(tranUIRoot.FindChild("AnchorTopLeft").gameObject, PrefabManager.Ins.PF_TopInfoMainScene.gameObject);
        goTopInfoMain.transform.localScale = Vector3.one;
        goTopInfoMain.transform.localPosition = new Vector3(512, -25, 0);
        topInfoCtr = goTopInfoMain.AddComponent<TopInfoMainSceneCtr>();

        // Stored so that HideTopInfo and ShowTopInfo tween relative to this spot.
        topInfoOriginPos = goTopInfoMain.transform.localPosition;
        topInfoTran = goTopInfoMain.transform;

        stationInRaidScene = goTopInfoMain.transform.FindChild("Attendance").gameObject;
        stationInRaidScene.SetActive(false);

        buttonOption = goTopInfoMain.transform.FindChild("Option").gameObject;
        UIEventListener.Get(buttonOption).onClick = this.ClickOption;

        goTopInfoMain.transform.FindChild("ButtonCardDeckBack").gameObject.SetActive(false);
        goTopInfoMain.transform.FindChild("MasterKey").gameObject.SetActive(false);

        goTopInfoMain.transform.FindChild("RaidFuel").gameObject.SetActive(true);

        GameObject help = goTopInfoMain.transform.FindChild("help").gameObject;
        help.SetActive(false);


        StartCoroutine(SoundManager.Instance.PlayBGM(SoundManager.BGM_STATE.STAGE_BGM));
        // The three raid data requests and the web data load run at the same time; the loop below
        // waits until all four of their flags are set.
        StartCoroutine(RaidMapDataManager.Ins.GetRaidBossData());

        StartCoroutine(RaidMapDataManager.Ins.GetRaidAreaInfo());
        StartCoroutine(RaidMapDataManager.Ins.GetActiveRaidBossInfo());
        StartCoroutine(LoadWebDataForRaidMap());

        while (!RaidMapDataManager.Ins.isGetRaidBossData || !RaidMapDataManager.Ins.isGetRiadAreaData ||
                    !RaidMapDataManager.Ins.isGetActiveRaidBossData || !isWebDataLoadComplete)
        {
            yield return null;
        }

        // The prefabs requested at the top of Start must also be loaded before the map is built.
        while (!PrefabManager.Ins.isFirstLoadDoneMissionScene)
        {
            yield return null;
        }

        // 영역별 맵 선택
        raidLevelSelecter = tranUIRoot.FindChild("AnchorTopLeft").FindChild("RaidLevelSelecter3").GetComponent<RaidLevelSelecter>();

        // Picks the level and opens the cleared areas, and this must run before anything reads
        // goNextArea or goReplayArea below.
        InitRaidMapAreaInfo();

        // 맵 배경
        UpdateRaidMapAreaSprite();

        // 씬 배율
        SceneManager.Ins.SetScaleScreenSize(tranUIRoot.FindChild("BackgroundLine").gameObject);
        SceneManager.Ins.SetScaleScreenSize(tranUIRoot.FindChild("Fortress").gameObject);
        SceneManager.Ins.SetScaleScreenSize(tranUIRoot.FindChild("Area").gameObject);

        SceneManager.Ins.SetScaleScreenSize(tranUIRoot.FindChild("AnchorTopRight").gameObject);
        SceneManager.Ins.SetScaleScreenSize(tranUIRoot.FindChild("AnchorTopLeft").gameObject);
        SceneManager.Ins.SetScaleScreenSize(tranUIRoot.FindChild("AnchorBottomLeft").gameObject);
        SceneManager.Ins.SetScaleScreenSize(tranUIRoot.FindChild("AnchorBottomRight").gameObject);
        SceneManager.Ins.SetScaleScreenSize(tranUIRoot.FindChild("LonFuelInfoAnchor").gameObject);

        // Tells the scene manager that loading is finished, but only after the layout has been
        // scaled to the screen.
        SceneManager.Ins.CompleteToLoadScene();

        // 네비 메뉴를 통한 레이드 맵이 아닌
        // 다른 씬에서 이동했을 경우
        // 그 다음 지역 선택 버튼을 누른 경우 처리

        if (MissionDataManager.Ins.nextFromBattleResultForRaid == true)
        {
            // The flag and the stored area id are cleared after InitRaidMapAreaInfo has used them,
            // so that a later rebuild does not repeat the jump.
            MissionDataManager.Ins.nextFromBattleResultForRaid = false;
            MissionDataManager.Ins.nextFromBattleResultForRaidCurrentAreaId = 0;
            goNextArea.GetComponent<RaidAreaCtr>().ClickArea(goNextArea);
        }
        else if (MissionDataManager.Ins.replayFromBattleResultForRaid == true)
        {
            // The replay flag is not cleared here; goReplayArea must have been found by
            // InitRaidMapAreaInfo for this click to work.
            goReplayArea.GetComponent<RaidAreaCtr>().ClickArea(goReplayArea);
        }

        OperatorDataManager.Ins.OperatorNoticePopup(null);
	}

    /// <summary>
    /// Loads the map art for the current raid level from the asset bundle with number 7 and name
    /// StageBackground. SingleOrDefault throws if more than one entry matches. The line overlay
    /// always uses the blue line atlas. Levels 1 to 3, 4 to 6 and 7 to 9 each choose one
    /// background. Any other level leaves the background sprite as it was.
    /// </summary>
    public void UpdateRaidMapAreaSprite()
    {
        bl_assetbundle bundleData = LoadAssetManager.Ins.assetInfoList.Where(r => r.assetbundle_no == 7).Where(r => r.assetbundle_name == "StageBackground").SingleOrDefault();

        UIAtlas atlas = null;

        // 맵 라인은 공통처리
        UIAtlas lineAtlas = LoadAssetManager.Ins.GetUIAtlasFromAssetBundle(bundleData, BG_BLUE_SPRITE_NAME + "_lineAtlas");
        backgroundLineSprite.atlas = lineAtlas;
        backgroundLineSprite.spriteName = BG_BLUE_SPRITE_NAME + "_line";

        switch (RaidMapDataManager.Ins.raidLevel)
        {
            case 1: // 엘리먼트 맵 블루
            case 2:
            case 3:
                atlas = LoadAssetManager.Ins.GetUIAtlasFromAssetBundle(bundleData, BG_BLUE_SPRITE_NAME + "Atlas");
                backgroundSprite.atlas = atlas;
                backgroundSprite.spriteName = BG_BLUE_SPRITE_NAME;
                break;
            case 4:
            case 5:
            case 6: // 엘리먼트 맵 블루, 레드 (혼합한 색깔)
                atlas = LoadAssetManager.Ins.GetUIAtlasFromAssetBundle(bundleData, BG_BLUE_RED_SPRITE_NAME + "Atlas");
                backgroundSprite.atlas = atlas;
                backgroundSprite.spriteName = BG_BLUE_RED_SPRITE_NAME;
                break;
            case 7:
            case 8:
            case 9: // 엘리먼트 맵 레드
                atlas = LoadAssetManager.Ins.GetUIAtlasFromAssetBundle(bundleData, BG_RED_SPRITE_NAME + "Atlas");
                backgroundSprite.atlas = atlas;
                backgroundSprite.spriteName = BG_RED_SPRITE_NAME;
                break;
        }
    }

    /// <summary>
    /// Slides the bottom menu 500 units down over 0.3 s and ends when the tween ends, so a caller
    /// that yields on it can go on once the menu is out of view.
    /// </summary>
    public IEnumerator HideMainMenu()
    {
        Tweener tweener = HOTween.To(mainMenu.transform, 0.3f, new TweenParms().Prop(
            "localPosition", mainMenuOriginPos + Vector3.down * 500));

        while (!tweener.isComplete)
            yield return null;
    }

    public IEnumerator ShowMainMenu()
    {
        // Waits 0.3 s, the length of a hide tween, before sliding back, so a show started right
        // after a hide begins once the hide has finished.
        yield return new WaitForSeconds(0.3f);

        Tweener tweener = HOTween.To(mainMenu.transform, 0.3f, new TweenParms().Prop(
             "localPosition", mainMenuOriginPos));

        while (!tweener.isComplete)
            yield return null;
    }

    /// <summary>
    /// Slides the top info bar 500 units up over 0.3 s and waits for the tween to end.
    /// </summary>
    public IEnumerator HideTopInfo()
    {
        Tweener tweener = HOTween.To(topInfoTran, 0.3f, new TweenParms().Prop(
             "localPosition", topInfoOriginPos + Vector3.up * 500));

        while (!tweener.isComplete)
            yield return null;
    }

    public IEnumerator ShowTopInfo()
    {
        yield return new WaitForSeconds(0.3f);

        Tweener tweener = HOTween.To(topInfoTran, 0.3f, new TweenParms().Prop(
             "localPosition", topInfoOriginPos));

        while (!tweener.isComplete)
            yield return null;
    }

    public void TopInfoButtonOff()
    {
        topInfoCtr.ButtonEventInjection(false);
    }

    public void ActiveRaidMapEffect()
    {
        if (goMapEffect[0] != null)
            goMapEffect[0].SetActive(true);
    }

    public void DeActiveRaidMapEffect()
    {
        if (goMapEffect[0] != null)
            goMapEffect[0].SetActive(false);
    }

    /// <summary>
    /// Chooses the raid level, resets every area, then opens the cleared areas plus one more. It
    /// also works out which area to open for a "next area" or replay entry. With no saved level,
    /// the level comes from the number of raid area records in bands of ten: 25 records give level
    /// 3, and 80 or more give level 9.
    /// </summary>
    public void InitRaidMapAreaInfo()
    {
        int raidAreaInfoCount = RaidMapDataManager.Ins.raidAreaInfo.Count;

        // 저장된 값에 대한 처리
        if (MissionDataManager.Ins.lastRaidLevel == 0)
        {
            if (raidAreaInfoCount < 10)
                RaidMapDataManager.Ins.raidLevel = 1; // 1.엘레먼트 스토리- 블루
            else if (10 <= raidAreaInfoCount && raidAreaInfoCount < 20)
                RaidMapDataManager.Ins.raidLevel = 2; // 2.엘레먼트 기억 1 - 블루
            else if (20 <= raidAreaInfoCount && raidAreaInfoCount < 30)
                RaidMapDataManager.Ins.raidLevel = 3; // 3.엘레먼트 기억 2 - 블루
            else if (30 <= raidAreaInfoCount && raidAreaInfoCount < 40)
                RaidMapDataManager.Ins.raidLevel = 4; // 4.엘레먼트 기억 3 - 블루,레드
            else if (40 <= raidAreaInfoCount && raidAreaInfoCount < 50)
                RaidMapDataManager.Ins.raidLevel = 5; // 5.엘레먼트 기억 4 - 블루,레드
            else if (50 <= raidAreaInfoCount && raidAreaInfoCount < 60)
                RaidMapDataManager.Ins.raidLevel = 6; // 6.엘레먼트 기억 5 - 블루,레드
            else if (60 <= raidAreaInfoCount && raidAreaInfoCount < 70)
                RaidMapDataManager.Ins.raidLevel = 7; // 7.엘레먼트 기억 6 - 레드
            else if (70 <= raidAreaInfoCount && raidAreaInfoCount < 80)
                RaidMapDataManager.Ins.raidLevel = 8; // 8.엘레먼트 기억 7 - 레드
            else
                RaidMapDataManager.Ins.raidLevel = 9; // 9.(엘리먼트 기억 8 - ?)
        }
        else
        {
            // 레이드 정보가 MissionDataManager에 저장돼있을 경우에 대한 예외처리
            if (MissionDataManager.Ins.nextFromBattleResultForRaid)
            {
                if (MissionDataManager.Ins.nextFromBattleResultForRaidCurrentAreaId == 340110) // 엘리먼트 스토리 
                {
                    RaidMapDataManager.Ins.raidLevel = 2;
                }
                else if (MissionDataManager.Ins.nextFromBattleResultForRaidCurrentAreaId == 340210) // 엘리먼트 기억 1 
                {
                    RaidMapDataManager.Ins.raidLevel = 3;
                }
                else if (MissionDataManager.Ins.nextFromBattleResultForRaidCurrentAreaId == 340310) // 엘리먼트 기억 2 
                {
                    RaidMapDataManager.Ins.raidLevel = 4;
                }
                else if (MissionDataManager.Ins.nextFromBattleResultForRaidCurrentAreaId == 340410) // 엘리먼트 기억 3
                {
                    RaidMapDataManager.Ins.raidLevel = 5;
                }
                else if (MissionDataManager.Ins.nextFromBattleResultForRaidCurrentAreaId == 340510) // 엘리먼트 기억 4
                {
                    RaidMapDataManager.Ins.raidLevel = 6;
                }
                else if (MissionDataManager.Ins.nextFromBattleResultForRaidCurrentAreaId == 340610) // 엘리먼트 기억 5
                {
                    RaidMapDataManager.Ins.raidLevel = 7;
                }
                // 엘리먼트 기억 6
                else if (MissionDataManager.Ins.nextFromBattleResultForRaidCurrentAreaId == 340710)
                {
                    RaidMapDataManager.Ins.raidLevel = 8;
                }
                else if (MissionDataManager.Ins.nextFromBattleResultForRaidCurrentAreaId == 340810) // 엘리먼트 기억 7
                {
                    RaidMapDataManager.Ins.raidLevel = 9;
                }
                else
                {
                    RaidMapDataManager.Ins.raidLevel = MissionDataManager.Ins.lastRaidLevel;
                }
            }
            else
            {
                RaidMapDataManager.Ins.raidLevel = MissionDataManager.Ins.lastRaidLevel;
            }
        }

        // Every area and the fortress are disabled first, and the loop below then enables only the
        // ones that are cleared.
        raidLevelSelecter.LevelSelect();

        for (int i = 0; i < goRaidArea.Count; i++)
        {
            goRaidArea[i].gameObject.GetComponent<RaidAreaCtr>().SetAreaDisable();
            goRaidArea[i].gameObject.GetComponent<RaidAreaCtr>().SetAreaIcon();
        }

        goMainRaidBossFortress.GetComponent<RaidAreaCtr>().SetAreaDisable();
        goMainRaidBossFortress.GetComponent<RaidAreaCtr>().SetAreaIcon();

        UpdateRaidMapAreaSprite();

        // 레이드 맵 API 완료 후 초기화

        List<GameObject> raidAreas = new List<GameObject>();

        for (int i = 0; i < goRaidArea.Count; i++)
        {
            raidAreas.Add(goRaidArea[i]);
        }

        // The fortress goes last, so it is the final step of the clear order.
        raidAreas.Add(goMainRaidBossFortress);

        // ClearEvent 기준 설정용 변수
        bool isSetClearEventArea = false;
        int currentClearAreaCount = 0;

        int clearEventId = 0;

        foreach (GameObject objRaidArea in raidAreas)
        {
            // Each area holds one id per level, indexed by level minus one, so the level must fall
            // within that array.
            int currentAreaId = objRaidArea.GetComponent<RaidAreaCtr>().raidAreaId[RaidMapDataManager.Ins.raidLevel - 1];

            // FirstOrDefault yields 0 when no record has this id, so 0 means the area is not
            // cleared.
            int clearArea = RaidMapDataManager.Ins.raidAreaInfo.Select(data => data.clearArea).FirstOrDefault(clearAreaId => clearAreaId == currentAreaId);

            if (clearArea != 0)
            {
                objRaidArea.GetComponent<RaidAreaCtr>().SetAreaEnable();
                currentClearAreaCount++;
            }

            // 다음 지역에 표시 
            if (isSetClearEventArea)
            {
                goNextArea = objRaidArea;
                isSetClearEventArea = false;
                clearEventId = currentAreaId;
            }

            // 클리어 원정대 결과 다음으로 나온 씬에 대한 체크
            if (currentAreaId == MissionDataManager.Ins.nextFromBattleResultForRaidCurrentAreaId)
            {
                isSetClearEventArea = true;
            }
        }

        // 전투 중일 경우 선택된 레이드 맵으로 이동
        if (MissionDataManager.Ins.replayFromBattleResultForRaid == true)
        {
            foreach (GameObject objRaidArea in raidAreas)
            {
                // Uses the saved replay level and not the displayed level to match the replay area
                // id.
                int currentAreaId = objRaidArea.GetComponent<RaidAreaCtr>().raidAreaId[MissionDataManager.Ins.replayRaidLevel - 1];

                if (MissionDataManager.Ins.replayFromBattleResultForRaidAreaId == currentAreaId)
                {
                    goReplayArea = objRaidArea;
                }
            }
        }

        // 마지막까지 클리어하지 않았을 때 가장 마지막 지역까지만 표시
        if (currentClearAreaCount >= raidAreas.Count)
        {
            currentClearAreaCount = raidAreas.Count - 1;
        }

        // 첫번째 지역 열어주기
        raidAreas[currentClearAreaCount].GetComponent<RaidAreaCtr>().SetAreaEnable();

        // 다음 지역 표시
        if (MissionDataManager.Ins.nextFromBattleResultForRaid && goNextArea == null)
        {
            goNextArea = raidAreas[0].gameObject;
        }
        else
        {
            // Outside the after-battle case, the newly opened area becomes the next area, unless a
            // following area was already chosen.
            if (clearEventId == 0)
            {
                goNextArea = raidAreas[currentClearAreaCount].gameObject;
            }
        }
    }

    /// <summary>
    /// Redraws the areas when a different level is shown. It works out the player's progress level
    /// with the same bands of ten used in InitRaidMapAreaInfo. A level below progress has every
    /// area open, and a level above progress has every area closed. Only the level equal to
    /// progress runs the per-area clear check.
    /// </summary>
    public void UpdateRaidMapAreaInfo()
    {
        int raidAreaInfoCount = RaidMapDataManager.Ins.raidAreaInfo.Count;

        if (goNextAreaArrow != null)
            Destroy(goNextAreaArrow);


        int raidLevel = 0;

        if (raidAreaInfoCount < 10)
            raidLevel = 1; // 1.엘레먼트 스토리- 블루
        else if (10 <= raidAreaInfoCount && raidAreaInfoCount < 20)
            raidLevel = 2; // 2.엘레먼트 기억 1 - 블루
        else if (20 <= raidAreaInfoCount && raidAreaInfoCount < 30)
            raidLevel = 3; // 3.엘레먼트 기억 2 - 블루
        else if (30 <= raidAreaInfoCount && raidAreaInfoCount < 40)
            raidLevel = 4; // 4.엘레먼트 기억 3 - 블루,레드
        else if (40 <= raidAreaInfoCount && raidAreaInfoCount < 50)
            raidLevel = 5; // 5.엘레먼트 기억 4 - 블루,레드
        else if (50 <= raidAreaInfoCount && raidAreaInfoCount < 60)
            raidLevel = 6; // 6.엘레먼트 기억 5 - 블루,레드
        else if (60 <= raidAreaInfoCount && raidAreaInfoCount < 70)
            raidLevel = 7; // 7.엘레먼트 기억 6 - 레드
        else if (70 <= raidAreaInfoCount && raidAreaInfoCount < 80)
            raidLevel = 8; // 8.엘레먼트 기억 7 - 레드
        else
            raidLevel = 9; // 9.(엘리먼트 기억 8 - ?)

        // Uses RaidMapDataManager.Ins.raidLevel, so the selected level must be stored before this
        // method is called.
        UpdateRaidMapAreaSprite();

        // 마지막 스테이지 이전
        if (RaidMapDataManager.Ins.raidLevel < raidLevel)
        {
            for (int i = 0; i < goRaidArea.Count; i++)
            {
                goRaidArea[i].gameObject.GetComponent<RaidAreaCtr>().SetAreaEnable();
                goRaidArea[i].gameObject.GetComponent<RaidAreaCtr>().SetAreaIcon();
            }

            goMainRaidBossFortress.GetComponent<RaidAreaCtr>().SetAreaEnable();
            goMainRaidBossFortress.GetComponent<RaidAreaCtr>().SetAreaIcon();
        }
        else
        {
            for (int i = 0; i < goRaidArea.Count; i++)
            {
                goRaidArea[i].gameObject.GetComponent<RaidAreaCtr>().SetAreaDisable();
                goRaidArea[i].gameObject.GetComponent<RaidAreaCtr>().SetAreaIcon();
            }

            goMainRaidBossFortress.GetComponent<RaidAreaCtr>().SetAreaDisable();
            goMainRaidBossFortress.GetComponent<RaidAreaCtr>().SetAreaIcon();

            // A level past the player's progress stays fully closed.
            if (RaidMapDataManager.Ins.raidLevel > raidLevel)
                return;

            // 레이드 맵 API 완료 후 초기화

            List<GameObject> raidAreas = new List<GameObject>();

            for (int i = 0; i < goRaidArea.Count; i++)
            {
                raidAreas.Add(goRaidArea[i]);
            }

            raidAreas.Add(goMainRaidBossFortress);

            int currentClearAreaCount = 0;

            foreach (GameObject objRaidArea in raidAreas)
            {
                int currentAreaId = objRaidArea.GetComponent<RaidAreaCtr>().raidAreaId[RaidMapDataManager.Ins.raidLevel - 1];

                int clearArea = RaidMapDataManager.Ins.raidAreaInfo.Select(data => data.clearArea).FirstOrDefault(clearAreaId => clearAreaId == currentAreaId);

                if (clearArea != 0)
                {
                    objRaidArea.GetComponent<RaidAreaCtr>().SetAreaEnable();
                    currentClearAreaCount++;
                }
            }

            // 마지막까지 클리어하지 않았을 때 가장 마지막 지역까지만 표시
            if (currentClearAreaCount >= raidAreas.Count)
            {
                currentClearAreaCount = raidAreas.Count - 1;
            }

            // 첫번째 지역 열어주기
            raidAreas[currentClearAreaCount].GetComponent<RaidAreaCtr>().SetAreaEnable();
        }
    }

    private void OnClickReturnButton(GameObject go)
    {
        go.GetComponent<BoxCollider>().enabled = false;

        StartCoroutine(EffectManager.Ins.ClickButton(go));
        SceneManager.Ins.LoadScene("RaidLobbyScene");

        go.GetComponent<BoxCollider>().enabled = true;

    }

    /// <summary>
    /// Fetches the card decks and the dialogue read counts for the player and stores them in their
    /// data managers. Either request failing ends the coroutine early but still sets the completion
    /// flag, so Start does not wait forever. Both responses are Base64 text that holds JSON
    /// objects.
    /// </summary>
    private IEnumerator LoadWebDataForRaidMap()
    {
        string send_url = Define.Ins.serverPath + "page/Mission/MissionStage.aspx?player_uid=" + UserDataManager.Ins.player_uid;
        WWW www = new WWW(send_url);
        yield return www;

        if(www.error != null)
        {
            isWebDataLoadComplete = true;
            yield break;
        }

        string serializeString = Common.Base64Decode(www.text);
        Dictionary<string, object> reader = JsonReader.Deserialize<Dictionary<string, object>>(serializeString);

        #region // 카드덱 정보 가져오기
        CardDeckDataManager.Ins.cardDeckInfoList = new List<pl_carddeck>();
        IList DataList;

        // Deck rows come from the "data2" key, and a missing key throws.
        DataList = (IList)reader["data2"];

        foreach (IDictionary data in DataList)
        {
            pl_carddeck pcd = new pl_carddeck();
            pcd.player_uid = Convert.ToInt32(data["player_uid"].ToString());
            pcd.deck_no = Convert.ToInt32(data["deck_no"].ToString());

            // Slots 0 to 6 are written, so ps_cardUid needs at least seven entries.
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

            // If more than one row is marked active, the last one read sets the selected deck.
            if (pcd.active_deck == 1)
            {
                CardDeckDataManager.Ins.selectedCardDeckNo = pcd.deck_no;
            }
        }
        #endregion

        // 다이엘로그 정보 가져오기

        WWWForm tempForm = new WWWForm();
        // The dialogue request is a POST with the player id in field "pi"; its rows come from key
        // "data1".
        tempForm.AddField("pi", UserDataManager.Ins.player_uid);

        string send_url2 = Define.Ins.serverPath + "page/Dialogue/getPlayerDialogueData.aspx";
        WWW www2 = new WWW(send_url2, tempForm);
        yield return www2;

        if(www2.error != null)
        {
            isWebDataLoadComplete = true;
            yield break;
        }

        Dictionary<string, object> reader2 = JsonReader.Deserialize<Dictionary<string, object>>(Common.Base64Decode(www2.text));

        MissionDataManager.Ins.playerDialogueInfo = new List<pl_dialogue>();
        IList DataList3;

        DataList3 = (IList)reader2["data1"];

        foreach (IDictionary data in DataList3)
        {
            pl_dialogue pdlog = new pl_dialogue();
            pdlog.player_uid = Convert.ToInt32(data["player_uid"].ToString());
            pdlog.dialogue_id = Convert.ToInt32(data["dialogue_id"].ToString());
            pdlog.read_count = Convert.ToInt32(data["read_count"].ToString());

            MissionDataManager.Ins.playerDialogueInfo.Add(pdlog);
        }

        isWebDataLoadComplete = true;
    }

    /// <summary>
    /// The collider stays off until RunOption creates the option panel, which blocks repeat taps.
    /// Any playing operator voice object is removed first.
    /// </summary>
    private void ClickOption(GameObject go)
    {
        go.GetComponent<BoxCollider>().enabled = false;

        if (GameObject.Find("OPERATOR_VOICE") != null)
        {
            Destroy(GameObject.Find("OPERATOR_VOICE"));
        }

        StartCoroutine(EffectManager.Ins.ClickButton(go));

        // Invoke finds RunOption by name, so renaming that method stops the panel from opening.
        Invoke("RunOption", 0.3f);
    }

    void RunOption()
    {
        // Opens the option panel on the scene manager's top panel at depth 30 and then enables the
        // option button again.
        GameObject goOption = NGUITools.AddChild(SceneManager.Ins.topPanel.gameObject, PrefabManager.Ins.PF_Option.gameObject);
        goOption.transform.localPosition = new Vector3(0, 0, 0);
        goOption.transform.localScale = Vector3.one;
        goOption.GetComponent<UIPanel>().depth = 30;
        goOption.AddComponent<GameOptionManager>();

        buttonOption.collider.enabled = true;

    }
}
