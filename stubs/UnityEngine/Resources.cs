// Stand-in for Unity's Resources and assets (TextAsset, Sprite, Texture, Texture2D, AudioClip): text files are read, art is a blank placeholder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        byte[] data;
        public TextAsset() : this("") { }
        public TextAsset(string text) { data = Encoding.UTF8.GetBytes(text ?? ""); }
        internal TextAsset(string name, byte[] bytes) { objName = name; data = bytes; }
        public string text
        {
            get
            {
                int skip = data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(data, skip, data.Length - skip);
            }
        }
        public byte[] bytes => data;
        public override string ToString() => text;
    }

    public class Texture : Object
    {
        /// <summary>
        /// A texture is 64 by 64 unless it is built or set with a size, so a placeholder never gets
        /// real image dimensions.
        /// </summary>
        public virtual int width { get; set; } = 64;
        public virtual int height { get; set; } = 64;
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        internal Texture2D(string name) { objName = name; }
        /// <summary>
        /// Nothing is decoded: the method returns true for any non-empty data and leaves width and
        /// height unchanged, unlike Unity, which decodes PNG or JPG data and resizes the texture.
        /// </summary>
        public bool LoadImage(byte[] data) => data != null && data.Length > 0;
        public void Apply() { }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; internal set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; } = 100f;
        internal Sprite(string name) { objName = name; }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => Create(texture, rect, pivot, 100f);
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) =>
            new Sprite(texture != null ? texture.name : "") { texture = texture, rect = rect, pivot = pivot, pixelsPerUnit = pixelsPerUnit };
    }

    public class AudioClip : Object
    {
        public float length { get; set; } = 1f;
        internal AudioClip(string name) { objName = name; }
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip(name) { length = frequency > 0 ? (float)lengthSamples / frequency : 0f };
    }

    public static class Resources
    {
        static readonly Dictionary<(Type, string), Object> placeholders = new Dictionary<(Type, string), Object>();

        static string Root => Path.Combine(Application.dataPath, "Resources");

        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));
        public static Object Load(string path, Type type)
        {
            if (type.IsAssignableFrom(typeof(TextAsset)))
            {
                var file = FindFile(path);
                if (file != null) return ReadText(file);
                if (type != typeof(TextAsset) && type != typeof(Object)) return Placeholder(type, path);
                return null;
            }
            // Sprites, textures and audio clips come back as blank placeholders for any path, even
            // one with no file behind it, where Unity returns null.
            return Placeholder(type, path);
        }

        public static T[] LoadAll<T>(string path) where T : Object => LoadAll(path, typeof(T)).Cast<T>().ToArray();
        public static Object[] LoadAll(string path) => LoadAll(path, typeof(Object));
        public static Object[] LoadAll(string path, Type type)
        {
            // Only text files are listed; for any other type the array is empty, unlike Unity.
            if (!type.IsAssignableFrom(typeof(TextAsset))) return (Object[])Array.CreateInstance(type, 0);
            string dir = Path.Combine(Root, path ?? "");
            if (!Directory.Exists(dir)) { var one = FindFile(path); return one != null ? new Object[] { ReadText(one) } : new Object[0]; }
            return Directory.GetFiles(dir, "*", SearchOption.AllDirectories)
                .Where(f => !f.EndsWith(".meta")).OrderBy(f => f, StringComparer.Ordinal)
                .Select(f => (Object)ReadText(f)).ToArray();
        }

        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation { isDone = true };
        public static void UnloadAsset(Object assetToUnload) { }

        static TextAsset ReadText(string file) => new TextAsset(Path.GetFileNameWithoutExtension(file), File.ReadAllBytes(file));

        static string FindFile(string path)
        {
            if (string.IsNullOrEmpty(path)) return null;
            path = path.Replace('\\', '/').Trim('/');
            int slash = path.LastIndexOf('/');
            string dir = Path.Combine(Root, slash >= 0 ? path.Substring(0, slash) : "");
            string leaf = slash >= 0 ? path.Substring(slash + 1) : path;
            if (!Directory.Exists(dir)) return null;
            return Directory.GetFiles(dir).Where(f => !f.EndsWith(".meta") && Path.GetFileNameWithoutExtension(f) == leaf)
                .OrderBy(f => f, StringComparer.Ordinal).FirstOrDefault();
        }

        static Object Placeholder(Type type, string path)
        {
            if (placeholders.TryGetValue((type, path), out var o) && o) return o;
            string name = (path ?? "").Replace('\\', '/').TrimEnd('/');
            name = name.Substring(name.LastIndexOf('/') + 1);
            if (type == typeof(Sprite)) o = new Sprite(name) { texture = new Texture2D(name) };
            else if (type == typeof(Texture2D) || type == typeof(Texture)) o = new Texture2D(name);
            else if (type == typeof(AudioClip)) o = new AudioClip(name);
            else return null;
            placeholders[(type, path)] = o;
            return o;
        }
    }
}
