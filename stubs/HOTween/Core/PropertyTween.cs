// Part of the HOTween stand-in (HOTween's per-property plugins): tweens one field or property of a
// target by reflection. Values are handled as arrays of floats (a float or int, the parts of a
// Vector2, Vector3 or Color, the Euler angles of a Quaternion); a path moves along its points.
using System;
using System.Collections.Generic;
using System.Reflection;
using Holoville.HOTween.Plugins;
using UnityEngine;

namespace Holoville.HOTween.Core
{
    internal class PropertyTween
    {
        private static readonly Dictionary<string, MemberInfo> members = new Dictionary<string, MemberInfo>();

        private readonly MemberInfo member;
        private readonly Type valueType;
        private readonly object given;
        private readonly bool relative;
        private float[] start;
        private float[] change;
        private Vector3[] pathPoints;

        public string Name
        {
            get { return member.Name; }
        }

        private PropertyTween(MemberInfo member, Type valueType, object given, bool relative)
        {
            this.member = member;
            this.valueType = valueType;
            this.given = given;
            this.relative = relative;
        }

        // Null (with a warning) when the target has no such field or property.
        public static PropertyTween Create(object target, string name, object value, bool relative)
        {
            if (target == null)
            {
                return null;
            }
            MemberInfo member = FindMember(target.GetType(), name);
            if (member == null)
            {
                Debug.LogWarning("HOTween: " + target.GetType().Name + " has no field or property named " + name);
                return null;
            }
            Type type = member is PropertyInfo ? ((PropertyInfo)member).PropertyType : ((FieldInfo)member).FieldType;
            return new PropertyTween(member, type, value, relative);
        }

        // A To tween: from the current value to the given one (or by it when relative).
        public void SetupTo(object target)
        {
            object current = GetValue(target);
            PlugVector3Path path = given as PlugVector3Path;
            if (path != null)
            {
                pathPoints = path.Build((Vector3)current, relative);
                return;
            }
            start = ToFloats(current);
            float[] end = GivenFloats(start);
            if (relative)
            {
                end = Add(start, end);
            }
            change = Subtract(end, start);
        }

        // A From tween: from the given value (or the current one moved by it) back to the current
        // value, showing the start at once.
        public void SetupFrom(object target)
        {
            object current = GetValue(target);
            PlugVector3Path path = given as PlugVector3Path;
            if (path != null)
            {
                pathPoints = path.Build((Vector3)current, relative);
                Array.Reverse(pathPoints);
                Apply(target, 0f, 0);
                return;
            }
            float[] end = ToFloats(current);
            start = GivenFloats(end);
            if (relative)
            {
                start = Add(end, start);
            }
            change = Subtract(end, start);
            Apply(target, 0f, 0);
        }

        // Sets the value at the eased share of the change (plus whole changes for incremental loops).
        public void Apply(object target, float factor, int increments)
        {
            if (pathPoints != null)
            {
                SetValue(target, PlugVector3Path.Evaluate(pathPoints, factor));
                return;
            }
            if (start == null)
            {
                return;
            }
            float[] values = new float[start.Length];
            for (int i = 0; i < values.Length; i++)
            {
                values[i] = start[i] + change[i] * (increments + factor);
            }
            SetValue(target, FromFloats(values));
        }

        private static MemberInfo FindMember(Type type, string name)
        {
            string key = type.AssemblyQualifiedName + "|" + name;
            MemberInfo found;
            if (members.TryGetValue(key, out found))
            {
                return found;
            }
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            for (Type t = type; t != null && found == null; t = t.BaseType)
            {
                PropertyInfo property = t.GetProperty(name, flags | BindingFlags.DeclaredOnly);
                if (property != null && property.CanRead && property.CanWrite && property.GetIndexParameters().Length == 0)
                {
                    found = property;
                    break;
                }
                FieldInfo field = t.GetField(name, flags | BindingFlags.DeclaredOnly);
                if (field != null)
                {
                    found = field;
                }
            }
            members[key] = found;
            return found;
        }

        private object GetValue(object target)
        {
            PropertyInfo property = member as PropertyInfo;
            return property != null ? property.GetValue(target, null) : ((FieldInfo)member).GetValue(target);
        }

        private void SetValue(object target, object value)
        {
            PropertyInfo property = member as PropertyInfo;
            if (property != null)
            {
                property.SetValue(target, value, null);
            }
            else
            {
                ((FieldInfo)member).SetValue(target, value);
            }
        }

        // The given end value as floats shaped like the property's value.
        private float[] GivenFloats(float[] current)
        {
            if (valueType == typeof(Quaternion) && given is Quaternion)
            {
                // Euler angles taken the short way round from the current ones.
                float[] angles = ToFloats(given);
                if (!relative)
                {
                    for (int i = 0; i < angles.Length; i++)
                    {
                        float diff = angles[i] - current[i];
                        diff -= 360f * (float)Math.Round(diff / 360f);
                        angles[i] = current[i] + diff;
                    }
                }
                return angles;
            }
            float[] values = ToFloats(given);
            float[] shaped = new float[current.Length];
            for (int i = 0; i < shaped.Length && i < values.Length; i++)
            {
                shaped[i] = values[i];
            }
            return shaped;
        }

        private static float[] ToFloats(object value)
        {
            if (value is Vector3)
            {
                Vector3 v = (Vector3)value;
                return new float[] { v.x, v.y, v.z };
            }
            if (value is Vector2)
            {
                Vector2 v = (Vector2)value;
                return new float[] { v.x, v.y };
            }
            if (value is Color)
            {
                Color c = (Color)value;
                return new float[] { c.r, c.g, c.b, c.a };
            }
            if (value is Quaternion)
            {
                Vector3 e = ((Quaternion)value).eulerAngles;
                return new float[] { e.x, e.y, e.z };
            }
            // Values other than floats, ints, Vector2, Vector3, Color and Quaternion come through
            // Convert.ToSingle, so a Rect or Vector4 throws here, unlike HOTween, whose plugins
            // also tween Rect and Vector4 values.
            return new float[] { Convert.ToSingle(value) };
        }

        private object FromFloats(float[] values)
        {
            if (valueType == typeof(Vector3))
            {
                return new Vector3(values[0], values[1], values[2]);
            }
            if (valueType == typeof(Vector2))
            {
                return new Vector2(values[0], values[1]);
            }
            if (valueType == typeof(Color))
            {
                return new Color(values[0], values[1], values[2], values[3]);
            }
            if (valueType == typeof(Quaternion))
            {
                return Quaternion.Euler(values[0], values[1], values[2]);
            }
            if (valueType == typeof(int))
            {
                return (int)Math.Round(values[0]);
            }
            if (valueType == typeof(float))
            {
                return values[0];
            }
            return Convert.ChangeType(values[0], valueType);
        }

        private static float[] Add(float[] a, float[] b)
        {
            float[] sum = new float[a.Length];
            for (int i = 0; i < sum.Length; i++)
            {
                sum[i] = a[i] + b[i];
            }
            return sum;
        }

        private static float[] Subtract(float[] a, float[] b)
        {
            float[] difference = new float[a.Length];
            for (int i = 0; i < difference.Length; i++)
            {
                difference[i] = a[i] - b[i];
            }
            return difference;
        }
    }
}
