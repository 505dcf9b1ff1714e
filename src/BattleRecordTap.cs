/*
 * Downloads the player's raid battle records, sorts them newest first and shows them in an NGUI
 * scroll view, paging through them four records at a time. Start runs the download and then either
 * builds every row at once, when there are fewer than four records, or loads only the first page.
 * For longer lists, Update polls the scroll view while it is dragged, and OnDragFinished turns an
 * overscroll at the top or bottom into a page step. CoUpdateScrollView adds that page's rows and
 * trims the grid back to twelve rows, which is three pages. isMakeScrollViewItem is a shared busy
 * flag that keeps page steps from overlapping.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;

using JsonFx.Json;

using Model;

public class BattleRecordTap : MonoBehaviour
{
    UIGrid grid;
    UIScrollView battleRecordScrollView;

    /// <summary>
    /// True while CoUpdateScrollView builds rows and for half a second afterwards; Update and
    /// OnDragFinished do nothing while it is set.
    /// </summary>
    bool isMakeScrollViewItem { get; set; }
    
    private int mMaxPageNum;
    /// <summary>
    /// 1-based number of the last loaded page. Once three or more pages have been loaded, the grid
    /// holds pages mPageNum-2 through mPageNum.
    /// </summary>
    private int mPageNum = 1;
    private List<Data_PlayerRaidRecord> playerRaidRecordInfoList = new List<Data_PlayerRaidRecord>();
    /// <summary>
    /// Rows in grid order. The paged rows are named with zero-padded record indexes, which the
    /// top-paging branch parses back.
    /// </summary>
    private List<GameObject> scrollViewItemList = new List<GameObject>();

    void Awake()
    {
        isMakeScrollViewItem = false;
        grid = transform.FindChild("BattleRecordScrollView").FindChild("ScrollView").FindChild("Grid").GetComponent<UIGrid>();
        battleRecordScrollView = transform.FindChild("BattleRecordScrollView").FindChild("ScrollView").GetComponent<UIScrollView>();
    }

    IEnumerator Start()
    {
        yield return StartCoroutine(LoadDataFromWeb());
    }

    void Update()
    {
        // This runs every frame during a drag, not only when the drag ends, so the busy flag is
        // what limits a drag to one page step per build cycle.
        if (battleRecordScrollView.isDragging && !isMakeScrollViewItem)
        {
            OnDragFinished();
        }
    }

    private IEnumerator LoadDataFromWeb()
    {
        yield return StartCoroutine(LoadScrollViewData());

        battleRecordScrollView.contentPivot = UIWidget.Pivot.Top;

        // Fewer than four records fit on one page, so all rows are built directly. Otherwise only
        // page 1, records 0 to 3, is built.
        if (playerRaidRecordInfoList.Count < 4)
        {
            UpdateScrollViewItem();
        }
        else
        {
            UpdateScrollView(false);
        }

        battleRecordScrollView.ResetPosition();

    }

    private void OnDragFinished()
    {
        int listCnt = playerRaidRecordInfoList.Count;

        if (isMakeScrollViewItem || listCnt < 4)
            return;

        battleRecordScrollView.contentPivot = UIWidget.Pivot.Center;
        // Pages hold four records. With 10 records, (int)(9 * 0.25) + 1 gives 3 pages; 12 records
        // also give 3 pages, and 13 give 4.
        mMaxPageNum = (int)((playerRaidRecordInfoList.Count - 1) * 0.25f) + 1;
        // The offset is how far the content bounds sit outside the panel's clip area. A positive y
        // is handled as an overscroll past the top and a negative y as past the bottom.
        Vector3 overScroll = battleRecordScrollView.panel.CalculateConstrainOffset(battleRecordScrollView.bounds.min, battleRecordScrollView.bounds.max);

        if (overScroll.y > 0) //Top Over
        {
            // Below page 4 the grid already starts at record 0, so there is nothing earlier to
            // insert.
            if (mPageNum < 4)
                return;
                
            mPageNum--;
            UpdateScrollView(true);
        }
        else if (overScroll.y < 0) //Bottom Over 
        {
            // Stops at the last page; with 10 records and mPageNum 3, a bottom overscroll does
            // nothing.
            if (mMaxPageNum > mPageNum)
            {
                mPageNum++;
            }
            else
                return;

            UpdateScrollView(false);
        }
    }

    //레이드 스크롤리스트 업데이트
    public void UpdateScrollView(bool isTop)
    {
        StartCoroutine(CoUpdateScrollView(isTop));
    }
    private IEnumerator CoUpdateScrollView(bool isTop)
    {
        // Set before the one-frame yield so that polling in Update cannot start a second build
        // during that frame.
        isMakeScrollViewItem = true;
        yield return null;

        if (isTop)
        {
            //아이템 재정비
            int firstNum = int.Parse(scrollViewItemList[0].name);
            // Inserts page mPageNum-2, whose record indexes start at (mPageNum - 3) * 4, at the
            // front and stops at the first row already present. For example, after stepping from
            // page 4 to page 3, records 0 to 3 are inserted before the row named 004.
            for (int i = 0; i < 4; i++)
            {
                int offsetNum = (mPageNum - 3) * 4 + i;

                if (offsetNum >= firstNum)
                    break;

                Data_PlayerRaidRecord targetData = playerRaidRecordInfoList[offsetNum];
                GameObject go = Instantiate(PrefabManager.Ins.PF_Item_BattleRecord) as GameObject;

                go.transform.parent = grid.transform;
                go.transform.localScale = Vector3.one;
                go.transform.localPosition = Vector3.zero;

                BattleRecordScrollViewItem br = go.AddComponent<BattleRecordScrollViewItem>();
                br.playerRaidRecord = targetData;
                br.battleRecordTap = this;

                // Names are padded to three digits (7 becomes 007, 42 becomes 042), and int.Parse
                // on the first row's name recovers its record index.
                if (offsetNum < 100)
                {
                    if (offsetNum < 10)
                    {
                        go.name = "00" + ((mPageNum - 3) * 4 + i).ToString();
                    }
                    else
                    {
                        go.name = "0" + ((mPageNum - 3) * 4 + i).ToString();
                    }
                }
                else
                {
                    go.name = ((mPageNum - 3) * 4 + i).ToString();
                }

                // Inserting at i keeps the new rows in ascending order ahead of the existing ones.
                scrollViewItemList.Insert(i, go);
            }

            // Keeps at most twelve rows by destroying from the end, which is the page farthest
            // from the top.
            if (scrollViewItemList.Count > 12)
            {
                int clearCnt = scrollViewItemList.Count - 12;
                for (int i = 0; i < clearCnt; i++)
                {
                    GameObject destroyGo = scrollViewItemList[scrollViewItemList.Count - 1];
                    scrollViewItemList.Remove(destroyGo);
                    Destroy(destroyGo);
                }
            }

            // The reposition and reset align the grid after rows were added and removed. The
            // half-second wait keeps the busy flag set while the view settles.
            grid.repositionNow = true;
            battleRecordScrollView.ResetPosition();
            yield return new WaitForSeconds(0.5f);
        }
        else
        {
            for (int i = 0; i < 4; i++)
            {
                // Appends page mPageNum; page 4, for example, covers records 12 to 15. On a
                // partial last page the loop stops early at the end of the list.
                int offsetNum = (mPageNum - 1) * 4 + i;

                if (offsetNum >= playerRaidRecordInfoList.Count)
                    break;

                Data_PlayerRaidRecord targetData = playerRaidRecordInfoList[offsetNum];
                GameObject go = Instantiate(PrefabManager.Ins.PF_Item_BattleRecord) as GameObject;

                go.transform.parent = grid.transform;
                go.transform.localScale = Vector3.one;
                go.transform.localPosition = Vector3.zero;

                BattleRecordScrollViewItem br = go.AddComponent<BattleRecordScrollViewItem>();
                br.playerRaidRecord = targetData;
                br.battleRecordTap = this;

                if (offsetNum < 100)
                {
                    if (offsetNum < 10)
                    {
                        go.name = "00" + ((mPageNum - 1) * 4 + i).ToString();
                    }
                    else
                    {
                        go.name = "0" + ((mPageNum - 1) * 4 + i).ToString();
                    }
                }
                else
                {
                    go.name = ((mPageNum - 1) * 4 + i).ToString();
                }

                scrollViewItemList.Add(go);
            }

            // Trims from the front, so stepping down to page 4 leaves records 4 to 15 in the grid.
            if (scrollViewItemList.Count > 12)
            {
                int clearCnt = scrollViewItemList.Count - 12;
                for (int i = 0; i < clearCnt; i++)
                {
                    GameObject destroyGo = scrollViewItemList[0];
                    scrollViewItemList.Remove(destroyGo);
                    Destroy(destroyGo);
                }
            }

            grid.repositionNow = true;
            battleRecordScrollView.ResetPosition();
            yield return new WaitForSeconds(0.5f);
        }

        isMakeScrollViewItem = false;
    }
  
    private void UpdateScrollViewItem()
    {
        // Used for lists shorter than four records. Rows built here keep the prefab's name because
        // no paging reads them.
        foreach (Data_PlayerRaidRecord targetData in playerRaidRecordInfoList)
        {
            GameObject go = Instantiate(PrefabManager.Ins.PF_Item_BattleRecord) as GameObject;

            go.transform.parent = grid.transform;
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = Vector3.zero;

            BattleRecordScrollViewItem br = go.AddComponent<BattleRecordScrollViewItem>();
            br.playerRaidRecord = targetData;
            br.battleRecordTap = this;
        }

        if (playerRaidRecordInfoList.Count < 4)
        {
            // Fewer than four rows cannot fill the view, so momentum and spring are turned off and
            // each drag snaps back through ResetPosition.
            battleRecordScrollView.momentumAmount = 0;
            battleRecordScrollView.dragEffect = UIScrollView.DragEffect.None;
            battleRecordScrollView.onDragFinished
                = battleRecordScrollView.ResetPosition;
        }
        else
        {
            battleRecordScrollView.momentumAmount = 35;
            battleRecordScrollView.dragEffect = UIScrollView.DragEffect.MomentumAndSpring;
            battleRecordScrollView.onDragFinished = null;
        }

        grid.repositionNow = true;

        // ResetPosition also runs when the grid finishes repositioning, so the list settles at its
        // start position.
        grid.onReposition = battleRecordScrollView.ResetPosition;
    }

    //레이드 배틀 기록을 반환하는 함수
    private IEnumerator LoadScrollViewData()
    {

        DateTime sendTime = DateTime.UtcNow;

        // The same UTC timestamp is encrypted as the gg field and also passed to the second
        // EncryptString_AES overload for the player uid, so both fields derive from one sendTime.
        string encrypt_time = Common.EncryptString_AES(sendTime.ToString());
        int players_uid = UserDataManager.Ins.player_uid;
        string encrypt_player_uid = Common.EncryptString_AES(players_uid.ToString(), sendTime);

        string send_url = Define.Ins.serverPath + "page/Raid/getRaidBattleRecord.aspx";
        WWWForm form = new WWWForm();
        form.AddField("gg", encrypt_time);
        form.AddField("ai", encrypt_player_uid);

        WWW www = new WWW(send_url, form);

        yield return www;

        // On a network error the list stays empty; LoadDataFromWeb still continues and builds no
        // rows.
        if (www.error != null)
        {
            yield break;
        }

        //받은 데이터 변환
        string serializeString = Common.Base64Decode(www.text);
        // The body is Base64 text wrapping a JSON object. It must contain RaidBattleRecord,
        // because the generic dictionary indexer throws on a missing key.
        Dictionary<string, object> reader = JsonFx.Json.JsonReader.Deserialize<Dictionary<string, object>>(serializeString);

        //레이드 배틀 결과 목록 리스트
        IList battleRecordData = (IList)reader["RaidBattleRecord"];

        // Each value goes through ToString before conversion, so the parse works whether JsonFx
        // produced a number or a string. Name fields are Base64 encoded individually. Dates are
        // parsed by Convert.ToDateTime under the current culture.
        foreach (IDictionary data in battleRecordData)
        {
            //레이드 배틀 정보
            Data_PlayerRaidRecord prr = new Data_PlayerRaidRecord();

            //기존 레이드 보스 상태 정보
            prr.raidBossUid = Convert.ToInt32(data["raid_boss_uid"].ToString());
            prr.raidBossRebirth = Convert.ToInt32(data["raid_boss_rebirth"].ToString());
            prr.raidBossName = Common.Base64Decode(data["raid_boss_name"].ToString());

            //레이드 플레이어 정보
            prr.playerUid = Convert.ToInt32(data["player_uid"].ToString());
            prr.player_name = Common.Base64Decode(data["player_name"].ToString());
            prr.bossCardId = Convert.ToInt32(data["boss_cardid"].ToString());
            prr.bossLevel = Convert.ToInt32(data["boss_level"].ToString());
            prr.discoveredtime = Convert.ToDateTime(data["discoverd_time"].ToString());
            prr.finishTime = Convert.ToDateTime(data["finish_time"].ToString());
            prr.winAndLoseFlag = Convert.ToInt32(data["win_lose_flag"].ToString());
            prr.is_wake =  Convert.ToInt32(data["is_wake"].ToString());
            prr.raid_boss_owner_name = Common.Base64Decode(data["raid_boss_owner_name"].ToString());
            
            playerRaidRecordInfoList.Add(prr);
        }
        
        // Sorted newest finish time first. The paging code depends on this order because row names
        // are indexes into this sorted list.
        playerRaidRecordInfoList = playerRaidRecordInfoList.OrderByDescending(x => x.finishTime).ToList<Data_PlayerRaidRecord>();
    }
}
