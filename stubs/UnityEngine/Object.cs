// Stand-in for Unity's UnityEngine.Object: base of every engine object. Gives the name, Destroy (at
// the end of the frame), Instantiate (hierarchy clone with reference remapping),
// DontDestroyOnLoad, FindObjectOfType and Unity's "fake null" (a destroyed object == null).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Base engine object with Unity-style fake null: a destroyed object compares equal to null and
    /// converts to false. Destroy, Instantiate and FindObjectOfType hand the work to Engine.
    /// </summary>
    public class Object
    {
        private static int nextInstanceId;

        [NonSerialized] internal bool destroyed;
        [NonSerialized] internal int instanceId = ++nextInstanceId;
        [NonSerialized] private string objectName = "";

        public string name
        {
            get { return GetObjectName(); }
            set { SetObjectName(value); }
        }

        internal virtual string GetObjectName()
        {
            return objectName;
        }

        internal virtual void SetObjectName(string value)
        {
            objectName = value ?? "";
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        public override bool Equals(object other)
        {
            if (other is Object o)
            {
                return this == o;
            }
            return other == null && destroyed;
        }

        public override int GetHashCode()
        {
            return instanceId;
        }

        public static bool operator ==(Object x, Object y)
        {
            bool xNull = ReferenceEquals(x, null) || x.destroyed;
            bool yNull = ReferenceEquals(y, null) || y.destroyed;
            if (xNull || yNull)
            {
                return xNull && yNull;
            }
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        public static implicit operator bool(Object o)
        {
            return !ReferenceEquals(o, null) && !o.destroyed;
        }

        // Copies this object for Instantiate of a plain asset (not a GameObject or Component).
        internal virtual Object CloneAsset()
        {
            Object copy = (Object)MemberwiseClone();
            copy.instanceId = ++nextInstanceId;
            copy.destroyed = false;
            return copy;
        }

        public static void Destroy(Object obj)
        {
            Destroy(obj, 0f);
        }

        public static void Destroy(Object obj, float t)
        {
            if (!obj)
            {
                return;
            }
            Engine.ScheduleDestroy(obj, t);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if (ReferenceEquals(go, null) && target is Component c)
            {
                go = c.gameObject;
            }
            if (go)
            {
                go.transform.root.gameObject.keepOnLoad = true;
            }
        }

        public static Object Instantiate(Object original)
        {
            return Engine.Instantiate(original, null, false, null, null);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Engine.Instantiate(original, null, false, position, rotation);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Engine.Instantiate(original, null, false, null, null);
        }

        public static Object FindObjectOfType(Type type)
        {
            foreach (Object o in Engine.FindObjects(type))
            {
                return o;
            }
            return null;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)FindObjectOfType(typeof(T));
        }
    }
}
