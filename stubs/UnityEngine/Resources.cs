// Stand-in for Unity's UnityEngine.Resources and its assets: TextAsset from files under
// Host.ResourcesRoot, prefabs from plain text files `<path>.prefab` (first line: components of the root;
// further lines `child_name: Component, Component`; a child `field[i]` is element i of a list field;
// `[child/]field = value` sets an Inspector value, `.` or a child path for a reference; `field[i] = value`
// a list entry; `localPosition = x,y,z` a position), blank placeholders for art and for art-only prefabs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    /// <summary>
    /// Resources.Load finds a path under Host.ResourcesRoot, matching each folder and file name
    /// without regard to case, and caches every non-null result under the path plus the requested
    /// type's full name. A GameObject request reads a `.prefab` text file through Prefab.Load. A
    /// TextAsset request tries the text extensions in their listed order. Art types get blank
    /// placeholders.
    /// </summary>
    public static class Resources
    {
        internal static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
        static readonly string[] s_TextExtensions = { ".txt", ".csv", ".json", ".bytes", ".xml" };

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            string key = path + "|" + systemTypeInstance.FullName;
            Object found;
            if (s_Cache.TryGetValue(key, out found)) return found;
            found = Find(path, systemTypeInstance);
            if (found != null) s_Cache[key] = found;
            return found;
        }

        /// <summary>
        /// The asset is loaded during this call, so the request already holds it before the caller
        /// first checks it; Unity's LoadAsync loads in the background over later frames.
        /// </summary>
        public static ResourceRequest LoadAsync<T>(string path) where T : Object
        {
            ResourceRequest r = new ResourceRequest();
            r.m_Asset = Load(path, typeof(T));
            Engine.s_Requests.Add(r);
            return r;
        }

        /// <summary>
        /// Nothing is unloaded here and the returned operation is already done, whereas Unity frees
        /// assets that nothing references.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets()
        {
            return new AsyncOperation { m_Done = true };
        }

        static Object Find(string path, Type type)
        {
            string name = Path.GetFileName(path);
            if (type.IsAssignableFrom(typeof(GameObject)))
            {
                string prefab = Locate(path + ".prefab");
                if (prefab != null) return Prefab.Load(name, File.ReadAllLines(prefab));
            }
            if (type.IsAssignableFrom(typeof(TextAsset)))
            {
                foreach (string ext in s_TextExtensions)
                {
                    string file = Locate(path + ext);
                    if (file != null) return new TextAsset(name, File.ReadAllBytes(file));
                }
            }
            // Art types and GameObject yield an object here even when no file exists at the path,
            // unlike Unity, which returns null for a path with no asset. For example,
            // Load<Sprite>("missing") gives a sprite on a blank 1024 by 1024 texture named
            // missing, and that sprite is then cached like a real hit.
            if (IsArt(type)) return Placeholder(type, name);
            if (type.IsAssignableFrom(typeof(GameObject))) return new GameObject(name, true);
            return null;
        }

        // Resources paths are case-insensitive in Unity.
        static string Locate(string relative)
        {
            string dir = Host.ResourcesRoot;
            string[] parts = relative.Split('/');
            for (int i = 0; i < parts.Length; i++)
            {
                if (!Directory.Exists(dir)) return null;
                string exact = Path.Combine(dir, parts[i]);
                bool last = i == parts.Length - 1;
                if (last ? File.Exists(exact) : Directory.Exists(exact)) { dir = exact; continue; }
                IEnumerable<string> entries = last ? Directory.EnumerateFiles(dir) : Directory.EnumerateDirectories(dir);
                dir = entries.FirstOrDefault(e => string.Equals(Path.GetFileName(e), parts[i], StringComparison.OrdinalIgnoreCase));
                if (dir == null) return null;
            }
            return dir;
        }

        internal static bool IsArt(Type type)
        {
            return type == typeof(Sprite) || typeof(Texture).IsAssignableFrom(type) || type == typeof(AudioClip)
                || type == typeof(Font) || type == typeof(Material) || type == typeof(Shader);
        }

        internal static Object Placeholder(Type type, string name)
        {
            Object art;
            if (type == typeof(Sprite)) art = Sprite.Create(new Texture2D(1024, 1024), new Rect(0f, 0f, 1024f, 1024f), new Vector2(0.5f, 0.5f));
            else if (type == typeof(Texture) || type == typeof(Texture2D)) art = new Texture2D(1024, 1024);
            else art = (Object)Activator.CreateInstance(type, true);
            art.name = name;
            return art;
        }
    }

    // Builds prefab assets from their text form and resolves component type names.
    internal static class Prefab
    {
        static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>();

        internal static GameObject Load(string name, string[] lines)
        {
            GameObject root = new GameObject(name, true);
            bool first = true;
            List<string> values = new List<string>();
            foreach (string raw in lines)
            {
                string line = raw.Trim();
                if (line.StartsWith("#")) continue;
                if (first) { first = false; AddAll(root, line); continue; }
                int colon = line.IndexOf(':');
                int eq = line.IndexOf('=');
                if (eq > 0 && (colon < 0 || eq < colon)) { values.Add(line); continue; }
                if (colon <= 0) continue;
                AddAll(Walk(root, line.Substring(0, colon)), line.Substring(colon + 1));
            }
            foreach (string line in values) SetValue(root, line);
            Wiring.Wire(root, true);
            return root;
        }

        static GameObject Walk(GameObject go, string path)
        {
            foreach (string part in path.Trim().Split('/'))
                go = Wiring.Child(go, part.Trim());
            return go;
        }

        // `[child/]field = value`: an Inspector value (number, flag, text or enum) of a script of the object;
        // `field[i] = value` sets entry i of a list field, `localPosition = x,y,z` the object's position.
        static void SetValue(GameObject root, string line)
        {
            int eq = line.IndexOf('=');
            string left = line.Substring(0, eq).Trim();
            int slash = left.LastIndexOf('/');
            GameObject go = slash < 0 ? root : Walk(root, left.Substring(0, slash));
            string name = left.Substring(slash + 1);
            int index = -1, bracket = name.IndexOf('[');
            if (bracket > 0)
            {
                index = int.Parse(name.Substring(bracket + 1, name.Length - bracket - 2));
                name = name.Substring(0, bracket);
            }
            string text = line.Substring(eq + 1).Trim();
            foreach (Component c in go.m_Components)
            {
                System.Reflection.FieldInfo f = Serialized.Of(c.GetType()).FirstOrDefault(x => x.Name == name);
                if (f == null) continue;
                if (index < 0)
                {
                    f.SetValue(c, Parse(root, f.FieldType, text));
                    return;
                }
                System.Collections.IList list = (System.Collections.IList)f.GetValue(c) ?? (System.Collections.IList)Activator.CreateInstance(f.FieldType);
                while (list.Count <= index) list.Add(null);
                list[index] = Parse(root, f.FieldType.GetGenericArguments()[0], text);
                f.SetValue(c, list);
                return;
            }
            if (name == "localPosition")
            {
                go.transform.localPosition = (Vector3)Parse(root, typeof(Vector3), text);
                return;
            }
            Debug.LogWarning("Prefab value has no field: " + line);
        }

        static object Parse(GameObject root, Type type, string text)
        {
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                // A reference: `.` is the prefab's root, any other value a path of children from it.
                GameObject target = text == "." ? root : Walk(root, text);
                return type == typeof(GameObject) ? (object)target : target.GetComponent(type);
            }
            if (type == typeof(Vector3))
            {
                float[] v = text.Split(',').Select(x => float.Parse(x, System.Globalization.CultureInfo.InvariantCulture)).ToArray();
                return new Vector3(v[0], v[1], v.Length > 2 ? v[2] : 0f);
            }
            return type.IsEnum ? Enum.Parse(type, text) : Convert.ChangeType(text, type, System.Globalization.CultureInfo.InvariantCulture);
        }

        static void AddAll(GameObject go, string list)
        {
            foreach (string n in list.Split(','))
            {
                string typeName = n.Trim();
                if (typeName.Length == 0) continue;
                Type t = FindType(typeName);
                if (t == null) Debug.LogWarning("Prefab component type not found: " + typeName);
                else if (go.GetComponent(t) == null || t == typeof(RectTransform)) go.AddComponent(t);
            }
        }

        internal static Type FindType(string name)
        {
            Type found;
            if (s_Types.TryGetValue(name, out found)) return found;
            found = Search(name);
            if (found == null)
            {
                // The script's assembly may not be loaded yet: load what the loaded ones reference.
                foreach (System.Reflection.Assembly a in AppDomain.CurrentDomain.GetAssemblies())
                    foreach (System.Reflection.AssemblyName r in a.GetReferencedAssemblies())
                        try { System.Reflection.Assembly.Load(r); } catch (Exception) { }
                found = Search(name);
            }
            if (found != null) s_Types[name] = found;
            return found;
        }

        static Type Search(string name)
        {
            Type found = null;
            foreach (System.Reflection.Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try { types = a.GetTypes(); }
                catch (System.Reflection.ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
                foreach (Type t in types)
                {
                    if (!typeof(Component).IsAssignableFrom(t) || t.IsAbstract) continue;
                    if (t.FullName == name) return t;
                    if (t.Name == name && found == null) found = t;
                }
            }
            return found;
        }
    }

    public class TextAsset : Object
    {
        readonly byte[] m_Bytes;

        internal TextAsset(string name, byte[] bytes)
        {
            this.name = name;
            m_Bytes = bytes;
        }

        public string text
        {
            get
            {
                int skip = m_Bytes.Length >= 3 && m_Bytes[0] == 0xEF && m_Bytes[1] == 0xBB && m_Bytes[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(m_Bytes, skip, m_Bytes.Length - skip);
            }
        }

        public override string ToString() { return text; }
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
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
        Texture2D m_Texture;
        Rect m_Rect;

        public Texture2D texture { get { return m_Texture; } }
        public Rect rect { get { return m_Rect; } }
        public Rect textureRect { get { return m_Rect; } }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { m_Texture = texture, m_Rect = rect, name = texture != null ? texture.name : "" };
        }
    }

    public class AudioClip : Object { }

    public class Font : Object { }

    public class Material : Object { }

    public class Shader : Object
    {
        /// <summary>
        /// Any name gives a new shader here, unlike Unity, which returns null when no shader of
        /// that name exists.
        /// </summary>
        public static Shader Find(string name)
        {
            return new Shader { name = name };
        }
    }
}
