// Stand-in for Unity's rendering classes (Unity is not available here): Camera with the
// orthographic screen/viewport/world conversions, textures that hold pixels (JPEG and PNG through
// the StbImageWriteSharp and StbImageSharp packages), sprites and renderers that hold their fields,
// ScreenCapture (a blank texture of screen size, as there is no renderer) and Gizmos (nothing is
// drawn). Written from Unity's documented behaviour for this project.
using System;
using System.IO;
using System.Linq;
using Unity.Collections;
using UnityEngine.Experimental.Rendering;

namespace UnityEngine
{
    public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }
    public enum FilterMode { Point = 0, Bilinear = 1, Trilinear = 2 }
    public enum TextureWrapMode { Repeat = 0, Clamp = 1, Mirror = 2, MirrorOnce = 3 }
    public enum RenderTextureFormat { ARGB32 = 0, Depth = 1, ARGBHalf = 2, Default = 7 }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
        public TextureWrapMode wrapMode { get; set; }
        public GraphicsFormat graphicsFormat { get { return GraphicsFormat.R8G8B8A8_SRGB; } }
    }

    public sealed class Texture2D : Texture
    {
        Color32[] m_Pixels;
        public TextureFormat format { get; private set; } = TextureFormat.RGBA32;
        public bool isReadable { get { return true; } }

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) {}
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            Resize(width, height);
            format = textureFormat;
        }

        void Resize(int w, int h)
        {
            base.width = w;
            base.height = h;
            m_Pixels = new Color32[Math.Max(0, w * h)];
        }

        public Color GetPixel(int x, int y)
        {
            x = Mathf.Clamp(x, 0, width - 1);
            y = Mathf.Clamp(y, 0, height - 1);
            return m_Pixels[y * width + x];
        }
        public void SetPixel(int x, int y, Color color)
        {
            if (x < 0 || y < 0 || x >= width || y >= height) return;
            m_Pixels[y * width + x] = color;
        }
        public Color[] GetPixels() { return m_Pixels.Select(p => (Color)p).ToArray(); }
        public void SetPixels(Color[] colors) { for (int i = 0; i < m_Pixels.Length && i < colors.Length; i++) m_Pixels[i] = colors[i]; }
        public Color32[] GetPixels32() { return (Color32[])m_Pixels.Clone(); }
        public void SetPixels32(Color32[] colors) { Array.Copy(colors, m_Pixels, Math.Min(colors.Length, m_Pixels.Length)); }
        public NativeArray<T> GetRawTextureData<T>() where T : struct
        {
            if (typeof(T) != typeof(Color32)) throw new NotSupportedException("Only Color32 texture data is held here.");
            return new NativeArray<T>((T[])(object)m_Pixels);
        }
        public byte[] GetRawTextureData()
        {
            var bytes = new byte[m_Pixels.Length * 4];
            for (int i = 0; i < m_Pixels.Length; i++)
            {
                bytes[i * 4] = m_Pixels[i].r; bytes[i * 4 + 1] = m_Pixels[i].g; bytes[i * 4 + 2] = m_Pixels[i].b; bytes[i * 4 + 3] = m_Pixels[i].a;
            }
            return bytes;
        }
        public void Apply() {}
        public void Apply(bool updateMipmaps, bool makeNoLongerReadable = false) {}

        internal void Set_Rgba(int w, int h, byte[] rgba, bool flip_rows)
        {
            Resize(w, h);
            for (int y = 0; y < h; y++)
            {
                int source_row = flip_rows ? h - 1 - y : y;
                for (int x = 0; x < w; x++)
                {
                    int i = (source_row * w + x) * 4;
                    m_Pixels[y * w + x] = new Color32(rgba[i], rgba[i + 1], rgba[i + 2], rgba[i + 3]);
                }
            }
        }
    }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format) { this.width = width; this.height = height; }
        public bool Create() { return true; }
        public void Release() {}
        public bool IsCreated() { return true; }
    }

    /// <summary>Image files: rows run bottom-up in a texture and top-down in a file.</summary>
    public static class ImageConversion
    {
        public static byte[] EncodeToPNG(this Texture2D tex)
        {
            using (var stream = new MemoryStream())
            {
                new StbImageWriteSharp.ImageWriter().WritePng(Top_Down(tex.GetRawTextureData(), tex.width, tex.height), tex.width, tex.height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, stream);
                return stream.ToArray();
            }
        }
        public static byte[] EncodeToJPG(this Texture2D tex, int quality = 75)
        {
            return EncodeArrayToJPG(tex.GetRawTextureData(), tex.graphicsFormat, (uint)tex.width, (uint)tex.height, 0, quality);
        }
        public static byte[] EncodeArrayToJPG(Array array, GraphicsFormat format, uint width, uint height, uint rowBytes = 0, int quality = 75)
        {
            using (var stream = new MemoryStream())
            {
                var rgba = Top_Down((byte[])array, (int)width, (int)height);
                new StbImageWriteSharp.ImageWriter().WriteJpg(rgba, (int)width, (int)height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, stream, quality);
                return stream.ToArray();
            }
        }
        public static bool LoadImage(this Texture2D tex, byte[] data) { return LoadImage(tex, data, false); }
        public static bool LoadImage(this Texture2D tex, byte[] data, bool markNonReadable)
        {
            try
            {
                var image = StbImageSharp.ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
                tex.Set_Rgba(image.Width, image.Height, image.Data, true);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
        static byte[] Top_Down(byte[] rgba, int width, int height)
        {
            var flipped = new byte[rgba.Length];
            int row = width * 4;
            for (int y = 0; y < height; y++) Array.Copy(rgba, (height - 1 - y) * row, flipped, y * row, row);
            return flipped;
        }
    }

    public static class ScreenCapture
    {
        public static Texture2D CaptureScreenshotAsTexture() { return CaptureScreenshotAsTexture(1); }
        public static Texture2D CaptureScreenshotAsTexture(int superSize)
        {
            return new Texture2D(Screen.width * Math.Max(1, superSize), Screen.height * Math.Max(1, superSize));
        }
        public static void CaptureScreenshot(string filename) { CaptureScreenshot(filename, 1); }
        public static void CaptureScreenshot(string filename, int superSize)
        {
            File.WriteAllBytes(filename, CaptureScreenshotAsTexture(superSize).EncodeToPNG());
        }
    }

    public sealed class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Rect textureRect { get { return rect; } }
        public Vector2 pivot { get; private set; }
        public Vector4 border { get; private set; }
        public float pixelsPerUnit { get; private set; } = 100f;
        public Bounds bounds { get { return new Bounds(Vector3.zero, new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0f)); } }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
        {
            return Create(texture, rect, pivot, pixelsPerUnit, Vector4.zero);
        }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, Vector4 border)
        {
            return new Sprite { texture = texture, rect = rect, pivot = pivot, pixelsPerUnit = pixelsPerUnit, border = border, name = texture != null ? texture.name : "" };
        }
    }

    public class Material : Object
    {
        public Color color = Color.white;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public string sortingLayerName = "Default";
        public int sortingOrder;
        public Material material;
        public Material sharedMaterial;
        public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX;
        public bool flipY;
        public Bounds bounds
        {
            get
            {
                var size = sprite != null ? sprite.bounds.size : Vector3.zero;
                var scale = transform.lossyScale;
                return new Bounds(transform.position, new Vector3(size.x * Mathf.Abs(scale.x), size.y * Mathf.Abs(scale.y), 0f));
            }
        }
    }

    public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }

    /// <summary>Orthographic cameras only, as in this 2D game.</summary>
    public sealed class Camera : Behaviour
    {
        public bool orthographic = true;
        public float orthographicSize = 5f;
        public Rect rect = new Rect(0f, 0f, 1f, 1f);
        public RenderTexture targetTexture;
        public Color backgroundColor = Color.black;
        public int cullingMask = -1;
        public float depth;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000f;
        public CameraClearFlags clearFlags = CameraClearFlags.SolidColor;

        public static Camera main
        {
            get { return Engine.Active_Components<Camera>().FirstOrDefault(c => c.CompareTag("MainCamera")); }
        }

        public Rect pixelRect
        {
            get
            {
                float w = targetTexture != null ? targetTexture.width : Screen.width;
                float h = targetTexture != null ? targetTexture.height : Screen.height;
                return new Rect(rect.x * w, rect.y * h, rect.width * w, rect.height * h);
            }
        }
        public int pixelWidth { get { return (int)pixelRect.width; } }
        public int pixelHeight { get { return (int)pixelRect.height; } }
        public float aspect { get { var p = pixelRect; return p.height > 0f ? p.width / p.height : 1f; } }

        // Viewport (0..1 over the camera's rect) to world: the camera looks along +z at its position.
        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float half_height = orthographicSize, half_width = orthographicSize * aspect;
            var local = new Vector3((position.x - 0.5f) * 2f * half_width, (position.y - 0.5f) * 2f * half_height, position.z);
            return transform.position + transform.rotation * local;
        }
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            float half_height = orthographicSize, half_width = orthographicSize * aspect;
            var local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            return new Vector3(local.x / (2f * half_width) + 0.5f, local.y / (2f * half_height) + 0.5f, local.z);
        }
        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            var p = pixelRect;
            return new Vector3((position.x - p.x) / p.width, (position.y - p.y) / p.height, position.z);
        }
        public Vector3 ViewportToScreenPoint(Vector3 position)
        {
            var p = pixelRect;
            return new Vector3(p.x + position.x * p.width, p.y + position.y * p.height, position.z);
        }
        public Vector3 ScreenToWorldPoint(Vector3 position) { return ViewportToWorldPoint(ScreenToViewportPoint(position)); }
        public Vector3 WorldToScreenPoint(Vector3 position) { return ViewportToScreenPoint(WorldToViewportPoint(position)); }
        public void Render() {}
    }

    public static class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawLine(Vector3 from, Vector3 to) {}
        public static void DrawWireSphere(Vector3 center, float radius) {}
        public static void DrawSphere(Vector3 center, float radius) {}
        public static void DrawWireCube(Vector3 center, Vector3 size) {}
        public static void DrawCube(Vector3 center, Vector3 size) {}
        public static void DrawIcon(Vector3 center, string name) {}
        public static void DrawIcon(Vector3 center, string name, bool allowScaling) {}
    }
}

namespace UnityEngine.Experimental.Rendering
{
    public enum GraphicsFormat { None = 0, R8G8B8A8_SRGB = 8, R8G8B8A8_UNorm = 4 }
}

namespace Unity.Collections
{
    /// <summary>Stand-in for Unity.Collections.NativeArray: a view over a managed array.</summary>
    public struct NativeArray<T> : System.Collections.Generic.IEnumerable<T> where T : struct
    {
        readonly T[] m_Array;
        internal NativeArray(T[] array) { m_Array = array; }
        public int Length { get { return m_Array.Length; } }
        public T this[int index] { get { return m_Array[index]; } set { m_Array[index] = value; } }
        public T[] ToArray() { return (T[])m_Array.Clone(); }
        public void Dispose() {}
        public System.Collections.Generic.IEnumerator<T> GetEnumerator() { return ((System.Collections.Generic.IEnumerable<T>)m_Array).GetEnumerator(); }
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return m_Array.GetEnumerator(); }
    }
}
