// Stand-in for Unity's UnityEngine.Rect: an axis-aligned rectangle (x, y, width, height).
using System;

namespace UnityEngine
{
    /// <summary>
    /// Stores x, y, width and height and compares them exactly with ==; unlike Unity's Rect, it
    /// exposes y only through position.
    /// </summary>
    [Serializable]
    public struct Rect : IEquatable<Rect>
    {
        private float mX;
        private float mY;
        private float mWidth;
        private float mHeight;

        public float x { get { return mX; } set { mX = value; } }
        public float width { get { return mWidth; } set { mWidth = value; } }
        public float height { get { return mHeight; } set { mHeight = value; } }

        public Vector2 position
        {
            get { return new Vector2(mX, mY); }
            set { mX = value.x; mY = value.y; }
        }

        public static bool operator ==(Rect a, Rect b)
        {
            return a.mX == b.mX && a.mY == b.mY && a.mWidth == b.mWidth && a.mHeight == b.mHeight;
        }

        public static bool operator !=(Rect a, Rect b)
        {
            return !(a == b);
        }

        public bool Equals(Rect other)
        {
            return this == other;
        }

        public override bool Equals(object other)
        {
            return other is Rect r && Equals(r);
        }

        public override int GetHashCode()
        {
            return mX.GetHashCode() ^ (mWidth.GetHashCode() << 2) ^ (mY.GetHashCode() >> 2) ^ (mHeight.GetHashCode() >> 1);
        }

        public override string ToString()
        {
            return string.Format("(x:{0:F2}, y:{1:F2}, width:{2:F2}, height:{3:F2})", mX, mY, mWidth, mHeight);
        }
    }
}
