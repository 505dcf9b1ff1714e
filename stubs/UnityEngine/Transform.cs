// Stand-in for Unity's UnityEngine.Transform: the hierarchy (parent, children, Find by "a/b" path)
// and the local and world position, rotation and scale. On placeholders, Find/FindChild of a
// missing path makes blank placeholder children along the path, but not a missing member of a
// numbered series of children that the game's code made.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Enumerating walks a copy of the child list taken when the enumeration starts. Unity's
    /// enumerator reads the live children by index, so reparenting or destroying children inside a
    /// foreach behaves differently here.
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        [NonSerialized] internal Transform parentT;
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();
        [NonSerialized] internal Vector3 lp = Vector3.zero;
        [NonSerialized] internal Quaternion lr = Quaternion.identity;
        [NonSerialized] internal Vector3 ls = Vector3.one;

        internal Transform()
        {
        }

        public Transform parent
        {
            get { return parentT; }
            set { SetParent(value, true); }
        }

        public Transform root
        {
            get
            {
                Transform t = this;
                while (t.parentT != null)
                {
                    t = t.parentT;
                }
                return t;
            }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Vector3 localPosition
        {
            get { return lp; }
            set { lp = value; }
        }

        public Quaternion localRotation
        {
            get { return lr; }
            set { lr = value; }
        }

        public Vector3 localScale
        {
            get { return ls; }
            set { ls = value; }
        }

        public Vector3 localEulerAngles
        {
            get { return lr.eulerAngles; }
            set { lr = Quaternion.Euler(value); }
        }

        public Vector3 position
        {
            get { return parentT == null ? lp : parentT.TransformPoint(lp); }
            set { lp = parentT == null ? value : parentT.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parentT == null ? lr : parentT.rotation * lr; }
            set { lr = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 lossyScale
        {
            // Multiplies the scales axis by axis up the chain and ignores every rotation. Unity
            // derives lossyScale from the world matrix, so a rotated child under a parent with
            // non-uniform scale gets a different value there.
            get { return parentT == null ? ls : Vector3.Scale(parentT.lossyScale, ls); }
        }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (parent == parentT)
            {
                return;
            }
            for (Transform t = parent; t != null; t = t.parentT)
            {
                if (t == this)
                {
                    Debug.LogError("Cannot make " + name + " a child of itself or of its own child.");
                    return;
                }
            }
            Vector3 wp = position;
            Quaternion wr = rotation;
            Vector3 ws = lossyScale;
            if (parentT != null)
            {
                parentT.children.RemoveAll(x => ReferenceEquals(x, this));
            }
            parentT = parent;
            if (parent != null)
            {
                parent.children.Add(this);
            }
            if (worldPositionStays)
            {
                position = wp;
                rotation = wr;
                Vector3 ps = parent == null ? Vector3.one : parent.lossyScale;
                ls = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
            }
            Engine.ParentChanged(go);
        }

        public Transform GetChild(int index)
        {
            if (index < 0 || index >= children.Count)
            {
                throw new UnityException("Transform child out of bounds");
            }
            return children[index];
        }

        public Transform Find(string name)
        {
            if (name == null)
            {
                throw new ArgumentNullException(nameof(name));
            }
            Transform t = this;
            bool makeMissing = Engine.IsPlaceholderContext(go);
            foreach (string part in name.Split('/'))
            {
                if (part.Length == 0)
                {
                    continue;
                }
                Transform next = null;
                foreach (Transform c in t.children)
                {
                    if (c.go.name == part && !c.destroyed)
                    {
                        next = c;
                        break;
                    }
                }
                if (next == null)
                {
                    if (!makeMissing || part.EndsWith("(Clone)") || t.children.Exists(c => !c.go.madeByLookup && !c.destroyed && SameSeries(c.go.name, part)))
                    {
                        return null;
                    }
                    next = Engine.MakePlaceholderChild(t, part);
                }
                t = next;
            }
            return t;
        }

        // Two names of one numbered series (Unit_p1_1, Unit_p1_4): a missing member of a series whose
        // members the game's code made is one the game did not make, not missing art.
        private static bool SameSeries(string a, string b)
        {
            char[] digits = "0123456789".ToCharArray();
            string stem = a.TrimEnd(digits);
            return stem.Length > 0 && stem.Length < a.Length && b.Length > stem.Length && b.TrimEnd(digits) == stem;
        }

        public Transform FindChild(string name)
        {
            return Find(name);
        }

        public Vector3 TransformPoint(Vector3 position)
        {
            Vector3 p = lr * Vector3.Scale(ls, position) + lp;
            return parentT == null ? p : parentT.TransformPoint(p);
        }

        public Vector3 InverseTransformPoint(Vector3 position)
        {
            Vector3 p = parentT == null ? position : parentT.InverseTransformPoint(position);
            p = Quaternion.Inverse(lr) * (p - lp);
            return new Vector3(Div(p.x, ls.x), Div(p.y, ls.y), Div(p.z, ls.z));
        }

        public IEnumerator GetEnumerator()
        {
            return children.ToArray().GetEnumerator();
        }

        private static float Div(float a, float b)
        {
            return b == 0f ? 0f : a / b;
        }
    }
}
