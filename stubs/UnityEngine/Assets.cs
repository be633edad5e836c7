// Stand-in for Unity's Texture2D, Sprite, TextAsset, Resources, ScreenCapture, Debug, Canvas and the
// inspector attributes. Images are decoded with StbImageSharp and encoded with StbImageWriteSharp.
using System;
using System.IO;
using StbImageSharp;
using StbImageWriteSharp;

namespace UnityEngine
{
    public class Texture2D : Object
    {
        private Color32[] pixels;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new Color32[width * height];
        }

        public int width { get; private set; }
        public int height { get; private set; }

        public Color32[] GetPixels32() => (Color32[])pixels.Clone();

        public void SetPixels32(Color32[] colors) => pixels = (Color32[])colors.Clone();

        public void Apply()
        {
        }

        public bool LoadImage(byte[] data)
        {
            ImageResult image;
            try
            {
                image = ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
            }
            catch (Exception)
            {
                return false;
            }
            width = image.Width;
            height = image.Height;
            pixels = new Color32[width * height];
            for (int i = 0; i < pixels.Length; i++)
            {
                pixels[i] = new Color32 { r = image.Data[i * 4], g = image.Data[i * 4 + 1], b = image.Data[i * 4 + 2], a = image.Data[i * 4 + 3] };
            }
            return true;
        }

        public byte[] EncodeToJPG(int quality)
        {
            var data = new byte[pixels.Length * 4];
            for (int i = 0; i < pixels.Length; i++)
            {
                data[i * 4] = pixels[i].r;
                data[i * 4 + 1] = pixels[i].g;
                data[i * 4 + 2] = pixels[i].b;
                data[i * 4 + 3] = pixels[i].a;
            }
            using var stream = new MemoryStream();
            new ImageWriter().WriteJpg(data, width, height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, stream, quality);
            return stream.ToArray();
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture };
    }

    public class TextAsset : Object
    {
        public byte[] bytes { get; internal set; }
    }

    public static class Resources
    {
        /// <summary>Reads Resources/&lt;path&gt;.bytes beside the program; null when there is none.</summary>
        public static T Load<T>(string path) where T : Object
        {
            var file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".bytes");
            return File.Exists(file) ? new TextAsset { bytes = File.ReadAllBytes(file), name = Path.GetFileName(path) } as T : null;
        }
    }

    public static class ScreenCapture
    {
        /// <summary>No renderer here: writes a blank PNG of the screen's size.</summary>
        public static void CaptureScreenshot(string filename)
        {
            const int width = 720, height = 1280;
            using var stream = File.Create(filename);
            new ImageWriter().WritePng(new byte[width * height * 3], width, height, StbImageWriteSharp.ColorComponents.RedGreenBlue, stream);
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Canvas
    {
        public static void ForceUpdateCanvases()
        {
        }
    }

    public class PropertyAttribute : Attribute
    {
    }

    public class SerializeField : Attribute
    {
    }

    public class HeaderAttribute : PropertyAttribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    public class SpaceAttribute : PropertyAttribute
    {
    }

    public class TextAreaAttribute : PropertyAttribute
    {
    }

    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
    }
}
