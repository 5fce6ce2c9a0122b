// Stand-in for Unity's cameras, screen, sprites and textures (UnityEngine). Nothing is drawn: a
// screen or render texture holds the camera's background colour, and the host prints sprites and
// texts as text. PNG encoding and decoding hand on to StbImageWriteSharp and StbImageSharp.
using System;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Screen
    {
        /// <summary>
        /// Fixed, writable fields in this stub; in Unity, Screen.width and Screen.height are
        /// read-only properties giving the current window size in pixels.
        /// </summary>
        public static int width = 1080, height = 1920;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public Color backgroundColor;
        public RenderTexture targetTexture;

        /// <summary>The first active camera of the loaded scene.</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject g in Player.Objects)
                {
                    Camera c = g.GetComponent<Camera>();
                    // In this stub any enabled camera on an active object qualifies, whereas
                    // Unity's Camera.main returns only an enabled camera tagged MainCamera.
                    if (c != null && c.enabled && g.activeInHierarchy) return c;
                }
                return null;
            }
        }

        /// <summary>Orthographic: screen origin bottom left, the camera at the middle.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 p = transform.position;
            float aspect = Screen.width * 1f / Screen.height;
            return new Vector3(p.x + (position.x / Screen.width * 2 - 1) * orthographicSize * aspect,
                p.y + (position.y / Screen.height * 2 - 1) * orthographicSize, p.z + position.z);
        }

        /// <summary>
        /// Only copies the background colour into targetTexture, and does nothing without one;
        /// Unity's Render draws the scene.
        /// </summary>
        public void Render() { if (targetTexture != null) targetTexture.color = backgroundColor; }
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public enum TextureFormat { RGB24 = 3 }

    public class Texture2D : Texture
    {
        byte[] pixels;
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }
        internal Texture2D(int width, int height, byte[] rgba) : this(width, height) { pixels = rgba; }

        byte[] Pixels { get { return pixels ?? (pixels = Enumerable.Repeat((byte)255, width * height * 4).ToArray()); } }

        /// <summary>Reads the screen, or RenderTexture.active: nothing is drawn, so it is the camera's background colour.</summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
            Camera cam = Camera.main;
            Color c = RenderTexture.active != null ? RenderTexture.active.color : cam != null ? cam.backgroundColor : new Color(0, 0, 0);
            byte[] px = Pixels, rgba = { To(c.r), To(c.g), To(c.b), To(c.a) };
            for (int y = Math.Max(destY, 0); y < Math.Min(destY + (int)source.height, height); y++)
                for (int x = Math.Max(destX, 0); x < Math.Min(destX + (int)source.width, width); x++)
                    Array.Copy(rgba, 0, px, (y * width + x) * 4, 4);
        }
        static byte To(float f) { return (byte)Math.Round(Math.Clamp(f, 0, 1) * 255); }

        public void Apply() { }

        public byte[] EncodeToPNG()
        {
            MemoryStream stream = new MemoryStream();
            new StbImageWriteSharp.ImageWriter().WritePng(Pixels, width, height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, stream);
            return stream.ToArray();
        }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active;
        internal Color color;
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
    }

    public class Sprite : Object
    {
        public Rect rect { get; private set; }
        public float pixelsPerUnit { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { rect = rect, pixelsPerUnit = 100, name = texture.name };
        }
    }

    public class Renderer : Component
    {
        internal virtual Vector2 Size { get { return Vector2.zero; } }
        /// <summary>The sprite's size times the lossy scale, centred on the object.</summary>
        public Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                // Rotation is ignored here, whereas Unity's bounds are the world-space box around
                // the rotated sprite.
                return new Bounds(transform.position, new Vector3(Math.Abs(Size.x * s.x), Math.Abs(Size.y * s.y), 0));
            }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        internal override Vector2 Size { get { return sprite == null ? Vector2.zero : sprite.rect.size / sprite.pixelsPerUnit; } }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
    }

    public class Image : Behaviour
    {
        public Sprite sprite, overrideSprite;
    }
}
