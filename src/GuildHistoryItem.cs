using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// One guild history row; playerGuildHistory must be set from outside for it to appear.
/// </summary>
public class GuildHistoryItem : MonoBehaviour 
{
	/// <summary>
	/// 길드 히스토리 정보 
	/// </summary>
	public Model.player_guild_history playerGuildHistory { get; set; }
	
	/// <summary>
	/// 길드 엠블럼 sprite
	/// </summary>
    private UISprite guildEmblem;
	/// <summary>
	/// 길드 히스토리 이벤트 메세지 레이블
	/// </summary>
    private UILabel guildHistoryEventLabel;
	/// <summary>
	/// 길드 히스토리 타임표시 레이블 
	/// </summary>
    private UILabel guildHistoryTime;

#region Monobehaviour Fucntions
    /// <summary>
    /// 자식 컴포넌트 참조를 할당하고 숨긴다
    /// </summary>
    private void Awake()
    {
        // Awake requires children named Emblem, EventText and TimeLabel/Label; a missing one
        // throws here.
        guildEmblem = transform.FindChild("Emblem").GetComponent<UISprite>();
        guildHistoryEventLabel = transform.FindChild("EventText").GetComponent<UILabel>();
        guildHistoryTime = transform.FindChild("TimeLabel").FindChild("Label").GetComponent<UILabel>();

        // Everything starts transparent so an item with no data yet shows nothing;
        // UpdateGuildHistroyItem is the only place that makes it visible.
        guildEmblem.alpha = 0f;
        guildHistoryEventLabel.alpha = 0f;
        guildHistoryTime.alpha = 0f;
    }

    /// <summary>
    /// Start runs as a coroutine that polls once per frame until playerGuildHistory is assigned, so
    /// the data may be set after instantiation; if it is never set, the item stays invisible
    /// forever.
    /// </summary>
    private IEnumerator Start()
    {
        while (playerGuildHistory == null)
        {
            yield return null;
        }

        UpdateGuildHistroyItem();
    }
#endregion

    /// <summary>
    /// 길드 히스토리 정보를 갱신시킨다
    /// </summary>
    private void UpdateGuildHistroyItem()
    {
        //오른쪽의 길드 아이콘을 갱신
        this.guildEmblem.spriteName = "emblem" + GuildDataManager.Ins.guild_emblem_id.ToString();

        //시간정보 
        TimeSpan timeInterval = DateTime.Now - playerGuildHistory.event_time;
        StringBuilder sBuilder = new StringBuilder();

        // Elapsed time is rounded, not truncated: "N0" on TotalDays turns 1.6 days into "2", and
        // 30.7 days shows "31" because the month cutoff compares the unrounded value. The same
        // rounding applies to hours, so 23.6 hours reads as "24".
        if (timeInterval.TotalDays >= 31)
        {
            sBuilder.Append(" 한달 이상 경과");
        }
        else if (timeInterval.TotalDays < 31 && timeInterval.TotalDays >= 1)
        {
            sBuilder.Append(timeInterval.TotalDays.ToString("N0"));
            sBuilder.Append(" 일 전");
        }
        else if (timeInterval.TotalDays < 1 && timeInterval.TotalHours >= 1)
        {
            sBuilder.Append(timeInterval.TotalHours.ToString("N0"));
            sBuilder.Append(" 시간 전");
        }
        else
        {
            sBuilder.Append("한 시간 이내");
        }

        this.guildHistoryTime.text = sBuilder.ToString();
        // The builder is emptied and reused for the event message; without this the time text
        // would prefix it.
        sBuilder.Remove(0, sBuilder.Length);

        /*        1 길드 창설
         *        2 길드 멤버 가입
        * 		3 길드 멤버 탈퇴
        * 		4 길드 레벨 업
        * 		5 길드 포인트 기부
        * 		6 길드 멤버 추방
        * 		7 길드 마스터 교체
        * 		8 길드 부마스터로 승급
        * 		9 길드 부마스터 해임
        * 		10 길드 부마스터 교체
        */
        switch (playerGuildHistory.event_id)
	    {
		case 1://길드 창설
            sBuilder.Append("길드가 창설되었습니다.");
            
            break;
        case 2://길드멤버 가입
            // [FFFF00]...[-] is NGUI colour markup that shows the player name in yellow.
            sBuilder.Append("[FFFF00]");
            sBuilder.Append(playerGuildHistory.target_player_name);
            sBuilder.Append("[-]");
            sBuilder.Append(" 님이 길드에 가입하셨습니다.");
            
            break;
        case 3://길드 멤버 탈퇴
            sBuilder.Append("[FFFF00]");
            sBuilder.Append(playerGuildHistory.target_player_name);
            sBuilder.Append("[-]");
            sBuilder.Append(" 님이 길드에서 탈퇴하셨습니다.");
            
            break;
        case 4://길드 레벨업 
            sBuilder.Append("길드의 레벨이 높아졌습니다.");
            
            break;
        case 5://길드 포인트 기부 
            sBuilder.Append("[FFFF00]");
            sBuilder.Append(playerGuildHistory.target_player_name);
            sBuilder.Append("[-]");
            sBuilder.Append("님이\n");
            // event_count is the donated amount in this message.
            sBuilder.Append(playerGuildHistory.event_count);
            sBuilder.Append("루나를 기부하였습니다.");
            
            break;
        case 6://길드멤버 추방
            sBuilder.Append("[FFFF00]");
            sBuilder.Append(playerGuildHistory.target_player_name);
            sBuilder.Append("[-]");
            sBuilder.Append(" 님을 추방했습니다.");
            
            break;
        case 7:// 길드 마스터 교체
            sBuilder.Append("[FFFF00]");
            sBuilder.Append(playerGuildHistory.target_player_name);
            sBuilder.Append("[-]");
            sBuilder.Append(" 님이 새로운 길드 마스터가 되었습니다.");
            
            break;
        case 8://부길 마스터 승급
            sBuilder.Append("[FFFF00]");
            sBuilder.Append(playerGuildHistory.target_player_name);            
            sBuilder.Append("[-]");
            sBuilder.Append(" 님이 부 길드마스터로 승급되었습니다.");
            
            break;
        case 9://부길마스터 해임
            sBuilder.Append("[FFFF00]");
            sBuilder.Append(playerGuildHistory.target_player_name);
            sBuilder.Append("[-]");
            sBuilder.Append(" 님이 부 길드마스터에서 해임되었습니다.");
            
            break;
        // Event 10 and unknown ids leave the message empty, yet the item is still shown.
        case 10://부길마스터 교체
            break;
	     default:
            break;
	    }

        this.guildHistoryEventLabel.text = sBuilder.ToString();
        this.guildEmblem.alpha = 1f;
        this.guildHistoryEventLabel.alpha = 1f;
        this.guildHistoryTime.alpha = 1f;
    }

}
