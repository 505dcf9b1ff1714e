// Stand-in machinery (not part of Unity's API): the engine's object handling - Find, Destroy,
// Instantiate (hierarchy clone copying the fields Unity would serialize, remapping references into
// the cloned hierarchy) and placeholders for missing art.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Reflection.Emit;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public static partial class Engine
    {
        private struct PendingDestroy
        {
            public Object target;
            public double due;
        }

        private static readonly List<PendingDestroy> pendingDestroys = new List<PendingDestroy>();

        // ----- finding -----

        // GameObject.Find: the first active scene object with that name; a name with '/' is a path
        // (leading '/' anchors it at a root, otherwise it matches the end of the object's path).
        internal static GameObject FindGameObject(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }
            bool anchored = name.StartsWith("/");
            string[] parts = name.Trim('/').Split('/');
            foreach (GameObject g in LiveSceneObjects())
            {
                if (g.destroyed || !g.activeInHierarchy || g.name != parts[parts.Length - 1])
                {
                    continue;
                }
                Transform t = g.transform;
                bool match = true;
                for (int i = parts.Length - 2; i >= 0; i--)
                {
                    t = t.parentT;
                    if (t == null || t.go.name != parts[i])
                    {
                        match = false;
                        break;
                    }
                }
                if (match && (!anchored || t.parentT == null))
                {
                    return g;
                }
            }
            return null;
        }

        // FindObjectOfType: active scene objects (GameObjects or components) of the type.
        internal static IEnumerable<Object> FindObjects(Type type)
        {
            List<Object> list = new List<Object>();
            foreach (GameObject g in LiveSceneObjects())
            {
                if (g.destroyed || !g.activeInHierarchy)
                {
                    continue;
                }
                if (type.IsInstanceOfType(g))
                {
                    list.Add(g);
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

        // ----- placeholders -----

        internal static bool IsPlaceholderContext(GameObject g)
        {
            for (Transform t = g.transform; t != null; t = t.parentT)
            {
                if (t.go.placeholder)
                {
                    return true;
                }
            }
            return false;
        }

        internal static Transform MakePlaceholderChild(Transform parent, string name)
        {
            GameObject g = new GameObject(name, parent.go.inScene);
            g.placeholder = true;
            g.madeByLookup = true;
            g.transform.parentT = parent;
            parent.children.Add(g.transform);
            Register(g);
            return g.transform;
        }

        // A blank placeholder asset of the given type named `name` (Resources.Load, asset bundles):
        // a placeholder prefab for GameObject, the component on one for a component type, a blank
        // instance for other asset types.
        internal static Object PlaceholderAsset(string name, Type type)
        {
            if (type == typeof(GameObject) || !typeof(Object).IsAssignableFrom(type))
            {
                return Placeholder(name);
            }
            if (typeof(Component).IsAssignableFrom(type))
            {
                return Placeholder(name).GetComponent(type);
            }
            Type concrete = ConcreteType(type, typeof(Object));
            if (concrete == null)
            {
                return null;
            }
            Object asset = (Object)Activator.CreateInstance(concrete, true);
            asset.name = name;
            return asset;
        }

        private static readonly Dictionary<(Type, Type), Type> concreteCache = new Dictionary<(Type, Type), Type>();

        // The component class to add for a requested type: the type itself, or for an abstract class
        // or interface the first (by full name) concrete component class of the loaded assemblies
        // that fits.
        internal static Type ConcreteComponentType(Type type)
        {
            return ConcreteType(type, typeof(Component));
        }

        private static Type ConcreteType(Type type, Type baseType)
        {
            if (concreteCache.TryGetValue((type, baseType), out Type found))
            {
                return found;
            }
            if (!type.IsAbstract && !type.IsInterface)
            {
                found = baseType.IsAssignableFrom(type) ? type : null;
            }
            else
            {
                List<Type> candidates = new List<Type>();
                foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
                {
                    Type[] types;
                    try
                    {
                        types = a.GetTypes();
                    }
                    catch (ReflectionTypeLoadException e)
                    {
                        types = Array.FindAll(e.Types, t => t != null);
                    }
                    foreach (Type t in types)
                    {
                        if (t.IsClass && !t.IsAbstract && !t.ContainsGenericParameters && type.IsAssignableFrom(t)
                            && baseType.IsAssignableFrom(t) && t != typeof(Transform)
                            && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                        {
                            candidates.Add(t);
                        }
                    }
                }
                candidates.Sort((x, y) => string.CompareOrdinal(x.FullName, y.FullName));
                found = candidates.Count > 0 ? candidates[0] : null;
            }
            concreteCache[(type, baseType)] = found;
            return found;
        }

        private static readonly Dictionary<Assembly, HashSet<Type>> addedByCode = new Dictionary<Assembly, HashSet<Type>>();
        private static Dictionary<short, OpCode> opCodes;

        // Whether the code of the type's assembly adds the component itself (AddComponent<T>() or
        // AddComponent(typeof(T)) in a method body): such a script is never part of missing art.
        internal static bool AddedByCode(Type type)
        {
            if (!addedByCode.TryGetValue(type.Assembly, out HashSet<Type> added))
            {
                added = new HashSet<Type>();
                const BindingFlags all = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance
                    | BindingFlags.Static | BindingFlags.DeclaredOnly;
                foreach (Type t in type.Assembly.GetTypes())
                {
                    List<MethodBase> methods = new List<MethodBase>(t.GetMethods(all));
                    methods.AddRange(t.GetConstructors(all));
                    foreach (MethodBase m in methods)
                    {
                        byte[] il = m.GetMethodBody()?.GetILAsByteArray();
                        if (il != null)
                        {
                            ReadAddedComponents(m.Module, il, added);
                        }
                    }
                }
                addedByCode[type.Assembly] = added;
            }
            return added.Contains(type);
        }

        private static void ReadAddedComponents(Module module, byte[] il, HashSet<Type> added)
        {
            if (opCodes == null)
            {
                opCodes = new Dictionary<short, OpCode>();
                foreach (FieldInfo f in typeof(OpCodes).GetFields(BindingFlags.Public | BindingFlags.Static))
                {
                    OpCode code = (OpCode)f.GetValue(null);
                    opCodes[code.Value] = code;
                }
            }
            Type lastType = null;
            for (int i = 0; i < il.Length;)
            {
                OpCode op = opCodes[il[i] == 0xFE ? unchecked((short)(0xFE00 | il[i + 1])) : il[i]];
                i += op.Size;
                int size;
                switch (op.OperandType)
                {
                    case OperandType.InlineNone: size = 0; break;
                    case OperandType.ShortInlineBrTarget:
                    case OperandType.ShortInlineI:
                    case OperandType.ShortInlineVar: size = 1; break;
                    case OperandType.InlineVar: size = 2; break;
                    case OperandType.InlineI8:
                    case OperandType.InlineR: size = 8; break;
                    case OperandType.InlineSwitch: size = 4 + 4 * BitConverter.ToInt32(il, i); break;
                    default: size = 4; break;
                }
                try
                {
                    if (op.OperandType == OperandType.InlineTok || op.OperandType == OperandType.InlineType)
                    {
                        lastType = module.ResolveType(BitConverter.ToInt32(il, i));
                    }
                    else if (op.OperandType == OperandType.InlineMethod)
                    {
                        MethodBase called = module.ResolveMethod(BitConverter.ToInt32(il, i));
                        if (called.Name == "AddComponent" && called.DeclaringType == typeof(GameObject))
                        {
                            added.Add(called.IsGenericMethod ? called.GetGenericArguments()[0] : lastType);
                        }
                    }
                }
                catch (ArgumentException)
                {
                    // a token of a generic context or of another kind of member
                }
                i += size;
            }
        }

        // ----- destroying -----

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            pendingDestroys.Add(new PendingDestroy { target = obj, due = Time.exactTime + Math.Max(0f, delay) - 1e-6 });
        }

        private static void RunDestroys()
        {
            if (pendingDestroys.Count == 0)
            {
                return;
            }
            List<PendingDestroy> due = pendingDestroys.FindAll(p => p.due <= Time.exactTime);
            pendingDestroys.RemoveAll(p => p.due <= Time.exactTime);
            foreach (PendingDestroy p in due)
            {
                DestroyNow(p.target);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed)
            {
                return;
            }
            if (obj is GameObject g)
            {
                DestroyGameObject(g);
            }
            else if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
            }
            else if (obj is Component c)
            {
                if (c is MonoBehaviour mb)
                {
                    if (mb.live)
                    {
                        mb.live = false;
                        Call(mb, "OnDisable");
                    }
                    if (mb.awoken)
                    {
                        Call(mb, "OnDestroy");
                    }
                    StopCoroutines(mb, x => true);
                    CancelInvokes(mb, null);
                }
                c.destroyed = true;
                if (c.go != null)
                {
                    c.go.components.RemoveAll(x => ReferenceEquals(x, c));
                }
            }
            else
            {
                obj.destroyed = true;
            }
        }

        private static void DestroyGameObject(GameObject g)
        {
            if (g.beingDestroyed)
            {
                return;
            }
            List<GameObject> all = new List<GameObject>();
            CollectTree(g, all);
            foreach (GameObject o in all)
            {
                o.beingDestroyed = true;
            }
            foreach (GameObject o in all)
            {
                foreach (Component c in o.components.ToArray())
                {
                    if (c is MonoBehaviour mb && mb.live)
                    {
                        mb.live = false;
                        Call(mb, "OnDisable");
                    }
                }
            }
            foreach (GameObject o in all)
            {
                foreach (Component c in o.components.ToArray())
                {
                    if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed)
                    {
                        Call(mb, "OnDestroy");
                    }
                }
            }
            Transform p = g.transform.parentT;
            if (p != null)
            {
                p.children.RemoveAll(x => ReferenceEquals(x, g.transform));
                g.transform.parentT = null;
            }
            foreach (GameObject o in all)
            {
                MarkDestroyed(o);
            }
        }

        private static void MarkDestroyed(GameObject g)
        {
            foreach (Component c in g.components)
            {
                if (c is MonoBehaviour mb)
                {
                    StopCoroutines(mb, x => true);
                    CancelInvokes(mb, null);
                }
                c.destroyed = true;
            }
            g.destroyed = true;
            g.beingDestroyed = true;
        }

        // ----- instantiating -----

        internal static Object Instantiate(Object original, Transform parent, bool worldStays, Vector3? position, Quaternion? rotation)
        {
            if (!original)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject source = original as GameObject;
            if (source == null && original is Component comp)
            {
                source = comp.go;
            }
            if (source == null)
            {
                Object copy = original.CloneAsset();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject clone = CloneStructure(source, map);
            clone.placeholder = IsPlaceholderContext(source);
            clone.madeByLookup = false;
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component from && !(from is Transform))
                {
                    CopyFields(from, pair.Value, map);
                }
            }
            clone.name = source.name + "(Clone)";
            Transform ct = clone.transform;
            Transform st = source.transform;
            if (parent != null)
            {
                ct.parentT = parent;
                parent.children.Add(ct);
                if (worldStays)
                {
                    ct.position = st.position;
                    ct.rotation = st.rotation;
                }
            }
            else
            {
                ct.lp = st.position;
                ct.lr = st.rotation;
            }
            if (position.HasValue)
            {
                ct.position = position.Value;
            }
            if (rotation.HasValue)
            {
                ct.rotation = rotation.Value;
            }
            bool scene = parent == null || parent.go.inScene;
            List<GameObject> all = new List<GameObject>();
            CollectTree(clone, all);
            foreach (GameObject o in all)
            {
                o.inScene = scene;
                Register(o);
                foreach (Component c in o.components)
                {
                    if (c is MonoBehaviour mb && scene)
                    {
                        mb.registered = true;
                        behaviours.Add(mb);
                    }
                }
            }
            RefreshTree(clone);
            if (original is Component)
            {
                return map.TryGetValue(original, out Object result) ? result : null;
            }
            return clone;
        }

        private static GameObject CloneStructure(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject clone = new GameObject(source.name, false);
            clone.selfActive = source.selfActive;
            clone.tag = source.tag;
            clone.layer = source.layer;
            clone.placeholder = source.placeholder;
            clone.madeByLookup = source.madeByLookup;
            map[source] = clone;
            Transform st = source.transform;
            Transform ct = clone.transform;
            map[st] = ct;
            ct.lp = st.lp;
            ct.lr = st.lr;
            ct.ls = st.ls;
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed)
                {
                    continue;
                }
                Component cc = CreateComponent(c.GetType(), clone);
                map[c] = cc;
            }
            foreach (Transform child in st.children)
            {
                if (child.destroyed)
                {
                    continue;
                }
                GameObject cg = CloneStructure(child.go, map);
                cg.transform.parentT = ct;
                ct.children.Add(cg.transform);
            }
            return clone;
        }

        // ----- field copying (what Unity serializes) -----

        private static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
        private static readonly Assembly standInAssembly = typeof(Engine).Assembly;

        // The fields Instantiate copies: for the game's classes those Unity serializes (public or
        // [SerializeField], not [NonSerialized] or readonly, of a serializable type); for the
        // stand-ins' own classes every such field whatever its visibility.
        private static FieldInfo[] CopiedFields(Type type)
        {
            if (fieldCache.TryGetValue(type, out FieldInfo[] fields))
            {
                return fields;
            }
            List<FieldInfo> list = new List<FieldInfo>();
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                bool standIn = t.Assembly == standInAssembly;
                foreach (FieldInfo f in t.GetFields(flags))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly || f.IsLiteral)
                    {
                        continue;
                    }
                    if (!standIn && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null)
                    {
                        continue;
                    }
                    if (IsSerializableType(f.FieldType))
                    {
                        list.Add(f);
                    }
                }
            }
            fields = list.ToArray();
            fieldCache[type] = fields;
            return fields;
        }

        private static bool IsSerializableType(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string))
            {
                return true;
            }
            if (typeof(Object).IsAssignableFrom(t))
            {
                return true;
            }
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsPointer)
            {
                return false;
            }
            if (t.IsArray)
            {
                Type e = t.GetElementType();
                return t.GetArrayRank() == 1 && !e.IsArray && !IsList(e) && IsSerializableType(e);
            }
            if (IsList(t))
            {
                Type e = t.GetGenericArguments()[0];
                return !e.IsArray && !IsList(e) && IsSerializableType(e);
            }
            if (t.IsGenericType || t.IsInterface || t.IsAbstract)
            {
                return false;
            }
            if (t.Namespace != null && (t.Namespace == "System" || t.Namespace.StartsWith("System.")))
            {
                return false;
            }
            return t.IsDefined(typeof(SerializableAttribute), false);
        }

        private static bool IsList(Type t)
        {
            return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
        }

        private static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in CopiedFields(from.GetType()))
            {
                f.SetValue(to, CopyValue(f.GetValue(from), map, 0));
            }
        }

        private static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
        {
            // A null plain-class value stays null here, whereas Unity's serializer would replace
            // it with a fresh default instance.
            if (value == null)
            {
                return null;
            }
            if (value is Object o)
            {
                return map.TryGetValue(o, out Object mapped) ? mapped : o;
            }
            Type t = value.GetType();
            if (t.IsPrimitive || t.IsEnum || value is string)
            {
                return value;
            }
            // Values nested deeper than this are dropped as null, which is a shallower cut-off
            // than Unity's serialization depth limit of 10.
            if (depth > 7)
            {
                return null;
            }
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(CopyValue(array.GetValue(i), map, depth + 1), i);
                }
                return copy;
            }
            if (IsList(t))
            {
                IList source = (IList)value;
                IList copy = (IList)Activator.CreateInstance(t, source.Count);
                foreach (object item in source)
                {
                    copy.Add(CopyValue(item, map, depth + 1));
                }
                return copy;
            }
            if (!IsSerializableType(t))
            {
                return t.IsValueType ? value : null;
            }
            if (t.IsValueType && t.Namespace == "UnityEngine")
            {
                return value;
            }
            object result;
            if (t.IsValueType)
            {
                result = RuntimeHelpers.GetUninitializedObject(t);
            }
            else
            {
                ConstructorInfo ctor = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
                result = ctor != null ? ctor.Invoke(null) : RuntimeHelpers.GetUninitializedObject(t);
            }
            foreach (FieldInfo f in CopiedFields(t))
            {
                f.SetValue(result, CopyValue(f.GetValue(value), map, depth + 1));
            }
            return result;
        }
    }
}
