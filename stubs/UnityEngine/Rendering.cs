// Plain stand-in for Unity 5's rendering classes, written for this project. Nothing is drawn:
// renderers, materials, textures, sprites, text meshes and cameras only hold their data.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Shader : Object
    {
        static readonly Dictionary<string, Shader> sShaders = new Dictionary<string, Shader>();
        Shader() { }

        public static Shader Find(string name)
        {
            // An unknown name makes and keeps a new empty Shader, unlike Unity, whose Shader.Find
            // returns null for a shader it can't find.
            if (!sShaders.TryGetValue(name, out var s)) sShaders[name] = s = new Shader { mName = name };
            return s;
        }

        internal static void ResetState() => sShaders.Clear();
    }

    public class Material : Object
    {
        Dictionary<string, Color> mColors = new Dictionary<string, Color>();

        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source)
        {
            shader = source.shader;
            mainTexture = source.mainTexture;
            mName = source.mName;
            mColors = new Dictionary<string, Color>(source.mColors);
        }

        public Shader shader { get; set; }
        public Texture mainTexture { get; set; }
        public Color color { get => mColors.TryGetValue("_Color", out var c) ? c : Color.white; set => mColors["_Color"] = value; }
        public void SetColor(string propertyName, Color color) => mColors[propertyName] = color;

        internal override void OnCloned() => mColors = new Dictionary<string, Color>(mColors);
    }

    public class Texture : Object
    {
        internal int mWidth, mHeight;
        public virtual int width => mWidth;
        public virtual int height => mHeight;
    }

    public enum TextureFormat { ARGB32 = 5 }

    public sealed class Texture2D : Texture
    {
        Color32[] mPixels;

        public Texture2D(int width, int height) { mWidth = width; mHeight = height; mPixels = new Color32[width * height]; }
        /// <summary>
        /// Format and mipmap are ignored, unlike Unity, which uses them to set the pixel layout and
        /// build mip levels.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }

        /// <summary>
        /// Takes any array length without a check, unlike Unity, which reports an error when the
        /// count doesn't match width times height.
        /// </summary>
        public void SetPixels32(Color32[] colors) => mPixels = (Color32[])colors.Clone();
        /// <summary>
        /// Does nothing, unlike Unity, which uploads the pixels to the GPU.
        /// </summary>
        public void Apply() { }
        /// <summary>
        /// Always returns an empty array, unlike Unity, which returns the texture's PNG-encoded
        /// bytes.
        /// </summary>
        public byte[] EncodeToPNG() => new byte[0];

        internal override void OnCloned() => mPixels = (Color32[])mPixels.Clone();
    }

    public sealed class Sprite : Object
    {
        Sprite() { }
        public Texture2D texture { get; private set; }
        /// <summary>
        /// Rect and pivot are ignored, unlike Unity, which keeps them for the sprite's area and
        /// origin.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture };
    }

    public sealed class MaterialPropertyBlock
    {
        internal readonly Dictionary<string, Texture> mTextures = new Dictionary<string, Texture>();
        public void AddTexture(string name, Texture value) => mTextures[name] = value;
    }

    public sealed class Font : Object
    {
        public Material material { get; set; }
    }

    // Unity's rule: reading material/materials gives this renderer its own copies ("name (Instance)")
    // of the materials it shares, made once; sharedMaterial(s) never copy.
    public class Renderer : Component
    {
        [SerializeField] bool mEnabled = true;
        [SerializeField] Material[] mMaterials = new Material[0];
        [SerializeField] int mSortingOrder;
        readonly HashSet<Material> mOwned = new HashSet<Material>(ReferenceEqualityComparer.Instance);
        MaterialPropertyBlock mBlock;

        public bool enabled { get => mEnabled; set => mEnabled = value; }
        public int sortingOrder { get => mSortingOrder; set => mSortingOrder = value; }

        public Material sharedMaterial
        {
            get => mMaterials.Length > 0 ? mMaterials[0] : null;
            set { if (mMaterials.Length == 0) mMaterials = new Material[1]; mMaterials[0] = value; }
        }

        public Material[] sharedMaterials
        {
            get => (Material[])mMaterials.Clone();
            set => mMaterials = value == null ? new Material[0] : (Material[])value.Clone();
        }

        public Material material
        {
            get => mMaterials.Length > 0 ? Own(0) : null;
            set => sharedMaterial = value;
        }

        public Material[] materials
        {
            get { for (int i = 0; i < mMaterials.Length; i++) Own(i); return (Material[])mMaterials.Clone(); }
            set => sharedMaterials = value;
        }

        Material Own(int i)
        {
            var m = mMaterials[i];
            if (m == null || mOwned.Contains(m)) return m;
            m = new Material(m) { mName = m.mName + " (Instance)" };
            mOwned.Add(m);
            return mMaterials[i] = m;
        }

        public void SetPropertyBlock(MaterialPropertyBlock properties)
        {
            mBlock = new MaterialPropertyBlock();
            if (properties != null) foreach (var kv in properties.mTextures) mBlock.mTextures[kv.Key] = kv.Value;
        }
    }

    public class MeshRenderer : Renderer { }

    public class TrailRenderer : Renderer { }

    public sealed class SpriteRenderer : Renderer
    {
        [SerializeField] Sprite mSprite;
        [SerializeField] Color mColor = Color.white;
        public Sprite sprite { get => mSprite; set => mSprite = value; }
        public Color color { get => mColor; set => mColor = value; }
    }

    public sealed class TextMesh : Component
    {
        [SerializeField] string mText = "";
        [SerializeField] Color mColor = Color.white;
        [SerializeField] Font mFont;
        public string text { get => mText; set => mText = value; }
        public Color color { get => mColor; set => mColor = value; }
        public Font font { get => mFont; set => mFont = value; }
    }

    public sealed class Projector : Behaviour
    {
        [SerializeField] float mOrthographicSize = 10f;
        public float orthographicSize { get => mOrthographicSize; set => mOrthographicSize = value; }
    }

    public sealed class Camera : Behaviour
    {
        [SerializeField] float mOrthographicSize = 5f;
        [SerializeField] float mFieldOfView = 60f;
        [SerializeField] Color mBackgroundColor = new Color(0.192f, 0.302f, 0.475f, 0f);
        [SerializeField] int mCullingMask = -1;
        [SerializeField] float mDepth;
        [SerializeField] float mAspect;

        public float orthographicSize { get => mOrthographicSize; set => mOrthographicSize = value; }
        public float fieldOfView { get => mFieldOfView; set => mFieldOfView = value; }
        public Color backgroundColor { get => mBackgroundColor; set => mBackgroundColor = value; }
        public int cullingMask { get => mCullingMask; set => mCullingMask = value; }
        public float depth { get => mDepth; set => mDepth = value; }
        // Screen width / height unless set.
        public float aspect { get => mAspect > 0f ? mAspect : (float)Screen.width / Screen.height; set => mAspect = value; }

        // The first enabled camera on an active scene object tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (var go in Engine.sScene)
                    if (!go.mDestroyed && go.mTag == "MainCamera" && go.activeInHierarchy)
                        foreach (var c in go.mComponents)
                            if (c is Camera cam && !cam.mDestroyed && cam.mEnabled) return cam;
                return null;
            }
        }
    }
}
