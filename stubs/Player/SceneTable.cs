// Stand-in for the Unity player's built scenes: the scene table. Each scene is its root objects and
// the components on them, named as src/ finds them (GameObject.Find("..."), FindObjectOfType). The
// roots are blank placeholders, so the children and widgets that the game's code looks up under
// them are made as it finds them. A component is named by its class (the game's, or a stand-in's
// such as UILabel); one whose class is not in the build yet is left out (and reported with --verbose). A name with '/' ("MainScene/UIRoot")
// puts the object under the parent named before it, made by an earlier entry or here.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Player
{
    public static class SceneTable
    {
        /// <summary>
        /// Scene name, then each root object with the class names of its components.
        /// </summary>
        private static readonly Dictionary<string, (string root, string[] components)[]> scenes =
            new Dictionary<string, (string root, string[] components)[]>
        {
            {
                "StartScene", new[]
                {
                    ("StartSceneManager", new[] { "csStartSceneManager" }),
                    ("UIRoot", new string[0]),
                }
            },
            {
                "MainScene", new[]
                {
                    // csLoadMainPage finds UIRoot beside it, under the scene's own root.
                    ("MainScene/UIRoot", new string[0]),
                    ("MainScene/mainPageManager", new[] { "csLoadMainPage" }),
                    // The full-screen notice popup sits in the scene and fetches its notices itself.
                    ("MainScene/UIRoot/AnchorCenter/NoticePopupFullScreen", new[] { "NoticePopupFullScreen" }),
                    // Its web pages, one a notice in order (it takes each child of WebViewList as one).
                    ("MainScene/UIRoot/AnchorCenter/NoticePopupFullScreen/WebViewList/WebView1", new[] { "UniWebView" }),
                    ("MainScene/UIRoot/AnchorCenter/NoticePopupFullScreen/WebViewList/WebView2", new[] { "UniWebView" }),
                    ("MainScene/UIRoot/AnchorCenter/NoticePopupFullScreen/WebViewList/WebView3", new[] { "UniWebView" }),
                    // The tutorial's black cover, found by name while chapter 2 loads after chapter 1.
                    ("MainScene/UIRoot/TutorialBlackPanel", new[] { "UISprite" }),
                }
            },
            {
                // The scenes that the lobby's friend, guild and raid buttons load.
                "FriendScene", new[]
                {
                    ("FriendManager", new[] { "FriendManager" }),
                    ("UIRoot", new string[0]),
                }
            },
            {
                "GuildScene", new[]
                {
                    // GuildManager finds "UI Root" beside it, under the scene's own root; its panels
                    // (its inspector fields, below) sit under AnchorCenter: the player without a
                    // guild sees NormalUserPanel, a member GuildMemberPanel.
                    ("GuildScene/UI Root", new string[0]),
                    ("GuildScene/UI Root/AnchorCenter/NormalUserPanel/GuildSearch", new string[0]),
                    ("GuildScene/UI Root/AnchorCenter/NormalUserPanel/GuildCreate", new string[0]),
                    ("GuildScene/UI Root/AnchorCenter/NormalUserPanel/GuildRequest", new string[0]),
                    ("GuildScene/UI Root/AnchorCenter/GuildMemberPanel/GuildInfo", new string[0]),
                    ("GuildScene/UI Root/AnchorCenter/GuildMemberPanel/GuildReciveRequest", new string[0]),
                    ("GuildScene/UI Root/AnchorCenter/GuildMemberPanel/GuildHistory", new string[0]),
                    ("GuildScene/UI Root/AnchorCenter/GuildMemberPanel/GuildSearch", new string[0]),
                    ("GuildScene/UI Root/AnchorCenter/GuildMemberPanel/GuildShop", new string[0]),
                    ("GuildScene/UI Root/AnchorCenter/GuildMemberPanel/GuildLuna", new[] { "GuildLunaPopupList" }),
                    ("GuildScene/UI Root/AnchorTopLeft/NoticeIcon", new string[0]),
                    ("GuildScene/GuildManager", new[] { "GuildManager" }),
                }
            },
            {
                "RaidLobbyScene", new[]
                {
                    ("RaidLobbyManager", new[] { "RaidLobbyManager" }),
                    ("UIRoot", new string[0]),
                }
            },
            {
                "RaidMapScene", new[]
                {
                    // RaidMapManager's Awake takes each child of Area as one area (RaidAreaCtr), the
                    // main boss's fortress and the level selecter.
                    ("UIRoot", new string[0]),
                    ("UIRoot/Area/Area1", new[] { "RaidAreaCtr" }),
                    ("UIRoot/Area/Area2", new[] { "RaidAreaCtr" }),
                    ("UIRoot/Fortress/MainRaidBoss", new[] { "RaidAreaCtr" }),
                    ("UIRoot/AnchorTopLeft/RaidLevelSelecter3", new[] { "RaidLevelSelecter" }),
                    ("RaidMapManager", new[] { "RaidMapManager" }),
                }
            },
            {
                "ShopScene", new[]
                {
                    // ShopSceneManager finds UIRoot beside it, under the scene's own root.
                    ("ShopScene/UIRoot", new string[0]),
                    ("ShopScene/ShopSceneManager", new[] { "ShopSceneManager" }),
                }
            },
            {
                "GachaScene", new[]
                {
                    // GachaSceneManager finds UIRoot beside it, under the scene's own root.
                    ("GachaScene/UIRoot", new string[0]),
                    // The summon panels' rotation card slots (SummongachaNomalPanelCtr takes each
                    // child of RotationCardList as one slot).
                    ("GachaScene/UIRoot/AnchorCenter/GameObejctForSummonGacha/Normal_Legend/RotationCardList/Card1", new string[0]),
                    ("GachaScene/UIRoot/AnchorCenter/GameObejctForSummonGacha/Normal_Legend/RotationCardList/Card2", new string[0]),
                    ("GachaScene/UIRoot/AnchorCenter/GameObejctForSummonGacha/Normal_Legend/RotationCardList/Card3", new string[0]),
                    ("GachaScene/UIRoot/AnchorCenter/GameObejctForSummonGacha/Normal_Hero/RotationCardList/Card1", new string[0]),
                    ("GachaScene/UIRoot/AnchorCenter/GameObejctForSummonGacha/Normal_Hero/RotationCardList/Card2", new string[0]),
                    ("GachaScene/UIRoot/AnchorCenter/GameObejctForSummonGacha/Normal_Hero/RotationCardList/Card3", new string[0]),
                    ("GachaScene/GachaSceneManager", new[] { "GachaSceneManager" }),
                }
            },
            {
                "DungeonScene", new[]
                {
                    ("DungeonSceneManager", new[] { "DungeonSceneManager" }),
                    ("UIRoot", new string[0]),
                }
            },
            {
                // LabSceneManager finds UIRoot beside it; the lab list finds the root LabScene.
                "LabScene", new[]
                {
                    ("LabScene/UIRoot", new string[0]),
                    ("LabScene/LabSceneManager", new[] { "LabSceneManager" }),
                }
            },
            {
                "MissionSelectScene", new[]
                {
                    // The tutorial finds MissionSelectScene/UIRoot/AnchorCenter; the stage's map
                    // goes under AnchorTop, its star rewards under StageInfo.
                    ("MissionSelectScene/UIRoot", new string[0]),
                    ("MissionSelectScene/UIRoot/AnchorTop", new string[0]),
                    ("MissionSelectScene/UIRoot/AnchorBottom/StageInfo/StarReward", new[] { "StarRewardCtr" }),
                    ("MissionSelectScene/MissionSelectSceneManager", new[] { "MissionSelectSceneManager" }),
                    // The map's menu (home, card deck, gacha, planet move); the tutorial points at its buttonHome.
                    ("MissionSelectScene/UIRoot/AnchorBottomRight/MissionMenu", new[] { "MissionMenuCtr" }),
                }
            },
            {
                "BattleScene", new[]
                {
                    // BattleManager finds UIRoot beside it; the camera, the skill cut-in and the box
                    // slots are found by name.
                    ("BattleScene/UIRoot", new string[0]),
                    ("BattleScene/UIRoot/AnchorLeft", new string[0]),
                    // The enemy side's six death effects, taken by slot (GetChild) before its units.
                    ("BattleScene/UIRoot/AnchorRight/CardRight/NpcDeadEffect1", new[] { "BattleNpcUnitDeadEffect" }),
                    ("BattleScene/UIRoot/AnchorRight/CardRight/NpcDeadEffect2", new[] { "BattleNpcUnitDeadEffect" }),
                    ("BattleScene/UIRoot/AnchorRight/CardRight/NpcDeadEffect3", new[] { "BattleNpcUnitDeadEffect" }),
                    ("BattleScene/UIRoot/AnchorRight/CardRight/NpcDeadEffect4", new[] { "BattleNpcUnitDeadEffect" }),
                    ("BattleScene/UIRoot/AnchorRight/CardRight/NpcDeadEffect5", new[] { "BattleNpcUnitDeadEffect" }),
                    ("BattleScene/UIRoot/AnchorRight/CardRight/NpcDeadEffect6", new[] { "BattleNpcUnitDeadEffect" }),
                    ("BattleScene/UIRoot/AnchorBottomRight/SkillControl", new string[0]),
                    ("BattleScene/UIRoot/AnchorCenter/SprBattleBackGround", new string[0]),
                    ("BattleScene/UIRoot/AnchorTop/BoxSlot1", new string[0]),
                    ("BattleScene/UIRoot/AnchorTop/BoxSlot2", new string[0]),
                    ("BattleScene/UIRoot/AnchorTop/BoxSlot3", new string[0]),
                    // The coins taken in the battle (BattleCoinAndBoxManager registers itself with BattleManager).
                    ("BattleScene/UIRoot/AnchorTop/CoinAndBox", new[] { "BattleCoinAndBoxManager" }),
                    ("BattleScene/GameCamera/MainCamera", new[] { "ShakeCamera", "CameraLookAndScaleControll" }),
                    ("BattleScene/PF_SkillActiveAnimation", new string[0]),
                    ("BattleScene/BattleManager", new[] { "BattleManager", "BattleTimeManager" }),
                }
            },
            {
                "CardInvenScene", new[]
                {
                    ("CardDeckManager", new[] { "CardDeckManager" }),
                    ("UIRoot", new string[0]),
                    // The evolution panel, found by name; its material grid's count labels are
                    // gathered when it wakes, so they stand in the scene (two of them here).
                    ("UIRoot/AnchorCenter/PF_FixedEvolution", new[] { "FixedEvolutionManager" }),
                    ("UIRoot/AnchorCenter/PF_FixedEvolution/RecipeList/spriteBG/List/Grid/KnifeCube/spriteSlot1/knife1_labelCount", new[] { "UILabel" }),
                    ("UIRoot/AnchorCenter/PF_FixedEvolution/RecipeList/spriteBG/List/Grid/KnifeCube/spriteSlot2/knife2_labelCount", new[] { "UILabel" }),
                    // The equipment screen, found as CardDeck/PF_EquipmentNeo; a card's detail opens it.
                    ("CardDeck/PF_EquipmentNeo", new[] { "EquipmentNeoUIManager" }),
                }
            },
            {
                "PVPScene", new[]
                {
                    // PVPUIManager finds AnchorTop by name. LoadPVPScene's Awake takes PVPUIManager
                    // from UIRoot/PVPUIManager under it (made there), whose Awake takes LoadPVPScene back.
                    ("PVPScene/UIRoot/AnchorTop", new string[0]),
                    // The PVP deck's six slots hold the card face script in the scene.
                    ("PVPScene/UIRoot/PVPUIManager/Main_Screen/Info_Panel/DeckSelect_Tab/PartyMember/CardSlot_1/pf_CardMini", new[] { "CardMiniInfoCtr" }),
                    ("PVPScene/UIRoot/PVPUIManager/Main_Screen/Info_Panel/DeckSelect_Tab/PartyMember/CardSlot_2/pf_CardMini", new[] { "CardMiniInfoCtr" }),
                    ("PVPScene/UIRoot/PVPUIManager/Main_Screen/Info_Panel/DeckSelect_Tab/PartyMember/CardSlot_3/pf_CardMini", new[] { "CardMiniInfoCtr" }),
                    ("PVPScene/UIRoot/PVPUIManager/Main_Screen/Info_Panel/DeckSelect_Tab/PartyMember/CardSlot_4/pf_CardMini", new[] { "CardMiniInfoCtr" }),
                    ("PVPScene/UIRoot/PVPUIManager/Main_Screen/Info_Panel/DeckSelect_Tab/PartyMember/CardSlot_5/pf_CardMini", new[] { "CardMiniInfoCtr" }),
                    ("PVPScene/UIRoot/PVPUIManager/Main_Screen/Info_Panel/DeckSelect_Tab/PartyMember/CardSlot_6/pf_CardMini", new[] { "CardMiniInfoCtr" }),
                    ("PVPScene", new[] { "LoadPVPScene" }),
                }
            },
            {
                "OperatorScene", new[]
                {
                    // OperatorManager finds "UI Root" beside it; its panels (its inspector fields,
                    // linked below) start hidden and it shows the one the player's state calls for.
                    ("OperatorScene/UI Root/OperatorFirstSelect", new string[0]),
                    ("OperatorScene/UI Root/OperatorFirstInfo", new string[0]),
                    ("OperatorScene/UI Root/OperatorSelectShow", new string[0]),
                    ("OperatorScene/UI Root/OperatorCostumeSelect", new string[0]),
                    ("OperatorScene/UI Root/OperatorDetailInfo", new string[0]),
                    ("OperatorScene/OperatorManager", new[] { "OperatorManager" }),
                }
            },
        };

        /// <summary>
        /// Numbered children of prefabs that the game's code takes by going through a prefab's
        /// children (not by name), made on the prefab's placeholder (a PrefabManager field) when the
        /// scene is built: "PF_Name/path/Base" and a count give Base1 to BaseN under the path.
        /// </summary>
        private static readonly Dictionary<string, (string path, int count)[]> prefabParts =
            new Dictionary<string, (string path, int count)[]>
        {
            {
                "MainScene", new[]
                {
                    // StationRewardCtr: six rows of the reward table and ten page buttons.
                    ("PF_RewardStation/ItemTable/Row", 6),
                    ("PF_RewardStation/PageControll/PageNumber/Page", 10),
                }
            },
            {
                "BattleScene", new[]
                {
                    // BattleFieldManager.CoRebirthAnimation: a pillar per player unit (six places).
                    ("PF_BattleRebirthEffect/Sub2/Pillar", 6),
                }
            },
            {
                "GachaScene", new[]
                {
                    // SummongachaRotationInfo: the card slots of the next two weeks' rotations.
                    ("PF_CardRotation_Summon/RotationInfoPanel/NextRotation/CardList/Card", 3),
                    ("PF_CardRotation_Summon/RotationInfoPanel/2WeekLaterRotation/CardList/Card", 3),
                }
            },
        };

        /// <summary>
        /// Objects of a scene that start hidden (the game's code shows them when they are due):
        /// their path from the scene's first root.
        /// </summary>
        private static readonly Dictionary<string, string[]> hidden = new Dictionary<string, string[]>
        {
            // The raid button shows only once the raid season check finds a season open.
            { "MainScene", new[] { "MainScene/UIRoot/AnchorBottomRight/buttonRaid" } },
            // The raid lobby's sub pages show when the main page's buttons open them.
            { "RaidLobbyScene", new[] { "UIRoot/RaidBossList", "UIRoot/JoinRaidBoss", "UIRoot/BattleUserRecord", "UIRoot/RaidRewardAndRanking" } },
            // The equipment screen shows when a card's detail opens it.
            { "CardInvenScene", new[] { "CardDeck/PF_EquipmentNeo" } },
            { "OperatorScene", new[] { "OperatorScene/UI Root/OperatorFirstSelect", "OperatorScene/UI Root/OperatorFirstInfo", "OperatorScene/UI Root/OperatorCostumeSelect", "OperatorScene/UI Root/OperatorDetailInfo" } },
        };

        /// <summary>
        /// Inspector references of a scene's scripts (kept in the scene file in Unity): the path of
        /// the script's object and its class, the field, and the path of the object it names.
        /// </summary>
        private static readonly Dictionary<string, (string path, string component, string field, string target)[]> links =
            new Dictionary<string, (string path, string component, string field, string target)[]>
        {
            {
                "GuildScene", new[]
                {
                    ("GuildScene/GuildManager", "GuildManager", "guildUIRoot", "GuildScene/UI Root"),
                    ("GuildScene/GuildManager", "GuildManager", "goNormalUserPanel", "GuildScene/UI Root/AnchorCenter/NormalUserPanel"),
                    ("GuildScene/GuildManager", "GuildManager", "goGuildSearch", "GuildScene/UI Root/AnchorCenter/NormalUserPanel/GuildSearch"),
                    ("GuildScene/GuildManager", "GuildManager", "goGuildCreate", "GuildScene/UI Root/AnchorCenter/NormalUserPanel/GuildCreate"),
                    ("GuildScene/GuildManager", "GuildManager", "goGuildRequest", "GuildScene/UI Root/AnchorCenter/NormalUserPanel/GuildRequest"),
                    ("GuildScene/GuildManager", "GuildManager", "goGuildMemberPanel", "GuildScene/UI Root/AnchorCenter/GuildMemberPanel"),
                    ("GuildScene/GuildManager", "GuildManager", "goGuildInfo", "GuildScene/UI Root/AnchorCenter/GuildMemberPanel/GuildInfo"),
                    ("GuildScene/GuildManager", "GuildManager", "goGuildReciveRequest", "GuildScene/UI Root/AnchorCenter/GuildMemberPanel/GuildReciveRequest"),
                    ("GuildScene/GuildManager", "GuildManager", "goGuildHistory", "GuildScene/UI Root/AnchorCenter/GuildMemberPanel/GuildHistory"),
                    ("GuildScene/GuildManager", "GuildManager", "goGuildSearchForGuild", "GuildScene/UI Root/AnchorCenter/GuildMemberPanel/GuildSearch"),
                    ("GuildScene/GuildManager", "GuildManager", "goGuildShop", "GuildScene/UI Root/AnchorCenter/GuildMemberPanel/GuildShop"),
                    ("GuildScene/GuildManager", "GuildManager", "goNoticeIcon", "GuildScene/UI Root/AnchorTopLeft/NoticeIcon"),
                    ("GuildScene/UI Root/AnchorCenter/GuildMemberPanel/GuildLuna", "GuildLunaPopupList", "popupList", "GuildScene/UI Root/AnchorCenter/GuildMemberPanel/GuildLuna/PopupList"),
                    ("GuildScene/UI Root/AnchorCenter/GuildMemberPanel/GuildLuna", "GuildLunaPopupList", "lunaShowLabel", "GuildScene/UI Root/AnchorCenter/GuildMemberPanel/GuildLuna/PopupList/Label"),
                }
            },
            {
                "BattleScene", new[]
                {
                    ("BattleScene/UIRoot/AnchorTop/CoinAndBox", "BattleCoinAndBoxManager", "coinLabel", "BattleScene/UIRoot/AnchorTop/CoinAndBox/labelCoin"),
                }
            },
            {
                "RaidLobbyScene", new[]
                {
                    ("RaidLobbyManager", "RaidLobbyManager", "goRaidLobbyMain", "UIRoot/RaidLobbyMain"),
                    ("RaidLobbyManager", "RaidLobbyManager", "goRaidBossList", "UIRoot/RaidBossList"),
                    ("RaidLobbyManager", "RaidLobbyManager", "goJoinRaidBoss", "UIRoot/JoinRaidBoss"),
                    ("RaidLobbyManager", "RaidLobbyManager", "goBattleUserRecord", "UIRoot/BattleUserRecord"),
                    ("RaidLobbyManager", "RaidLobbyManager", "goRaidRewardAndRanking", "UIRoot/RaidRewardAndRanking"),
                }
            },
            {
                "RaidMapScene", new[]
                {
                    ("RaidMapManager", "RaidMapManager", "tranUIRoot", "UIRoot"),
                }
            },
            {
                "OperatorScene", new[]
                {
                    ("OperatorScene/OperatorManager", "OperatorManager", "goOperatorFirstSelectPanel", "OperatorScene/UI Root/OperatorFirstSelect"),
                    ("OperatorScene/OperatorManager", "OperatorManager", "goOperatorFirstInfoPanel", "OperatorScene/UI Root/OperatorFirstInfo"),
                    ("OperatorScene/OperatorManager", "OperatorManager", "goOperatorSelectShow", "OperatorScene/UI Root/OperatorSelectShow"),
                    ("OperatorScene/OperatorManager", "OperatorManager", "goOperatorCostumeSelectPanel", "OperatorScene/UI Root/OperatorCostumeSelect"),
                    ("OperatorScene/OperatorManager", "OperatorManager", "goOperatorDetailInfo", "OperatorScene/UI Root/OperatorDetailInfo"),
                }
            },
        };

        /// <summary>
        /// Inspector values of a scene's scripts (kept in the scene file in Unity): the path of the
        /// script's object and its class, the field (or property) and its value.
        /// </summary>
        private static readonly Dictionary<string, (string path, string component, string field, object value)[]> values =
            new Dictionary<string, (string path, string component, string field, object value)[]>
        {
            {
                // The find tab's nickname input shows its default text while it is empty.
                "FriendScene", new[]
                {
                    ("UIRoot/AnchorCenter/FindFriend/NickNameWriteForRequest/WriteNickName/Label", "UILabel", "text", (object)"친구를 요청할 닉네임을 입력해 주세요."),
                }
            },
            {
                // The raid map's areas: one area id for each raid level (3401NN is level 1's area
                // NN, 3402NN level 2's...), the area's kind.
                "RaidMapScene", new[]
                {
                    ("UIRoot/Area/Area1", "RaidAreaCtr", "raidAreaId", (object)LevelIds(1)),
                    ("UIRoot/Area/Area1", "RaidAreaCtr", "raidAreaType", State.RAID_AREA_TYPE.NORMAL),
                    ("UIRoot/Area/Area2", "RaidAreaCtr", "raidAreaId", LevelIds(5)),
                    ("UIRoot/Area/Area2", "RaidAreaCtr", "raidAreaType", State.RAID_AREA_TYPE.SUB_BOSS),
                    ("UIRoot/Fortress/MainRaidBoss", "RaidAreaCtr", "raidAreaId", LevelIds(10)),
                    ("UIRoot/Fortress/MainRaidBoss", "RaidAreaCtr", "raidAreaType", State.RAID_AREA_TYPE.MAIN_BOSS),
                }
            },
            {
                // The raid ranking's sort list: the player's rows, the top rows, then the cut-offs
                // in the order RaidRankOrderPopupList reads them.
                "RaidLobbyScene", new[]
                {
                    ("UIRoot/RaidRewardAndRanking/AnchorCentor/RankingPage/GameObjectForSort/RaidRankOrder", "UIPopupList", "items", (object)new List<string>
                    {
                        "내 순위", "상위 순위", "100위", "300위", "500위", "1000위", "2000위", "3000위", "10000위",
                    }),
                }
            },
            {
                // The equipment screen's sort list: its items in the order its control reads them.
                "CardInvenScene", new[]
                {
                    ("CardDeck/PF_EquipmentNeo/EquipmentNeoInvenPanel/GameObjectForSort/SortEquNeoList", "UIPopupList", "items", (object)new List<string>
                    {
                        "레어도 ▲", "레어도 ▼", "등급 ▲", "등급 ▼", "무기 순", "의복 순", "헬멧 순", "장갑 순", "반지 순", "목걸이 순",
                        "세트-광폭", "세트-의지", "세트-철벽", "세트-바람", "세트-노림수",
                    }),
                }
            },
            {
                // The guild's donation list: its entries in the order GuildLunaPopupList maps them
                // (10000, 5000, 4000, 3000, 2000, then 1000).
                "GuildScene", new[]
                {
                    ("GuildScene/UI Root/AnchorCenter/GuildMemberPanel/GuildLuna/PopupList", "UIPopupList", "items", (object)new List<string>
                    {
                        "10000", "5000", "4000", "3000", "2000", "1000",
                    }),
                }
            },
        };

        /// <summary>
        /// Inspector event lists of a scene's widgets (kept in the scene file in Unity): the path of
        /// the widget and its class, the list field, and the path, class and method of the script
        /// that an EventDelegate of the list calls.
        /// </summary>
        private static readonly Dictionary<string, (string path, string component, string field, string target, string script, string method)[]> events =
            new Dictionary<string, (string path, string component, string field, string target, string script, string method)[]>
        {
            {
                "RaidLobbyScene", new[]
                {
                    ("UIRoot/RaidRewardAndRanking/AnchorCentor/RankingPage/GameObjectForSort/RaidRankOrder", "UIPopupList", "onChange", "UIRoot/RaidRewardAndRanking/AnchorCentor/RankingPage/GameObjectForSort/RaidRankOrder", "RaidRankOrderPopupList", "OnPopupValueChange"),
                }
            },
            {
                "CardInvenScene", new[]
                {
                    ("CardDeck/PF_EquipmentNeo/EquipmentNeoInvenPanel/GameObjectForSort/SortEquNeoList", "UIPopupList", "onChange", "CardDeck/PF_EquipmentNeo/EquipmentNeoInvenPanel/GameObjectForSort/SortEquNeoList", "EquipmentNeoListSortCtr", "OnPopupValueChange"),
                }
            },
            {
                "GuildScene", new[]
                {
                    ("GuildScene/UI Root/AnchorCenter/GuildMemberPanel/GuildLuna/PopupList", "UIPopupList", "onChange", "GuildScene/UI Root/AnchorCenter/GuildMemberPanel/GuildLuna", "GuildLunaPopupList", "OnPopupValueChange"),
                }
            },
        };

        private static int[] LevelIds(int area)
        {
            int[] ids = new int[9];
            for (int level = 1; level <= 9; level++)
            {
                ids[level - 1] = 340000 + level * 100 + area;
            }
            return ids;
        }

        /// <summary>
        /// The classes named in the table that are not in the game's build.
        /// </summary>
        public static IList<string> Missing
        {
            get
            {
                List<string> missing = new List<string>();
                foreach (var scene in scenes)
                {
                    foreach (var root in scene.Value)
                    {
                        foreach (string component in root.components)
                        {
                            if (GameType(component) == null)
                            {
                                missing.Add(scene.Key + "/" + root.root + ": " + component);
                            }
                        }
                    }
                }
                return missing;
            }
        }

        /// <summary>
        /// Registers every scene of the table with the engine.
        /// </summary>
        public static void Register()
        {
            foreach (var scene in scenes)
            {
                var roots = scene.Value;
                string name = scene.Key;
                Engine.RegisterScene(scene.Key, () =>
                {
                    Build(roots);
                    Link(name);
                    MakePrefabParts(name);
                    Hide(name);
                });
            }
        }

        private static void Build((string root, string[] components)[] roots)
        {
            var made = new List<GameObject>();
            foreach (var root in roots)
            {
                string[] names = root.root.Split('/');
                Transform parent = null;
                for (int i = 0; i < names.Length - 1; i++)
                {
                    GameObject found = parent == null ? GameObject.Find("/" + names[i]) : parent.Find(names[i])?.gameObject;
                    if (found == null)
                    {
                        found = (GameObject)UnityEngine.Object.Instantiate(Engine.Placeholder(names[i]));
                        found.name = names[i];
                        found.transform.parent = parent;
                        if (parent == null)
                        {
                            made.Add(found);
                        }
                    }
                    parent = found.transform;
                }
                // A root that an earlier entry's path already made (PVPScene) takes the components.
                GameObject go = names.Length == 1 ? made.Find(g => g != null && g.name == names[0]) : null;
                if (go == null)
                {
                    go = (GameObject)UnityEngine.Object.Instantiate(Engine.Placeholder(names[names.Length - 1]));
                    go.name = names[names.Length - 1];
                    go.transform.parent = parent;
                }
                foreach (string component in root.components)
                {
                    Type type = GameType(component);
                    if (type != null)
                    {
                        go.AddComponent(type);
                    }
                }
            }
        }

        private static void Hide(string scene)
        {
            if (!hidden.TryGetValue(scene, out string[] paths))
            {
                return;
            }
            foreach (string path in paths)
            {
                int slash = path.IndexOf('/');
                // Find on a placeholder makes the missing path.
                GameObject.Find("/" + path.Substring(0, slash)).transform.Find(path.Substring(slash + 1)).gameObject.SetActive(false);
            }
        }

        private static void Link(string scene)
        {
            links.TryGetValue(scene, out var list);
            foreach (var link in list ?? new (string, string, string, string)[0])
            {
                Component script = Find(link.path).GetComponent(GameType(link.component));
                var field = script.GetType().GetField(link.field);
                GameObject target = Find(link.target);
                field.SetValue(script, field.FieldType == typeof(GameObject) ? (object)target : target.GetComponent(field.FieldType));
            }
            if (values.TryGetValue(scene, out var set))
            {
                foreach (var value in set)
                {
                    Component script = Find(value.path).GetComponent(GameType(value.component));
                    var field = script.GetType().GetField(value.field);
                    if (field != null)
                    {
                        field.SetValue(script, value.value);
                    }
                    else
                    {
                        script.GetType().GetProperty(value.field).SetValue(script, value.value);
                    }
                }
            }
            events.TryGetValue(scene, out var calls);
            foreach (var call in calls ?? new (string, string, string, string, string, string)[0])
            {
                Component widget = Find(call.path).GetComponent(GameType(call.component));
                var delegates = (List<EventDelegate>)widget.GetType().GetField(call.field).GetValue(widget);
                Component script = Find(call.target).GetComponent(GameType(call.script));
                delegates.Add(new EventDelegate((EventDelegate.Callback)Delegate.CreateDelegate(typeof(EventDelegate.Callback), script, call.method)));
            }
        }

        private static GameObject Find(string path)
        {
            int slash = path.IndexOf('/');
            if (slash < 0)
            {
                return GameObject.Find("/" + path);
            }
            // Find on a placeholder makes the missing path.
            return GameObject.Find("/" + path.Substring(0, slash)).transform.Find(path.Substring(slash + 1)).gameObject;
        }

        private static void MakePrefabParts(string scene)
        {
            if (!prefabParts.TryGetValue(scene, out var parts))
            {
                return;
            }
            foreach (var part in parts)
            {
                int slash = part.path.IndexOf('/');
                GameObject prefab = (GameObject)typeof(PrefabManager).GetField(part.path.Substring(0, slash)).GetValue(PrefabManager.Ins);
                for (int i = 1; i <= part.count; i++)
                {
                    // Find on a placeholder makes the missing path.
                    prefab.transform.Find(part.path.Substring(slash + 1) + i);
                }
            }
        }

        private static Type GameType(string name)
        {
            return typeof(Common).Assembly.GetType(name) ?? typeof(UILabel).Assembly.GetType(name);
        }
    }
}
