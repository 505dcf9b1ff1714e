// Stand-in for the Unity player running the game: one run of the program, used by Program (the
// command line) and by tests in-process. It starts the server stand-in (or takes one already
// running), points the game's server setting at it, gives the game a data folder, registers the
// scene table and loads scenes; then it steps frames, finds objects by their path in the hierarchy,
// clicks them, types into inputs, picks popup list entries and dumps the screen as text.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using GameServer;
using UnityEngine;

namespace Player
{
    public sealed class PlayerSession : IDisposable
    {
        private readonly bool ownsServer;
        private string lastScene = "";

        private PlayerSession(GameServerStandIn aServer, bool aOwnsServer)
        {
            Server = aServer;
            ownsServer = aOwnsServer;
        }

        public GameServerStandIn Server { get; private set; }

        /// <summary>
        /// Frames stepped since the start.
        /// </summary>
        public int Frame { get; private set; }

        /// <summary>
        /// Called with the scene name when a new scene has been loaded.
        /// </summary>
        public Action<string> SceneLoaded { get; set; }

        /// <summary>
        /// Resets the engine, gives the game aDataPath (a new empty folder when null) as its
        /// persistent data folder, points its server and download setting at aServer (a new server
        /// stand-in when null) and registers the scene table.
        /// </summary>
        public static PlayerSession Start(string aDataPath = null, GameServerStandIn aServer = null)
        {
            bool owns = aServer == null;
            GameServerStandIn server = aServer ?? GameServerStandIn.Start();
            Engine.Reset();
            string data = aDataPath ?? Path.Combine(Path.GetTempPath(), "player-data-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(data);
            Engine.DataPath = data;

            // Define reads the environment first, then PlayerPrefs.
            Environment.SetEnvironmentVariable(Define.SERVER_URL_KEY, server.Url);
            Environment.SetEnvironmentVariable(Define.CDN_URL_KEY, server.Url);
            PlayerPrefs.SetString(Define.SERVER_URL_KEY, server.Url);
            PlayerPrefs.SetString(Define.CDN_URL_KEY, server.Url);
            PlayerPrefs.Save();
            Define.Ins.SetServer(1);

            SceneTable.Register();
            return new PlayerSession(server, owns);
        }

        /// <summary>
        /// Loads a scene of the table (the first one, StartScene, as the player does).
        /// </summary>
        public void LoadScene(string aScene)
        {
            Application.LoadLevel(aScene);
            NoteScene();
        }

        public string SceneName
        {
            get { return Application.loadedLevelName; }
        }

        public void Step()
        {
            Engine.Step();
            Frame++;
            NoteScene();
        }

        public void Step(int aFrames)
        {
            for (int i = 0; i < aFrames && !Engine.QuitRequested; i++)
            {
                Step();
            }
        }

        /// <summary>
        /// Steps until aDone holds (checked before each frame), at most aMaxFrames frames.
        /// </summary>
        public bool RunUntil(Func<bool> aDone, int aMaxFrames)
        {
            for (int i = 0; i < aMaxFrames && !aDone() && !Engine.QuitRequested; i++)
            {
                Step();
            }
            return aDone();
        }

        /// <summary>
        /// The active object at aPath ("UIRoot/AnchorCenter/buttonGuest": names from a root down),
        /// or null. Looking does not make anything.
        /// </summary>
        public static GameObject Find(string aPath)
        {
            string[] names = aPath.Trim('/').Split('/');
            foreach (GameObject root in Engine.Roots)
            {
                if (root.name != names[0] || !root.activeInHierarchy)
                {
                    continue;
                }
                Transform t = root.transform;
                for (int i = 1; i < names.Length && t != null; i++)
                {
                    t = ActiveChild(t, names[i]);
                }
                if (t != null)
                {
                    return t.gameObject;
                }
            }
            return null;
        }

        // "name#N" is the Nth active child of that name (from 1), where several share it.
        private static Transform ActiveChild(Transform aParent, string aName)
        {
            int which = 1;
            int mark = aName.LastIndexOf('#');
            int nth;
            if (mark > 0 && int.TryParse(aName.Substring(mark + 1), out nth))
            {
                aName = aName.Substring(0, mark);
                which = nth;
            }
            for (int i = 0; i < aParent.childCount; i++)
            {
                Transform child = aParent.GetChild(i);
                if (child.name == aName && child.gameObject.activeInHierarchy && --which == 0)
                {
                    return child;
                }
            }
            return null;
        }

        /// <summary>
        /// Steps until the object at aPath is active (at most aMaxFrames frames), then aSettle frames
        /// more so that what opens it has finished, and returns it (null when it never came).
        /// </summary>
        public GameObject WaitFor(string aPath, int aMaxFrames, int aSettle)
        {
            if (!RunUntil(() => Find(aPath) != null, aMaxFrames))
            {
                return null;
            }
            Step(aSettle);
            return Find(aPath);
        }

        /// <summary>
        /// Clicks the object at aPath as NGUI's camera delivers a touch.
        /// </summary>
        public void Click(string aPath)
        {
            GameObject go = Find(aPath);
            if (go == null)
            {
                throw new InvalidOperationException("Nothing to click at " + aPath);
            }
            UICamera.Click(go);
        }

        /// <summary>
        /// Types aText into the UIInput at aPath and submits it.
        /// </summary>
        public void Type(string aPath, string aText)
        {
            GameObject go = Find(aPath);
            if (go == null)
            {
                throw new InvalidOperationException("No input at " + aPath);
            }
            UIInput.Type(go, aText);
        }

        /// <summary>
        /// Chooses aEntry, one of the items of the UIPopupList at aPath, as a person's pick does:
        /// the list's value is set and its onChange runs.
        /// </summary>
        public void Pick(string aPath, string aEntry)
        {
            GameObject go = Find(aPath);
            UIPopupList list = go != null ? go.GetComponent<UIPopupList>() : null;
            if (list == null || !list.items.Contains(aEntry))
            {
                throw new InvalidOperationException("No popup list with the entry \"" + aEntry + "\" at " + aPath);
            }
            list.value = aEntry;
        }

        /// <summary>
        /// The screen as text: every active object, by its path, with what can be seen of its
        /// widgets (label text, "sprite:NAME", ...).
        /// </summary>
        public static string Dump()
        {
            StringBuilder text = new StringBuilder();
            foreach (GameObject root in Engine.Roots)
            {
                if (root.activeInHierarchy)
                {
                    DumpObject(root.transform, root.name, text);
                }
            }
            return text.ToString();
        }

        private static void DumpObject(Transform t, string path, StringBuilder text)
        {
            List<string> seen = new List<string>();
            foreach (Component c in t.gameObject.GetComponents<Component>())
            {
                string what = NGUIDump.Describe(c);
                if (what != null)
                {
                    seen.Add(what.Replace("\n", "\\n"));
                }
            }
            text.Append(path);
            if (seen.Count > 0)
            {
                text.Append(": ").Append(string.Join(" | ", seen));
            }
            text.Append('\n');
            for (int i = 0; i < t.childCount; i++)
            {
                Transform child = t.GetChild(i);
                if (child.gameObject.activeSelf)
                {
                    DumpObject(child, path + "/" + child.name, text);
                }
            }
        }

        private void NoteScene()
        {
            string scene = Application.loadedLevelName;
            if (scene != lastScene)
            {
                lastScene = scene;
                if (SceneLoaded != null)
                {
                    SceneLoaded(scene);
                }
            }
        }

        public void Dispose()
        {
            Engine.Reset();
            if (ownsServer)
            {
                Server.Dispose();
            }
        }
    }
}
