namespace Model
{
	/// <summary>
	/// Reference row for one card type, with base stats and gacha and evolution data.
	/// </summary>
	public class ref_card
	{
        public ref_card()
        {
        }
        
        /// <summary>
        /// Field-by-field copy. Every member listed below is copied, and the strings are shared
        /// references.
        /// </summary>
        public ref_card(ref_card aCard)
        {
            this.card_id           = aCard.card_id;
            this.clan_id            = aCard.clan_id;   
            this.name               = aCard.name;      
            this.origin_id          = aCard.origin_id; 
            this.class_type         = aCard.class_type;
            this.rare_type          = aCard.rare_type; 
            this.attribute          = aCard.attribute; 
            this.atk                = aCard.atk;       
            this.def                = aCard.def;       
            this.hp                 = aCard.hp;        
            this.speed              = aCard.speed;     
            this.cri                = aCard.cri;       
            this.weapon_id         = aCard.weapon_id;
            this.weapon_shot_cnt   = aCard.weapon_shot_cnt;
            this.skill1_id          = aCard.skill1_id; 
            this.skill2_id          = aCard.skill2_id; 
            this.premium_gacha      = aCard.premium_gacha;
            this.general_gacha      = aCard.general_gacha;
            this.fixed_evolution_id = aCard.fixed_evolution_id;
            this.evolution_available= aCard.evolution_available;
            this.quest1_id          = aCard.quest1_id;
            this.quest2_id          = aCard.quest2_id;
            this.quest3_id          = aCard.quest3_id;
            this.comment            = aCard.comment;
            this.leader_skill       = aCard.leader_skill;

        }
        public int card_id;	    		// 카드번호

		public int clan_id; 			// 클랜 id 

		public string name; 			// 이름

		public int origin_id; 			// 원본 카드 id 

		public int class_type;  		// 클랜 종류 

		public int rare_type;   		// 카드 등급 (희귀도)

		/// <summary>
		/// attribute is read against the listed codes 0 to 2.
		/// </summary>
		public int attribute;   		// 속성 0: normal, 1: planet ,2: ghost 

		/// <summary>
		/// Base stats are floats. They are read together with ref_growth_rate, which has the same
		/// five stats.
		/// </summary>
		public float atk;       		// 기본 공격력

		public float def;       		// 기본 방어력

		public float hp;        		// 기본  체력

		public float speed;     		// 기본 스피드

		public float cri;       		// 기본 치명타 (데이터존재하지만 사용하지 않음)

        /// <summary>
        /// Weapon used by the card and how many shots it fires per attack.
        /// </summary>
        public int weapon_id;         //무기번호
        public int weapon_shot_cnt; // 무기 발사 수

		public int skill1_id;   		// 스킬 id

		public int skill2_id;   		// 스킬 id
        
        /// <summary>
        /// premium_gacha and general_gacha are per-card gacha values, kept as int.
        /// </summary>
        public int premium_gacha;

        public int general_gacha;

        //진화조건 카드
        public int fixed_evolution_id;

        //진화 가능 카드 유무
        public int evolution_available;

        //진화 조건 퀘스트 id
        public int quest1_id;
        public int quest2_id;
        public int quest3_id;

        //카드 설명
        public string comment;

        /// <summary>
        /// Id of the card's leader skill, matching ref_leaderskill.skill_id.
        /// </summary>
        public int leader_skill;
	}
}
