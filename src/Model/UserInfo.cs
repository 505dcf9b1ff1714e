using System;

namespace Model

{
    // 유저정보
    public class UserInfo
    {
        
        // VIP 레벨
        public int vip_level;

        // 총 인앱결제 값
        public int total_money;
        
        // vip 버프 :  시간값을 따로 저장
        public DateTime frugal_flat;

        // vip 버프 :  시간값을 따로 저장
        public DateTime fat_flat;

        // vip 버프 경험치 부스터 : 위와 동일
        public DateTime exp_booster;

        // vip 버프 행운 : 위와 동일
        public DateTime fortune;

        // 루나(돈)
        public int luna;

        // 인앱 결제용 로그인 화면에서 보이는 골드
        public int lon;

        // 우정포인트(친구포인트)
        public int friend_point;

        // 재화 코인
        public int master_coin;

        // 가챠 티켓
        public int gacha_ticket;

        // 프리미엄 티켓 마일리지
        public int gacha_mileage;

        // 연료 lon
        public int lonFuel;

        // 보스전 레이드 포인트
        public int raidPoint;

        // 현재 카드 보유 숫자
        public int curCardCnt;

        // 최대치 카드 보유수
        public int maxCardCnt;

        // 현재 파워캡슐 보유수
        public int curPowerCapsule;

        // 최대치 파워캡슐 보유수
        public int maxPowerCapsule;

        // 파워캡슐 구매 횟수
        public int buyCountPowerCapsule;

        // 현재 배터리 보유수
        public int curBattery;

        // 최대치 배터리 보유수
        public int maxBattery;

        // 현재 친구 숫자
        public int curFriend;

        // 최대치 친구수
        public int maxFriend;

        // 최대치 우정 포인트 수
        public int maxFP;

        // 플레이어 레벨
        public int player_level;

        // 플레이어 경험치
        public int player_exp;

        // 플레이어 id
        public string player_id;

        // 플레이어 닉네임
        public string player_nickName;

        // 유저 등급포인트
        public int userExperienceData;

        // 파워캡슐 충전시간
        public DateTime powerCapsuleTime;

        // 배터리 충전시간
        public DateTime batteryTime;

        // 튜토리얼 값
        public int tutorial;

        // 가챠 피버 포인트
        public int gacha_fever_point;

        // 튜토리얼(가챠)
        public int tutorial2;

        // 보유 장비장 칸 수
        public int equInvenCnt;

        // 일반포인트
        public int g_point;

        // 프리미엄포인트
        public int p_point;

    }
}
