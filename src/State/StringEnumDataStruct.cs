/*
 * Enumerations shared across game state: battle flow, skills and buffs, card decks, equipment,
 * items, shops, scenes, PVP ranking and tutorials. Most members take default numbering from zero,
 * so each value is the member's position, and inserting or reordering members shifts the numbers
 * of all that follow. A few types set explicit codes instead, and those numbers are the values
 * themselves.
 */
namespace State{

public enum ALERT_TYPE{
	NO_ACCOUNT,
	EXPLAIN_CHANGE_DEVICE,
	SAME_DEVICE,	
}

public enum ACTIVE_SKILL_TYPE{
	ACT_ATTACK,
	ACT_BUFF,
	ACT_DEBUFF,
	ACT_HEAL,
	ACT_DEBUFF_CANCEL,
	ACT_UNBEATABLE,
	ACT_HIDE,
	ACT_BUFF_CANCEL,
	ACT_RESURRECTION,
	ACT_USE_HP,
}

/// <summary>
/// AREA_DIFFICULT counts from NONE, so HARD is 2 here while OPEN_TYPE_DIFFICULT.HARD is 1; the two
/// do not convert by casting.
/// </summary>
public enum AREA_DIFFICULT{
	NONE,
	NORMAL,
	HARD,
	VERY_HARD,
}

public enum ATTACK_TYPE
{
	NORMAL,
	ATTACK_SKILL,
	HEAL_SKILL,
	JOINT_ATTACK_SKILL,
	BUFF,
}

/// <summary>
/// NEUTRAL is 0, which makes it the default value, while the other members use six-digit codes.
/// </summary>
public enum ATTRIBUTE_TYPE
{
	NEUTRAL	= 0,
	SWORD = 130301,
	GUN = 130302,
	CANNON = 130303,
}

public enum AUTO_CARDDECK
{
	AUTO_KNIFE,
	AUTO_GUN,
	AUTO_CANNON,
	AUTO_ALL,
}


public enum AWAKE_TYPE
{
	CARD,
	POINT,
	POINT_WITH_LON,
}

public enum BATTLE_ATTACK_STATE
{
	IDLE,
	NOMAL,
	SKILL,
	NPCSKILL,
	JOINTSKILL,
}

/// <summary>
/// NONE comes first, so a new or default BATTLE_STATE is NONE (0), and ALLFIELDWIN is 9.
/// </summary>
public enum BATTLE_STATE
{
	NONE,
	IDLE,
	READY,
	GAMEPLAY,
	SKILLCAST,
	NEXTFIELD,
	PAUSE,
	WIN,
	LOSE,
	ALLFIELDWIN,
}

public enum BATTLE_TIME_STATE
{
	NORMAL,
	PAUSE,
}

public enum BATTLE_TYPE{
	NONE,
	PVE,
	PVP,
	CARDSTORY,
	LINKSTORY,
	RAID,
	DUNGEON,
	MINE,
	TUTORIAL,	
	LAB,
	TUTORIAL_DEMO,
}

/// <summary>
/// 32 members valued 0 to 31 by position; an entry added anywhere but the end changes every later
/// value.
/// </summary>
public enum BUFF_TYPE
{
	ATTACK_UP,
	ATTACK_DOWN,
	DEFENCE_UP,
	DEFENCE_DOWN,
	BARRIER,
	STUN,
	TAUNT,
	DOT_DAMAGE,
	BLEEDING,
	IRON_CURTAIN,
	GIANT_SHIELD,
	FAIL,
	ATTACK_DELAY,
	DEBUFF_CANCELLATION,
	BUFF_CANCELLATION,
	TARGETTING,
	ATTACK_AND_DEFENCE,
	SPEED_UP,
	SPEED_DOWN,
	GAUGE_UP,
	GAUGE_DOWN,
	MIRROR_WALL,
	SILENCE,
	NEVER_HEAL,
	DEFENCE_IGNORE,	
	DOT_HEAL,	
	SKILL_COOLTIME_UP,		
	SKILL_COOLTIME_DOWN,	
	RELOAD_DISTURB,	
	DEFENCE_PIERCE,
	IMMUNITY,
	TIME_REMAIN_DOWN,
}

public enum CARDDECK_INFO_LIST_TYPE
{
	CARDDECK,
	ENHANCE,
	EVOLUTION,
	AWAKE,
	SUPPORT,
	CARD_SELL,
	FIXED_EVOLUTION,
	EQUIPMENTNEO,
}

public enum CARDDECK_IN_SET_TYPE
{
	IDLE,			
	CHANGEORDER,		
	TEAMCANCEL,		
	TEAMCANCEL_FOR_CARD_SLOT_MOVE,
	TEAMPARTICIPATION,				
	SET_LEADER,			
	SET_NEW_LEADER,			
	SET_NEW_LEADER_CARD_SLOT_CHAINGE,
}


public enum CARDDECK_LIST
{
	NONE,
	INDECK,
	INDECK_NORMAL,
	INDECK_PVP,
	INDECK_DOUBLE,
	BASECARD_ENHANCE,
	BASECARD_EVOLUTION,
	BASECARD_AWAKE,
	SELLCARD,
	ENHANCE_COST,
	EVOLUTION_COST,
	AWAKE_COST,
	BASECARD_FIXED_EVOLUTION,
}

public enum CARDDECK_SLOT_POSITION 
{
	/// <summary>
	/// With NONE at -1, LEADER takes 0 and SLOT1 to SLOT6 take 1 to 6, the same numbers as
	/// DeckList.leader and DeckList.slot_1 onward.
	/// </summary>
	NONE = -1,
	LEADER,
	SLOT1,
	SLOT2,
	SLOT3,
	SLOT4,
	SLOT5,
	SLOT6,
}

public enum CARDDECK_SORT_TYPE
{
	GET_DESCENDING,
	RARE_DESCENDING,
	RARE_ASCENDING,
	LEVEL_DESCENDING,
	LEVEL_ASCENDING,
	ATTRIBUTE,
	CLASS,
}

public enum CARDDECK_TYPE
{
	NORMAL,
	PVP,
	TEAM_PVP,
}

/// <summary>
/// Codes run 130101 to 130107 with no zero member, so default(CLAN_TYPE) has no name and prints as
/// 0.
/// </summary>
public enum CLAN_TYPE
{
	ARES		= 130101,
	MERCURIA	= 130102,
	APRODETAE	= 130103,
	CRONOS		= 130104,
	JUPITOR		= 130105,
	GAIR		= 130106,
	HADES		= 130107,
}

/// <summary>
/// Codes run 130201 to 130204 with no zero member, as in CLAN_TYPE.
/// </summary>
public enum CLASS_TYPE
{
	COMANDO			= 130201,
	MEDIC			= 130202,
	TANKER			= 130203,
	MULTY			= 130204,
}
public enum DDPACK_BONUS_BUTTON_TYPE
{
	Unable,			
	Able,			
	Already_Receive, 
}
/// <summary>
/// Places in a deck (leader 0, slots 1 to 6, count 7, matching ps_cardUid) and the deck numbers
/// deck_1 to deck_3 (deck_no 1 to 3). The two groups share numbers on purpose.
/// </summary>
public enum DeckList
{
	leader = 0,
	slot_1 = 1,
	count = 7,
	/// <summary>
	/// deck_1 shares value 1 with slot_1, so converting 1 to text may yield either name.
	/// </summary>
	deck_1 = 1,
	deck_2 = 2,
	deck_3 = 3,
}
public enum DUNGEON_TYPE
{
	HISTORIC_SITE,
	MINE,
}

public enum  EQUIPMENTNEO_SORT_TYPE {
	RARE_DESCENDING,
	RARE_ASCENDING,
	GRADE_DESCENDING,
	GRADE_ASCENDING,
	WEAPON,
	DEFENSE,	
	HELMET,
	GLOVES,		
	RING,
	PENDANT,	
	/// <summary>
	/// The digits in the SET_ names are part of the name only: SET_767001 has value 10 and
	/// SET_767005 has value 14.
	/// </summary>
	SET_767001, 
	SET_767002,	
	SET_767003, 
	SET_767004,	
	SET_767005, 
		
}

public enum EQUIPMENT_ICON_TYPE
{
	EQUIPMENT_LIST,
	EQUIPMENT_REINFORCE,
	EQUIPMENT_CONFIRM,
	EQUIPMENT_PANEL,
	EQUIPMENT_PANEL_REINFORCE,
	EQUIPMENT_CARD_DETAIL,
}
public enum EQUNEO_INVEN_MODE
{
	NOMAL,
	SELL,
	LVUP,
}

public enum EVOLUTION_TYPE{
	EVOLUTION,
	FIXED_EVOLUTION,
}


public enum EquNeoIconState{
	REINFORCE,
	NO_REINFORCE,
	EQU_IN_INVEN,
	EMPTY,
	LOCK,
	SELL_SELECT,
	OFFERING_SELECT,
	IN_CARD_DETAIL,
	BATTLE_REWARD,
	EQU_NOT_IN_INVEN,
}

public enum FLAT_PACKAGE_TYPE{
	Frugal,
	Fat,	
}

public enum FRIEND_CLOSENESS
{
	JUST_MEET,
	NOT_BAD,
	GOOD,
	TRUST,
	SOUL_FRIEND,
}

/// <summary>
/// Starts at 1, so 0 is not a named GACHA_TYPE.
/// </summary>
public enum GACHA_TYPE{
	GENERAL = 1,
	PREMIUM = 2,
	EVENT = 3,
}

public enum GROWUP_PACKAGE_TYPE
{
	Intro_Lv,
	Begin_Lv,
	Middle_Lv,
	High_Lv,
}

/// <summary>
/// Value of CardDeckDataManager.isPVPDeck: 0 for the normal deck, 1 for the PVP deck.
/// </summary>
public enum isPVP
{
	FALSE = 0,
	TRUE = 1,
}

/// <summary>
/// ITEM_CODE and ITEM_TYPE share names such as LUNA, LON, FP and PREMIUM_TICKET with unrelated
/// values (LUNA is 710104 here and 2 in ITEM_TYPE).
/// </summary>
public enum ITEM_CODE
{
	POWER_CAPSULE	= 710101,
	BATTERY			= 710102,
	FP				= 710103,
	LUNA			= 710104,
	LON				= 710105,
	MC				= 710106,
	RP				= 710107,
	PREMIUM_TICKET	= 720101,
	RING_1			= 753003,
	RING_2			= 753009,
	GACHA_TICKET_3_3	= 794033,
}

/// <summary>
/// Starts at 1 like GACHA_TYPE, so 0 has no name.
/// </summary>
public enum ITEM_TYPE
{
	ITEM			= 1,
	LUNA			= 2,
	LON				= 3,
	PACKAGE			= 4,
	VIP				= 5,
	PREMIUM_TICKET	= 6,
	FP				= 7,
}

public enum LEADER_SKILL_TYPE
{
	NONE,
	STATE_UP,
	REWARD_RATIO_UP,
	GET_LUNA_UP,
	HEAL_BY_NEXT_FIELD,
	SKILL_COOL_TIME_REDUCE,
}

public enum MAIN_SCENE_TYPE
{
	NONE,
	MAIN_SCENE,
	MISSION_SCENE,
	MISSION_READY,
	FRIEND_SCENE,
	BATTLE_SCENE,
	PVP_SCENE,
	RAID_MAP_SCENE,
	RAID_READY,
	RAID_LOBBY,
	DUNGEON_READY,
	LAB_READY,
	BATTLE_RESULT_OK,
	NO_MC,
	MINE_READY,
	OPEN_ACHIEVEMENTS,
	OPEN_DAYQUEST,
	LAB_SCENE,
	DUNGEON_SCENE,
	OPERATOR_SELECT,
}

public enum OPEN_TYPE_DIFFICULT
{
	NONE,
	HARD,
	VERY_HARD,
}

public enum OPEN_TYPE_STORY
{
	NONE,
	STAGE,
	LAST_STAGE,
	PLANET,
	LAST_PLANET,
}

/// <summary>
/// Values follow position, not the words: ONE is 1 and TWO is 2, but FOUR is 3 and NONE, last, is
/// 4, so NONE is not the default.
/// </summary>
public enum POPUP_NOTICE_TYPE
{
	THERE,
	ONE,
	TWO,
	FOUR,
	NONE,
}

/// <summary>
/// Each member's value is its position, so RANK_100 is 2 and RANK_30000 is 10, not the rank in its
/// name.
/// </summary>
public enum PVP_RANKING_SORT_TYPE
{
	MyRank,

	RANK_1,
	RANK_100,
	RANK_300,

	RANK_1000,	
	RANK_2000,	
	RANK_3000,

	RANK_5000,	
	RANK_10000,	
	RANK_20000,	
	RANK_30000,	
}

public enum PVP_USER_STATE
{
	Mine,
	Enemy,
	Revenge,
}

public enum RAID_AREA_TYPE{
	NORMAL,
	SUB_BOSS,
	MAIN_BOSS,
}

public enum RAID_BOSS_BATTLE_RESULT
{
	/// <summary>
	/// RAID_BOSS_ALREADY_DIED is -1, which puts RAID_BOSS_ALIVE at 0, the default, and
	/// RAID_BOSS_KILL_BY_PLAYER at 1.
	/// </summary>
	RAID_BOSS_ALREADY_DIED = -1,
	RAID_BOSS_ALIVE ,
	RAID_BOSS_KILL_BY_PLAYER,
}

public enum RAID_DIALOGUE_TYPE
{
	START_DIALOGUE,
	BATTLE_DIALOGUE,
	DIE_DIALOGUE,
}

public enum RECOMMAND_PACKAGE_TYPE
{
	RC1,
	RC2,
}

public enum SCENEMANAGER_TYPE
{
	NONE,
	LOADING,
	DONE,
}

/// <summary>
/// Members are plain positions 0 to 7; the ratio in each name is not stored as a number.
/// </summary>
public enum SCREENSIZERATE
{
	FOUR_TREE,
	SEVENTEEN_TEN,
	SIXTEEN_TEN,
	SIXTEEN_NINE,
	SIXTEEN_NINE_OVER,
	FIVE_TREE,
	FIVE_FOUR,
	THREE_TWO,
}

public enum SHOP_TAP_TYPE 
{
	CARD, 
	EQUIP, 
	DOGAM, 
	UTIL, 
	LUNA, 
	LON, 
}

public enum SKILL_ANI_STATE
{
	NONE,
	JOINT,
}

public enum SKILL_STACK_STATE
{
	IDLE,
	INSTACK,
}

public enum SKILL_STATE
{
	IDLE,
	COOLTIME,
	SLEEP,
	STUN,
	SKILLCAST,
}

/// <summary>
/// Codes 250001 to 250003 with no zero member.
/// </summary>
public enum SKILL_TYPE
{
	ACTIVE			= 250001,
	PASSIVE			= 250002,
	UNITE			= 250003,
}

public enum SKILL_USER_TYPE{
	NORMAL,
	RAIDBOSS
}

public enum STATE_OF_LAST_STAGE
{
	NONE,
	LAST,
}

public enum STORY_TYPE
{
	NONE,
	MAIN,
	SUB,
	CARD,
}

/// <summary>
/// Chapters are numbered by order, TUTORIAL_0 at 0 through COMPLETE at 9, so a chapter added
/// between them moves COMPLETE.
/// </summary>
public enum TUTORIAL_CHAPTER
{
	TUTORIAL_0,
	TUTORIAL_0_1,
	TUTORIAL_1,
	TUTORIAL_2,
	TUTORIAL_3,
	TUTORIAL_4,
	TUTORIAL_5,
	TUTORIAL_6,
	TUTORIAL_6_1,
	COMPLETE,
}

public enum UNIT_BEHAVIOR_STATE
{
	IDLE,
	ATTACK,
	SKILLCAST,
	SKILL,	
}

public enum UNIT_DEF_STATE{
	NORMAL,
	INVINCIBILITY,
}

public enum UNIT_LIFE
{
	IDLE,
	ALIVE,	
	DEAD,	
}

/// <summary>
/// Six places valued 0 to 5, with the three L1 entries first.
/// </summary>
public enum UNIT_POSITION
{
	L1_1,
	L1_2,
	L1_3,
	L2_1,
	L2_2,
	L2_3,
}

public enum UNIT_TEAM
{
	P1,
	P2,
}

public enum UNIT_TYPE
{
	PLAYER,
	NPC,	
	RAID_BOSS,	
}

}
