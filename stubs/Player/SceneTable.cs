// Stand-in for the Unity player's built scenes: the scene table. Each scene is its root objects and
// the components on them, named as src/ finds them (GameObject.Find("..."), FindObjectOfType). The
// roots are blank placeholders, so the children and widgets that the game's code looks up under
// them are made as it finds them. A component is named by its class; one whose class is not in the
// game's build yet is left out (and reported with --verbose). A name with '/' ("MainScene/UIRoot")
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
                    // GuildManager finds "UI Root" beside it, under the scene's own root.
                    ("GuildScene/UI Root", new string[0]),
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
                }
            },
            {
                // Only loaded yet: the battle itself is joined later.
                "BattleScene", new[]
                {
                    ("BattleScene/UIRoot", new string[0]),
                }
            },
            {
                "PVPScene", new[]
                {
                    ("PVPScene", new[] { "LoadPVPScene" }),
                    ("PVPUIManager", new[] { "PVPUIManager" }),
                    ("UIRoot", new string[0]),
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
        };

        /// <summary>
        /// Objects of a scene that start hidden (the game's code shows them when they are due):
        /// their path from the scene's first root.
        /// </summary>
        private static readonly Dictionary<string, string[]> hidden = new Dictionary<string, string[]>
        {
            // The raid button shows only once the raid season check finds a season open.
            { "MainScene", new[] { "MainScene/UIRoot/AnchorBottomRight/buttonRaid" } },
        };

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
                    MakePrefabParts(name);
                    Hide(name);
                });
            }
        }

        private static void Build((string root, string[] components)[] roots)
        {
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
                    }
                    parent = found.transform;
                }
                GameObject go = (GameObject)UnityEngine.Object.Instantiate(Engine.Placeholder(names[names.Length - 1]));
                go.name = names[names.Length - 1];
                go.transform.parent = parent;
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
            return typeof(Common).Assembly.GetType(name);
        }
    }
}
