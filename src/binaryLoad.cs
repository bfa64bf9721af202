using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Loads the game's loose files: data graphs saved with BinaryFormatter, png images and sounds
/// under the data folder. LoadType says where a file is: Resources under data/Resources, Auto and
/// Bundle directly under the data folder.
/// </summary>
public static class binaryLoad
{
    public enum LoadType
    {
        Auto,
        Resources,
        Bundle,
    }

    #region ファイル保存用関数

    /// <summary>
    /// A missing file gives null.
    /// </summary>
    public static object LoadFromBinaryFile(string path)
    {
        if (!File.Exists(path))
        {
            return null;
        }
        using (var file = new FileStream(path, FileMode.Open, FileAccess.Read))
        {
            var bf = new BinaryFormatter();
            return bf.Deserialize(file);
        }
    }

    public static T LoadFromBinaryFile<T>(string path) where T : class
    {
        return LoadFromBinaryFile(path) as T;
    }

    public static void SaveToBinaryFile(object obj, string path)
    {
        using (var file = new FileStream(path, FileMode.Create, FileAccess.Write))
        {
            var bf = new BinaryFormatter();
            bf.Serialize(file, obj);
        }
    }

    /// <summary>
    /// The graph is the bytes of a TextAsset in Resources.
    /// </summary>
    public static object LoadFromBinaryResources(string path)
    {
        var argdata = Resources.Load<TextAsset>(path);
        using (var mem = new MemoryStream(argdata.bytes))
        {
            var bf = new BinaryFormatter();
            return bf.Deserialize(mem);
        }
    }

    #endregion

    #region アセット

    public static T Load<T>(string fn) where T : UnityEngine.Object
    {
        return Load<T>(fn, LoadType.Auto);
    }

    /// <summary>
    /// fn carries its extension, e.g. "icons/sword.png". Images are read from the file; anything
    /// else (a TextAsset such as "x.jpg.bytes") is a Resources asset named without the last
    /// extension. Null when nothing is found.
    /// </summary>
    public static T Load<T>(string fn, LoadType md) where T : UnityEngine.Object
    {
        if (typeof(T) == typeof(Texture2D) || typeof(T) == typeof(Sprite))
        {
            byte[] b = ReadFile(fn, md);
            if (b == null)
            {
                return null;
            }
            Texture2D tex = Bytes2Texture(b);
            if (typeof(T) == typeof(Texture2D))
            {
                return tex as T;
            }
            return Texture2Sprite(tex, 0.5f, 0.5f) as T;
        }
        return Resources.Load<T>(Path.ChangeExtension(fn, null));
    }

    /// <summary>
    /// fn is without ".png". A missing image gives a blank sprite, so the caller always has one.
    /// </summary>
    public static Sprite loadPng2Sprite(string fn, float px, float py, LoadType md)
    {
        byte[] b = ReadFile(fn + ".png", md);
        Texture2D tex = b != null ? Bytes2Texture(b) : new Texture2D(2, 2);
        return Texture2Sprite(tex, px, py);
    }

    public static Sprite loadPng2Sprite(string fn, float px, float py)
    {
        return loadPng2Sprite(fn, px, py, LoadType.Auto);
    }

    public static Sprite loadPng2Sprite(string fn)
    {
        return loadPng2Sprite(fn, 0.5f, 0.5f, LoadType.Auto);
    }

    public static void updatePng2Image(Image img, string fn, float px, float py, LoadType md)
    {
        img.sprite = loadPng2Sprite(fn, px, py, md);
    }

    /// <summary>
    /// fn carries its extension (.ogg or .wav); a missing file gives null so the caller can try
    /// the other one.
    /// </summary>
    public static AudioClip AudioLoad(string fn, LoadType md)
    {
        byte[] b = ReadFile(fn, md);
        if (b == null)
        {
            return null;
        }
        int channels;
        int frequency;
        long samples;
        if (!WavInfo(b, out channels, out frequency, out samples))
        {
            OggInfo(b, out channels, out frequency, out samples);
        }
        return AudioClip.Create(Path.GetFileNameWithoutExtension(fn), (int)samples, channels, frequency, false);
    }

    public static AudioClip AudioLoad(string fn)
    {
        return AudioLoad(fn, LoadType.Auto);
    }

    #endregion

    static byte[] ReadFile(string fn, LoadType md)
    {
        string path = md == LoadType.Resources
            ? Application.dataPath + "/Resources/" + fn
            : Application.dataPath + "/" + fn;
        if (!File.Exists(path))
        {
            return null;
        }
        return File.ReadAllBytes(path);
    }

    static Texture2D Bytes2Texture(byte[] b)
    {
        Texture2D tex = new Texture2D(2, 2);
        tex.LoadImage(b);
        return tex;
    }

    static Sprite Texture2Sprite(Texture2D tex, float px, float py)
    {
        return Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(px, py));
    }

    /// <summary>
    /// RIFF/WAVE: channels and rate from "fmt ", the sample count from the size of "data".
    /// </summary>
    static bool WavInfo(byte[] b, out int channels, out int frequency, out long samples)
    {
        channels = 1;
        frequency = 44100;
        samples = 0;
        if (b.Length < 12 || Tag(b, 0) != "RIFF" || Tag(b, 8) != "WAVE")
        {
            return false;
        }
        int bits = 16;
        int at = 12;
        while (at + 8 <= b.Length)
        {
            string id = Tag(b, at);
            int size = BitConverter.ToInt32(b, at + 4);
            if (id == "fmt " && at + 24 <= b.Length)
            {
                channels = BitConverter.ToInt16(b, at + 10);
                frequency = BitConverter.ToInt32(b, at + 12);
                bits = BitConverter.ToInt16(b, at + 22);
            }
            else if (id == "data")
            {
                samples = size / Math.Max(1, channels * bits / 8);
                return true;
            }
            at += 8 + size + (size & 1);
        }
        return true;
    }

    /// <summary>
    /// Ogg Vorbis: channels and rate from the identification header, the length from the granule
    /// position of the last page.
    /// </summary>
    static void OggInfo(byte[] b, out int channels, out int frequency, out long samples)
    {
        channels = 1;
        frequency = 44100;
        samples = 0;
        for (int i = 0; i + 16 <= b.Length; i++)
        {
            if (b[i] == 1 && Tag(b, i + 1) == "vorb" && b[i + 5] == (byte)'i' && b[i + 6] == (byte)'s')
            {
                channels = b[i + 11];
                frequency = BitConverter.ToInt32(b, i + 12);
                break;
            }
        }
        for (int i = b.Length - 14; i >= 0; i--)
        {
            if (Tag(b, i) == "OggS")
            {
                samples = BitConverter.ToInt64(b, i + 6);
                break;
            }
        }
    }

    static string Tag(byte[] b, int at)
    {
        return System.Text.Encoding.ASCII.GetString(b, at, 4);
    }
}
