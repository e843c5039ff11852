// Part of the stand-in of the Unity engine (not the real engine): the driver that runs frames for the host runner and the tests.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Engine
    {
        static float s_frameStep = 1f / 30f;
        static bool s_quitDone;

        // Seconds of game time per frame (at timeScale 1).
        public static float FrameStep
        {
            get { return s_frameStep; }
            set { if (value > 0f) s_frameStep = value; }
        }

        // The last URL given to Application.OpenURL.
        public static string LastOpenedUrl { get; internal set; }

        // The texture last given to Cursor.SetCursor (null: the system cursor).
        public static Texture2D CursorTexture { get; internal set; }

        // Set by Application.Quit and not cancelled by an OnApplicationQuit handler.
        public static bool QuitRequested { get { return Application.s_quitRequested; } }

        // Unity screen coordinates (y up).
        public static Vector3 MousePosition
        {
            get { return Input.s_mousePosition; }
            set { Input.s_mousePosition = value; }
        }

        // Takes effect at the next Step: GetKeyDown is true in that frame only.
        public static void SetKey(KeyCode key, bool down)
        {
            if (down) Input.s_wanted.Add(key);
            else Input.s_wanted.Remove(key);
        }

        // Takes effect at the next Step, with a MouseDown or MouseUp OnGUI pass in that frame.
        public static void SetMouseButton(int button, bool down) { SetKey(KeyCode.Mouse0 + button, down); }

        // Moves the mouse there and queues a press and release of button 0 for the next Step:
        // GetMouseButtonDown(0) in that frame and a MouseDown and a MouseUp OnGUI pass.
        public static void Click(Vector2 screenPos)
        {
            Input.s_mousePosition = new Vector3(screenPos.x, screenPos.y, 0f);
            Input.s_clickQueued = true;
        }

        // Characters typed before the next Step: Input.inputString in that frame.
        public static void TypeText(string text) { Input.s_typed += text ?? ""; }

        // OnCollisionEnter(Collision) to a's scripts with b as the other object, and to b's with a.
        public static void Collide(GameObject a, GameObject b)
        {
            if (Object.Dead(a) || Object.Dead(b)) return;
            SendAll(a, "OnCollisionEnter", new Collision(b));
            SendAll(b, "OnCollisionEnter", new Collision(a));
        }

        // OnTriggerEnter(Collider of b) to a's scripts.
        public static void Trigger(GameObject a, GameObject b)
        {
            if (Object.Dead(a) || Object.Dead(b)) return;
            SendAll(a, "OnTriggerEnter", b.GetComponent<Collider>());
        }

        static void SendAll(GameObject go, string message, object arg)
        {
            if (!go.m_activeCached) return;
            foreach (Component c in go.m_components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && !mb.m_destroyed) Messages.Send(mb, message, arg, true);
            }
        }

        // The scene's root objects (active or not; asset placeholders excluded).
        public static GameObject[] RootObjects
        {
            get
            {
                List<GameObject> roots = new List<GameObject>();
                foreach (GameObject go in Scene.objects)
                    if (!go.m_destroyed && go.m_transform.m_parent == null && !go.m_template) roots.Add(go);
                return roots.ToArray();
            }
        }

        public static void Step(int frames)
        {
            for (int i = 0; i < frames; i++) Step();
        }

        // One frame in Unity's order.
        public static void Step()
        {
            Time.s_deltaTime = s_frameStep * Time.s_timeScale;
            List<KeyValuePair<int, bool>> mouse = Input.BeginFrame();
            List<MonoBehaviour> all = Scene.behaviours;

            for (int i = 0; i < all.Count; i++) Life.StartIfNeeded(all[i]);

            Time.s_inFixed = true;
            while (Time.s_fixedTime <= Time.s_time + Time.Eps)
            {
                Each("FixedUpdate");
                Time.s_fixedTime += Time.fixedDeltaTime;
            }
            Time.s_inFixed = false;

            int n = all.Count;
            for (int i = 0; i < n; i++)
            {
                MonoBehaviour mb = all[i];
                if (!Life.Runnable(mb)) continue;
                Life.StartIfNeeded(mb);
                if (Life.Runnable(mb)) Messages.Send(mb, "Update");
            }

            Coroutines.Update();
            Invokes.Update();
            Animation.AdvanceAll(Time.deltaTime);

            Each("LateUpdate");

            // OnGUI: a Layout pass before each mouse event of the frame and before the Repaint pass.
            List<Event> events = new List<Event>();
            foreach (KeyValuePair<int, bool> m in mouse)
            {
                events.Add(new Event(EventType.Layout, 0));
                events.Add(new Event(m.Value ? EventType.MouseDown : EventType.MouseUp, m.Key));
            }
            events.Add(new Event(EventType.Layout, 0));
            events.Add(new Event(EventType.Repaint, 0));
            foreach (Event ev in events)
            {
                Event.current = ev;
                n = all.Count;
                for (int i = 0; i < n; i++)
                {
                    MonoBehaviour mb = all[i];
                    if (!mb.m_started || !Life.Runnable(mb)) continue;
                    GUI.BeginCall();
                    Messages.Send(mb, "OnGUI");
                }
                Event.current = null;
            }

            Application.FinishLevelLoad();
            Life.ProcessPending();
            if (Application.s_quitRequested && !s_quitDone) Quit();
            Scene.Compact();

            Time.s_time += Time.s_deltaTime;
            Time.s_realtime += s_frameStep;
            Time.s_frameCount++;
        }

        static void Each(string message)
        {
            List<MonoBehaviour> all = Scene.behaviours;
            int n = all.Count;
            for (int i = 0; i < n; i++)
            {
                MonoBehaviour mb = all[i];
                if (mb.m_started && Life.Runnable(mb)) Messages.Send(mb, message);
            }
        }

        // Sends OnApplicationQuit to every script; returns false (and clears QuitRequested) when one
        // of them called Application.CancelQuit.
        public static bool Quit()
        {
            Application.s_quitCancelled = false;
            foreach (MonoBehaviour mb in Scene.behaviours.ToArray())
                if (!mb.m_destroyed && mb.m_gameObject.m_activeCached) Messages.Send(mb, "OnApplicationQuit");
            bool cancelled = Application.s_quitCancelled;
            Application.s_quitCancelled = false;
            Application.s_quitRequested = !cancelled;
            s_quitDone = !cancelled;
            return !cancelled;
        }
    }
}
