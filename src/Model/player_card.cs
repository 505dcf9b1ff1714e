using System;

namespace Model
{
    /// <summary>
    /// One card a player owns: the server row (stats, skills, equipment slots) plus the values the
    /// client works out for it (base and enhance stats, current hp in battle, deck state).
    /// </summary>
    public class player_card
    {
        public int card_uid;                // 카드 uid
        public int player_uid;              // 유저 uid
        public int card_id;                 // 카드 id
        public int origin_id;               // 오리진 id
        public int res_id;                  // 이미지 리소스 id (sprite "card_" + res_id + "_s")
        public int rare_type;               // 레어 type
        public int attribute;               // 속성 Type
        public int card_level;              // 카드 레벨
        public int state_type;              // 카드 상태
        public int enhance_cnt;             // 강화 횟수
        public int enhance_bpoint;          // 전위 포인트
        public int cur_exp;                 // 경험치

        public float atk;                   // 공격력
        public float def;                   // 방어력
        public float hp;                    // HP
        public float speed;                 // 스피드
        public float cri;                   // 치명타 확률

        public DateTime awake_point_date;   // 각성 포인트 사용 날짜
        public int awake_point;             // 각성 포인트

        public int skill1_id;               // 스킬 1 id
        public int skill1_level;            // 스킬 1 level
        public int skill2_id;               // 스킬 2 id
        public int skill2_level;            // 스킬 2 level
        public int support_card;            // 서폿 카드
        public int passive_skill_id;        // 패시브 스킬 id
        public int leader_skill;            // 리더 스킬 id

        public int equipment_weapon;        // 무기 장비 슬롯
        public int equipment_defense;       // 방어구 장비 슬롯
        public int equipment_helmet;        // 헬멧 장비 슬롯
        public int equipment_gloves;        // 장갑 장비 슬롯
        public int equipment_accessory1;    // 액세서리1 장비 슬롯
        public int equipment_accessory2;    // 액세서리2 장비 슬롯

        public DateTime getTime;            // 발급 시간
        public int checkCard;               // NEW 카드 체크 (0: new)

        /// <summary>
        /// Stats before enhance and equipment, and the part enhance adds; the shown totals add
        /// the equipment on top.
        /// </summary>
        public float basicAtk;
        public float basicDef;
        public float basicHp;
        public float basicSpeed;
        public float basicCri;
        public float enhanceAtk;
        public float enhanceDef;
        public float enhanceHp;

        /// <summary>
        /// Current hp of the card's unit in battle, out of hp.
        /// </summary>
        public float curhp;

        /// <summary>
        /// Whether the card sits in a deck.
        /// </summary>
        public State.CARDDECK_LIST cardDeckInState;

        public player_card()
        {
        }

        /// <summary>
        /// Field-by-field copy, so changing the copy (for example its equipment slots) leaves the
        /// source as it was.
        /// </summary>
        public player_card(player_card aCard)
        {
            this.card_uid               = aCard.card_uid;
            this.player_uid             = aCard.player_uid;
            this.card_id                = aCard.card_id;
            this.origin_id              = aCard.origin_id;
            this.res_id                 = aCard.res_id;
            this.rare_type              = aCard.rare_type;
            this.attribute              = aCard.attribute;
            this.card_level             = aCard.card_level;
            this.state_type             = aCard.state_type;
            this.enhance_cnt            = aCard.enhance_cnt;
            this.enhance_bpoint         = aCard.enhance_bpoint;
            this.cur_exp                = aCard.cur_exp;
            this.atk                    = aCard.atk;
            this.def                    = aCard.def;
            this.hp                     = aCard.hp;
            this.speed                  = aCard.speed;
            this.cri                    = aCard.cri;
            this.awake_point_date       = aCard.awake_point_date;
            this.awake_point            = aCard.awake_point;
            this.skill1_id              = aCard.skill1_id;
            this.skill1_level           = aCard.skill1_level;
            this.skill2_id              = aCard.skill2_id;
            this.skill2_level           = aCard.skill2_level;
            this.support_card           = aCard.support_card;
            this.passive_skill_id       = aCard.passive_skill_id;
            this.leader_skill           = aCard.leader_skill;
            this.equipment_weapon       = aCard.equipment_weapon;
            this.equipment_defense      = aCard.equipment_defense;
            this.equipment_helmet       = aCard.equipment_helmet;
            this.equipment_gloves       = aCard.equipment_gloves;
            this.equipment_accessory1   = aCard.equipment_accessory1;
            this.equipment_accessory2   = aCard.equipment_accessory2;
            this.getTime                = aCard.getTime;
            this.checkCard              = aCard.checkCard;
            this.basicAtk               = aCard.basicAtk;
            this.basicDef               = aCard.basicDef;
            this.basicHp                = aCard.basicHp;
            this.basicSpeed             = aCard.basicSpeed;
            this.basicCri               = aCard.basicCri;
            this.enhanceAtk             = aCard.enhanceAtk;
            this.enhanceDef             = aCard.enhanceDef;
            this.enhanceHp              = aCard.enhanceHp;
            this.curhp                  = aCard.curhp;
            this.cardDeckInState        = aCard.cardDeckInState;
        }
    }
}
