// Stand-in for the game engine's Resources: text assets from the files in Resources/, prefabs
// from small XML descriptions (*.prefab), and blank placeholders for textures, sprites, sounds
// and shaders, named by their path. Paths are matched without regard to case.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;

namespace UnityEngine
{
    public static class Resources
    {
        static Dictionary<string, string> s_Files;
        static readonly Dictionary<string, GameObject> s_Prefabs = new Dictionary<string, GameObject>();
        static readonly string[] TEXT_EXTENSIONS = { ".xml", ".txt", ".json", ".bytes" };

        /// <summary>The folder of the game's data, beside the binaries.</summary>
        public static string folder { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

        static string key(string path) { return path.Replace('\\', '/').ToLowerInvariant(); }

        static string find(string path, string extension)
        {
            if (s_Files == null)
            {
                s_Files = new Dictionary<string, string>();
                if (Directory.Exists(folder))
                    foreach (string f in Directory.GetFiles(folder, "*", SearchOption.AllDirectories))
                        s_Files[key(Path.GetRelativePath(folder, f))] = f;
            }
            string file;
            return s_Files.TryGetValue(key(path) + extension, out file) ? file : null;
        }

        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        public static Object Load(string path, Type systemTypeInstance)
        {
            Type t = systemTypeInstance;
            // These four types always give a new blank object, whether or not a file exists at the
            // path; Unity returns null for an asset it cannot find.
            if (t == typeof(Texture)) return new Texture { name = path };
            if (t == typeof(Sprite)) return new Sprite { name = path };
            if (t == typeof(Shader)) return new Shader { name = path };
            if (t == typeof(AudioClip)) return new AudioClip { name = path };
            if (t == typeof(Object) || t == typeof(TextAsset))
            {
                foreach (string ext in TEXT_EXTENSIONS)
                {
                    string file = find(path, ext);
                    if (file != null) return new TextAsset { name = Path.GetFileNameWithoutExtension(file), m_Text = File.ReadAllText(file) };
                }
            }
            if (t == typeof(Object) || t == typeof(GameObject))
            {
                string file = find(path, ".prefab");
                if (file != null) return prefab(file);
            }
            // Sounds are not shipped: a path in the sound folder gives a silent clip.
            if (t == typeof(Object) && key(path).StartsWith("sound/")) return new AudioClip { name = path };
            return null;
        }

        /// <summary>No sprite atlas is shipped, so an atlas holds no sprites.</summary>
        public static T[] LoadAll<T>(string path) where T : Object { return new T[0]; }

        /// <summary>
        /// Unloads nothing and finishes at once; Unity frees the assets that nothing refers to any
        /// more.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }

        static GameObject prefab(string file)
        {
            GameObject go;
            if (!s_Prefabs.TryGetValue(file, out go))
            {
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.Load(file);
                go = build(doc.DocumentElement, null);
                s_Prefabs[file] = go;
            }
            return go;
        }

        /// <summary>
        /// Builds a prefab template (not part of any scene) from its description: an element per
        /// object with name, active, position, scale and rect (a RectTransform's size), holding
        /// component elements (type = class name; other attributes set its properties) and child
        /// objects.
        /// </summary>
        static GameObject build(XmlElement e, Transform parent)
        {
            string rect = e.GetAttribute("rect");
            GameObject go = new GameObject(e.GetAttribute("name"), true, rect != string.Empty);
            if (e.GetAttribute("active") == "false") go.m_ActiveSelf = false;
            if (rect != string.Empty) ((RectTransform)go.transform).sizeDelta = (Vector2)vector(rect);
            if (e.GetAttribute("position") != string.Empty) go.transform.localPosition = vector(e.GetAttribute("position"));
            if (e.GetAttribute("scale") != string.Empty) go.transform.localScale = vector(e.GetAttribute("scale"));
            if (parent != null) go.transform.SetParent(parent, false);
            foreach (XmlElement child in e.ChildNodes.OfType<XmlElement>())
            {
                if (child.Name == "component") addComponent(go, child);
                else build(child, go.transform);
            }
            return go;
        }

        static void addComponent(GameObject go, XmlElement e)
        {
            Type type = findType(e.GetAttribute("type"));
            Component c = (Component)Activator.CreateInstance(type, true);
            go.attach(c);
            foreach (XmlAttribute a in e.Attributes)
            {
                if (a.Name == "type") continue;
                if (c is SpriteRenderer && a.Name == "sprite") { ((SpriteRenderer)c).sprite = new Sprite { name = a.Value }; continue; }
                if (c is SpriteRenderer && a.Name == "size") { ((SpriteRenderer)c).sprite.size = (Vector2)vector(a.Value); continue; }
                if (c is Animator && a.Name == "states") { ((Animator)c).setStates(a.Value); continue; }
                setMember(c, a.Name, a.Value);
            }
            if (c is BoxCollider) ((BoxCollider)c).fitToRenderer();
        }

        internal static Type findType(string name)
        {
            foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type t = asm.GetType(name) ?? asm.GetType("UnityEngine." + name);
                if (t != null) return t;
            }
            throw new TypeLoadException("No component type " + name);
        }

        static void setMember(object target, string name, string value)
        {
            Type type = target.GetType();
            PropertyInfo p = type.GetProperty(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (p != null) { p.SetValue(target, convert(value, p.PropertyType)); return; }
            FieldInfo f = type.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (f != null) { f.SetValue(target, convert(value, f.FieldType)); return; }
            throw new MissingMemberException(type.Name, name);
        }

        static object convert(string value, Type type)
        {
            if (type == typeof(Vector3)) return vector(value);
            if (type == typeof(Vector2)) return (Vector2)vector(value);
            if (type == typeof(Color)) { float[] c = floats(value); return new Color(c[0], c[1], c[2], c.Length > 3 ? c[3] : 1); }
            if (type.IsEnum) return Enum.Parse(type, value);
            return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }

        static float[] floats(string s) { return s.Split(',').Select(v => float.Parse(v, CultureInfo.InvariantCulture)).ToArray(); }

        static Vector3 vector(string s)
        {
            float[] f = floats(s);
            return new Vector3(f[0], f[1], f.Length > 2 ? f[2] : 0);
        }
    }
}
