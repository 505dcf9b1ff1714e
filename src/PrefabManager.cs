/*
 * Keeps one public GameObject field for each prefab the game instantiates, and prepares those
 * objects the first time Ins has to find or create the manager. PlacePrefabs first fills every
 * empty GameObject field with whatever Engine.Placeholder returns for that field's name. Only then
 * can it shape the objects: it hides listed children, turns off listed colliders, attaches scripts
 * and wires NGUI events, because Part and the direct field reads depend on the fields already
 * being filled. The Load coroutines each wait one frame, and five of them then set a first-load
 * flag. Three UnLoad methods clear their flag again, and the other Load and UnLoad methods leave
 * all state unchanged.
 */
using System.Collections;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Holds the prefabs the game instantiates, one public field each. The art is not here, so every
/// prefab field holds a blank placeholder named after the field (Engine.Placeholder), filled when
/// the manager is first reached. The scene loads keep their "first load done" flags, and an unload
/// clears the flag so that the next visit loads again.
/// </summary>
public class PrefabManager : MonoBehaviour
{
    /// <summary>
    /// Cache behind Ins. Unity's overloaded == makes a destroyed manager compare equal to null, so
    /// the next Ins call would look up or build a manager again and run PlacePrefabs on it.
    /// </summary>
    private static PrefabManager instance;

    /// <summary>
    /// Lookup order is the cached instance, then any PrefabManager already in the loaded scenes,
    /// then a newly built one. The cache is filled before it is returned, so PlacePrefabs runs once
    /// per manager that Ins has to adopt or create.
    /// </summary>
    public static PrefabManager Ins
    {
        get
        {
            if (instance == null)
            {
                // A manager found this way keeps any fields already assigned to it, because
                // PlacePrefabs only fills null fields. Unlike a manager created below, it is not
                // passed to DontDestroyOnLoad here.
                instance = FindObjectOfType<PrefabManager>();
                if (instance == null)
                {
                    // The object's name only labels it in the hierarchy; later lookups go through
                    // the cached instance and FindObjectOfType, never through this name.
                    GameObject container = new GameObject("PrefabManager");
                    // The container is marked before the component is added, so the manager
                    // survives scene changes together with every object it holds.
                    DontDestroyOnLoad(container);
                    instance = container.AddComponent<PrefabManager>();
                }
                // instance is already assigned at this point. Any code reached from PlacePrefabs
                // that reads Ins therefore gets this manager back instead of starting a second
                // lookup, even though the setup is not finished yet.
                instance.PlacePrefabs();
            }
            return instance;
        }
    }

    /// <summary>
    /// These five flags start false. Each one becomes true one frame after its matching Load
    /// coroutine starts. Only the SkillBuff, Bullet and MissionScene flags are ever set back to
    /// false by this class. PlacePrefabs passes over them because they are not GameObject fields.
    /// </summary>
    public bool isFirstLoadDoneBattleScene;
    public bool isFirstLoadDoneSkillBuff;
    public bool isFirstLoadDoneBullet;
    public bool isFirstLoadDoneMissionScene;
    public bool isFirstLoadDoneRaidScene;

    /// <summary>
    /// Every public GameObject field from here down is filled by PlacePrefabs if it is empty. The
    /// field name is passed to Engine.Placeholder, and Part looks fields up by that same name.
    /// Renaming a field therefore also breaks the string paths in hiddenParts and buttonsOff that
    /// begin with it.
    /// </summary>
    public GameObject PF_221008_BuffShow;
    public GameObject PF_221009_BuffShow;
    public GameObject PF_221018_BuffShow;
    public GameObject PF_221026_BuffShow;
    public GameObject PF_221031_BuffShow;
    public GameObject PF_221049_BuffShow;
    public GameObject PF_221050_BuffShow;
    public GameObject PF_222001_BuffShow;
    public GameObject PF_222002_BuffShow;
    public GameObject PF_222010_BuffShow;
    public GameObject PF_222011_BuffShow;
    public GameObject PF_222012_BuffShow;
    public GameObject PF_AntiHeal_BuffShow;
    public GameObject PF_Area;
    public GameObject PF_AreaPanel;
    public GameObject PF_AreaSelectEffect;
    public GameObject PF_Atlas_173002;
    public GameObject PF_Atlas_174001;
    public GameObject PF_AttackSpeedUp_BuffShow;
    public GameObject PF_Attendance;
    /// <summary>
    /// PlacePrefabs hides two direct children of this object, spriteBlackBG and spriteAttendance.
    /// </summary>
    public GameObject PF_AttendanceCheck;
    public GameObject PF_AwakeConfirm;
    public GameObject PF_AwakeSuccess;
    public GameObject PF_BattleDefeatTip;
    public GameObject PF_BattleDraw;
    public GameObject PF_BattleLose;
    public GameObject PF_BattleLoseDialogue;
    public GameObject PF_BattleRebirthEffect;
    /// <summary>
    /// PlacePrefabs hides getStar and getEffect under star0, star1 and star2 of spriteBG/Stars, and
    /// attaches StarSystemCtr to spriteBG/Stars itself.
    /// </summary>
    public GameObject PF_BattleResult;
    public GameObject PF_BattleStart;
    public GameObject PF_BattleWin;
    public GameObject PF_BloodPrison_BuffShow;
    public GameObject PF_Book;
    public GameObject PF_BookDetail;
    public GameObject PF_BuffIcon;
    public GameObject PF_BuffMessage;
    public GameObject PF_Card;
    public GameObject PF_CardCollectionCardInfo_Popup;
    public GameObject PF_CardCollectionComplete_Cell;
    public GameObject PF_CardCollectionComplete_Popup;
    public GameObject PF_CardCollection_Popup;
    public GameObject PF_CardExpand;
    public GameObject PF_CardListCardMini;
    public GameObject PF_CardMini;
    public GameObject PF_CardMiniBottomInfo;
    public GameObject PF_CardMiniRareShow;
    public GameObject PF_CardMix;
    public GameObject PF_CardNew;
    public GameObject PF_CardNewComment;
    public GameObject PF_CardRotation_Summon;
    public GameObject PF_CardShowEffect;
    public GameObject PF_CardSlotNotEnough;
    public GameObject PF_ChaosCollaborPackage_Popup;
    public GameObject PF_Confirm;
    public GameObject PF_Coupon;
    public GameObject PF_DayTask;
    public GameObject PF_DeBuffMessage;
    public GameObject PF_DemocardGetPopup;
    public GameObject PF_Dialogue;
    public GameObject PF_Dialogue_Common2;
    public GameObject PF_Dialogue_FindFriend;
    public GameObject PF_Dialogue_Log;
    public GameObject PF_Dialogue_MessageSendToFriend;
    public GameObject PF_Dialogue_MessageSendToInviteUser;
    public GameObject PF_DotHeal_BuffShow;
    public GameObject PF_DoubleDoublePackage_Popup;
    public GameObject PF_DungeonSelect;
    public GameObject PF_EnhanceFail;
    public GameObject PF_EnhanceSuccess;
    public GameObject PF_EquNeoDisarming_miniPopup;
    public GameObject PF_EquNeoInfo_PopUp;
    public GameObject PF_EquNeoInvenExpend_miniPopup;
    public GameObject PF_EquNeoLvUp_Popup;
    public GameObject PF_EquNeoReinforce_miniPopup;
    public GameObject PF_EquNeoSell_miniPopup;
    public GameObject PF_EquipmentNeoIcon;
    public GameObject PF_Event;
    public GameObject PF_EventPopup;
    public GameObject PF_EvolutionConfirm;
    public GameObject PF_FlatPackage_Comfirm;
    public GameObject PF_FlatPackage_Popup;
    public GameObject PF_FlatToolTip;
    public GameObject PF_Friend_ClosenessPopup;
    public GameObject PF_Friend_TooltipPopup;
    public GameObject PF_GaChaResult;
    public GameObject PF_GachaConfirm;
    public GameObject PF_GameStop_Maintenance;
    public GameObject PF_GameStop_NewVersionArrive;
    public GameObject PF_Gate;
    public GameObject PF_GrowUpPackage_Popup;
    public GameObject PF_GunfireSpr;
    public GameObject PF_HelpCommon;
    public GameObject PF_Invite;
    public GameObject PF_InviteList;
    public GameObject PF_Item_BattleRecord;
    public GameObject PF_Item_FindFriend;
    public GameObject PF_Item_FindRaidBoss;
    public GameObject PF_Item_RaidJoinUserList;
    public GameObject PF_Item_RaidRanking;
    public GameObject PF_Item_SendRequest;
    public GameObject PF_LabList;
    public GameObject PF_LabSelect;
    public GameObject PF_MC_Card;
    public GameObject PF_MC_Item;
    public GameObject PF_MainBanner;
    public GameObject PF_MainStoryReplay;
    public GameObject PF_MaterialSynthesizeConfirm;
    public GameObject PF_Memory_Piece;
    public GameObject PF_Messenger;
    public GameObject PF_MessengerList;
    public GameObject PF_NickNameConfirm;
    /// <summary>
    /// PlacePrefabs adds NoticeIconCtr to this object.
    /// </summary>
    public GameObject PF_NoticeIcon;
    public GameObject PF_OpenCardStory;
    public GameObject PF_OperatorMainSelectPopup;
    public GameObject PF_Option;
    public GameObject PF_PVPBattleList_Cell;
    /// <summary>
    /// PlacePrefabs reaches six deck slots on each side of this screen, under Main/MyPartyMember
    /// and Main/EnemyPartyMember.
    /// </summary>
    public GameObject PF_PVPBattleReady_Screen;
    public GameObject PF_PVPBattleResult;
    public GameObject PF_PVPEnemyAttack_Cell;
    public GameObject PF_PVPEnemyAttack_Popup;
    public GameObject PF_PVPExplaineLeageTier_Popup;
    public GameObject PF_PVPRankingRecord_Popup;
    public GameObject PF_PVPRanking_Cell;
    /// <summary>
    /// PlacePrefabs reads the UIPopupList at GameObjectForSort/SortPVPRankList and fills it with
    /// the sort choices.
    /// </summary>
    public GameObject PF_PVPRanking_Popup;
    public GameObject PF_PVPReward_Cell;
    public GameObject PF_PVPShopConfirm;
    public GameObject PF_PVPStoreItem_Cell;
    public GameObject PF_PVPViewEnemyDeck_Popup;
    public GameObject PF_Planet;
    public GameObject PF_PlanetMovePanel;
    public GameObject PF_PopupShop101;
    public GameObject PF_PopupShop102;
    public GameObject PF_PopupShop103;
    public GameObject PF_PopupShop104;
    public GameObject PF_PopupShop201;
    public GameObject PF_PopupShop501;
    public GameObject PF_PopupShopAskMoveStation;
    public GameObject PF_PopupShopBonusStore;
    public GameObject PF_PopupShopEnhanceCard;
    public GameObject PF_PowerCapsule;
    public GameObject PF_ProfileComment;
    public GameObject PF_Profile_Popup;
    public GameObject PF_RaidBoss;
    public GameObject PF_RaidBossBottomInfo;
    /// <summary>
    /// PlacePrefabs attaches RaidBossCutScene to this object. That script's UISprite fields are
    /// then read from direct children that carry the same names as the fields.
    /// </summary>
    public GameObject PF_RaidBossCutScene;
    public GameObject PF_RaidHelpDialogue;
    public GameObject PF_RaidRewardGetPanel;
    public GameObject PF_ReadyToRaid;
    public GameObject PF_RecipeIcon;
    public GameObject PF_RecommandPackage_Popup;
    public GameObject PF_ReloadDistube_BuffShow;
    public GameObject PF_RequsetInviteUserPopup;
    public GameObject PF_RewardCardResult;
    public GameObject PF_RewardGet;
    public GameObject PF_RewardIcon;
    public GameObject PF_RewardStation;
    public GameObject PF_SceneManagerRoot;
    public GameObject PF_SellEquNeo_inBattleResult;
    public GameObject PF_ShapeDungenItem;
    public GameObject PF_ShapeDungenPopup;
    public GameObject PF_ShapeDungeonItemBuyPopup;
    public GameObject PF_ShopItem;
    public GameObject PF_ShovelInfo;
    public GameObject PF_ShowRewardBox;
    public GameObject PF_SideMenu;
    public GameObject PF_SideMenu_Summon;
    public GameObject PF_Silence_BuffShow;
    public GameObject PF_SkillIcon;
    public GameObject PF_Skill_A_221001;
    public GameObject PF_Skill_A_221002;
    public GameObject PF_Skill_A_221003;
    public GameObject PF_Skill_A_221004;
    public GameObject PF_Skill_A_221005;
    public GameObject PF_Skill_A_221006;
    public GameObject PF_Skill_A_221007;
    public GameObject PF_Skill_A_221010;
    public GameObject PF_Skill_A_221011;
    public GameObject PF_Skill_A_221012;
    public GameObject PF_Skill_A_221013;
    public GameObject PF_Skill_A_221014;
    public GameObject PF_Skill_A_221015;
    public GameObject PF_Skill_A_221016;
    public GameObject PF_Skill_A_221017;
    public GameObject PF_Skill_A_221020;
    public GameObject PF_Skill_A_221021;
    public GameObject PF_Skill_A_221022;
    public GameObject PF_Skill_A_221023;
    public GameObject PF_Skill_A_221024;
    public GameObject PF_Skill_A_221025;
    public GameObject PF_Skill_A_221026;
    public GameObject PF_Skill_A_221027;
    public GameObject PF_Skill_A_221028;
    public GameObject PF_Skill_A_221029;
    public GameObject PF_Skill_A_221030;
    public GameObject PF_Skill_A_221031;
    public GameObject PF_Skill_A_221032;
    public GameObject PF_Skill_A_221033;
    public GameObject PF_Skill_A_221035;
    public GameObject PF_Skill_A_221036;
    public GameObject PF_Skill_A_221037;
    public GameObject PF_Skill_A_221038;
    public GameObject PF_Skill_A_221039;
    public GameObject PF_Skill_A_221040;
    public GameObject PF_Skill_A_221041;
    public GameObject PF_Skill_A_221069;
    public GameObject PF_Skill_A_221070;
    public GameObject PF_Skill_A_221071;
    public GameObject PF_Skill_A_221072;
    public GameObject PF_Skill_A_221073;
    public GameObject PF_Skill_A_221074;
    public GameObject PF_Skill_A_221075;
    public GameObject PF_Skill_A_221076;
    public GameObject PF_Skill_A_221077;
    public GameObject PF_Skill_A_221078;
    public GameObject PF_Skill_A_221079;
    public GameObject PF_Skill_A_221080;
    public GameObject PF_Skill_A_221081;
    public GameObject PF_Skill_A_221082;
    public GameObject PF_Skill_A_221083;
    public GameObject PF_Skill_A_221084;
    public GameObject PF_Skill_A_221085;
    public GameObject PF_Skill_A_221088;
    public GameObject PF_Skill_A_221089;
    public GameObject PF_Skill_A_221090;
    public GameObject PF_Skill_A_221091;
    public GameObject PF_Skill_A_221092;
    public GameObject PF_Skill_A_221093;
    public GameObject PF_Skill_A_221094;
    public GameObject PF_Skill_A_221096;
    public GameObject PF_Skill_A_221097;
    public GameObject PF_Skill_A_221098;
    public GameObject PF_Skill_A_221099;
    public GameObject PF_Skill_A_221100;
    public GameObject PF_Skill_A_221101;
    public GameObject PF_Skill_A_221102;
    public GameObject PF_Skill_A_223003;
    public GameObject PF_Skill_A_223005;
    public GameObject PF_Skill_A_223006;
    public GameObject PF_Skill_A_223007;
    public GameObject PF_Skill_A_223009;
    public GameObject PF_Skill_A_223010;
    public GameObject PF_Skill_A_223011;
    public GameObject PF_Skill_A_223014;
    public GameObject PF_Skill_A_223015;
    public GameObject PF_Skill_A_223016;
    public GameObject PF_Skill_A_223019;
    public GameObject PF_Skill_A_223020;
    public GameObject PF_Skill_A_223022;
    public GameObject PF_Skill_A_223023;
    public GameObject PF_Skill_A_223024;
    public GameObject PF_Skill_A_223025;
    public GameObject PF_Skill_A_223026;
    public GameObject PF_Skill_A_223027;
    public GameObject PF_Skill_A_223029;
    public GameObject PF_Skill_A_223030;
    public GameObject PF_Skill_A_223031;
    public GameObject PF_Skill_A_223032;
    public GameObject PF_Skill_A_223033;
    public GameObject PF_Skill_A_223034;
    public GameObject PF_Skill_A_223036;
    public GameObject PF_Skill_A_O1_221042;
    public GameObject PF_Skill_A_O2_221042;
    public GameObject PF_Skill_A_O_221002;
    public GameObject PF_Skill_A_O_221004;
    public GameObject PF_Skill_A_O_221005;
    public GameObject PF_Skill_A_O_221006;
    public GameObject PF_Skill_A_O_221008;
    public GameObject PF_Skill_A_O_221009;
    public GameObject PF_Skill_A_O_221010;
    public GameObject PF_Skill_A_O_221011;
    public GameObject PF_Skill_A_O_221012;
    public GameObject PF_Skill_A_O_221013;
    public GameObject PF_Skill_A_O_221014;
    public GameObject PF_Skill_A_O_221015;
    public GameObject PF_Skill_A_O_221016;
    public GameObject PF_Skill_A_O_221017;
    public GameObject PF_Skill_A_O_221018;
    public GameObject PF_Skill_A_O_221019;
    public GameObject PF_Skill_A_O_221020;
    public GameObject PF_Skill_A_O_221021;
    public GameObject PF_Skill_A_O_221022;
    public GameObject PF_Skill_A_O_221023;
    public GameObject PF_Skill_A_O_221024;
    public GameObject PF_Skill_A_O_221025;
    public GameObject PF_Skill_A_O_221026;
    public GameObject PF_Skill_A_O_221027;
    public GameObject PF_Skill_A_O_221028;
    public GameObject PF_Skill_A_O_221029;
    public GameObject PF_Skill_A_O_221030;
    public GameObject PF_Skill_A_O_221031;
    public GameObject PF_Skill_A_O_221032;
    public GameObject PF_Skill_A_O_221033;
    public GameObject PF_Skill_A_O_221034;
    public GameObject PF_Skill_A_O_221035;
    public GameObject PF_Skill_A_O_221036;
    public GameObject PF_Skill_A_O_221037;
    public GameObject PF_Skill_A_O_221039;
    public GameObject PF_Skill_A_O_221040;
    public GameObject PF_Skill_A_O_221041;
    public GameObject PF_Skill_A_O_221044;
    public GameObject PF_Skill_A_O_221045;
    public GameObject PF_Skill_A_O_221067;
    public GameObject PF_Skill_A_O_221068;
    public GameObject PF_Skill_A_O_221070;
    public GameObject PF_Skill_A_O_221071;
    public GameObject PF_Skill_A_O_221073;
    public GameObject PF_Skill_A_O_221074;
    public GameObject PF_Skill_A_O_221075;
    public GameObject PF_Skill_A_O_221078;
    public GameObject PF_Skill_A_O_221081;
    public GameObject PF_Skill_A_O_221083;
    public GameObject PF_Skill_A_O_221084;
    public GameObject PF_Skill_A_O_221086;
    public GameObject PF_Skill_A_O_221087;
    public GameObject PF_Skill_A_O_221088;
    public GameObject PF_Skill_A_O_221089;
    public GameObject PF_Skill_A_O_221090;
    public GameObject PF_Skill_A_O_221091;
    public GameObject PF_Skill_A_O_221092;
    public GameObject PF_Skill_A_O_221093;
    public GameObject PF_Skill_A_O_221094;
    public GameObject PF_Skill_A_O_221095;
    public GameObject PF_Skill_A_O_221099;
    public GameObject PF_Skill_A_O_221101;
    public GameObject PF_Skill_A_O_221104;
    public GameObject PF_Skill_A_O_221105;
    public GameObject PF_Skill_A_O_222008;
    public GameObject PF_Skill_A_O_222009;
    public GameObject PF_Skill_A_O_222013;
    public GameObject PF_Skill_A_O_222015;
    public GameObject PF_Skill_A_O_222016;
    public GameObject PF_Skill_A_O_222020;
    public GameObject PF_Skill_A_O_222022;
    public GameObject PF_Skill_A_O_223003;
    public GameObject PF_Skill_A_O_223004;
    public GameObject PF_Skill_A_O_223005;
    public GameObject PF_Skill_A_O_223006;
    public GameObject PF_Skill_A_O_223007;
    public GameObject PF_Skill_A_O_223008;
    public GameObject PF_Skill_A_O_223009;
    public GameObject PF_Skill_A_O_223010;
    public GameObject PF_Skill_A_O_223011;
    public GameObject PF_Skill_A_O_223012;
    public GameObject PF_Skill_A_O_223013;
    public GameObject PF_Skill_A_O_223014;
    public GameObject PF_Skill_A_O_223015;
    public GameObject PF_Skill_A_O_223016;
    public GameObject PF_Skill_A_O_223017;
    public GameObject PF_Skill_A_O_223018;
    public GameObject PF_Skill_A_O_223019;
    public GameObject PF_Skill_A_O_223020;
    public GameObject PF_Skill_A_O_223021;
    public GameObject PF_Skill_A_O_223022;
    public GameObject PF_Skill_A_O_223023;
    public GameObject PF_Skill_A_O_223024;
    public GameObject PF_Skill_A_O_223025;
    public GameObject PF_Skill_A_O_223026;
    public GameObject PF_Skill_A_O_223027;
    public GameObject PF_Skill_A_O_223028;
    public GameObject PF_Skill_A_O_223029;
    public GameObject PF_Skill_A_O_223030;
    public GameObject PF_Skill_A_O_223031;
    public GameObject PF_Skill_A_O_223032;
    public GameObject PF_Skill_A_O_223033;
    public GameObject PF_Skill_A_O_223034;
    public GameObject PF_Skill_A_O_223035;
    public GameObject PF_Skill_A_O_223036;
    public GameObject PF_Skill_A_O_241001;
    public GameObject PF_Skill_A_O_242001;
    public GameObject PF_Skill_A_O_A_221047;
    public GameObject PF_Skill_A_O_B_221047;
    public GameObject PF_Skill_A_T_221027;
    public GameObject PF_Skill_S_O_221018;
    public GameObject PF_Skill_S_O_221019;
    /// <summary>
    /// The buttonGet child of this field and of PF_Stage_Reward_Add_Info starts with its
    /// BoxCollider disabled (see buttonsOff).
    /// </summary>
    public GameObject PF_SpriteClick;
    public GameObject PF_Stage_Reward_Add_Info;
    public GameObject PF_Star_Reward;
    public GameObject PF_StationAllGet;
    public GameObject PF_Story;
    public GameObject PF_SubStoryReplay;
    public GameObject PF_SummongachaTryPopup;
    public GameObject PF_Summongacha_Normal_Cardinfo;
    public GameObject PF_SupportEquip;
    public GameObject PF_SynthesizeComplete;
    /// <summary>
    /// Two parts under this object, spriteBlackBG and spriteTaskIcon/spriteEvent, are switched off
    /// in PlacePrefabs.
    /// </summary>
    public GameObject PF_TaskList;
    public GameObject PF_ToolTip;
    public GameObject PF_TopInfo;
    public GameObject PF_TopInfoDungeon;
    public GameObject PF_TopInfoGacha;
    public GameObject PF_TopInfoMainScene;
    public GameObject PF_TopInfoShop;
    public GameObject PF_TutorialArrow1;
    public GameObject PF_TutorialArrow2;
    public GameObject PF_TutorialArrow3;
    public GameObject PF_TutorialButton;
    public GameObject PF_TutorialCardDeck;
    public GameObject PF_TutorialCardSelect;
    public GameObject PF_UseSkillIcon;
    public GameObject PF_VIPDayReward_Item;
    public GameObject PF_VIPItem;
    public GameObject PF_VIPLevelUPPopup;
    /// <summary>
    /// Each of the four web view fields below has a close button child that gets a close script in
    /// PlacePrefabs. The CS and notice views get WebViewCSClostCtr, while the terms and privacy
    /// views get WebViewCloseCtr.
    /// </summary>
    public GameObject PF_WebViewCS;
    public GameObject PF_WebViewCafe;
    public GameObject PF_WebViewNotice;
    public GameObject PF_WebViewPrivacy;
    public GameObject PF_WebViewTerm;
    public GameObject PF_Withdraw;
    public GameObject PF_WithdrawConfirm;

    // Children that the prefabs hold hidden: the code only ever shows them, when they are due.
    private static readonly string[] hiddenParts =
    {
        "PF_TaskList/spriteBlackBG", "PF_TaskList/spriteTaskIcon/spriteEvent",
        "PF_AttendanceCheck/spriteBlackBG", "PF_AttendanceCheck/spriteAttendance",
        "PF_BattleResult/spriteBG/Stars/star0/getStar", "PF_BattleResult/spriteBG/Stars/star0/getEffect",
        "PF_BattleResult/spriteBG/Stars/star1/getStar", "PF_BattleResult/spriteBG/Stars/star1/getEffect",
        "PF_BattleResult/spriteBG/Stars/star2/getStar", "PF_BattleResult/spriteBG/Stars/star2/getEffect",
    };

    // Buttons whose collider starts off: the code only ever turns it on, once the reward is earned.
    private static readonly string[] buttonsOff = { "PF_Star_Reward/buttonGet", "PF_Stage_Reward_Add_Info/buttonGet" };

    // Gives every GameObject field that is still empty its placeholder.
    private void PlacePrefabs()
    {
        // GetFields returns fields only, not properties, so MonoBehaviour members such as
        // gameObject are never touched. The bool flags match the flags but are skipped by the type
        // test below.
        foreach (FieldInfo field in typeof(PrefabManager).GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            // GetValue returns object, so this == is a plain reference check and not Unity's
            // overloaded one. A destroyed object still left in a field therefore counts as filled
            // and is not replaced.
            if (field.FieldType == typeof(GameObject) && field.GetValue(this) == null)
            {
                // The name passed in is the field's own name, for example "PF_TaskList", which is
                // the same name Part later resolves.
                field.SetValue(this, Engine.Placeholder(field.Name));
            }
        }
        // This step needs the first loop to have run, because Part reads the prefab object out of
        // the field named in the path's first segment.
        foreach (string path in hiddenParts)
        {
            // Only the child is deactivated. Its parent prefab stays active, so the child shows
            // again as soon as something calls SetActive(true) on it.
            Part(path).SetActive(false);
        }
        foreach (string path in buttonsOff)
        {
            // This expects each listed part to carry a BoxCollider. Without one, the enabled
            // access throws and every later step of PlacePrefabs is skipped.
            Part(path).GetComponent<BoxCollider>().enabled = false;
        }
        // The raid boss cut scene's own script, with its panel and its sprites (children named after the fields).
        RaidBossCutScene cutScene = PF_RaidBossCutScene.AddComponent<RaidBossCutScene>();
        // The script's panel is the UIPanel on the cut scene's root object, not on any child.
        cutScene.panel = PF_RaidBossCutScene.GetComponent<UIPanel>();
        // GetFields without flags returns public fields only. Transform.Find with a name that has
        // no slash looks only at direct children, so each UISprite field named X is set from the
        // direct child named X.
        foreach (FieldInfo field in typeof(RaidBossCutScene).GetFields())
        {
            if (field.FieldType == typeof(UISprite))
            {
                field.SetValue(cutScene, PF_RaidBossCutScene.transform.Find(field.Name).GetComponent<UISprite>());
            }
        }
        // The PVP ranking's sort list: its entries in the order PVPRankingList_SortCtr reads them, and
        // its change calling the list's script.
        Transform sort = PF_PVPRanking_Popup.transform.Find("GameObjectForSort/SortPVPRankList");
        // Without a UIPopupList at that path, the next line throws and the remaining setup is
        // skipped.
        UIPopupList sortList = sort.GetComponent<UIPopupList>();
        // AddRange appends eleven labels. Any entries the list already held would stay in front of
        // them and shift the indexes the sort script sees.
        sortList.items.AddRange(new[] { "내 순위", "상위 순위", "100위", "300위", "1000위", "2000위", "3000위", "5000위", "10000위", "20000위", "30000위" });
        // EventDelegate binds by method name, so PVPRankingList_SortCtr must keep a method called
        // OnPopupValueChange. The component is created in the same expression on the same object
        // that holds the popup list.
        sortList.onChange.Add(new EventDelegate(sort.gameObject.AddComponent<PVPRankingList_SortCtr>(), "OnPopupValueChange"));
        // The close buttons of the terms and privacy web views (WebViewCloseCtr destroys the view).
        PF_WebViewTerm.transform.Find("buttonCloseTerm").gameObject.AddComponent<WebViewCloseCtr>();
        // Each button is looked up under its own view by a name specific to that view:
        // buttonCloseTerm here and buttonClosePrivacy below. The CS and notice buttons further
        // down follow the same pattern.
        PF_WebViewPrivacy.transform.Find("buttonClosePrivacy").gameObject.AddComponent<WebViewCloseCtr>();
        // The rank-up (loaded from Resources by the battle result) fades out after its effect (the
        // image's second and the burst's) and ends itself (GameObjectAutoDestroy).
        GameObject rankUp = Resources.Load<GameObject>("Prefab/Battle/PF_UserLevelUp");
        // Resources.Load returns the loaded asset itself, so the components added here go onto
        // that asset, and objects later instantiated from it carry them. A missing asset would
        // make this line throw.
        rankUp.AddComponent<UIPanel>();
        // The tween's from value is not set here, so it keeps the tween's default.
        TweenAlpha fade = rankUp.AddComponent<TweenAlpha>();
        fade.to = 0f;
        fade.delay = 2f;
        // With a 2 s delay and a 0.5 s duration, the alpha reaches 0 at 2.5 s after the tween
        // starts.
        fade.duration = 0.5f;
        // When the fade finishes, onFinished calls DestroyTime on the GameObjectAutoDestroy added
        // in the same expression, found by method name.
        fade.onFinished.Add(new EventDelegate(rankUp.AddComponent<GameObjectAutoDestroy>(), "DestroyTime"));
        // Scripts the prefabs carry, kept by their clones: the notice badge's wobble (NoticeIconCtr)
        // and the close buttons of the support and notice web views (WebViewCSClostCtr names them).
        PF_NoticeIcon.AddComponent<NoticeIconCtr>();
        // buttonCloseCS and buttonCloseNotice each sit directly under their own view and share the
        // same script type.
        PF_WebViewCS.transform.Find("buttonCloseCS").gameObject.AddComponent<WebViewCSClostCtr>();
        PF_WebViewNotice.transform.Find("buttonCloseNotice").gameObject.AddComponent<WebViewCSClostCtr>();
        // The card faces (CardMiniInfoCtr) in the deck slots of the PVP ready screen, deck view and result.
        for (int i = 1; i <= 6; i++)
        {
            // i runs from 1 to 6, building slot names CardSlot_1 to CardSlot_6. For example, i = 3
            // gives "Main/MyPartyMember/CardSlot_3/pf_CardMini". Four prefabs each get six
            // CardMiniInfoCtr, 24 in all.
            PF_PVPBattleReady_Screen.transform.Find("Main/MyPartyMember/CardSlot_" + i + "/pf_CardMini").gameObject.AddComponent<CardMiniInfoCtr>();
            PF_PVPBattleReady_Screen.transform.Find("Main/EnemyPartyMember/CardSlot_" + i + "/pf_CardMini").gameObject.AddComponent<CardMiniInfoCtr>();
            PF_PVPViewEnemyDeck_Popup.transform.Find("PartyMember/CardSlot_" + i + "/pf_CardMini").gameObject.AddComponent<CardMiniInfoCtr>();
            // The result screen names its slots BattleCard1 to BattleCard6, with no underscore, so
            // i = 3 gives "VS1Result/BattleCard3/pf_CardMini".
            PF_PVPBattleResult.transform.Find("VS1Result/BattleCard" + i + "/pf_CardMini").gameObject.AddComponent<CardMiniInfoCtr>();
        }
        // The battle result's stars panel (StarSystemCtr).
        PF_BattleResult.transform.Find("spriteBG/Stars").gameObject.AddComponent<StarSystemCtr>();
    }

    // A part of a prefab by its path, "PF_Name/child/...".
    private GameObject Part(string path)
    {
        // Only the first slash splits the path. For "PF_Star_Reward/buttonGet", slash is 14, the
        // field name is "PF_Star_Reward" and the child path is "buttonGet". A path without a slash
        // gives -1 here, and Substring then throws.
        int slash = path.IndexOf('/');
        // The name must match a public field exactly. For any other name, GetField returns null
        // and the GetValue call throws. The rest of the path may hold further slashes, and
        // Transform.Find walks them level by level.
        GameObject prefab = (GameObject)typeof(PrefabManager).GetField(path.Substring(0, slash)).GetValue(this);
        // Find on a placeholder makes the missing path.
        return prefab.transform.Find(path.Substring(slash + 1)).gameObject;
    }

    // Each scene load takes one frame, as a bundle load would, then marks its prefabs loaded.

    public IEnumerator LoadBattleScenePrefab()
    {
        // yield return null waits one frame. A caller polling the flag sees it only after that
        // frame, and only if the coroutine was started with StartCoroutine, because an iterator
        // body does not run until it is iterated.
        yield return null;
        // The battle scene flag, like the raid scene flag below, is never cleared anywhere in this
        // class once set.
        isFirstLoadDoneBattleScene = true;
    }

    /// <summary>
    /// The flag goes back to false only through UnLoadSkillBuffPrefab, and a later run of this
    /// coroutine sets it again.
    /// </summary>
    public IEnumerator LoadSkillBuffPrefab()
    {
        yield return null;
        isFirstLoadDoneSkillBuff = true;
    }

    /// <summary>
    /// Pairs with UnLoadBulletPrefab, which clears the flag without touching any prefab field.
    /// </summary>
    public IEnumerator LoadBulletPrefab()
    {
        yield return null;
        isFirstLoadDoneBullet = true;
    }

    /// <summary>
    /// Pairs with UnLoadMissionScenePrefab in the same way.
    /// </summary>
    public IEnumerator LoadMissionScenePrefab()
    {
        yield return null;
        isFirstLoadDoneMissionScene = true;
    }

    /// <summary>
    /// No UnLoad method clears this flag, so it stays true for as long as the manager exists.
    /// </summary>
    public IEnumerator LoadRaidScenePrefab()
    {
        yield return null;
        isFirstLoadDoneRaidScene = true;
    }

    /// <summary>
    /// This and the four coroutines below only wait one frame and change no state. Their callers
    /// can still yield on them as they do on the flagged loads.
    /// </summary>
    public IEnumerator LoadMainScenePrefab()
    {
        yield return null;
    }

    public IEnumerator LoadGachaScenePrefab()
    {
        yield return null;
    }

    public IEnumerator LoadLabScenePrefab()
    {
        yield return null;
    }

    public IEnumerator LoadPVPScenePrefab()
    {
        yield return null;
    }

    public IEnumerator LoadOperatorPrefab()
    {
        yield return null;
    }

    /// <summary>
    /// Only the flag changes. The prefab fields keep their objects, so the next load finds them as
    /// before.
    /// </summary>
    public void UnLoadSkillBuffPrefab()
    {
        isFirstLoadDoneSkillBuff = false;
    }

    public void UnLoadBulletPrefab()
    {
        isFirstLoadDoneBullet = false;
    }

    public void UnLoadMissionScenePrefab()
    {
        isFirstLoadDoneMissionScene = false;
    }

    // The placeholders of the other scenes stay; there is nothing to release.

    public void UnLoadFriendScenePrefab()
    {
    }

    public void UnLoadCardInvenScenePrefab()
    {
    }

    public void UnLoadPVPScenePrefab()
    {
    }

    public void UnLoadMainScenePrefab()
    {
    }

    public void UnLoadGachaScenePrefab()
    {
    }

    /// <summary>
    /// Like the friend and card inventory methods, this has no matching Load method or flag in this
    /// class.
    /// </summary>
    public void UnLoadDungeonScenePrefab()
    {
    }

    public void UnLoadLabScenePrefab()
    {
    }

    public void UnLoadOperatorPrefab()
    {
    }

    // A battle's skill prefabs (named in ref_skill_prefab, or found by skill number) are fields
    // above and always hold their placeholders, so loading and releasing them changes nothing.

    public void LoadTagetSkillPrefab(string prefabName)
    {
    }

    /// <summary>
    /// Both the string and the number are ignored, so a null name or any skill number returns
    /// without effect or error.
    /// </summary>
    public void LoadTargetSkillPrefabBySkillNumber(int skillNumber)
    {
    }

    /// <summary>
    /// Likewise, the name is not read, so cancelling a name that was never loaded does nothing.
    /// </summary>
    public void CancelTagetSkillPrefab(string prefabName)
    {
    }
}
