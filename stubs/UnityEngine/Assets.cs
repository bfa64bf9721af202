// Stand-in for UnityEngine's TextAsset, Texture, Texture2D and Sprite; nothing is drawn, textures only hold pixels (engine stand-in, not the real engine).
using System;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] data;

        public TextAsset()
        {
            data = new byte[0];
        }

        public TextAsset(string text)
        {
            data = Encoding.UTF8.GetBytes(text);
        }

        internal TextAsset(string name, byte[] data)
        {
            this.name = name;
            this.data = data;
        }

        public byte[] bytes
        {
            get { return data; }
        }

        public string text
        {
            get { return Encoding.UTF8.GetString(data).TrimStart('\uFEFF'); }
        }

        public override string ToString()
        {
            return text;
        }
    }

    public enum TextureFormat
    {
        RGB24 = 3,
        RGBA32 = 4,
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }

        public virtual int height { get; set; }
    }

    public class Texture2D : Texture
    {
        Color[] pixels;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true)
        {
        }

        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            // The format and mipmap arguments are ignored in this stub; Unity keeps the format and
            // gives the texture mip levels when mipmap is true.
            Resize(width, height);
        }

        void Resize(int w, int h)
        {
            base.width = w;
            base.height = h;
            pixels = new Color[w * h];
        }

        public Color[] GetPixels()
        {
            return (Color[])pixels.Clone();
        }

        public void SetPixels(Color[] colors)
        {
            Array.Copy(colors, pixels, Math.Min(colors.Length, pixels.Length));
        }

        // The pixels are kept as set; there is no graphics copy to update.
        public void Apply(bool updateMipmaps = true, bool makeNoLongerReadable = false)
        {
        }

        // Nothing is rendered, so the screen reads as black.
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps = true)
        {
            for (int y = 0; y < (int)source.height; y++)
            {
                for (int x = 0; x < (int)source.width; x++)
                {
                    int px = destX + x;
                    int py = destY + y;
                    if (px < width && py < height)
                    {
                        pixels[py * width + px] = Color.black;
                    }
                }
            }
        }

        // Plain encoding of the pixels (width, height, then RGB bytes) that LoadImage reads back; not a real JPEG.
        public byte[] EncodeToJPG()
        {
            byte[] b = new byte[8 + pixels.Length * 3];
            BitConverter.GetBytes(width).CopyTo(b, 0);
            BitConverter.GetBytes(height).CopyTo(b, 4);
            for (int i = 0; i < pixels.Length; i++)
            {
                b[8 + i * 3] = ToByte(pixels[i].r);
                b[9 + i * 3] = ToByte(pixels[i].g);
                b[10 + i * 3] = ToByte(pixels[i].b);
            }
            return b;
        }

        static byte ToByte(float v)
        {
            return (byte)Math.Round(Math.Clamp(v, 0f, 1f) * 255f);
        }

        // Reads what EncodeToJPG wrote; for a PNG only its size is taken from the header.
        public bool LoadImage(byte[] data)
        {
            if (data == null || data.Length < 8)
            {
                return false;
            }
            if (data.Length >= 24 && data[0] == 0x89 && data[1] == (byte)'P' && data[2] == (byte)'N' && data[3] == (byte)'G')
            {
                Resize(BigEndian(data, 16), BigEndian(data, 20));
                return true;
            }
            int w = BitConverter.ToInt32(data, 0);
            int h = BitConverter.ToInt32(data, 4);
            if (w <= 0 || h <= 0 || data.Length != 8 + w * h * 3)
            {
                return false;
            }
            Resize(w, h);
            for (int i = 0; i < pixels.Length; i++)
            {
                pixels[i] = new Color(data[8 + i * 3] / 255f, data[9 + i * 3] / 255f, data[10 + i * 3] / 255f, 1f);
            }
            return true;
        }

        static int BigEndian(byte[] d, int at)
        {
            return (d[at] << 24) | (d[at + 1] << 16) | (d[at + 2] << 8) | d[at + 3];
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }

        public Rect rect { get; private set; }

        public Vector2 pivot { get; private set; }

        public float pixelsPerUnit { get; private set; } = 100f;

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            Sprite s = new Sprite();
            s.texture = texture;
            s.rect = rect;
            s.pivot = pivot;
            return s;
        }
    }
}
