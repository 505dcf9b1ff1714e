using System;

namespace Model
{
    /// <summary>
    /// Friend list limits.
    /// </summary>
    public class ref_friend
    {
        public int max_friend;			// 친구리스트 최대 인원 수
        public int max_request_friend;	// 신청친구리스트 최대 인원 수
    }
    public class Data_friendCount
    {
        public int curFriend;			// 현재 친구 숫자
        public int maxFriend;			// 친구 관계 최대 인원
        public int request_count;		// 친구 관계 신청 인원
    }
    /// <summary>
    /// Friend list row. fp_give_date records the last time friend points were sent.
    /// </summary>
    public class Data_friendList
    {
        public int player_uid;			// uid
        public string nick_name;			// 닉네임
        public int player_level; 	// 플레이어 레벨
        public int delegatecard;	// 대표 카드
        public int card_level;		// 대표 카드 레벨
        public DateTime fp_give_date; // 우정포인트 넣은 시간
        public int closeness; 		// 친밀도 (우정포인트 받은 횟수)
        public DateTime login_time; 	// 접속 시간
        public int deck_rank;
    }
    public class Data_invite_userList
    {
        public int player_uid;			// uid
        public string nick_name;			// 닉네임
        public int player_level; 	// 플레이어 레벨
        public int delegatecard;	// 대표 카드
        public int card_level;		// 대표 카드 레벨
        public DateTime login_time; 	// 접속 시간
    }
    /// <summary>
    /// Friend offered as support before battle. combined_force_date records the last time this
    /// friend was used as support.
    /// </summary>
    public class Data_friendListForReadyToBattle
    {
        public int player_uid;
        public string nick_name;
        public int player_level;
        public int delegatecard;
        public int card_uid;
        public int card_level;
        public DateTime fp_give_date;
        public DateTime combined_force_date;
        public int closeness;
        public int loginTerm;
    }

    /// <summary>
    /// Recommended support player. Uses properties rather than fields, unlike the other rows.
    /// </summary>
    public class Data_RecommendfriendListForReadyToBattle
    {
        public Data_RecommendfriendListForReadyToBattle() { }    
        public int friend_uid { get; set; }
        public string nick_name { get; set; }
        public int player_level { get; set; }
        public int delegateCard { get; set; }               // 대표 카드
        public int card_uid { get; set; }
        public int card_level { get; set; }
        public int curFriend { get; set; }                  // 친구 수
        public DateTime connect_date_time { get; set; }
    }
    public class Data_DummyFriendListForReadyToBattle
    {
        public int rank;			// 랭킹
        public string nick_name;			// 닉네임
        public player_card dummyCard;
    }

    /// <summary>
    /// The card is created up front, so friend_card is never null on a new instance.
    /// </summary>
    public class Data_friendCardUid
    {
        public int friend_uid;			// 친구 uid
        public player_card friend_card = new player_card();
    }
    /// <summary>
    /// Demo friend card, available until end_date_time.
    /// </summary>
    public class Data_DemoFriendCard
    {
        public int card_id;
        public int card_level;
        public int enhance_count;
        public DateTime end_date_time;
    }
    /// <summary>
    /// Search result. The first fields fill the list and the last three come back with the
    /// response.
    /// </summary>
    public class Data_findFriends
    {
        // 리스트 값
        public int player_uid; // uid
        public string nick_name; // 닉네임
        public int delegateCard; // 대표 카드
        public int cardLevel; // 보유 카드 중 가장 레벨이 높은 카드
        public int player_level; // 플레이어 레벨 
         //리시브 값
        public int curFriend;      // 현재 친구 숫자
        public int maxFriend;      // 친구 최대수
        public int loginterm; // 연결 시간
    }
    /// <summary>
    /// Result of try_add_friend. The code meanings are listed beside rt.
    /// </summary>
    public class Data_RT
    {
        // for 'try_add_friend'
        public int rt;         // return type (0 : 정상,  1 : 서버 에러,  2 : 현재 대상자의 친구 최대 숫자 초과, 3 : 본인의 친구 최대 숫자 초과, 4 : 대상 플레이어 없음)
        public string rt_desc;
    }

    public class Data_request_there_count
    {
        public int request_there_count;
    }

    public class Data_recommendFriend
    {
        public int player_uid;			// uid
        public string nick_name;			// 닉네임
        public int player_level; 	// 플레이어 레벨
        public int delegatecard;	// 대표 카드
        public int card_level;		// 대표 카드 레벨
        public int curFriend;			// 현재 친구 숫자
        public int maxFriend; 		// 친구 최대수
        public DateTime login_time; 	// 접속 시간
    }

    public class Data_FriendRequest_me
    {
        public int player_uid;			// uid
        public string nick_name;			// 닉네임
        public int player_level; 	// 플레이어 레벨
        public int delegatecard;	// 대표 카드
        public int card_level;		// 대표 카드 레벨
        public int curFriend;			// 현재 친구 숫자
        public int maxFriend;			// 친구 최대수
        /// <summary>
        /// Request time is kept as a string here, not a DateTime.
        /// </summary>
        public string request_time; 	// 친구 요청 시간
    }
    public class Data_FriendRequest_there
    {
        public int player_uid;			// uid
        public string nick_name;			// 닉네임
        public int player_level; 	// 플레이어 레벨
        public int delegatecard;	// 대표 카드
        public int card_level;		// 대표 카드 레벨
        public DateTime login_time; 	// 접속 시간
        public int curFriend;			// 현재 친구 숫자
        public int maxFriend; 		// 친구 최대수
    }

    /// <summary>
    /// Result of removing a friend, with the updated friend count.
    /// </summary>
    public class Data_cancelFriend
    {
        public int rt;					// return type   //  (0 : 정상,  1 : 서버 에러,  2 : 대상 플레이어 없음)
        public int cur_friend;			// 현재 친구 숫자 
    }

    /// <summary>
    /// Friend message. send_date is kept as a string.
    /// </summary>
    public class Data_friendMessage
    {
        public int message_id;			// message id
        public int player_uid;			// uid
        public string nick_name;			// 닉네임
        public string contents;			// 내용
        public string send_date;		// 선물 보낸날짜
        public int player_level; 	// 플레이어 레벨
        public int delegatecard;	// 대표 카드
        public int card_level;		// 대표 카드 레벨
        public bool read_check;		// 읽었는지
    }
}
