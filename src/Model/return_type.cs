using System;

namespace Model
{
    /// <summary>
    /// Generic server result: a code and a description.
    /// </summary>
    public class Return_status
    {
        public int rt_type;
        public string rt_desc;
      }
    /// <summary>
    /// Friend card data returned by the chat friend lookup.
    /// </summary>
    public class Return_chatting_friend_info
    {
        public int friend_uid;
        public int card_uid;
        public int card_id;
        public int friend_rank;
    }
    /// <summary>
    /// Synthesize result: the player's new count of one recipe material.
    /// </summary>
    public class Material_synthesize_result
    {
        public int player_uid;
        public int recipe_id;
        public int recipe_count;
    }

    /// <summary>
    /// Invite result code returned by the server.
    /// </summary>
    public class Invite_user_result
    {
        public int state;
    }

    /// <summary>
    /// Shop item row. The item is offered only between open_time and close_time.
    /// </summary>
    public class ref_shop
    {
        public int           item_id;               // shop item id
        public string        item_name;             // item name
        public int           image_id;              // icon image id
        public int           shop_type;             // item type
        /// <summary>
        /// vip_type and vip_buy_count together set the purchase limit per VIP tier.
        /// </summary>
        public int           vip_type;              // vip buy limit type
        public int           vip_buy_count;         // vip buy limit count
        public int           available_time;        // display count 
        public int           cardDeck_count;        // item use card deck count
        public int           init_discount_rate;    // first discount rate
        public int           discount_rate;         // discount rate
        public int           money_type_count;      // type count
        public int           luna_amount;           // sell luna
        public int           luna_bonus;            // bonus luna
        public int           lon_amount;            // sell lon
        public int           lon_bonus;             // bonus lon
        public int           FP_amount;             // sell friend point
        /// <summary>
        /// Real-money prices in won and dollars, kept beside the in-game currency amounts.
        /// </summary>
        public int           won_amount;            // sell won (KRW)
        public int           dollar_amount;         // sell dollar ($)
        public DateTime      open_time;             // shop open time
        public DateTime      close_time;            // shop close time
    }

    /// <summary>
    /// Active flag for each of the three servers.
    /// </summary>
    public class bl_server_state
    {
        public int server1_active;
        public int server2_active;
        public int server3_active;
    }
    /// <summary>
    /// Asset bundle name and version, used to decide whether a bundle must be fetched again.
    /// </summary>
    public class bl_assetbundle
    {
        public int assetbundle_no;
        public string assetbundle_name;
        public int version_no;
    }

    /// <summary>
    /// Awake cost per rarity.
    /// </summary>
    public class ref_awakeprice
    {
        public int rare_type;			// 실행 레어 타입 
        public int price;				// 실행 비용 
    }

    /// <summary>
    /// Awake points per rarity.
    /// </summary>
    public class ref_awake_point
    {
        public int rare_type;			// 실행 레어 타입 
        public int point;				// 실행 포인트
    }
    /// <summary>
    /// Material (recipe) definition.
    /// </summary>
    public class ref_recipe
    {
        public int recipe_id;			// 재료 id
        public string name;			// 재료 이름
        public string comment;			// 재료 설명
    }
    /// <summary>
    /// Up to four materials needed when a card meets the conditions. A condition value of 0 matches
    /// any card.
    /// </summary>
    public class ref_recipe_condition
    {
        public int attribute;                // 속성 조건 (0 means don`t care)
        public int origin_rare;              // 기초 등급  조건 (0 means don`t care) 
        public int current_rare;             // 현재 등급 조건 (0 means don`t care)
        public int recipe1_id;			// 재료 id 1
        public int recipe1_count;			// 재료 수량 1
        public int recipe2_id;			// 재료 id 2
        public int recipe2_count;			// 재료 수량 2
        public int recipe3_id;			// 재료 id 3
        public int recipe3_count;			// 재료 수량 3
        public int recipe4_id;			// 재료 id 4
        public int recipe4_count;			// 재료 수량 4
    }

    /// <summary>
    /// How many of one material a player holds.
    /// </summary>
    public class player_recipe
    {
        public int player_uid;			// player uid
        public int recipe_id;			// 재료 id
        public int recipe_count;			// 재료 수량
    }
    /// <summary>
    /// Quest row. The mon to sun flags mark the days the quest is open, within open_time and
    /// close_time.
    /// </summary>
    public class ref_quest
    {
        public int quest_id;
        public string quest_name;
        public int quest_type;
        public int mon;
        public int tue;
        public int wed;
        public int thu;
        public int fri;
        public int sat;
        public int sun;
        public DateTime open_time;
        public DateTime close_time;
        public int card_id;
        public int fortress_id;
        public int planet_id;
        public int stage_id;
    }

    /// <summary>
    /// Clear count of one quest in one area for a player.
    /// </summary>
    public class player_quest
    {
        public int player_uid;
        public int quest_id;
        public int area_id;
        public int clear_count;
        public int planet_id;
        public int fortress_id;
    }
    /// <summary>
    /// Equipment enhance row: cost and chance per level and rarity. rare_cost_rate scales the cost.
    /// </summary>
    public class ref_equipmentNeo_enhance
    {
        public int enhance_level;
        public int enhance_cost;
        public int enhance_probability;
        public int equNeo_rare;
        public float rare_cost_rate;
    }
    /// <summary>
    /// Equipment stats are ints, unlike the float stats of cards.
    /// </summary>
    public class ref_equipment
    {
        public int equipment_id;	    		// 번호
        public int equipment_type;
        public int attribute;
        public string name; 			// 이름
        public int rare_type;
        public int atk;
        public int def;
        public int hp;        		// 기본  체력
        public int speed;     		// 기본 스피드
        public int cri;       		// 기본 치명타 (데이터존재하지만 사용하지 않음)
        public int enhance_effect;
        public string comment;
    }

    /// <summary>
    /// Effect of equipment at one enhance count.
    /// </summary>
    public class ref_equipment_effect
    {
        public int effect_id;
        public int enhance_count;
        public string effect_explain;
        public float effect_amount; // 효과 수치
    }
}
