// Stand-in for the Unity engine's API (Resources and the asset types): Resources.Load gives the
// file at Resources/<path> beside the built program, with any extension, or null when there is
// none, as Unity gives.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine.Video;

namespace UnityEngine
{
    public class Texture : Object
    {
        public int width { get; internal set; }
        public int height { get; internal set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }

        /// <summary>
        /// The pivot, and in the overload below pixelsPerUnit, are ignored in this stub; Unity
        /// stores both on the sprite it creates.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, rect = rect, name = texture.name };
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            return Create(texture, rect, pivot);
        }
    }

    public class AudioClip : Object
    {
        public float length { get; internal set; }
    }

    public class Material : Object
    {
        public Texture mainTexture;
        public Color color = Color.white;
    }

    public static class Resources
    {
        private static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        private static string Root
        {
            get { return Path.Combine(AppContext.BaseDirectory, "Resources"); }
        }

        private static string FindFile(string path)
        {
            string dir = Path.Combine(Root, Path.GetDirectoryName(path) ?? "");
            string file = Path.GetFileName(path);
            if (!Directory.Exists(dir))
            {
                return null;
            }
            foreach (string f in Directory.GetFiles(dir))
            {
                if (Path.GetFileNameWithoutExtension(f) == file)
                {
                    return f;
                }
            }
            return null;
        }

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        /// <summary>
        /// The same asset object each time a path is loaded as the same type, as Unity gives; the
        /// file is read once.
        /// </summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            string key = path + "|" + systemTypeInstance.FullName;
            lock (loaded)
            {
                Object asset;
                if (!loaded.TryGetValue(key, out asset))
                {
                    asset = Read(path, systemTypeInstance);
                    loaded[key] = asset;
                }
                return asset;
            }
        }

        private static Object Read(string path, Type systemTypeInstance)
        {
            string f = FindFile(path);
            if (f == null)
            {
                return null;
            }
            string name = Path.GetFileNameWithoutExtension(f);
            string ext = Path.GetExtension(f).ToLowerInvariant();
            Object asset;
            if (ext == ".png" || ext == ".jpg")
            {
                Texture2D tex = ReadImage(f);
                tex.name = name;
                asset = systemTypeInstance == typeof(Sprite)
                    ? (Object)Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f))
                    : tex;
            }
            else if (ext == ".wav")
            {
                asset = new AudioClip { name = name, length = WavLength(f) };
            }
            else if (ext == ".mp4" || ext == ".webm" || ext == ".mov")
            {
                asset = new VideoClip { name = name };
            }
            else
            {
                // Only images, WAV audio and these video extensions load in this stub; any other
                // file, such as an .mp3, .ogg or .txt, gives null, where Unity would load an
                // AudioClip or a TextAsset.
                return null;
            }
            return systemTypeInstance.IsInstanceOfType(asset) ? asset : null;
        }

        /// <summary>
        /// Does nothing and returns nothing in this stub; Unity's version returns an AsyncOperation
        /// and unloads assets that nothing references.
        /// </summary>
        public static void UnloadUnusedAssets()
        {
        }

        private static Texture2D ReadImage(string f)
        {
            byte[] b = File.ReadAllBytes(f);
            if (b.Length >= 24 && b[1] == 'P' && b[2] == 'N' && b[3] == 'G')
            {
                return new Texture2D(BigEndian(b, 16), BigEndian(b, 20));
            }
            // A JPEG gives a 1x1 texture in this stub, whatever its size; Unity imports it at its
            // real width and height.
            return new Texture2D(1, 1);
        }

        private static int BigEndian(byte[] b, int i)
        {
            return (b[i] << 24) | (b[i + 1] << 16) | (b[i + 2] << 8) | b[i + 3];
        }

        /// <summary>The clip's seconds: data bytes over the byte rate of a plain PCM WAV.</summary>
        private static float WavLength(string f)
        {
            byte[] b = File.ReadAllBytes(f);
            if (b.Length < 44)
            {
                return 0f;
            }
            int byteRate = BitConverter.ToInt32(b, 28);
            int pos = 12;
            while (pos + 8 <= b.Length)
            {
                int size = BitConverter.ToInt32(b, pos + 4);
                if (b[pos] == 'd' && b[pos + 1] == 'a' && b[pos + 2] == 't' && b[pos + 3] == 'a')
                {
                    return byteRate > 0 ? (float)size / byteRate : 0f;
                }
                pos += 8 + size;
            }
            return 0f;
        }
    }
}
