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
    public enum RenderTextureFormat { ARGB32 = 0, Depth = 1, ARGBHalf = 2, Default = 7 }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
        /// <summary>
        /// Always reports R8G8B8A8_SRGB in this stub, whatever format was asked for; Unity reports
        /// the texture's actual format.
        /// </summary>
        public GraphicsFormat graphicsFormat { get { return GraphicsFormat.R8G8B8A8_SRGB; } }
    }

    public sealed class Texture2D : Texture
    {
        Color32[] m_Pixels;

        static Texture2D s_White;
        /// <summary>A white texture of 4 by 4 pixels.</summary>
        public static Texture2D whiteTexture { get { if (s_White == null) s_White = White(); return s_White; } }

        static Texture2D White()
        {
            var texture = new Texture2D(4, 4) { name = "White" };
            for (int i = 0; i < texture.m_Pixels.Length; i++) texture.m_Pixels[i] = new Color32(255, 255, 255, 255);
            return texture;
        }

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) {}
        /// <summary>
        /// Here textureFormat and mipChain are ignored and the pixels are always held as Color32,
        /// one per pixel with no mip levels; Unity honours both arguments.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            Resize(width, height);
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
        public NativeArray<T> GetRawTextureData<T>() where T : struct
        {
            // In Unity, GetRawTextureData<T> reinterprets the raw data as any struct type; this
            // stub throws for anything but Color32.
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
        /// <summary>
        /// Does nothing in this stub; Unity uploads the changed pixels to the GPU here.
        /// </summary>
        public void Apply() {}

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
        /// <summary>
        /// The depth and format arguments are ignored in this stub, Create always returns true and
        /// Release does nothing; Unity allocates and frees a GPU resource in these calls.
        /// </summary>
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format) { this.width = width; this.height = height; }
        public bool Create() { return true; }
        public void Release() {}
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
        /// <summary>
        /// Unlike Unity, this stub ignores format and rowBytes and expects a byte[] of tightly
        /// packed RGBA rows, width times 4 bytes each.
        /// </summary>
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
        /// <summary>
        /// The markNonReadable argument is ignored in this stub; in Unity it drops the CPU copy of
        /// the pixels after upload.
        /// </summary>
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
        /// <summary>
        /// The file is written at once in this stub; Unity captures the screenshot at the end of
        /// the frame, so the file may not exist right after the call.
        /// </summary>
        public static void CaptureScreenshot(string filename, int superSize)
        {
            File.WriteAllBytes(filename, CaptureScreenshotAsTexture(superSize).EncodeToPNG());
        }
    }

    /// <summary>The immediate-mode GUI: nothing is drawn here, and OnGUI is not called.</summary>
    public static class GUI
    {
        public static Color color = Color.white;
        public static void DrawTexture(Rect position, Texture image) {}
    }

    public sealed class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Rect textureRect { get { return rect; } }
        public Vector4 border { get; private set; }

        /// <summary>A sprite of the rect of texture (pivot and the rest matter to drawing alone).</summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { texture = texture, rect = rect }; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public string sortingLayerName = "Default";
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    /// <summary>Orthographic cameras only, as in this 2D game.</summary>
    public sealed class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public Rect rect = new Rect(0f, 0f, 1f, 1f);
        /// <summary>The layers the camera sees.</summary>
        public int cullingMask = -1;
        public RenderTexture targetTexture;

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
    }

    public static class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawLine(Vector3 from, Vector3 to) {}
        public static void DrawWireSphere(Vector3 center, float radius) {}
        public static void DrawIcon(Vector3 center, string name) {}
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
        /// <summary>
        /// This stub has no Length or Dispose; Unity's NativeArray has both.
        /// </summary>
        internal NativeArray(T[] array) { m_Array = array; }
        public T this[int index] { get { return m_Array[index]; } set { m_Array[index] = value; } }
        public System.Collections.Generic.IEnumerator<T> GetEnumerator() { return ((System.Collections.Generic.IEnumerable<T>)m_Array).GetEnumerator(); }
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return m_Array.GetEnumerator(); }
    }
}
