// Stand-in for Unity's UnityEngine.Component: something attached to a GameObject; forwards the
// GameObject's lookups (GetComponent..., name).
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

        public T GetComponent<T>()
        {
            return go.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return go.GetComponentInChildren<T>();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return go.GetComponentsInChildren<T>();
        }
    }
}
