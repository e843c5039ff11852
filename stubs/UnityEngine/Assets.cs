// Part of the stand-in of the Unity engine (not the real engine): textures, text assets, sounds, bundles, Resources, WWW and the placeholder asset loader.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace UnityEngine
{
    public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }
    public enum FilterMode { Point, Bilinear, Trilinear }
    public enum TextureWrapMode { Repeat, Clamp }

    public class Texture : Object
    {
        public virtual int width { get { return 0; } }
        public virtual int height { get { return 0; } }
        public FilterMode filterMode { get; set; }
        public TextureWrapMode wrapMode { get; set; }
        public int anisoLevel { get; set; }
    }

    public class Texture2D : Texture
    {
        int m_width, m_height;
        Color32[] m_pixels;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.ARGB32, true) { }

        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            // format and mipmap are ignored in this stub: every texture stores Color32 pixels with
            // no mip levels, while Unity keeps the requested format and builds mipmaps when asked.
            Allocate(width, height);
        }

        void Allocate(int w, int h)
        {
            m_width = Math.Max(0, w);
            m_height = Math.Max(0, h);
            m_pixels = new Color32[m_width * m_height];
            Color32 blank = new Color32(255, 255, 255, 255);
            for (int i = 0; i < m_pixels.Length; i++) m_pixels[i] = blank;
        }

        public override int width { get { return m_width; } }
        public override int height { get { return m_height; } }

        internal override Object CloneObject()
        {
            Texture2D t = (Texture2D)base.CloneObject();
            t.m_pixels = (Color32[])m_pixels.Clone();
            return t;
        }

        // Pixels are stored row by row from the bottom row up, as in Unity. A coordinate outside
        // the texture repeats or clamps by the wrap mode, as in Unity.
        public void SetPixel(int x, int y, Color color)
        {
            if (m_width == 0 || m_height == 0) return;
            if (wrapMode == TextureWrapMode.Repeat)
            {
                x = (x % m_width + m_width) % m_width;
                y = (y % m_height + m_height) % m_height;
            }
            else
            {
                x = Mathf.Clamp(x, 0, m_width - 1);
                y = Mathf.Clamp(y, 0, m_height - 1);
            }
            m_pixels[y * m_width + x] = color;
        }

        public Color GetPixel(int x, int y)
        {
            if (m_width == 0 || m_height == 0) return new Color(0f, 0f, 0f, 0f);
            // Out-of-range coordinates always clamp here, whatever wrapMode is, unlike Unity's
            // GetPixel, which repeats or clamps them by the wrap mode as SetPixel above does.
            x = Mathf.Clamp(x, 0, m_width - 1);
            y = Mathf.Clamp(y, 0, m_height - 1);
            return m_pixels[y * m_width + x];
        }

        public Color[] GetPixels()
        {
            Color[] result = new Color[m_pixels.Length];
            for (int i = 0; i < result.Length; i++) result[i] = m_pixels[i];
            return result;
        }

        public Color32[] GetPixels32() { return (Color32[])m_pixels.Clone(); }

        public void SetPixels32(Color32[] colors)
        {
            if (colors == null || colors.Length != m_pixels.Length) throw new ArgumentException("Array size must be at least width*height");
            Array.Copy(colors, m_pixels, colors.Length);
        }

        /// <summary>
        /// Does nothing in this stub, since the pixel array is read directly; in Unity, Apply
        /// uploads the changed pixels to the graphics card.
        /// </summary>
        public void Apply() { }

        // Every shipped image is a blank placeholder: the texture takes the size from a PNG header
        // and blank pixels, or keeps its size.
        public bool LoadImage(byte[] data)
        {
            int w, h;
            if (Png.ReadSize(data, out w, out h)) Allocate(w, h);
            // Returns true for any data, even bytes that are not a PNG, unlike Unity, which
            // returns false when the image cannot be decoded.
            return true;
        }
    }

    // Reads the size from the header of a placeholder PNG.
    internal static class Png
    {
        static readonly byte[] Signature = { 137, 80, 78, 71, 13, 10, 26, 10 };

        internal static bool IsPng(byte[] d)
        {
            if (d == null || d.Length < 8) return false;
            for (int i = 0; i < 8; i++) if (d[i] != Signature[i]) return false;
            return true;
        }

        static int BE(byte[] d, int o) { return (d[o] << 24) | (d[o + 1] << 16) | (d[o + 2] << 8) | d[o + 3]; }

        internal static bool ReadSize(byte[] d, out int w, out int h)
        {
            w = h = 0;
            if (!IsPng(d) || d.Length < 24) return false;
            w = BE(d, 16);
            h = BE(d, 20);
            return w > 0 && h > 0;
        }
    }

    public class TextAsset : Object
    {
        byte[] m_bytes = new byte[0];

        internal TextAsset(string name, byte[] bytes) { this.name = name; m_bytes = bytes ?? new byte[0]; }

        public string text { get { return WWW.Decode(m_bytes); } }
    }

    public sealed class AudioClip : Object
    {
        internal AudioClip(string name, float length) { this.name = name; this.length = length; }
        public float length { get; private set; }
    }

    public sealed class Font : Object
    {
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }

    public sealed class AssetBundleCreateRequest : AsyncOperation
    {
        public AssetBundle assetBundle { get; internal set; }
    }

    // A bundle holds one asset: the placeholder for its file.
    public sealed class AssetBundle : Object
    {
        public Object mainAsset { get; private set; }

        public static AssetBundle CreateFromFile(string path)
        {
            Object asset = PlaceholderAssets.Load(path);
            if (asset == null)
            {
                Debug.LogError("AssetBundle.CreateFromFile: could not open " + path);
                return null;
            }
            return new AssetBundle { mainAsset = asset, name = Path.GetFileNameWithoutExtension(path) };
        }

        public static AssetBundleCreateRequest CreateFromMemory(byte[] binary)
        {
            // The request is already done when it is returned, unlike Unity, where the bundle is
            // created asynchronously from the bytes.
            AssetBundleCreateRequest req = new AssetBundleCreateRequest { isDone = true };
            if (binary != null)
                req.assetBundle = new AssetBundle { mainAsset = PlaceholderAssets.FromBytes("bundle", "", binary), name = "bundle" };
            return req;
        }

        /// <summary>
        /// The name is ignored and the bundle's one asset is always returned, unlike Unity, which
        /// returns the asset of that name or null.
        /// </summary>
        public Object Load(string name) { return mainAsset; }
        /// <summary>
        /// Does nothing in this stub, unlike Unity, which frees the bundle and, when the argument
        /// is true, also destroys the objects loaded from it.
        /// </summary>
        public void Unload(bool unloadAllLoadedObjects) { }
    }

    public static class Resources
    {
        // Unity 4's editor loader: a blank placeholder for a file that exists, else null.
        public static Object LoadAssetAtPath(string assetPath, Type type)
        {
            Object o = PlaceholderAssets.Load(assetPath);
            return o != null && (type == null || type.IsInstanceOfType(o)) ? o : null;
        }
    }

    // Turns files into blank placeholder assets. Paths are relative to the working directory.
    //  .prefab          a GameObject template named after the file, outside the scene; each non-empty
    //                   line of the file names a component type to add (no Awake is run)
    //  .png            a blank Texture2D of the PNG header's size (else 2x2)
    //  .wav .ogg        an empty AudioClip named after the file
    //  .bytes .xml      a TextAsset with the file's bytes
    //  anything else (bundles): judged by the content, as FromBytes does.
    // The same path gives the same object until it is destroyed.
    public static class PlaceholderAssets
    {
        static readonly Dictionary<string, Object> s_cache = new Dictionary<string, Object>();

        public static Object Load(string path)
        {
            if (string.IsNullOrEmpty(path)) return null;
            string full = Path.GetFullPath(path);
            Object cached;
            if (s_cache.TryGetValue(full, out cached) && cached != null) return cached;
            if (!File.Exists(full)) return null;
            byte[] data = File.ReadAllBytes(full);
            string name = Path.GetFileNameWithoutExtension(full);
            string ext = Path.GetExtension(full).ToLowerInvariant();
            Object o;
            switch (ext)
            {
                case ".prefab": o = Prefab(name, WWW.Decode(data)); break;
                case ".png": o = Texture(name, data); break;
                case ".wav": case ".ogg": o = Sound(name); break;
                case ".bytes": case ".xml": o = new TextAsset(name, data); break;
                default: o = FromBytes(name, ext, data); break;
            }
            s_cache[full] = o;
            return o;
        }

        // By content: a PNG gives a Texture2D, text whose lines all name component types a GameObject
        // template (an empty file too, for bundle files), else a TextAsset.
        public static Object FromBytes(string name, string ext, byte[] data)
        {
            if (Png.IsPng(data)) return Texture(name, data);
            if (data.Length == 0 && ext != "") return Prefab(name, "");
            if (data.Length > 0 && data.Length < 4096)
            {
                string text = WWW.Decode(data);
                bool all = true, any = false;
                foreach (string line in text.Split('\n'))
                {
                    string l = line.Trim();
                    if (l.Length == 0) continue;
                    any = true;
                    if (FindType(l) == null) { all = false; break; }
                }
                if (any && all) return Prefab(name, text);
            }
            return new TextAsset(name, data);
        }

        static Object Texture(string name, byte[] data)
        {
            Texture2D t = new Texture2D(2, 2);
            t.LoadImage(data);
            t.name = name;
            return t;
        }

        static Object Sound(string name)
        {
            return new AudioClip(name, 0f);
        }

        static GameObject Prefab(string name, string text)
        {
            GameObject go = new GameObject(name, true);
            foreach (string line in text.Split('\n'))
            {
                string l = line.Trim();
                if (l.Length == 0) continue;
                Type t = FindType(l);
                if (t == null) Debug.LogWarning("Placeholder prefab " + name + ": no component type named " + l);
                else go.AddComponent(t);
            }
            return go;
        }

        static readonly Dictionary<string, Type> s_types = new Dictionary<string, Type>();

        internal static Type FindType(string typeName)
        {
            Type found;
            lock (s_types)
                if (s_types.TryGetValue(typeName, out found)) return found;
            foreach (System.Reflection.Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try { types = a.GetTypes(); }
                catch (System.Reflection.ReflectionTypeLoadException e) { types = e.Types; }
                catch (Exception) { continue; }
                foreach (Type t in types)
                    if (t != null && typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && !typeof(Transform).IsAssignableFrom(t)
                        && (t.Name == typeName || t.FullName == typeName)) { found = t; break; }
                if (found != null) break;
            }
            lock (s_types) s_types[typeName] = found;
            return found;
        }
    }

    // file:// URLs and plain paths are read at once; http(s) URLs are fetched on a background thread,
    // through the proxy named by UNITY_WWW_PROXY when that variable is set.
    public sealed class WWW
    {
        const string ProxyVariable = "UNITY_WWW_PROXY";

        volatile bool m_done;
        byte[] m_bytes = new byte[0];
        string m_error;

        public WWW(string url)
        {
            this.url = url;
            if (url != null && (url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase)))
            {
                Thread t = new Thread(Fetch);
                t.IsBackground = true;
                t.Start();
                return;
            }
            try
            {
                string path = url ?? "";
                if (path.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
                {
                    path = Uri.UnescapeDataString(path.Substring(7));
                    if (path.Length > 2 && path[0] == '/' && path[2] == ':') path = path.Substring(1);
                }
                m_bytes = File.ReadAllBytes(path);
            }
            catch (Exception e)
            {
                m_error = "Couldn't open file " + url + ": " + e.Message;
            }
            m_done = true;
        }

        void Fetch()
        {
            try
            {
                HttpWebRequest req = (HttpWebRequest)WebRequest.Create(url);
                string proxy = Environment.GetEnvironmentVariable(ProxyVariable);
                req.Proxy = string.IsNullOrEmpty(proxy) ? null : new AlwaysProxy(new Uri(proxy));
                req.Timeout = 30000;
                using (HttpWebResponse resp = (HttpWebResponse)req.GetResponse())
                    m_bytes = ReadAll(resp.GetResponseStream());
            }
            catch (WebException e)
            {
                HttpWebResponse resp = e.Response as HttpWebResponse;
                if (resp != null)
                {
                    m_error = (int)resp.StatusCode + " " + resp.StatusDescription;
                    try { m_bytes = ReadAll(resp.GetResponseStream()); } catch (Exception) { }
                    resp.Close();
                }
                else m_error = e.Message;
            }
            catch (Exception e)
            {
                m_error = e.Message;
            }
            m_done = true;
        }

        // Mono's WebProxy skips loopback addresses; this one sends every request through the proxy.
        sealed class AlwaysProxy : IWebProxy
        {
            readonly Uri m_proxy;
            public AlwaysProxy(Uri proxy) { m_proxy = proxy; }
            public Uri GetProxy(Uri destination) { return m_proxy; }
            public bool IsBypassed(Uri host) { return false; }
            public ICredentials Credentials { get; set; }
        }

        static byte[] ReadAll(Stream s)
        {
            MemoryStream ms = new MemoryStream();
            s.CopyTo(ms);
            return ms.ToArray();
        }

        internal static string Decode(byte[] data)
        {
            if (data == null) return "";
            int skip = data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF ? 3 : 0;
            return Encoding.UTF8.GetString(data, skip, data.Length - skip);
        }

        readonly string url;
        public bool isDone { get { return m_done; } }
        public string error { get { return m_done ? m_error : null; } }
        public string text { get { return m_done ? Decode(m_bytes) : ""; } }

    }
}
