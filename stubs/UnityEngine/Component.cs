// Stand-in for Unity's UnityEngine.Component: something attached to a GameObject; forwards the
// GameObject's lookups (GetComponent..., SendMessage, tag, name).
using System;

namespace UnityEngine
{
    public class Component : Object
    {
        [NonSerialized] internal GameObject go;

        // Added by GetComponent on a placeholder, as the missing art would have carried it.
        internal bool madeForArt;

        public GameObject gameObject
        {
            get { return go; }
        }

        public Transform transform
        {
            get { return go != null ? go.transform : null; }
        }

        public string tag
        {
            get { return go.tag; }
            set { go.tag = value; }
        }

        // Unity 4 shortcut properties (first component of the kind, or null).
        public Collider collider
        {
            get { return go.collider; }
        }

        public AudioSource audio
        {
            get { return go.audio; }
        }

        public ParticleSystem particleSystem
        {
            get { return go.particleSystem; }
        }

        public ParticleEmitter particleEmitter
        {
            get { return go.particleEmitter; }
        }

        internal override string GetObjectName()
        {
            return go != null ? go.name : base.GetObjectName();
        }

        internal override void SetObjectName(string value)
        {
            if (go != null)
            {
                go.name = value;
            }
            else
            {
                base.SetObjectName(value);
            }
        }

        public bool CompareTag(string tag)
        {
            return go.CompareTag(tag);
        }

        public T GetComponent<T>()
        {
            return go.GetComponent<T>();
        }

        public Component GetComponent(Type type)
        {
            return go.GetComponent(type);
        }

        public Component GetComponent(string type)
        {
            return go.GetComponent(type);
        }

        public T[] GetComponents<T>()
        {
            return go.GetComponents<T>();
        }

        public Component[] GetComponents(Type type)
        {
            return go.GetComponents(type);
        }

        public T GetComponentInChildren<T>()
        {
            return go.GetComponentInChildren<T>();
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            return go.GetComponentInChildren<T>(includeInactive);
        }

        public Component GetComponentInChildren(Type type)
        {
            return go.GetComponentInChildren(type);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return go.GetComponentsInChildren<T>();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return go.GetComponentsInChildren<T>(includeInactive);
        }

        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
        {
            return go.GetComponentsInChildren(type, includeInactive);
        }

        public T GetComponentInParent<T>()
        {
            return go.GetComponentInParent<T>();
        }

        public Component GetComponentInParent(Type type)
        {
            return go.GetComponentInParent(type);
        }

        public void SendMessage(string methodName)
        {
            go.SendMessage(methodName);
        }

        public void SendMessage(string methodName, object value)
        {
            go.SendMessage(methodName, value);
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            go.SendMessage(methodName, options);
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            go.SendMessage(methodName, value, options);
        }

        public void BroadcastMessage(string methodName)
        {
            go.BroadcastMessage(methodName);
        }

        public void BroadcastMessage(string methodName, object parameter)
        {
            go.BroadcastMessage(methodName, parameter);
        }

        public void BroadcastMessage(string methodName, SendMessageOptions options)
        {
            go.BroadcastMessage(methodName, options);
        }

        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
        {
            go.BroadcastMessage(methodName, parameter, options);
        }
    }
}
