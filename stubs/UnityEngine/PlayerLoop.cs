// Stand-in for the game engine's player loop: builds scenes, runs frames (Start, Update,
// coroutines, LateUpdate, OnGUI, destruction, level loads) and feeds the device's input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// PlayerLoop keeps every registered behaviour, coroutine, delayed action and pending
    /// destruction in static lists and moves them on one frame at a time. Each frame advances game
    /// time by a fixed step and sends Start, Update, LateUpdate and OnGUI through reflection.
    /// Between those it steps coroutines and runs delayed actions that are due, and at the end it
    /// destroys pending objects and loads any requested level. Messages are looked up by name and
    /// argument count and cached per type, and any IEnumerator a message returns is run as a
    /// coroutine. Frames send no FixedUpdate, unlike Unity.
    /// </summary>
    public static class PlayerLoop
    {
        /// <summary>Scene builders by scene name, filled by the player.</summary>
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        public static string currentScene { get; private set; }
        public static bool quitRequested { get; internal set; }
        public const float FRAME_TIME = 1.0f / 60.0f;

        static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        static readonly List<Routine> s_Routines = new List<Routine>();
        static readonly List<Object> s_ToDestroy = new List<Object>();
        static readonly Dictionary<string, MethodInfo> s_Methods = new Dictionary<string, MethodInfo>();
        static readonly List<KeyValuePair<float, Action>> s_Later = new List<KeyValuePair<float, Action>>();
        static string s_PendingLevel;
        static readonly Stopwatch s_Clock = Stopwatch.StartNew();
        internal static float s_Time;

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public object waitFor;
            public float resumeAt;
            public Coroutine handle = new Coroutine();
        }

        internal static float realtime { get { return (float)s_Clock.Elapsed.TotalSeconds; } }

        internal static void register(MonoBehaviour mb) { s_Behaviours.Add(mb); }

        /// <summary>Calls the named message (no arguments, or the given one) if the behaviour defines it.</summary>
        internal static void send(MonoBehaviour mb, string message, params object[] args)
        {
            Type type = mb.GetType();
            string key = type.FullName + "." + message + "/" + args.Length;
            MethodInfo method;
            if (!s_Methods.TryGetValue(key, out method))
            {
                method = null;
                for (Type t = type; t != null && t != typeof(MonoBehaviour) && method == null; t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (m.Name == message && m.GetParameters().Length == args.Length) { method = m; break; }
                }
                s_Methods[key] = method;
            }
            if (method == null) return;
            try
            {
                object result = method.Invoke(mb, args);
                IEnumerator routine = result as IEnumerator;
                if (routine != null) startCoroutine(mb, routine);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        /// <summary>Sends a message to every live behaviour of the scene, as a native plug-in's callback does.</summary>
        public static void sendMessageToAll(string message, params object[] args)
        {
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
                if (mb.m_Awoken && !mb.m_Destroyed && mb.gameObject.activeInHierarchy) send(mb, message, args);
        }

        /// <summary>Runs the action after the given seconds of game time, as a plug-in's callback arrives.</summary>
        public static void invokeLater(float seconds, Action action)
        {
            s_Later.Add(new KeyValuePair<float, Action>(s_Time + seconds, action));
        }

        internal static Coroutine startCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            Routine r = new Routine { owner = owner, body = body };
            step(r);
            if (!r.handle.done) s_Routines.Add(r);
            return r.handle;
        }

        static void step(Routine r)
        {
            bool more;
            try { more = r.body.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); more = false; }
            if (!more) { r.handle.done = true; return; }
            r.waitFor = r.body.Current;
            WaitForSeconds wait = r.waitFor as WaitForSeconds;
            if (wait != null) r.resumeAt = s_Time + wait.seconds;
        }

        static bool ready(Routine r)
        {
            object w = r.waitFor;
            if (w is WaitForSeconds) return s_Time >= r.resumeAt;
            if (w is Coroutine) return ((Coroutine)w).done;
            if (w is WWW) return ((WWW)w).isDone;
            return true;
        }

        static void runRoutines()
        {
            foreach (Routine r in s_Routines.ToArray())
            {
                if (r.owner.m_Destroyed || !r.owner.gameObject.activeInHierarchy)
                {
                    r.handle.done = true;
                    s_Routines.Remove(r);
                    continue;
                }
                if (!ready(r)) continue;
                step(r);
                if (r.handle.done) s_Routines.Remove(r);
            }
        }

        static bool live(MonoBehaviour mb)
        {
            return !mb.m_Destroyed && mb.m_Awoken && mb.enabled && mb.gameObject.activeInHierarchy;
        }

        /// <summary>Runs one frame of the game.</summary>
        public static void frame()
        {
            s_Time += FRAME_TIME;
            MonoBehaviour[] all = s_Behaviours.ToArray();
            foreach (MonoBehaviour mb in all)
                if (live(mb) && !mb.m_Started) { mb.m_Started = true; send(mb, "Start"); }
            foreach (MonoBehaviour mb in all) if (live(mb) && mb.m_Started) send(mb, "Update");
            runRoutines();
            foreach (var later in s_Later.ToArray())
                if (s_Time >= later.Key) { s_Later.Remove(later); later.Value(); }
            foreach (MonoBehaviour mb in all) if (live(mb) && mb.m_Started) send(mb, "LateUpdate");
            // OnGUI is sent once per frame, unlike Unity, which calls it several times per frame,
            // once for each GUI event.
            foreach (MonoBehaviour mb in all) if (live(mb) && mb.m_Started) send(mb, "OnGUI");
            Input.endFrame();
            destroyPending();
            if (s_PendingLevel != null)
            {
                string level = s_PendingLevel;
                s_PendingLevel = null;
                loadScene(level);
            }
        }

        internal static void destroyLater(Object obj)
        {
            if (!ReferenceEquals(obj, null) && !s_ToDestroy.Contains(obj)) s_ToDestroy.Add(obj);
        }

        static void destroyPending()
        {
            while (s_ToDestroy.Count > 0)
            {
                Object obj = s_ToDestroy[0];
                s_ToDestroy.RemoveAt(0);
                destroyNow(obj);
            }
        }

        static void destroyNow(Object obj)
        {
            if (obj.m_Destroyed) return;
            GameObject go = obj as GameObject;
            Component c = obj as Component;
            if (go != null)
            {
                foreach (Transform child in go.transform.m_Children.ToArray()) destroyNow(child.gameObject);
                foreach (Component comp in go.m_Components.ToArray())
                {
                    MonoBehaviour mb = comp as MonoBehaviour;
                    // Only OnDestroy is sent, unlike Unity, which sends OnDisable first to an
                    // enabled behaviour on an active object.
                    if (mb != null && mb.m_Awoken) send(mb, "OnDestroy");
                    comp.m_Destroyed = true;
                    if (mb != null) s_Behaviours.Remove(mb);
                }
                Transform parent = go.transform.m_Parent;
                if (parent != null) parent.m_Children.Remove(go.transform);
                go.m_Destroyed = true;
                GameObject.s_All.Remove(go);
            }
            else if (c != null && !(c is Transform))
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && mb.m_Awoken) send(mb, "OnDestroy");
                c.m_Destroyed = true;
                if (mb != null) s_Behaviours.Remove(mb);
                if (c.gameObject != null) c.gameObject.m_Components.Remove(c);
            }
            else
            {
                // A Transform here is only flagged as destroyed and stays on its object, unlike
                // Unity, which refuses to destroy a Transform and logs an error.
                obj.m_Destroyed = true;
            }
        }

        internal static void requestLevel(string name) { s_PendingLevel = name; }

        /// <summary>Destroys every object not kept with DontDestroyOnLoad and builds the named scene.</summary>
        public static void loadScene(string name)
        {
            Action build;
            if (!scenes.TryGetValue(name, out build))
            {
                Debug.Log("Level '" + name + "' couldn't be loaded.");
                return;
            }
            foreach (GameObject go in GameObject.s_All.ToArray())
                if (go.transform.m_Parent == null && !go.m_Keep) destroyNow(go);
            destroyPending();
            currentScene = name;
            Console.WriteLine("[scene] " + name);
            build();
        }

        /// <summary>Tells every behaviour the application was paused or resumed.</summary>
        public static void pause(bool paused) { sendMessageToAll("OnApplicationPause", paused); }

        /// <summary>Ends the run as the engine does: OnApplicationQuit, then the preferences are written.</summary>
        public static void quit()
        {
            sendMessageToAll("OnApplicationQuit");
            PlayerPrefs.Save();
        }

        /// <summary>
        /// Creates a scene object with its components, then calls Awake on each in order, as the
        /// engine does when it loads a scene (so Awake can find the components after its own).
        /// </summary>
        public static GameObject buildObject(string name, Vector3 position, params Type[] components)
        {
            GameObject go = new GameObject(name);
            go.transform.position = position;
            go.m_ActiveSelf = false;
            foreach (Type t in components) go.AddComponent(t);
            go.SetActive(true);
            return go;
        }

        /// <summary>The world position of a box collider's centre.</summary>
        public static Vector3 worldPoint(BoxCollider box) { return box.transform.transformPoint(box.center); }

        /// <summary>One thing a player would see.</summary>
        public struct Drawn
        {
            public string name, texture, uv, scale;
            public float x, y, alpha;
        }

        /// <summary>Each active object with an enabled renderer that has something to draw.</summary>
        public static List<Drawn> drawn()
        {
            List<Drawn> list = new List<Drawn>();
            foreach (GameObject go in GameObject.s_All.ToArray())
            {
                if (!go.activeInHierarchy) continue;
                Renderer r = go.GetComponent<Renderer>();
                if (r == null || !r.enabled) continue;
                SpriteRenderer sr = r as SpriteRenderer;
                MeshFilter mf = go.GetComponent<MeshFilter>();
                Vector3 p = go.transform.position;
                if (sr != null && sr.sprite != null)
                    list.Add(new Drawn { name = go.name, x = p.x, y = p.y, texture = sr.sprite.name, alpha = sr.color.a });
                else if (mf != null && mf.sharedMesh != null && r.sharedMaterial != null)
                {
                    Texture tex = r.sharedMaterial.mainTexture;
                    Drawn d = new Drawn { name = go.name, x = p.x, y = p.y, texture = tex == null ? "-" : tex.name, alpha = r.sharedMaterial.color.a };
                    Vector3[] v = mf.sharedMesh.vertices;
                    // A scaled picture (a gauge filling up, a sprite growing) shows how much of it is drawn.
                    Vector3 s = go.transform.lossyScale;
                    if (s.x != 1 || s.y != 1) d.scale = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:0.00},{1:0.00}", s.x, s.y);
                    if (v.Length <= 4) { list.Add(d); continue; }
                    // A mesh of several quads (numbers drawn as one mesh): each quad is a picture of
                    // its own, at its centre, showing the texture from uv (left, top measured down).
                    int[] tri = mf.sharedMesh.triangles;
                    Vector2[] uv = mf.sharedMesh.uv;
                    for (int i = 0; i + 5 < tri.Length; i += 6)
                    {
                        int q = Math.Min(Math.Min(tri[i], tri[i + 1]), Math.Min(tri[i + 2], tri[i + 5]));
                        if (q + 3 >= v.Length || q + 3 >= uv.Length || (v[q].x == v[q + 3].x && v[q].y == v[q + 3].y)) continue;
                        Vector3 c = go.transform.transformPoint(Vector3.Mul(v[q] + v[q + 3], 0.5f));
                        float u = Math.Min(uv[q].x, uv[q + 3].x), top = 1 - Math.Max(uv[q].y, uv[q + 3].y);
                        list.Add(new Drawn { name = d.name, x = c.x, y = c.y, texture = d.texture, alpha = d.alpha, uv = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:0.000},{1:0.000}", u, top) });
                    }
                }
            }
            return list;
        }

        /// <summary>Each active UI text.</summary>
        public static List<UI.Text> texts()
        {
            List<UI.Text> list = new List<UI.Text>();
            foreach (GameObject go in GameObject.s_All.ToArray())
                if (go.activeInHierarchy) list.AddRange(go.GetComponents<UI.Text>());
            return list;
        }

        /// <summary>The screen point of a world position, seen through the main camera.</summary>
        public static Vector3 worldToScreen(Vector3 world)
        {
            Camera cam = Camera.main;
            Vector3 local = cam.transform.inverseTransformPoint(world);
            float h = cam.orthographicSize;
            float w = h * cam.aspect;
            // This assumes an orthographic camera and always gives z = 0, unlike
            // Camera.WorldToScreenPoint, which also handles perspective and returns the depth in
            // z.
            return new Vector3((local.x / w + 1) * 0.5f * Screen.width, (local.y / h + 1) * 0.5f * Screen.height, 0);
        }
    }
}
