/*
 * Fills one row of the raid battle record list from a Data_PlayerRaidRecord, and opens the
 * detailed record view when the row's info button is clicked. Awake caches the row's child widgets
 * through fixed child paths and wires the button. Start polls each frame until the owner assigns
 * playerRaidRecord. SetItemData then runs once: it looks up the boss card data and writes the
 * labels, the mini card, the win/flee flag and the finish time.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Linq;

using Model;

public class BattleRecordScrollViewItem : MonoBehaviour
{
    //승리,도주에 따라 스프라이트 다르게 나옴
    const string WIN_FLAG_SPRITE_NAME = "btn_1";
    const string LOSE_FLAG_SPRITE_NAME = "btn_2";

    //라벨
    UILabel raidBossName;
    UILabel timeLimitLabel;
    UILabel levelLabel;

    //레이드 발견자 최품화기
    GameObject identificationCard;
    UILabel finderNickName;

    //승리, 도주 플래그
    UISprite winLoseFlag;
    UILabel winLoseFlagLabel1; //승리, 도주
    UILabel winLoseFlagLabel2; //각성여부

    public BattleRecordTap battleRecordTap { get; set; }
    public Data_PlayerRaidRecord playerRaidRecord { get; set; }

    void Awake()
    {
        // Child paths are fixed, so a renamed or missing child in the prefab makes FindChild
        // return null and the chained call throw.
        raidBossName = transform.FindChild("RaidBossName").FindChild("Name").GetComponent<UILabel>();
        levelLabel = transform.FindChild("RaidBossName").FindChild("DangerLevel").GetComponent<UILabel>();

        timeLimitLabel = transform.FindChild("TimeRemain").FindChild("Label").GetComponent<UILabel>();

        identificationCard = transform.FindChild("RaidBossMiniCard").FindChild("pf_CardMini").gameObject;

        finderNickName = transform.FindChild("RaidBossFinderName").FindChild("Label").FindChild("PlayerName").GetComponent<UILabel>();

        winLoseFlag = transform.FindChild("InfoButton").FindChild("Background").GetComponent<UISprite>();
        winLoseFlagLabel1 = transform.FindChild("InfoButton").FindChild("Label").GetComponent<UILabel>();

        GameObject infoBtn = transform.FindChild("InfoButton").gameObject;
        UIEventListener.Get(infoBtn).onClick = GoBattleUserRecord;
    }

    IEnumerator Start()
    {
        
        // The creating tab sets this property right after AddComponent; waiting keeps SetItemData
        // from running on a null record.
        while(playerRaidRecord == null)
        {
             yield return null;
        }

        SetItemData();

    }

    //나의 배틀 기록 보러가기 버튼
    private void GoBattleUserRecord(GameObject go)
    {
        StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_BUTTON));
        // The record is handed over before activation so it is already in place when the detail
        // object becomes active.
        RaidLobbyDataManager.Ins.raidLobbyManager.goBattleUserRecord.GetComponent<BattleUserRecordCtr>().playerRaidRecord = playerRaidRecord;
        RaidLobbyDataManager.Ins.raidLobbyManager.goBattleUserRecord.SetActive(true);
        RaidLobbyDataManager.Ins.raidLobbyManager.goRaidBossList.SetActive(false);
    }

    private void SetItemData()
    {
        ref_card raidBossCard = new ref_card();
        
        //레이드 보스 카드 찾기
        //각성유무 상관없이 card_id가 현재 레이드 정보 card_Id 일치시
        foreach(ref_card rc in InitGameManager.Ins.data_ref_card_list)
        {
            // If no card matches, raidBossCard stays a default-constructed ref_card. The origin
            // lookup after the loop uses Single, which throws unless exactly one card has that
            // origin_id.
            if(rc.card_id == playerRaidRecord.bossCardId)
            {
                raidBossCard = rc;
                break;
            }
        }

        //원본 레이드 보스 카드 찾기
        ref_card originRaidBossCard = InitGameManager.Ins.data_ref_card_list.Single(x => x.card_id == raidBossCard.origin_id);
        
        //레이드 보스 이름
        raidBossName.text = raidBossCard.name;

        //레이드 보스 위험도
        levelLabel.text = "(위험도 Lv." + playerRaidRecord.bossLevel+")";
        

        //미니 카드 정보 적용
        identificationCard.AddComponent<CardMiniInfoCtr>().UpdateCardInfoforRefCard(originRaidBossCard, playerRaidRecord.bossLevel);

        //레이드 발견자 닉네임
        finderNickName.text = playerRaidRecord.raid_boss_owner_name;

        //승리 or 도주
        if(playerRaidRecord.winAndLoseFlag == 1)
        {
            // Only a flag of 1 counts as a win; every other value shows the flee sprite and label.
            winLoseFlag.spriteName = WIN_FLAG_SPRITE_NAME;
            winLoseFlagLabel1.text = "승리";
        }
        else 
        {
            winLoseFlag.spriteName = LOSE_FLAG_SPRITE_NAME;
            winLoseFlagLabel1.text = "도주";
        }

        //레이드 종료 시각 
        DateTime finishTime = playerRaidRecord.finishTime;
        // Month, day and hour are not padded and minutes are padded to two digits, so a finish on
        // March 7 at 09:05 shows as 3/7 9:05.
        timeLimitLabel.text =  "종료시간 " + finishTime.Month + "/" + finishTime.Day + " " + finishTime.Hour + ":" + finishTime.Minute.ToString("D2");
        
    }
}
