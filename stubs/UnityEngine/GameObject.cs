// Stand-in for Unity's UnityEngine.GameObject: a named node of the scene hierarchy holding
// components; activation, component lookup, tags and layers, Find and SendMessage.
// Placeholders (missing art, see Engine.Placeholder): GetComponent of a missing component adds it,
// but for a script of the game's only where the game's code has put none of its own on the object
// and never one that the game's code adds itself somewhere (Unity answers null there).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        private static long nextSerial;

        [NonSerialized] internal readonly List<Component> components = new List<Component>();
        [NonSerialized] internal readonly long serial = ++nextSerial;
        [NonSerialized] internal bool selfActive = true;
        [NonSerialized] internal bool inScene;
        [NonSerialized] internal bool placeholder;
        // Made by a lookup on a placeholder (missing art), not by the game's code.
        [NonSerialized] internal bool madeByLookup;
        [NonSerialized] internal bool keepOnLoad;
        [NonSerialized] internal bool beingDestroyed;
        [NonSerialized] internal bool registered;
        [NonSerialized] private string mTag = "Untagged";
        [NonSerialized] private int mLayer;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, true)
        {
            Engine.Register(this);
        }

        // Engine-internal: an object not yet registered in the scene (clones, placeholders).
        internal GameObject(string name, bool scene)
        {
            this.name = name;
            inScene = scene;
            Transform t = new Transform();
            t.go = this;
            components.Add(t);
        }

        public Transform transform
        {
            get { return (Transform)components[0]; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public string tag
        {
            get { return mTag; }
            // Any non-empty string is kept as the tag in this stub, while Unity rejects a tag that
            // is not defined in its tag manager.
            set { mTag = string.IsNullOrEmpty(value) ? "Untagged" : value; }
        }

        public int layer
        {
            get { return mLayer; }
            set
            {
                if (value < 0 || value > 31)
                {
                    Debug.LogError("A game object can only be in one layer. The layer needs to be in the range [0...31]");
                    return;
                }
                mLayer = value;
            }
        }

        public bool activeSelf
        {
            get { return selfActive; }
        }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parentT)
                {
                    if (!t.go.selfActive)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (selfActive == value || destroyed)
            {
                return;
            }
            selfActive = value;
            Engine.RefreshTree(this);
        }

        // Unity 4 shortcut properties.
        public Collider collider
        {
            get { return GetComponent<Collider>(); }
        }

        public AudioSource audio
        {
            get { return GetComponent<AudioSource>(); }
        }

        public ParticleSystem particleSystem
        {
            get { return GetComponent<ParticleSystem>(); }
        }

        public ParticleEmitter particleEmitter
        {
            get { return GetComponent<ParticleEmitter>(); }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            if (componentType == null || !typeof(Component).IsAssignableFrom(componentType))
            {
                Debug.LogError("AddComponent asking for invalid type");
                return null;
            }
            if (componentType == typeof(Transform))
            {
                return transform;
            }
            if (componentType.IsAbstract)
            {
                Debug.LogError("Cannot add component of abstract type " + componentType.Name);
                return null;
            }
            foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                // Only the first type of each RequireComponent is added here; Unity also adds the
                // second and third types that the attribute can name.
                foreach (Type t in new Type[] { req.m_Type0 })
                {
                    if (t != null && GetComponents(t).Length == 0)
                    {
                        Type concrete = Engine.ConcreteComponentType(t);
                        if (concrete != null)
                        {
                            AddComponent(concrete);
                        }
                    }
                }
            }
            Component c = Engine.CreateComponent(componentType, this);
            Engine.ComponentAdded(c);
            return c;
        }

        public T GetComponent<T>()
        {
            Component c = GetComponent(typeof(T));
            return c == null ? default(T) : (T)(object)c;
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (type.IsInstanceOfType(c) && !c.destroyed)
                {
                    return c;
                }
            }
            if (Engine.IsPlaceholderContext(this) && !AssembledByGame(type)
                && (type.Assembly == typeof(GameObject).Assembly || !Engine.AddedByCode(type)))
            {
                Type concrete = Engine.ConcreteComponentType(type);
                if (concrete != null)
                {
                    Component made = AddComponent(concrete);
                    made.madeForArt = true;
                    return made;
                }
            }
            return null;
        }

        // An object that the game's code put one of its own scripts on is one the game assembled
        // itself: a script of the game's that it lacks is not part of missing art.
        private bool AssembledByGame(Type type)
        {
            if (type.Assembly == typeof(GameObject).Assembly)
            {
                return false;
            }
            foreach (Component c in components)
            {
                if (!c.madeForArt && !c.destroyed && c.GetType().Assembly != typeof(GameObject).Assembly)
                {
                    return true;
                }
            }
            return false;
        }

        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            foreach (Component c in components)
            {
                if (c is T t && !c.destroyed)
                {
                    list.Add(t);
                }
            }
            return list.ToArray();
        }

        public Component[] GetComponents(Type type)
        {
            List<Component> list = new List<Component>();
            foreach (Component c in components)
            {
                if (type.IsInstanceOfType(c) && !c.destroyed)
                {
                    list.Add(c);
                }
            }
            return list.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentInChildren<T>(false);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            Component c = FindInChildren(this, typeof(T), includeInactive);
            return c == null ? default(T) : (T)(object)c;
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> list = new List<T>();
            foreach (Component c in CollectInChildren(typeof(T), includeInactive))
            {
                list.Add((T)(object)c);
            }
            return list.ToArray();
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            SendMessage(methodName, null, options, false);
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            SendMessage(methodName, value, options, true);
        }

        public static GameObject Find(string name)
        {
            return Engine.FindGameObject(name);
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            // A tag that is not defined just yields null here, and an empty array in
            // FindGameObjectsWithTag below, where Unity throws an exception for a tag missing from
            // its tag manager.
            foreach (GameObject g in Engine.LiveSceneObjects())
            {
                if (g.mTag == tag && g.activeInHierarchy)
                {
                    return g;
                }
            }
            return null;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            List<GameObject> list = new List<GameObject>();
            foreach (GameObject g in Engine.LiveSceneObjects())
            {
                if (g.mTag == tag && g.activeInHierarchy)
                {
                    list.Add(g);
                }
            }
            return list.ToArray();
        }

        private void SendMessage(string methodName, object value, SendMessageOptions options, bool hasValue)
        {
            bool received = activeInHierarchy && Engine.SendMessageTo(this, methodName, value, hasValue);
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        private static Component FindInChildren(GameObject g, Type type, bool includeInactive)
        {
            if (!includeInactive && !g.activeInHierarchy)
            {
                return null;
            }
            foreach (Component c in g.components)
            {
                if (type.IsInstanceOfType(c) && !c.destroyed)
                {
                    return c;
                }
            }
            foreach (Transform child in g.transform.children)
            {
                Component found = FindInChildren(child.go, type, includeInactive);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        private List<Component> CollectInChildren(Type type, bool includeInactive)
        {
            List<GameObject> all = new List<GameObject>();
            Engine.CollectTree(this, all);
            List<Component> list = new List<Component>();
            foreach (GameObject g in all)
            {
                if (!includeInactive && !g.activeInHierarchy)
                {
                    continue;
                }
                foreach (Component c in g.components)
                {
                    if (type.IsInstanceOfType(c) && !c.destroyed)
                    {
                        list.Add(c);
                    }
                }
            }
            return list;
        }
    }
}
