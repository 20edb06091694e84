// Stand-in for Unity's rendering types (camera, lights, renderers, materials, textures, meshes), plain holders; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum FilterMode { Point, Bilinear, Trilinear }
    public enum RenderTextureFormat { ARGB32 = 0, RGB565 = 4 }

    public class Texture : Object
    {
        public int width;
        public int height;
        public FilterMode filterMode = FilterMode.Bilinear;
    }

    public class Texture2D : Texture { }
    public class Cubemap : Texture { }

    public class RenderTexture : Texture
    {
        public int depth;
        public RenderTextureFormat format;
        public bool generateMips;

        public RenderTexture() { }
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
        {
            this.width = width; this.height = height; this.depth = depth; this.format = format;
        }

        /// <summary>
        /// Allocates nothing and always reports success in this stub, unlike Unity, which creates
        /// the GPU texture and can fail.
        /// </summary>
        public bool Create() { return true; }
        public void Release() { }
        public void DiscardContents() { }
    }

    public class Sprite : Object
    {
        public Texture2D texture;
        public Rect rect;
        public Vector2 pivot;

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, rect = rect, pivot = pivot };
        }
    }

    public class Font : Object { }

    public class Shader : Object
    {
        public static int globalMaximumLOD = int.MaxValue;
        public static readonly Dictionary<string, object> globals = new Dictionary<string, object>();
        public static void SetGlobalVector(string name, Vector4 value) { globals[name] = value; }
        public static void SetGlobalColor(string name, Color value) { globals[name] = value; }
        public static void SetGlobalTexture(string name, Texture value) { globals[name] = value; }
    }

    public class Material : Object
    {
        public readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public int renderQueue = -1;
        public Color color { get { object c; return values.TryGetValue("_Color", out c) ? (Color)c : Color.white; } set { values["_Color"] = value; } }
        public void SetColor(string name, Color value) { values[name] = value; }
        public void SetFloat(string name, float value) { values[name] = value; }
        public void SetTexture(string name, Texture value) { values[name] = value; }
        public void SetMatrix(string name, Matrix4x4 value) { values[name] = value; }
        public void SetTextureScale(string name, Vector2 value) { values[name + "_ST.scale"] = value; }
        public void SetTextureOffset(string name, Vector2 value) { values[name + "_ST.offset"] = value; }
    }

    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        public Vector2[] uv = new Vector2[0];
        public int[] triangles = new int[0];
    }

    public class Renderer : Component
    {
        Material m_Material;
        public bool enabled = true;
        /// <summary>
        /// Keeps whatever is set in this stub, unlike Unity, which sets it from whether any camera
        /// renders the object.
        /// </summary>
        public bool isVisible;
        public int sortingOrder;
        public int lightmapIndex = -1;
        public Vector4 lightmapScaleOffset = new Vector4(1f, 1f, 0f, 0f);
        public Material material { get { return m_Material ?? (m_Material = new Material()); } set { m_Material = value; } }
        /// <summary>
        /// A new one-element array holding material in this stub, unlike Unity, which returns every
        /// material slot of the renderer.
        /// </summary>
        public Material[] materials { get { return new[] { material }; } }
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class TextMesh : Component
    {
        public string text = "";
        public Font font;
        public Color color = Color.white;
    }

    public class ParticleSystem : Component
    {
        public Color startColor = Color.white;
    }

    public class Light : Behaviour { }

    public class Camera : Behaviour
    {
        public delegate void CameraCallback(Camera cam);
        public static CameraCallback onPreCull;
        public static CameraCallback onPreRender;

        public float fieldOfView = 60f;
        public RenderTexture targetTexture;
        public int eventMask = -1;

        public static Camera main
        {
            get
            {
                foreach (Camera c in FindObjectsOfType<Camera>()) if (c.enabled && c.CompareTag("MainCamera")) return c;
                return null;
            }
        }

        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            // Scales by the full screen size in this stub, ignoring the camera's viewport rect
            // that Unity's version uses.
            return new Vector3(position.x / Screen.width, position.y / Screen.height, position.z);
        }

        public void ResetWorldToCameraMatrix() { }
        public void ResetProjectionMatrix() { }
    }
}
