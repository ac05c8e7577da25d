// Stands in for Unity's rendering and physics components and assets (Renderer, Material, Texture, ParticleSystem, Collider, Rigidbody...): they keep their settings and draw or simulate nothing.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        Material materialValue;
        // Whether materialValue is this renderer's own; a copy of the object shares the original's.
        [System.NonSerialized] bool ownMaterial;

        public bool enabled { get; set; } = true;

        // The renderer's own material, as in Unity: first use copies the shared one (blank if none).
        public Material material
        {
            get
            {
                if (!ownMaterial) materialValue = materialValue == null ? new Material() : (Material)Instantiate(materialValue);
                ownMaterial = true;
                return materialValue;
            }
            set { materialValue = value; ownMaterial = true; }
        }
    }

    public class MeshRenderer : Renderer { }

    public sealed class MeshFilter : Component { }

    public class Material : Object
    {
        public Shader shader { get; set; }
        public Color color { get; set; } = new Color(1, 1, 1);
        public Texture mainTexture { get; internal set; }
        public Vector2 mainTextureOffset { get; set; }
        readonly Dictionary<string, object> properties = new Dictionary<string, object>();

        public void SetTextureOffset(string propertyName, Vector2 offset)
        {
            if (propertyName == "_MainTex") mainTextureOffset = offset; else properties[propertyName + "_Offset"] = offset;
        }

        public void SetFloat(string propertyName, float value) { properties[propertyName] = value; }
    }

    public sealed class Shader : Object
    {
        // Every shader name is found.
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Texture : Object
    {
        public int width { get; internal set; }
        public int height { get; internal set; }
    }

    public sealed class Texture2D : Texture
    {
        readonly Color[] pixels;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }

        public void SetPixel(int x, int y, Color color) { pixels[y * width + x] = color; }

        // Uploads the pixels to the graphics card in Unity; nothing to do here.
        public void Apply() { }
    }

    public sealed class Font : Object { }

    public sealed class ParticleSystem : Component
    {
        // Seconds a play lasts; it plays on awake, as Unity's default.
        public float duration = 1;
        float played;

        public bool isPlaying { get; private set; } = true;

        public void Play() { isPlaying = true; played = 0; }

        internal override void EngineUpdate()
        {
            if (isPlaying && (played += Time.deltaTime) >= duration) isPlaying = false;
        }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;

        // The world box: the local box scaled by the object's scale, around its position.
        public Bounds bounds
        {
            get
            {
                Vector3 s = Vector3.Scale(localSize, transform.lossyScale);
                return new Bounds(transform.position, new Vector3(System.Math.Abs(s.x), System.Math.Abs(s.y), System.Math.Abs(s.z)));
            }
        }

        internal virtual Vector3 localSize { get { return Vector3.one; } }

        internal override bool isEnabled { get { return enabled; } }
    }

    public sealed class BoxCollider : Collider
    {
        public Vector3 size { get; set; } = Vector3.one;

        internal override Vector3 localSize { get { return size; } }
    }

    // No physics engine: bodies stay where they are.
    public sealed class Rigidbody : Component
    {
        public void WakeUp() { }
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius) { }
    }
}
