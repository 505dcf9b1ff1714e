using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;

/// <summary>
/// Shows the defeat tip image, then on confirm sends the player back to the scene matching the
/// battle type and opens the shop popup.
/// </summary>
public class BattleDefeatTipCtr : MonoBehaviour
{
    private UIPanel panel;

    private UISprite sprTip;

    private GameObject goConfirmButton;

    private void Awake()
    {
        panel = transform.GetComponent<UIPanel>();
        sprTip = transform.FindChild("TipSprite").GetComponent<UISprite>();
        goConfirmButton = transform.FindChild("Button").FindChild("ConfirmButton").gameObject;

        // 팁이 다 생성 및 준비될 때까지 자동 종료를 막는다
        goConfirmButton.collider.enabled = false;

        // 팁이 다 생성 및 준비될 때까지 후면 팁 이미지를 가린다
        panel.alpha = 0f;

        GameObject[] buttons = new GameObject[1];
        buttons[0 ] = goConfirmButton;
        UIEventListener.Get(buttons[0] ).onClick = ClickConfirmButton;

        // 뽑아낸 로딩 이미지 리스트에서 Defeat 이미지 하나만 출력한다
        StartCoroutine(LoadDefeatTipSprite());
    }

    IEnumerator LoadDefeatTipSprite()
    {
        // Expects exactly one bundle numbered 15 and named GameTip; SingleOrDefault throws on
        // duplicates and yields null when missing, which fails at the next Append.
        Model.bl_assetbundle tipBundleData =
            LoadAssetManager.Ins.assetInfoList.Where(r => r.assetbundle_no == 15).Where(r => r.assetbundle_name == "GameTip").SingleOrDefault();

        string loadingImageNumber = "Defeat";

        StringBuilder targetString = new StringBuilder( );
        // Atlas name is bundle name, underscore, "Defeat", "Atlas", e.g. GameTip_DefeatAtlas; the
        // sprite name below is the same without the Atlas suffix.
        targetString.Append(tipBundleData.assetbundle_name);
        targetString.Append("_");
        targetString.Append(loadingImageNumber);
        targetString.Append("Atlas");
        sprTip.atlas =  LoadAssetManager.Ins.GetUIAtlasFromAssetBundle(tipBundleData, targetString.ToString());

        // The builder is cleared and reused so the sprite name is built without the atlas suffix.
        targetString.Remove(  0 , targetString.Length );
        targetString.Append(tipBundleData.assetbundle_name);
        targetString.Append("_");
        targetString.Append(loadingImageNumber);
        sprTip.spriteName = targetString.ToString();
        // Sizes the sprite to the new atlas image; it must come after both atlas and sprite name
        // are set.
        sprTip.MakePixelPerfect();

        // 팁 준비가 끝났으니 팁을 보이고 확인 버튼을 활성화한다
        panel.alpha = 1f;
        // The confirm button is enabled only here, so it cannot be clicked before the tip has been
        // loaded.
        goConfirmButton.collider.enabled = true;
        yield return null;
    }

    #region "버튼에 메소드 연결"

    public void ClickConfirmButton(GameObject go)
    {
        if (go != null)
        {
            // 연속 선택 불가 조치
            go.collider.enabled = false;
        }

        // Restores normal game speed before leaving, since the next scene runs on the same time
        // scale.
        Time.timeScale = 1f;

        // 배틀 종료에서 '다시 도전'을 눌렀으니 해당 배틀(던전, 레이드 등) 씬으로 돌아간다
        // 여기서는 리소스 클리어 등은 하지 않는다

        // 레이드에서 패배했을 시 (조건 체크)
        if (BattleDataManager.Ins.battleType == State.BATTLE_TYPE.RAID)
        {
            // 레이드 맵에서 전투에 돌입했으면
            if (BattleDataManager.Ins.isFromMap == true)
            {
                // 레이드 맵 재시작을 준비한다
                MissionDataManager.Ins.lastRaidLevel =  BattleDataManager.Ins.raidLevel;
                // lastRaidLevel is copied before ResetRaidData, which would otherwise lose the
                // raid level the map restarts from.
                BattleDataManager.Ins.ResetRaidData( );
                SceneManager.Ins.LoadScene("RaidMapScene");
            }
            // 레이드 로비에서 전투에 돌입했으면
            else
            {
                // 로비 BGM 재생을 준비한다
                StartCoroutine( SoundManager.Instance.PlayBGM( SoundManager.BGM_STATE.BGM_920507 ) );
                BattleDataManager.Ins.ResetRaidData();
                SceneManager.Ins.LoadScene("RaidLobbyScene");
            }
        }
        // 던전, 광산에서 패배했을 시 (조건 체크)
        else if (BattleDataManager.Ins.battleType == State.BATTLE_TYPE.DUNGEON ||
                 BattleDataManager.Ins.battleType == State.BATTLE_TYPE.MINE)
        {
            // 이전 화면(던전 룸 or 광산 술식 선택)으로 돌아간다
            SceneManager.Ins.LoadScene("DungeonScene");
        }
        // 시련(LAB)에서 패배했을 시 (조건 체크)
        else if (BattleDataManager.Ins.battleType == State.BATTLE_TYPE.LAB)
        {
            // 시련 스테이지 선택 씬으로 되돌아가기
            SceneManager.Ins.LoadScene("LabScene");
        }
        // 캠페인 씬에서 패배했을 시 (아무 조건 체크를 하지 않는 else문으로 처리합니다)
        else
        {
            // 패배했다고 알려준다
            MissionDataManager.Ins.defeatFromBattleResult = true;

            // 마지막으로 플레이한 스테이지 값을 꺼낸다
            MissionDataManager.Ins.lastPlayerStage =
                InitGameManager.Ins.data_ref_stage_list.Where(r => r.stage_id == MissionDataManager.Ins.selectMissonInfo.stage_id).Single( );

            // 패배했으니 Retry 또는 MissionMap 또는 MultiMap으로 돌아가야 함
            MissionDataManager.Ins.nextAreaID = MissionDataManager.Ins.selectMissonInfo.area_id;

            // 지역 선택 씬으로 다시 돌아간다
            SceneManager.Ins.LoadScene("MissionSelectScene");
        }


        // 젬 상점 띄우기
        PopupShopManager.Ins.ShowPopupShop_AfterLose();

        // Runs right after LoadScene, so the tip object is removed in the same frame the scene
        // change is requested.
        Destroy(gameObject);
    }

    #endregion
}
