// Stand-in for the Unity engine (not rebuilt): textures, sprites, audio and asset bundles. A bundle
// here is a zip archive whose entry names are the asset paths; the audio device plays a clip for its
// length in time, silently.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }

        /// <summary>Takes the size from a PNG or JPEG header; false for anything else.</summary>
        public bool LoadImage(byte[] data)
        {
            if (data.Length >= 24 && data[0] == 0x89 && Encoding.ASCII.GetString(data, 1, 3) == "PNG")
            {
                width = BigEndian(data, 16, 4);
                height = BigEndian(data, 20, 4);
                return true;
            }
            for (int i = 2; data.Length > 1 && data[0] == 0xFF && data[1] == 0xD8 && i + 9 <= data.Length && data[i] == 0xFF; i += 2 + BigEndian(data, i + 2, 2))
            {
                byte marker = data[i + 1];
                // Start of frame: every 0xCn marker but the tables C4, C8 and CC.
                if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
                {
                    height = BigEndian(data, i + 5, 2);
                    width = BigEndian(data, i + 7, 2);
                    return true;
                }
            }
            return false;
        }

        static int BigEndian(byte[] data, int start, int count)
        {
            int value = 0;
            for (int i = start; i < start + count; i++) value = value << 8 | data[i];
            return value;
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { texture = texture, rect = rect }; }
    }

    public class Resources
    {
        /// <summary>The .png or .jpg of that name in the Resources folder beside the program.</summary>
        public static T Load<T>(string path) where T : Object
        {
            foreach (string file in new[] { ".png", ".jpg" }.Select(ext => Path.Combine(AppContext.BaseDirectory, "Resources", path + ext)))
            {
                Texture2D texture = new Texture2D(2, 2);
                if (typeof(T) == typeof(Texture2D) && File.Exists(file) && texture.LoadImage(File.ReadAllBytes(file))) return (T)(Object)texture;
            }
            return null;
        }
    }

    public class AudioClip : Object
    {
        public float length { get; internal set; }
    }

    public class AudioSource : Component
    {
        bool playing;
        float startsAt;
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1;
        public bool loop { get; set; }

        /// <summary>True from PlayDelayed on, the delay included, until the clip's length has played or Stop.</summary>
        public bool isPlaying { get { return playing && (loop || Time.time < startsAt + clip.length); } }

        public void PlayDelayed(float delay)
        {
            playing = clip != null;
            startsAt = Time.time + delay;
        }

        public void Stop() { playing = false; }
    }

    public class AssetBundle : Object
    {
        readonly Dictionary<string, byte[]> assets = new Dictionary<string, byte[]>();
        bool unloaded;

        public static AssetBundle LoadFromMemory(byte[] binary)
        {
            AssetBundle bundle = new AssetBundle();
            using (ZipArchive zip = new ZipArchive(new MemoryStream(binary)))
            {
                foreach (ZipArchiveEntry entry in zip.Entries.Where(e => !e.FullName.EndsWith("/")))
                {
                    MemoryStream data = new MemoryStream();
                    using (Stream stream = entry.Open()) stream.CopyTo(data);
                    bundle.assets[entry.FullName.ToLower()] = data.ToArray();
                }
            }
            return bundle;
        }

        public string[] GetAllAssetNames() { return assets.Keys.ToArray(); }

        /// <summary>A Texture2D for a png or jpg, an AudioClip for a wav or mp3, a GameObject for a prefab; null for any other type.</summary>
        public T LoadAsset<T>(string name) where T : Object
        {
            if (unloaded || !assets.TryGetValue(name.ToLower(), out byte[] data)) return null;
            string extension = Path.GetExtension(name).ToLower();
            string assetName = Path.GetFileNameWithoutExtension(name);
            Texture2D texture = new Texture2D(2, 2);
            if (typeof(T) == typeof(Texture2D) && (extension == ".png" || extension == ".jpg") && texture.LoadImage(data)) return (T)(Object)texture;
            if (typeof(T) == typeof(AudioClip) && (extension == ".wav" || extension == ".mp3")) return (T)(Object)new AudioClip { name = assetName, length = WavLength(data) };
            if (typeof(T) == typeof(GameObject) && extension == ".prefab") return (T)(Object)new GameObject(assetName);
            return null;
        }

        public void Unload(bool unloadAllLoadedObjects) { unloaded = true; }

        /// <summary>The data chunk's size over the byte rate of a RIFF WAVE file; 0 for anything else.</summary>
        static float WavLength(byte[] data)
        {
            int byteRate = 0;
            for (int i = 12; data.Length >= 12 && Encoding.ASCII.GetString(data, 0, 4) == "RIFF" && i + 8 <= data.Length; i += 8 + BitConverter.ToInt32(data, i + 4))
            {
                string chunk = Encoding.ASCII.GetString(data, i, 4);
                if (chunk == "fmt ") byteRate = BitConverter.ToInt32(data, i + 16);
                else if (chunk == "data" && byteRate > 0) return (float)BitConverter.ToInt32(data, i + 4) / byteRate;
            }
            return 0;
        }
    }
}
