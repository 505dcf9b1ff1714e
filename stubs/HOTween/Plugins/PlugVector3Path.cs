// Stand-in for HOTween's Holoville.HOTween.Plugins.PlugVector3Path: a Vector3 property tweened
// along a curved path through points, at an even speed (the path starts at the start value; with
// a relative tween the points are offsets from it).
using System;
using UnityEngine;

namespace Holoville.HOTween.Plugins
{
    public class PlugVector3Path
    {
        private readonly Vector3[] points;

        internal PlugVector3Path(Vector3[] p_path)
        {
            points = (Vector3[])p_path.Clone();
        }

        // The whole path from the start value.
        internal Vector3[] Build(Vector3 start, bool relative)
        {
            Vector3[] path = new Vector3[points.Length + 1];
            path[0] = start;
            for (int i = 0; i < points.Length; i++)
            {
                Vector3 p = points[i];
                path[i + 1] = relative ? new Vector3(start.x + p.x, start.y + p.y, start.z + p.z) : p;
            }
            return path;
        }

        // The point at a share of the path's length (a Catmull-Rom curve through the points).
        internal static Vector3 Evaluate(Vector3[] path, float share)
        {
            if (path.Length == 1)
            {
                return path[0];
            }
            int segments = path.Length - 1;
            float[] lengths = new float[segments];
            float total = 0f;
            for (int i = 0; i < segments; i++)
            {
                lengths[i] = Distance(path[i], path[i + 1]);
                total += lengths[i];
            }
            if (total <= 0f)
            {
                return path[segments];
            }
            float along = share * total;
            int segment = 0;
            while (segment < segments - 1 && along > lengths[segment])
            {
                along -= lengths[segment];
                segment++;
            }
            float t = lengths[segment] > 0f ? along / lengths[segment] : 1f;
            Vector3 p0 = path[Math.Max(segment - 1, 0)];
            Vector3 p1 = path[segment];
            Vector3 p2 = path[segment + 1];
            Vector3 p3 = path[Math.Min(segment + 2, segments)];
            return new Vector3(CatmullRom(p0.x, p1.x, p2.x, p3.x, t), CatmullRom(p0.y, p1.y, p2.y, p3.y, t), CatmullRom(p0.z, p1.z, p2.z, p3.z, t));
        }

        private static float CatmullRom(float p0, float p1, float p2, float p3, float t)
        {
            float t2 = t * t;
            float t3 = t2 * t;
            return 0.5f * (2f * p1 + (p2 - p0) * t + (2f * p0 - 5f * p1 + 4f * p2 - p3) * t2 + (3f * p1 - p0 - 3f * p2 + p3) * t3);
        }

        private static float Distance(Vector3 a, Vector3 b)
        {
            float dx = a.x - b.x;
            float dy = a.y - b.y;
            float dz = a.z - b.z;
            return (float)Math.Sqrt(dx * dx + dy * dy + dz * dz);
        }
    }
}
