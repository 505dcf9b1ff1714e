/*
 * Shows a self-closing tooltip for the PVP winning-streak buff: the current bonus, the next streak
 * target and the buff's remaining time. Awake picks the label texts from
 * PVPDataManager.winningStreak. Start launches a four-second self-destruct and a once-per-second
 * countdown refresh, and both coroutines end when the object is destroyed. Tapping the tooltip
 * also closes it.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PVPWinningStreak_ToolTipCtr : MonoBehaviour {

    GameObject close_Button;
    UILabel nowBuff_Label;
    UILabel afterStat_Label;
    UILabel buffTime_Label;
    /// <summary>
    /// Buff length in seconds, measured from PVPDataManager.buff_StartTime.
    /// </summary>
    int gapTime = 3600;

	// Use this for initialization
    void Awake()
    {
        // The listener sits on the tooltip's own object, so a tap anywhere on it closes it.
        close_Button = transform.gameObject;
        UIEventListener.Get(close_Button).onClick = Click_Close;
        
        nowBuff_Label = transform.FindChild("NowBuff_Label").GetComponent<UILabel>();
        afterStat_Label = transform.FindChild("AfterStat_Label").GetComponent<UILabel>();
        buffTime_Label = transform.FindChild("BuffTime_Label").GetComponent<UILabel>();

        
        // Bands are checked from the top: 10+, 8-9, 6-7, 4-5, 2-3, then 0-1. Each band sets the
        // current bonus and the next target; at 10+ the second label reports the maximum instead.
        // A negative streak matches no band and leaves both labels as they were.
        if (10 <= PVPDataManager.Ins.winningStreak)
        {
            nowBuff_Label.text = "공격력 [10FF10]20% [FFFFFF]추가, 체력 [10FF10]10% [FFFFFF]추가";
            afterStat_Label.text = "[F02020]최대 버프 상태!!";
        }
        else if (8 <= PVPDataManager.Ins.winningStreak && PVPDataManager.Ins.winningStreak < 10)
        {
            nowBuff_Label.text = "공격력 [10FF10]10% [FFFFFF]추가, 체력 [10FF10]10% [FFFFFF]추가";
            afterStat_Label.text = "[FFFE00]10연승시 공격력 [10FF10]20% [FFFE00]추가\n체력 [10FF10]10% [FFFE00]추가";
        }
        else if (6 <= PVPDataManager.Ins.winningStreak && PVPDataManager.Ins.winningStreak < 8)
        {
            nowBuff_Label.text = "공격력 [10FF10]10% [FFFFFF]추가, 체력 [10FF10]5% [FFFFFF]추가";
            afterStat_Label.text = "[FFFE00]8연승시 공격력 [10FF10]10%[FFFE00] 추가\n체력 [10FF10]10% [FFFE00]추가";
        }
        else if (4 <= PVPDataManager.Ins.winningStreak && PVPDataManager.Ins.winningStreak < 6)
        {
            nowBuff_Label.text = "공격력 [10FF10]5% [FFFFFF]추가, 체력 [10FF10]5% [FFFFFF]추가";
            afterStat_Label.text = "[FFFE00]6연승시 공격력 [10FF10]10% [FFFE00]추가\n체력 [10FF10]5% [FFFE00]추가";
        }
        else if (2 <= PVPDataManager.Ins.winningStreak && PVPDataManager.Ins.winningStreak < 4)
        {
            nowBuff_Label.text = "공격력 [10FF10]5% [FFFFFF]추가";
            afterStat_Label.text = "[FFFE00]4연승시 공격력 [10FF10]5% [FFFE00]추가\n체력 [10FF10]5% [FFFE00]추가";
        }
        else if (0 <= PVPDataManager.Ins.winningStreak && PVPDataManager.Ins.winningStreak < 2)
        {
            nowBuff_Label.text = "연승 버프 없음.";
            afterStat_Label.text = "[FFFE00]2연승시 공격력 [10FF10]5% [FFFE00]추가";
        }
    }

    void Start()
    {
        StartCoroutine(Destroy_After_4_Second());
        StartCoroutine(Update_BuffTime_Label());
    }

    IEnumerator Destroy_After_4_Second()
    {
        yield return new WaitForSeconds(4.0f);
        Destroy(gameObject);
    }
    IEnumerator Update_BuffTime_Label()
    {
        // Remaining time is 3600 s minus the time since the buff started, so a buff that started
        // 45 min 20 s ago leaves 14:40. Only the Minutes and Seconds components are shown, each
        // zero-padded below 10, so 5 min 3 s prints "05 : 03".
        TimeSpan remain_Time = TimeSpan.FromSeconds(gapTime) - ((TimeSpan)(DateTime.Now - PVPDataManager.Ins.buff_StartTime));
        
        string zeroAdd_Minutes = string.Empty;
        string zeroAdd_Seconds = string.Empty;

        if (remain_Time.Seconds < 10)
        {
            zeroAdd_Seconds = "0";
        }
        else
        {
            zeroAdd_Seconds = string.Empty;
        }

        if (remain_Time.Minutes < 10)
        {
            zeroAdd_Minutes = "0";
        }
        else
        {
            zeroAdd_Minutes = string.Empty;
        }

        // With no streak there is no buff to time, so the label is blanked and the buff text is
        // moved to a fixed position.
        if (PVPDataManager.Ins.winningStreak == 0)
        {
            nowBuff_Label.transform.localPosition = new Vector3(-108.0f, 20.0f);
            buffTime_Label.text = string.Empty;
        }
        else
        {
            buffTime_Label.text = "지속 시간 : [10FF10]" + zeroAdd_Minutes + remain_Time.Minutes + " : " + zeroAdd_Seconds + remain_Time.Seconds;
        }


        yield return new WaitForSeconds(1.0f);

        // Each pass waits one second and then starts a fresh copy, which gives one refresh per
        // second until the object is destroyed.
        StartCoroutine(Update_BuffTime_Label());
    }


    void Click_Close(GameObject go)
    {
        StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_CANCEL));

        Destroy(gameObject);
    }


        
	
}
