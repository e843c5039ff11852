// Part of the stand-in of the Unity engine (not the real engine): scene registry, lifecycle, message dispatch, coroutines, Invoke, Time, Input, Screen, Application, Debug.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Scene
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();

        internal static void Compact()
        {
            objects.RemoveAll(o => o.m_destroyed);
            behaviours.RemoveAll(b => b.m_destroyed);
        }
    }

    // Awake/OnEnable/OnDisable/OnDestroy bookkeeping and destruction.
    internal static class Life
    {
        struct Pending
        {
            public Object obj;
            public double due;
        }

        static readonly List<Pending> s_pending = new List<Pending>();

        internal static void Collect(GameObject go, List<GameObject> list)
        {
            list.Add(go);
            foreach (Transform c in go.m_transform.m_children) Collect(c.m_gameObject, list);
        }

        // Brings the subtree's live state up to date and sends the messages for each change.
        internal static void Refresh(GameObject root)
        {
            if (root == null || root.m_destroyed) return;
            List<GameObject> list = new List<GameObject>();
            Collect(root, list);
            foreach (GameObject go in list)
            {
                if (go.m_destroyed) continue;
                bool now = go.ComputeLive();
                if (now == go.m_activeCached) continue;
                go.m_activeCached = now;
                if (now) Activate(go);
                else Deactivate(go);
            }
        }

        static void Activate(GameObject go)
        {
            foreach (Component c in go.m_components.ToArray())
            {
                if (!go.m_activeCached) return;
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && !mb.m_destroyed) AwakeAndEnable(mb);
            }
        }

        static void Deactivate(GameObject go)
        {
            foreach (Component c in go.m_components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null || mb.m_destroyed) continue;
                if (mb.m_enableSent)
                {
                    mb.m_enableSent = false;
                    Messages.Send(mb, "OnDisable");
                }
                Coroutines.Stop(mb, null);
            }
        }

        internal static void AwakeAndEnable(MonoBehaviour mb)
        {
            if (!mb.m_awakened)
            {
                mb.m_awakened = true;
                Messages.Send(mb, "Awake");
            }
            if (mb.m_enabled && !mb.m_enableSent && !mb.m_destroyed && mb.m_gameObject.m_activeCached)
            {
                mb.m_enableSent = true;
                Messages.Send(mb, "OnEnable");
            }
        }

        internal static void EnabledChanged(MonoBehaviour mb)
        {
            if (mb.m_destroyed || !mb.m_awakened || !mb.m_gameObject.m_activeCached) return;
            if (mb.m_enabled && !mb.m_enableSent)
            {
                mb.m_enableSent = true;
                Messages.Send(mb, "OnEnable");
            }
            else if (!mb.m_enabled && mb.m_enableSent)
            {
                mb.m_enableSent = false;
                Messages.Send(mb, "OnDisable");
            }
        }

        internal static bool Runnable(MonoBehaviour mb)
        {
            return !mb.m_destroyed && mb.m_awakened && mb.m_enabled && mb.m_gameObject.m_activeCached;
        }

        internal static void StartIfNeeded(MonoBehaviour mb)
        {
            if (mb.m_started || !Runnable(mb)) return;
            mb.m_started = true;
            Messages.Send(mb, "Start");
        }

        internal static void ScheduleDestroy(Object obj, float t)
        {
            if (Object.Dead(obj)) return;
            if (obj is Transform)
            {
                Debug.LogError("Can't destroy Transform component of '" + obj.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
                return;
            }
            s_pending.Add(new Pending { obj = obj, due = Time.s_time + Math.Max(0f, t) });
        }

        // End of frame: everything whose time has come (Destroy without delay included).
        internal static void ProcessPending()
        {
            for (int i = 0; i < s_pending.Count; i++)
            {
                if (s_pending[i].due > Time.s_time + Time.Eps) continue;
                Object o = s_pending[i].obj;
                s_pending.RemoveAt(i--);
                DestroyNow(o);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (Object.Dead(obj)) return;
            GameObject go = obj as GameObject;
            if (go != null) { DestroyGameObject(go); return; }
            if (obj is Transform)
            {
                Debug.LogError("Can't destroy Transform component of '" + obj.name + "'.");
                return;
            }
            Component c = obj as Component;
            if (c != null) { DestroyComponent(c); return; }
            obj.m_destroyed = true;
        }

        static void DestroyGameObject(GameObject go)
        {
            List<GameObject> list = new List<GameObject>();
            Collect(go, list);
            foreach (GameObject g in list)
                if (g.m_activeCached)
                {
                    g.m_activeCached = false;
                    Deactivate(g);
                }
            foreach (GameObject g in list)
                foreach (Component c in g.m_components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb != null && mb.m_awakened && !mb.m_destroyed) Messages.Send(mb, "OnDestroy");
                }
            if (go.m_transform.m_parent != null) go.m_transform.m_parent.m_children.Remove(go.m_transform);
            foreach (GameObject g in list)
            {
                g.m_destroyed = true;
                g.m_activeCached = false;
                foreach (Component c in g.m_components) c.m_destroyed = true;
            }
        }

        static void DestroyComponent(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null)
            {
                if (mb.m_enableSent)
                {
                    mb.m_enableSent = false;
                    Messages.Send(mb, "OnDisable");
                }
                Coroutines.Stop(mb, null);
                if (mb.m_awakened) Messages.Send(mb, "OnDestroy");
            }
            if (c.m_gameObject != null) c.m_gameObject.m_components.Remove(c);
            c.m_destroyed = true;
        }
    }

    // Calls messages and methods by name: private ones and those of base classes included.
    internal static class Messages
    {
        // The methods of one name on one type: the first without parameters, and those with one.
        sealed class Entry
        {
            public MethodInfo none;
            public readonly List<MethodInfo> one = new List<MethodInfo>();
            public readonly List<Type> oneType = new List<Type>();
        }

        static readonly Dictionary<Type, Dictionary<string, Entry>> s_cache = new Dictionary<Type, Dictionary<string, Entry>>();

        static Entry Lookup(Type type, string name)
        {
            lock (s_cache)
            {
                Dictionary<string, Entry> byName;
                if (!s_cache.TryGetValue(type, out byName)) s_cache[type] = byName = new Dictionary<string, Entry>();
                Entry e;
                if (byName.TryGetValue(name, out e)) return e;
                e = new Entry();
                for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    {
                        if (m.Name != name || m.IsGenericMethodDefinition) continue;
                        ParameterInfo[] ps = m.GetParameters();
                        if (ps.Length == 0 && e.none == null) e.none = m;
                        else if (ps.Length == 1) { e.one.Add(m); e.oneType.Add(ps[0].ParameterType); }
                    }
                byName[name] = e;
                return e;
            }
        }

        // A one-parameter method that takes the value, else a method without parameters.
        internal static MethodInfo Find(Type type, string name, object value, bool hasValue)
        {
            Entry e = Lookup(type, name);
            if (hasValue)
                for (int i = 0; i < e.one.Count; i++)
                {
                    Type pt = e.oneType[i];
                    if (value == null ? !pt.IsValueType : pt.IsInstanceOfType(value)) return e.one[i];
                }
            return e.none;
        }

        internal static bool Send(MonoBehaviour mb, string name) { return Send(mb, name, null, false); }

        // Returns whether a receiver exists; an exception in it is logged and swallowed, as Unity does.
        internal static bool Send(MonoBehaviour mb, string name, object value, bool hasValue)
        {
            MethodInfo m = Find(mb.GetType(), name, value, hasValue);
            if (m == null) return false;
            Call(mb, m, m == Lookup(mb.GetType(), name).none ? null : new object[] { value });
            return true;
        }

        internal static void Call(MonoBehaviour mb, MethodInfo m, object[] args)
        {
            object result;
            try
            {
                result = m.Invoke(mb, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return;
            }
            IEnumerator routine = result as IEnumerator;
            if (routine != null) Coroutines.Start(mb, routine, null);
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_seconds;
        public WaitForSeconds(float seconds) { m_seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string methodName;
        internal bool done;
        internal int lastFrame;
        internal double resumeAt;
        internal object poll;
        internal Coroutine waitingOn;
        internal readonly List<Coroutine> waiters = new List<Coroutine>();

        internal Coroutine() { }
    }

    internal static class Coroutines
    {
        static readonly List<Coroutine> s_running = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) return null;
            if (owner.m_destroyed || !owner.m_gameObject.m_activeCached)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine { owner = owner, routine = routine, methodName = methodName, lastFrame = Time.s_frameCount };
            s_running.Add(c);
            Advance(c);
            return c;
        }

        static void Advance(Coroutine c)
        {
            while (true)
            {
                c.resumeAt = 0;
                c.poll = null;
                c.waitingOn = null;
                bool more;
                try
                {
                    more = c.routine.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Finish(c);
                    return;
                }
                if (c.done) return; // stopped from inside its own step
                if (!more) { Finish(c); return; }
                object y = c.routine.Current;
                if (y is WaitForSeconds)
                {
                    c.resumeAt = Time.s_time + ((WaitForSeconds)y).m_seconds;
                    return;
                }
                Coroutine inner = y as Coroutine;
                if (inner == null && y is IEnumerator) inner = Start(c.owner, (IEnumerator)y, null);
                if (inner != null)
                {
                    if (inner.done) continue;
                    c.waitingOn = inner;
                    inner.waiters.Add(c);
                    return;
                }
                if (y is WWW || y is AsyncOperation) c.poll = y;
                return;
            }
        }

        static void Finish(Coroutine c)
        {
            c.done = true;
            foreach (Coroutine w in c.waiters.ToArray())
            {
                if (w.done || w.waitingOn != c) continue;
                if (!Alive(w)) { w.done = true; continue; }
                w.lastFrame = Time.s_frameCount;
                Advance(w);
            }
            c.waiters.Clear();
        }

        static bool Alive(Coroutine c) { return !c.owner.m_destroyed && c.owner.m_gameObject.m_activeCached; }

        static bool Ready(Coroutine c)
        {
            if (c.waitingOn != null) return false;
            if (c.resumeAt > Time.s_time + Time.Eps) return false;
            WWW w = c.poll as WWW;
            if (w != null && !w.isDone) return false;
            AsyncOperation op = c.poll as AsyncOperation;
            if (op != null && !op.isDone) return false;
            return true;
        }

        internal static void Update()
        {
            int n = s_running.Count;
            for (int i = 0; i < n; i++)
            {
                Coroutine c = s_running[i];
                if (c.done) continue;
                if (!Alive(c)) { c.done = true; continue; }
                if (c.lastFrame == Time.s_frameCount || !Ready(c)) continue;
                c.lastFrame = Time.s_frameCount;
                Advance(c);
            }
            s_running.RemoveAll(c => c.done);
        }

        // Stops the owner's coroutines started with that method name (all of them when name is null).
        internal static void Stop(MonoBehaviour owner, string methodName)
        {
            foreach (Coroutine c in s_running)
                if (c.owner == (object)owner && (methodName == null || c.methodName == methodName)) c.done = true;
        }
    }

    internal static class Invokes
    {
        sealed class Entry
        {
            public MonoBehaviour owner;
            public string name;
            public double due;
            public float repeat;
            public bool cancelled;
        }

        static readonly List<Entry> s_list = new List<Entry>();

        internal static void Add(MonoBehaviour owner, string name, float delay, float repeat)
        {
            s_list.Add(new Entry { owner = owner, name = name, due = Time.s_time + delay, repeat = repeat });
        }

        internal static void Cancel(MonoBehaviour owner, string name)
        {
            foreach (Entry e in s_list)
                if (e.owner == (object)owner && (name == null || e.name == name)) e.cancelled = true;
        }

        internal static bool IsInvoking(MonoBehaviour owner, string name)
        {
            foreach (Entry e in s_list)
                if (!e.cancelled && e.owner == (object)owner && e.name == name) return true;
            return false;
        }

        internal static void Update()
        {
            int n = s_list.Count;
            for (int i = 0; i < n; i++)
            {
                Entry e = s_list[i];
                if (e.cancelled) continue;
                if (e.owner.m_destroyed) { e.cancelled = true; continue; }
                if (e.due > Time.s_time + Time.Eps) continue;
                if (e.repeat > 0f) e.due += e.repeat;
                else e.cancelled = true;
                MethodInfo m = Messages.Find(e.owner.GetType(), e.name, null, false);
                if (m == null)
                {
                    Debug.LogError("Trying to Invoke method: " + e.owner.GetType().Name + "." + e.name + " couldn't be called.");
                    continue;
                }
                Messages.Call(e.owner, m, null);
            }
            s_list.RemoveAll(e => e.cancelled);
        }
    }

    public static class Time
    {
        internal const double Eps = 1e-6;
        internal static double s_time, s_realtime, s_fixedTime;
        internal static float s_deltaTime = 1f / 30f;
        internal static float s_timeScale = 1f;
        internal static int s_frameCount;
        internal static bool s_inFixed;
        static float s_fixedDeltaTime = 0.02f;

        public static float time { get { return (float)s_time; } }
        public static float deltaTime { get { return s_inFixed ? s_fixedDeltaTime : s_deltaTime; } }
        internal static float fixedDeltaTime { get { return s_fixedDeltaTime; } }
        public static float realtimeSinceStartup { get { return (float)s_realtime; } }
        public static float timeScale { get { return s_timeScale; } set { s_timeScale = Math.Max(0f, value); } }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Pause = 19, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127,
        Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
        KeypadPeriod, KeypadDivide, KeypadMultiply, KeypadMinus, KeypadPlus, KeypadEnter, KeypadEquals,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow, Insert, Home, End, PageUp, PageDown,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
        Mouse0 = 323, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6
    }

    // State is set by the driver (Engine) for each frame.
    public static class Input
    {
        internal static readonly HashSet<KeyCode> s_wanted = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_held = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_down = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_up = new HashSet<KeyCode>();
        internal static bool s_clickQueued;
        internal static string s_typed = "", s_inputString = "";
        internal static Vector3 s_mousePosition;

        public static bool GetKey(KeyCode key) { return s_held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return s_down.Contains(key); }
        public static bool GetMouseButton(int button) { return s_held.Contains(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonDown(int button) { return s_down.Contains(KeyCode.Mouse0 + button); }
        public static Vector3 mousePosition { get { return s_mousePosition; } }
        public static string inputString { get { return s_inputString; } }
        public static bool anyKey { get { return s_held.Count > 0 || s_down.Count > 0; } }

        // Start of a frame: the keys set since the last frame take effect. Returns the mouse button
        // presses (button, true) and releases (button, false) of this frame, in that order.
        internal static List<KeyValuePair<int, bool>> BeginFrame()
        {
            s_down.Clear();
            s_up.Clear();
            foreach (KeyCode k in s_wanted) if (!s_held.Contains(k)) s_down.Add(k);
            foreach (KeyCode k in s_held) if (!s_wanted.Contains(k)) s_up.Add(k);
            s_held.Clear();
            s_held.UnionWith(s_wanted);
            s_inputString = s_typed;
            s_typed = "";
            if (s_clickQueued)
            {
                s_down.Add(KeyCode.Mouse0);
                s_up.Add(KeyCode.Mouse0);
                s_clickQueued = false;
            }
            List<KeyValuePair<int, bool>> mouse = new List<KeyValuePair<int, bool>>();
            for (int b = 0; b < 3; b++)
                if (s_down.Contains(KeyCode.Mouse0 + b)) mouse.Add(new KeyValuePair<int, bool>(b, true));
            for (int b = 0; b < 3; b++)
                if (s_up.Contains(KeyCode.Mouse0 + b)) mouse.Add(new KeyValuePair<int, bool>(b, false));
            return mouse;
        }
    }

    public static class Screen
    {
        internal static int s_width = 1024, s_height = 768;
        internal static bool s_fullScreen, s_showCursor = true;

        public static int width { get { return s_width; } }
        public static int height { get { return s_height; } }
        public static bool showCursor { get { return s_showCursor; } set { s_showCursor = value; } }

        /// <summary>
        /// This stub only stores the width, height and fullscreen flag, and no window or display
        /// mode changes. Unity, by contrast, resizes the player window and switches the fullscreen
        /// mode.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            s_width = width;
            s_height = height;
            s_fullScreen = fullscreen;
        }
    }

    public static class Application
    {
        internal static bool s_quitRequested, s_quitCancelled;
        internal static string s_levelName = "", s_pendingLevel;

        /// <summary>
        /// The path is built from the process's current working directory. Unity gives the
        /// project's Assets folder in the Editor and a platform-specific data folder in a built
        /// player.
        /// </summary>
        public static string dataPath { get { return Environment.CurrentDirectory.Replace('\\', '/') + "/Assets"; } }
        public static string streamingAssetsPath { get { return dataPath + "/StreamingAssets"; } }
        public static string loadedLevelName { get { return s_levelName; } }

        public static void Quit() { s_quitRequested = true; }
        public static void CancelQuit() { s_quitCancelled = true; }

        /// <summary>
        /// This stub only records the URL and logs it, and nothing is opened. Unity hands the URL
        /// to the operating system, which opens it in the default browser or handler.
        /// </summary>
        public static void OpenURL(string url)
        {
            Engine.LastOpenedUrl = url;
            Debug.Log("Application.OpenURL: " + url);
        }

        // Takes effect at the end of the frame: every root object not marked DontDestroyOnLoad goes.
        public static void LoadLevel(string name) { s_pendingLevel = name ?? ""; }

        /// <summary>
        /// This stub only logs the file name and ignores superSize, so no image file is written.
        /// Unity saves the rendered frame as a PNG at that path, scaled up by superSize.
        /// </summary>
        public static void CaptureScreenshot(string filename, int superSize)
        {
            Debug.Log("Application.CaptureScreenshot: " + filename + " (nothing is rendered)");
        }

        internal static void FinishLevelLoad()
        {
            if (s_pendingLevel == null) return;
            foreach (GameObject go in Scene.objects.ToArray())
                if (!go.m_destroyed && go.m_transform.m_parent == null && !go.m_template && !go.m_dontDestroy)
                    Life.DestroyNow(go);
            s_levelName = s_pendingLevel;
            s_pendingLevel = null;
        }
    }

    public static class Debug
    {
        static readonly object s_lock = new object();

        /// <summary>
        /// Every message goes to standard output with a text level prefix, under one lock so lines
        /// from different threads don't interleave. Unity sends them to its Console window and the
        /// player log instead.
        /// </summary>
        static void Write(string level, object message)
        {
            lock (s_lock) Console.Out.WriteLine(level + (message == null ? "Null" : message.ToString()));
        }

        public static void Log(object message) { Write("[Log] ", message); }
        public static void LogWarning(object message) { Write("[Warning] ", message); }
        public static void LogError(object message) { Write("[Error] ", message); }
        // One line with the exception, then its stack down to where the engine called in.
        internal static void LogException(Exception e)
        {
            string stack = e.StackTrace ?? "";
            int cut = stack.IndexOf("System.Reflection.", StringComparison.Ordinal);
            int cut2 = stack.IndexOf("UnityEngine.Coroutines.", StringComparison.Ordinal);
            if (cut2 >= 0 && (cut < 0 || cut2 < cut)) cut = cut2;
            if (cut >= 0) cut = stack.LastIndexOf('\n', cut);
            if (cut >= 0) stack = stack.Substring(0, cut);
            Write("[Error] ", e.GetType().Name + ": " + e.Message + (stack.Length > 0 ? "\n" + stack.TrimEnd() : ""));
        }
        /// <summary>
        /// Both DrawRay overloads have empty bodies, so nothing is ever drawn and color and
        /// duration are ignored. Unity draws the ray as a line in the Scene view for the given
        /// duration.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
    }
}
