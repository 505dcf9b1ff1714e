// Stand-in machinery (not part of Unity's API): the engine itself. Engine is the control API used by
// the Player, tests and other stand-ins: Reset, RegisterScene, Step (one frame), RunUntil, Roots,
// DataPath, Placeholder, Verbose. This file holds the frame loop and the script lifecycle
// (Awake/OnEnable/Start/Update/LateUpdate/OnDisable/OnDestroy) and scene loading.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public static partial class Engine
    {
        // One frame lasts this long in game time (runs never sleep).
        internal const float FrameTime = 1f / 30f;

        private static readonly List<GameObject> sceneObjects = new List<GameObject>();
        private static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        private static readonly List<GameObject> pendingAwake = new List<GameObject>();
        private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        private static readonly List<string> sceneOrder = new List<string>();
        private static int suspendAwake;
        private static bool inStep;
        private static bool loading;
        private static string pendingLevel;
        private static string dataPath;

        internal static string loadedLevelName = "";
        internal static int loadedLevel = -1;
        internal static bool quitRequested;

        public static bool Verbose { get; set; }

        // True once the game called Application.Quit (cleared by Reset).
        public static bool QuitRequested
        {
            get { return quitRequested; }
        }

        public static string DataPath
        {
            get
            {
                if (dataPath == null)
                {
                    dataPath = Path.Combine(Path.GetTempPath(), "unity-standin-data");
                }
                Directory.CreateDirectory(dataPath);
                return dataPath;
            }
            set
            {
                dataPath = value;
                PlayerPrefs.Reload();
            }
        }

        public static IList<GameObject> Roots
        {
            get
            {
                List<GameObject> roots = new List<GameObject>();
                foreach (GameObject g in sceneObjects)
                {
                    if (!g.destroyed && g.transform.parentT == null)
                    {
                        roots.Add(g);
                    }
                }
                return roots.AsReadOnly();
            }
        }

        public static void RegisterScene(string name, Action build)
        {
            if (!scenes.ContainsKey(name))
            {
                sceneOrder.Add(name);
            }
            scenes[name] = build;
        }

        public static void Reset()
        {
            for (int pass = 0; pass < 5 && sceneObjects.Count > 0; pass++)
            {
                foreach (GameObject g in sceneObjects.ToArray())
                {
                    if (!g.destroyed && g.transform.parentT == null)
                    {
                        DestroyNow(g);
                    }
                }
                sceneObjects.RemoveAll(g => g.destroyed);
            }
            foreach (GameObject g in sceneObjects)
            {
                MarkDestroyed(g);
            }
            sceneObjects.Clear();
            behaviours.Clear();
            pendingAwake.Clear();
            ClearSchedules();
            Resources.ClearCache();
            suspendAwake = 0;
            pendingLevel = null;
            loadedLevelName = "";
            loadedLevel = -1;
            quitRequested = false;
            Time.ResetClock();
            Random.Reseed();
            PlayerPrefs.Reload();
        }

        public static void Step()
        {
            if (inStep)
            {
                throw new InvalidOperationException("Engine.Step was called from inside a frame.");
            }
            inStep = true;
            try
            {
                Time.Advance();
                RunStarts();
                // Exactly one FixedUpdate pass runs per frame here, unlike Unity, which runs
                // FixedUpdate on its own fixed timestep, zero or more times per frame.
                RunFixedUpdate();
                foreach (MonoBehaviour mb in behaviours.ToArray())
                {
                    if (mb.live && mb.started && !mb.destroyed)
                    {
                        Call(mb, "Update");
                    }
                }
                RunInvokes();
                RunCoroutines(Coroutine.Wait.NextFrame);
                foreach (MonoBehaviour mb in behaviours.ToArray())
                {
                    if (mb.live && mb.started && !mb.destroyed)
                    {
                        Call(mb, "LateUpdate");
                    }
                }
                RunCoroutines(Coroutine.Wait.EndOfFrame);
                RunDestroys();
                if (pendingLevel != null)
                {
                    string level = pendingLevel;
                    pendingLevel = null;
                    LoadLevelNow(level);
                }
                sceneObjects.RemoveAll(g => g.destroyed);
                behaviours.RemoveAll(b => b.destroyed);
            }
            finally
            {
                inStep = false;
            }
        }

        public static void Step(int frames)
        {
            for (int i = 0; i < frames; i++)
            {
                Step();
            }
        }

        public static bool RunUntil(Func<bool> done, int maxFrames)
        {
            for (int i = 0; i < maxFrames && !done(); i++)
            {
                Step();
            }
            return done();
        }

        public static GameObject Placeholder(string name)
        {
            GameObject g = new GameObject(name, false);
            g.placeholder = true;
            return g;
        }

        // ----- scene loading -----

        internal static void LoadLevel(string name)
        {
            if (!scenes.ContainsKey(name))
            {
                Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            if (inStep || loading)
            {
                pendingLevel = name;
            }
            else
            {
                LoadLevelNow(name);
            }
        }

        private static void LoadLevelNow(string name)
        {
            foreach (GameObject g in sceneObjects.ToArray())
            {
                if (!g.destroyed && g.transform.parentT == null && !g.keepOnLoad)
                {
                    DestroyNow(g);
                }
            }
            sceneObjects.RemoveAll(g => g.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
            loadedLevelName = name;
            loadedLevel = sceneOrder.IndexOf(name);
            Time.LevelLoaded();
            bool wasLoading = loading;
            loading = true;
            suspendAwake++;
            try
            {
                scenes[name]();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            finally
            {
                suspendAwake--;
            }
            try
            {
                RunPendingAwake();
            }
            finally
            {
                loading = wasLoading;
            }
        }

        private static void RunPendingAwake()
        {
            if (suspendAwake > 0)
            {
                return;
            }
            while (pendingAwake.Count > 0)
            {
                GameObject[] list = pendingAwake.ToArray();
                pendingAwake.Clear();
                foreach (GameObject g in list)
                {
                    if (!g.destroyed)
                    {
                        RefreshTree(g);
                    }
                }
            }
        }

        // ----- scene membership and lifecycle -----

        internal static void Register(GameObject g)
        {
            if (g.inScene && !g.registered)
            {
                g.registered = true;
                sceneObjects.Add(g);
            }
        }

        internal static IEnumerable<GameObject> LiveSceneObjects()
        {
            List<GameObject> list = new List<GameObject>();
            foreach (GameObject root in sceneObjects.ToArray())
            {
                if (!root.destroyed && root.transform.parentT == null)
                {
                    CollectTree(root, list);
                }
            }
            return list;
        }

        internal static void CollectTree(GameObject g, List<GameObject> into)
        {
            into.Add(g);
            foreach (Transform c in g.transform.children)
            {
                CollectTree(c.go, into);
            }
        }

        internal static Component CreateComponent(Type type, GameObject g)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.go = g;
            g.components.Add(c);
            return c;
        }

        internal static void ComponentAdded(Component c)
        {
            if (c is MonoBehaviour mb && c.go.inScene)
            {
                if (!mb.registered)
                {
                    mb.registered = true;
                    behaviours.Add(mb);
                }
                Refresh(mb);
            }
        }

        // The object moved in the hierarchy: scene membership follows the new parent; activation
        // may have changed.
        internal static void ParentChanged(GameObject g)
        {
            Transform p = g.transform.parentT;
            bool scene = p == null ? g.inScene : p.go.inScene;
            if (scene != g.inScene)
            {
                List<GameObject> all = new List<GameObject>();
                CollectTree(g, all);
                foreach (GameObject o in all)
                {
                    o.inScene = scene;
                    if (scene)
                    {
                        Register(o);
                        foreach (Component c in o.components)
                        {
                            if (c is MonoBehaviour mb && !mb.registered)
                            {
                                mb.registered = true;
                                behaviours.Add(mb);
                            }
                        }
                    }
                }
            }
            RefreshTree(g);
        }

        internal static void RefreshTree(GameObject g)
        {
            List<GameObject> all = new List<GameObject>();
            CollectTree(g, all);
            foreach (GameObject o in all)
            {
                foreach (Component c in o.components.ToArray())
                {
                    if (c is MonoBehaviour mb)
                    {
                        Refresh(mb);
                    }
                }
            }
        }

        // Brings one script's lifecycle up to date with its object's state: Awake the first time the
        // object is active in the scene, OnEnable/OnDisable as it becomes (in)active or (dis)abled.
        internal static void Refresh(MonoBehaviour mb)
        {
            GameObject g = mb.go;
            if (g == null || mb.destroyed)
            {
                return;
            }
            bool active = g.inScene && !g.beingDestroyed && !g.destroyed && g.activeInHierarchy;
            if (active && suspendAwake > 0 && (!mb.awoken || (mb.enabled && !mb.live)))
            {
                if (!pendingAwake.Exists(x => ReferenceEquals(x, g)))
                {
                    pendingAwake.Add(g);
                }
                return;
            }
            if (active && !mb.awoken)
            {
                mb.awoken = true;
                Call(mb, "Awake");
                if (mb.destroyed || g.destroyed)
                {
                    return;
                }
                active = g.inScene && !g.beingDestroyed && g.activeInHierarchy;
            }
            bool shouldLive = active && mb.enabled;
            if (shouldLive && !mb.live)
            {
                mb.live = true;
                Call(mb, "OnEnable");
            }
            else if (!shouldLive && mb.live)
            {
                mb.live = false;
                Call(mb, "OnDisable");
            }
            if (!active)
            {
                StopCoroutines(mb, c => true);
            }
        }

        private static void RunStarts()
        {
            for (int pass = 0; pass < 100; pass++)
            {
                bool any = false;
                foreach (MonoBehaviour mb in behaviours.ToArray())
                {
                    if (mb.live && !mb.started && !mb.destroyed)
                    {
                        any = true;
                        mb.started = true;
                        object result = Call(mb, "Start");
                        if (result is System.Collections.IEnumerator routine && mb.live)
                        {
                            StartCoroutine(mb, routine, null);
                        }
                    }
                }
                if (!any)
                {
                    return;
                }
            }
        }

        private static void RunFixedUpdate()
        {
            RunCoroutines(Coroutine.Wait.FixedUpdate);
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (mb.live && mb.started && !mb.destroyed)
                {
                    Call(mb, "FixedUpdate");
                }
            }
        }

        internal static void ApplicationQuit()
        {
            // Unlike Unity's Application.Quit, nothing shuts down here: the request is only
            // recorded and read back through QuitRequested, and frames can still be stepped
            // afterwards.
            quitRequested = true;
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (!mb.destroyed && mb.awoken)
                {
                    Call(mb, "OnApplicationQuit");
                }
            }
        }

        // ----- calling script methods by name -----

        private static readonly Dictionary<(Type, string, int), MethodInfo> methodCache =
            new Dictionary<(Type, string, int), MethodInfo>();

        // Finds an instance method by name (any visibility, declared on the script's class or a base
        // class below MonoBehaviour) taking `parameters` arguments.
        internal static MethodInfo FindMethod(Type type, string name, int parameters)
        {
            var key = (type, name, parameters);
            if (methodCache.TryGetValue(key, out MethodInfo found))
            {
                return found;
            }
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(flags))
                {
                    if (m.Name == name && m.GetParameters().Length == parameters && !m.IsGenericMethodDefinition)
                    {
                        found = m;
                        break;
                    }
                }
                if (found != null)
                {
                    break;
                }
            }
            methodCache[key] = found;
            return found;
        }

        // Calls a parameterless script method if it exists; logs an exception it throws.
        internal static object Call(MonoBehaviour mb, string name)
        {
            MethodInfo m = FindMethod(mb.GetType(), name, 0);
            if (m == null)
            {
                return null;
            }
            return Invoke(mb, m, null);
        }

        internal static object Invoke(MonoBehaviour mb, MethodInfo m, object[] args)
        {
            try
            {
                return m.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, args, null);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                return null;
            }
        }

        internal static bool SendMessageTo(GameObject g, string methodName, object value, bool hasValue)
        {
            bool received = false;
            // As in Unity, a message whose method returns IEnumerator runs as a coroutine.
            void Invoke(MonoBehaviour mb, MethodInfo m, object[] args)
            {
                if (Engine.Invoke(mb, m, args) is System.Collections.IEnumerator routine)
                {
                    mb.StartCoroutine(routine);
                }
            }
            foreach (Component c in g.components.ToArray())
            {
                if (!(c is MonoBehaviour mb) || mb.destroyed)
                {
                    continue;
                }
                MethodInfo one = FindMethod(mb.GetType(), methodName, 1);
                MethodInfo zero = FindMethod(mb.GetType(), methodName, 0);
                if (hasValue && one != null)
                {
                    received = true;
                    Type p = one.GetParameters()[0].ParameterType;
                    if (value != null && !p.IsInstanceOfType(value))
                    {
                        Debug.LogError("Failed to call function " + methodName + " of class " + mb.GetType().Name + ": wrong parameter type");
                        continue;
                    }
                    Invoke(mb, one, new object[] { value ?? (p.IsValueType ? Activator.CreateInstance(p) : null) });
                }
                else if (zero != null)
                {
                    received = true;
                    Invoke(mb, zero, null);
                }
                else if (one != null)
                {
                    received = true;
                    Type p = one.GetParameters()[0].ParameterType;
                    Invoke(mb, one, new object[] { p.IsValueType ? Activator.CreateInstance(p) : null });
                }
            }
            return received;
        }
    }
}
