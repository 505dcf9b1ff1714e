// Stand-in for Unity's rendering objects (Renderer, MeshRenderer, Material, Shader, Texture,
// Texture2D, Camera): they keep their settings; nothing is drawn.
namespace UnityEngine
{
    public abstract class Renderer : Component
    {
        private bool mEnabled = true;
        private Material mMaterial;

        public bool enabled
        {
            get { return mEnabled; }
            set { mEnabled = value; }
        }

        public Material material
        {
            get
            {
                if (mMaterial == null)
                {
                    mMaterial = new Material((Shader)null);
                }
                return mMaterial;
            }
            set { mMaterial = value; }
        }

        public Material[] materials
        {
            get { return new Material[] { material }; }
            set { mMaterial = value != null && value.Length > 0 ? value[0] : null; }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public sealed class Shader : Object
    {
        public static Shader Find(string name)
        {
            Shader s = new Shader();
            s.name = name;
            return s;
        }
    }

    public class Material : Object
    {
        private Shader mShader;
        private Color mColor = Color.white;
        private int mRenderQueue = -1;

        public Material(Shader shader)
        {
            mShader = shader;
        }

        public Material(Material source)
        {
            if (source != null)
            {
                mShader = source.mShader;
                mColor = source.mColor;
                mRenderQueue = source.mRenderQueue;
                name = source.name;
            }
        }

        private Material()
        {
        }

        public Shader shader
        {
            get { return mShader; }
            set { mShader = value; }
        }

        public Color color
        {
            get { return mColor; }
            set { mColor = value; }
        }

        public int renderQueue
        {
            get { return mRenderQueue; }
            set { mRenderQueue = value; }
        }
    }

    public abstract class Texture : Object
    {
        public virtual int width
        {
            get { return 0; }
            set { }
        }

        public virtual int height
        {
            get { return 0; }
            set { }
        }
    }

    public sealed class Texture2D : Texture
    {
        private int mWidth;
        private int mHeight;

        public Texture2D(int width, int height)
        {
            mWidth = width;
            mHeight = height;
        }

        private Texture2D()
        {
        }

        public override int width
        {
            get { return mWidth; }
            set { mWidth = value; }
        }

        public override int height
        {
            get { return mHeight; }
            set { mHeight = value; }
        }

        public void Apply()
        {
        }
    }

    public sealed class Camera : Behaviour
    {
        private float mOrthographicSize = 1f;
        private float mDepth;
        private bool mOrthographic;

        public static Camera main
        {
            get
            {
                foreach (Object o in Engine.FindObjects(typeof(Camera)))
                {
                    Camera c = (Camera)o;
                    if (c.enabled && c.gameObject.CompareTag("MainCamera"))
                    {
                        return c;
                    }
                }
                return null;
            }
        }

        public float orthographicSize
        {
            get { return mOrthographicSize; }
            set { mOrthographicSize = value; }
        }

        public bool orthographic
        {
            get { return mOrthographic; }
            set { mOrthographic = value; }
        }

        public float depth
        {
            get { return mDepth; }
            set { mDepth = value; }
        }
    }
}
