// Stand-in for Unity's rendering objects (Renderer, MeshRenderer, Material, Shader, Texture,
// Texture2D, Camera): they keep their settings; nothing is drawn.
namespace UnityEngine
{
    /// <summary>
    /// Rendering objects keep their settings only. Renderer.material creates a shaderless Material
    /// the first time it is read, and materials always wraps that single material, whereas Unity
    /// keeps a full array.
    /// </summary>
    public abstract class Renderer : Component
    {
        private Material mMaterial;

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

        private Material()
        {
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
    }

    public sealed class Camera : Behaviour
    {
        private float mOrthographicSize = 1f;
        public float orthographicSize
        {
            get { return mOrthographicSize; }
            set { mOrthographicSize = value; }
        }
    }
}
