// Part of the stand-in of the Unity engine (not the real engine): physics, rendering, animation and audio components that hold their settings.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    // ---- physics (not simulated) ----

    public sealed class PhysicMaterial : Object
    {
        public float dynamicFriction { get; set; }
        public float staticFriction { get; set; }
        public float staticFriction2 { get; set; }
    }

    public class Collider : Component
    {
        bool m_enabled = true;
        PhysicMaterial m_shared;
        [NonSerialized] bool m_ownsMaterial;

        public bool enabled { get { return m_enabled; } set { m_enabled = value; } }
        public bool isTrigger { get; set; }

        // The collider's own copy, made on first use, as Unity does.
        public PhysicMaterial material
        {
            get
            {
                if (!m_ownsMaterial)
                {
                    PhysicMaterial m = m_shared != null ? (PhysicMaterial)m_shared.CloneObject() : new PhysicMaterial();
                    m.name = (m_shared != null ? m_shared.name : "Default") + " (Instance)";
                    m_shared = m;
                    m_ownsMaterial = true;
                }
                return m_shared;
            }
            set { m_shared = value; m_ownsMaterial = value != null; }
        }
    }

    public class BoxCollider : Collider
    {
        public BoxCollider() { size = Vector3.one; }
        public Vector3 center { get; set; }
        public Vector3 size { get; set; }
    }

    public enum RigidbodyConstraints
    {
        None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
        FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64,
        FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
    }

    public class Rigidbody : Component
    {
        float m_mass = 1f;

        public Rigidbody() { useGravity = true; }

        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; }
        public RigidbodyConstraints constraints { get; set; }

        // A continuous force over one physics step: velocity += force / mass (1) * fixedDeltaTime.
        public void AddForce(Vector3 force)
        {
            // Velocity changes at once here, and mass stays 1 with no setter. Unity's AddForce
            // only accumulates the force, which the next physics step applies using the body's
            // settable mass.
            if (!isKinematic) velocity += force * (Time.fixedDeltaTime / m_mass);
        }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
    }

    public class Collision
    {
        internal Collision(GameObject other) { gameObject = other; }

        public GameObject gameObject { get; private set; }
        public Transform transform { get { return gameObject != null ? gameObject.transform : null; } }
        public Collider collider { get { return gameObject != null ? gameObject.GetComponent<Collider>() : null; } }
        public Rigidbody rigidbody { get { return gameObject != null ? gameObject.GetComponent<Rigidbody>() : null; } }
    }

    public static class Physics
    {
        static readonly Vector3 DefaultGravity = new Vector3(0f, -9.81f, 0f);

        public static Vector3 gravity { get; set; }

        static Physics() { gravity = DefaultGravity; }

        // Nothing is simulated, so a ray hits nothing.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
        {
            hitInfo = new RaycastHit();
            return false;
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
        {
            hitInfo = new RaycastHit();
            return false;
        }
    }

    // ---- rendering shells ----

    public sealed class Shader : Object
    {
        static readonly Dictionary<string, Shader> s_shaders = new Dictionary<string, Shader>();

        Shader(string name) { this.name = name; }

        public static Shader Find(string name)
        {
            if (name == null) return null;
            Shader s;
            // Any unknown name gives a new shader here. Unity's Shader.Find returns null when no
            // shader of that name exists.
            if (!s_shaders.TryGetValue(name, out s) || s == null) s_shaders[name] = s = new Shader(name);
            return s;
        }
    }

    public class Material : Object
    {
        Dictionary<string, Color> m_colors = new Dictionary<string, Color>();
        Dictionary<string, Texture> m_textures = new Dictionary<string, Texture>();
        Dictionary<string, Vector2> m_offsets = new Dictionary<string, Vector2>();

        // The shader's name is read from the source text (Shader "Name" { ... }).
        public Material(string contents)
        {
            string shaderName = "Custom";
            int q1 = contents == null ? -1 : contents.IndexOf('"');
            int q2 = q1 < 0 ? -1 : contents.IndexOf('"', q1 + 1);
            if (q2 > q1) shaderName = contents.Substring(q1 + 1, q2 - q1 - 1);
            shader = Shader.Find(shaderName);
            name = shaderName;
        }

        public Material(Shader shader)
        {
            this.shader = shader;
            name = shader != null ? shader.name : "";
        }

        internal Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            m_colors = new Dictionary<string, Color>(source.m_colors);
            m_textures = new Dictionary<string, Texture>(source.m_textures);
            m_offsets = new Dictionary<string, Vector2>(source.m_offsets);
        }

        internal override Object CloneObject() { return new Material(this); }

        public Shader shader { get; set; }

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }

        public void SetColor(string propertyName, Color color) { m_colors[propertyName] = color; }
        Color GetColor(string propertyName)
        {
            Color c;
            return m_colors.TryGetValue(propertyName, out c) ? c : Color.white;
        }

        public void SetTexture(string propertyName, Texture texture) { m_textures[propertyName] = texture; }
        Texture GetTexture(string propertyName)
        {
            Texture t;
            return m_textures.TryGetValue(propertyName, out t) ? t : null;
        }

        public void SetTextureOffset(string propertyName, Vector2 offset) { m_offsets[propertyName] = offset; }

        // _Color and _MainTex exist on every shader here; other properties once they have been set.
        public bool HasProperty(string propertyName)
        {
            return propertyName == "_Color" || propertyName == "_MainTex" || m_colors.ContainsKey(propertyName)
                || m_textures.ContainsKey(propertyName) || m_offsets.ContainsKey(propertyName);
        }

        /// <summary>
        /// This always returns true and does nothing here. Unity's SetPass activates the pass for
        /// immediate-mode drawing and can return false.
        /// </summary>
        public bool SetPass(int pass) { return true; }
    }

    public class Renderer : Component
    {
        bool m_enabled = true;
        Material[] m_shared = new Material[0];
        [NonSerialized] bool m_ownsMaterials;

        public bool enabled { get { return m_enabled; } set { m_enabled = value; } }
        public bool useLightProbes { get; set; }

        internal Material sharedMaterial
        {
            get { return m_shared.Length > 0 ? m_shared[0] : null; }
            set { m_shared = new Material[] { value }; m_ownsMaterials = false; }
        }

        internal Material[] sharedMaterials
        {
            get { return (Material[])m_shared.Clone(); }
            set { m_shared = value == null ? new Material[0] : (Material[])value.Clone(); m_ownsMaterials = false; }
        }

        // The renderer's own copies, made on first use, as Unity does; a renderer without materials
        // gets a default one.
        public Material material
        {
            get
            {
                if (m_shared.Length == 0) m_shared = new Material[] { new Material(Shader.Find("Diffuse")) { name = "Default-Diffuse" } };
                OwnMaterials();
                return m_shared[0];
            }
            set { sharedMaterial = value; m_ownsMaterials = true; }
        }

        public Material[] materials
        {
            get { OwnMaterials(); return (Material[])m_shared.Clone(); }
            set { sharedMaterials = value; m_ownsMaterials = true; }
        }

        void OwnMaterials()
        {
            if (m_ownsMaterials) return;
            for (int i = 0; i < m_shared.Length; i++)
                if (m_shared[i] != null)
                {
                    Material copy = new Material(m_shared[i]);
                    copy.name = m_shared[i].name + " (Instance)";
                    m_shared[i] = copy;
                }
            m_ownsMaterials = true;
        }
    }

    public class SkinnedMeshRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        Vector3[] m_positions = new Vector3[0];

        internal Color m_startColor = Color.white, m_endColor = Color.white;
        internal float m_startWidth = 1f, m_endWidth = 1f;

        public bool useWorldSpace { get; set; }
        public void SetColors(Color start, Color end) { m_startColor = start; m_endColor = end; }
        public void SetWidth(float start, float end) { m_startWidth = start; m_endWidth = end; }
        public void SetVertexCount(int count) { Array.Resize(ref m_positions, Math.Max(0, count)); }
        public void SetPosition(int index, Vector3 position) { m_positions[index] = position; }
    }

    public enum RenderingPath { UsePlayerSettings = -1, VertexLit = 0, Forward = 1, DeferredLighting = 2 }

    public class Camera : Behaviour
    {
        static readonly List<Camera> s_cameras = new List<Camera>();

        public Camera()
        {
            fieldOfView = 60f;
            orthographicSize = 5f;
            nearClipPlane = 0.3f;
            renderingPath = RenderingPath.UsePlayerSettings;
        }

        internal override void OnAttach() { s_cameras.Add(this); }

        public float fieldOfView { get; set; }
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; }
        public float nearClipPlane { get; set; }
        public RenderingPath renderingPath { get; set; }

        // The enabled camera of an active object tagged "MainCamera", else one named "mainCamera" or "Main Camera".
        public static Camera main
        {
            get
            {
                s_cameras.RemoveAll(c => c.m_destroyed);
                foreach (Camera c in s_cameras)
                    if (c.m_enabled && c.m_gameObject.m_activeCached && c.m_gameObject.tag == "MainCamera") return c;
                // The name match is extra in this stub. Unity's Camera.main looks only for the tag
                // MainCamera.
                foreach (Camera c in s_cameras)
                    if (c.m_enabled && c.m_gameObject.m_activeCached && (c.name == "mainCamera" || c.name == "Main Camera")) return c;
                return null;
            }
        }

        public static Camera mainCamera { get { return main; } }

        // The camera's view over the whole screen: orthographic, or perspective with fieldOfView.
        float HalfHeightAt(float z) { return orthographic ? orthographicSize : z * (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float hh = HalfHeightAt(position.z), half = Screen.height / 2f;
            Vector3 local = new Vector3((position.x - Screen.width / 2f) / half * hh, (position.y - half) / half * hh, position.z);
            return transform.position + transform.rotation * local;
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 origin = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
            Vector3 dir = orthographic ? transform.forward : origin - transform.position;
            return new Ray(origin, dir);
        }
    }

    public class Light : Behaviour { }

    public class ParticleSystem : Component
    {
        [NonSerialized] double m_startTime;

        public ParticleSystem() { duration = 5f; }

        internal override void OnAttach() { m_startTime = Time.s_time; }

        public float duration { get; set; }

        // Alive for its duration after it was created.
        public bool IsAlive() { return Time.s_time - m_startTime < duration; }
    }

    public static class GL
    {
        public const int LINES = 1;

        /// <summary>
        /// Every GL call is empty here, so nothing is drawn. Unity's GL sends immediate-mode
        /// geometry between Begin and End.
        /// </summary>
        public static void Begin(int mode) { }
        public static void End() { }
        public static void Color(Color c) { }
        public static void Vertex(Vector3 v) { }
        public static void Vertex3(float x, float y, float z) { }
        public static void LoadOrtho() { }
    }

    public static class RenderSettings
    {
        public static Color ambientLight { get; set; }
        public static bool fog { get; set; }

        internal static void Reset()
        {
            ambientLight = new Color(0.2f, 0.2f, 0.2f, 1f);
            fog = false;
        }

        static RenderSettings() { Reset(); }
    }

    public static class QualitySettings
    {
        static int s_level = 3;

        public static int GetQualityLevel() { return s_level; }
        public static void SetQualityLevel(int index) { s_level = index; }
    }

    public enum CursorMode { Auto, ForceSoftware }

    public static class Cursor
    {
        /// <summary>
        /// Only the texture is kept, for Engine.CursorTexture. The hotspot and cursorMode are
        /// ignored, while Unity uses both to place and draw the cursor.
        /// </summary>
        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode) { Engine.CursorTexture = texture; }
    }

    public static class SystemInfo
    {
        /// <summary>
        /// The graphics and memory figures are fixed values here, unlike Unity, which reports the
        /// device. operatingSystem and processorCount come from .NET's Environment.
        /// </summary>
        public static string graphicsDeviceName { get { return "Engine stand-in (no rendering)"; } }
        public static string graphicsDeviceVendor { get { return "none"; } }
        public static string graphicsDeviceVersion { get { return "none"; } }
        public static int graphicsMemorySize { get { return 256; } }
        public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
        public static int processorCount { get { return Environment.ProcessorCount; } }
        public static string processorType { get { return "unknown"; } }
        public static int systemMemorySize { get { return 4096; } }
    }

    // ---- animation ----

    public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
    public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

    public class TrackedReference
    {
        public static bool operator ==(TrackedReference x, TrackedReference y) { return ReferenceEquals(x, y); }
        public static bool operator !=(TrackedReference x, TrackedReference y) { return !ReferenceEquals(x, y); }
        public override bool Equals(object o) { return ReferenceEquals(this, o); }
        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
    }

    // A clip placeholder: one second long unless set otherwise; time runs while it plays.
    public sealed class AnimationState : TrackedReference
    {
        internal AnimationState(string name) { this.name = name; length = 1f; speed = 1f; }

        public string name { get; private set; }
        public float length { get; internal set; }
        internal float time;
        internal bool enabled;
        public float speed { get; set; }
        public WrapMode wrapMode { get; set; }
        public float normalizedTime
        {
            get { return length > 0f ? time / length : 0f; }
            set { time = value * length; }
        }

        internal bool Looping { get { return wrapMode == WrapMode.Loop || wrapMode == WrapMode.PingPong; } }
    }

    public class Animation : Behaviour, IEnumerable
    {
        static readonly List<Animation> s_all = new List<Animation>();
        readonly List<AnimationState> m_states = new List<AnimationState>();

        internal override void OnAttach() { s_all.Add(this); }

        // A state for any name is made on first use.
        public AnimationState this[string name]
        {
            // Unity's indexer returns null for a name that has no clip.
            get
            {
                foreach (AnimationState s in m_states) if (s.name == name) return s;
                AnimationState n = new AnimationState(name);
                m_states.Add(n);
                return n;
            }
        }

        // Instantiate: the copy gets the clips (name, length, speed, wrap mode), not their play state.
        internal void CopyClips(Animation src)
        {
            foreach (AnimationState s in src.m_states)
            {
                AnimationState n = this[s.name];
                n.length = s.length;
                n.speed = s.speed;
                n.wrapMode = s.wrapMode;
            }
        }

        public IEnumerator GetEnumerator() { return m_states.ToArray().GetEnumerator(); }
        public int GetClipCount() { return m_states.Count; }

        public bool isPlaying
        {
            get
            {
                foreach (AnimationState s in m_states) if (s.enabled) return true;
                return false;
            }
        }

        public bool IsPlaying(string name)
        {
            foreach (AnimationState s in m_states) if (s.name == name) return s.enabled;
            return false;
        }

        public bool Play() { return m_states.Count > 0 && Play(m_states[0].name); }
        public bool Play(string animation) { return Play(animation, PlayMode.StopSameLayer); }

        /// <summary>
        /// mode is ignored and every other state stops. Unity's Play returns false for a missing
        /// clip, whereas here any name gets a state and the call returns true.
        /// </summary>
        public bool Play(string animation, PlayMode mode)
        {
            AnimationState state = this[animation];
            foreach (AnimationState s in m_states)
                if (s != state) { s.enabled = false; s.time = 0f; }
            if (!state.enabled || (!state.Looping && state.time >= state.length)) state.time = 0f;
            state.enabled = true;
            return true;
        }

        public void CrossFade(string animation) { Play(animation); }
        /// <summary>
        /// fadeLength is ignored and the switch is instant. Unity blends the clips over that time.
        /// </summary>
        public void CrossFade(string animation, float fadeLength) { Play(animation); }

        public void Stop()
        {
            foreach (AnimationState s in m_states) { s.enabled = false; s.time = 0f; }
        }

        public void Stop(string name)
        {
            foreach (AnimationState s in m_states)
                if (s.name == name) { s.enabled = false; s.time = 0f; }
        }

        // Called by the engine each frame after Update.
        internal static void AdvanceAll(float dt)
        {
            s_all.RemoveAll(a => a.m_destroyed);
            foreach (Animation a in s_all.ToArray())
            {
                if (!a.m_enabled || !a.m_gameObject.m_activeCached) continue;
                foreach (AnimationState s in a.m_states)
                {
                    if (!s.enabled) continue;
                    s.time += dt * s.speed;
                    if (s.time >= s.length && (s.wrapMode == WrapMode.Default || s.wrapMode == WrapMode.Once))
                    {
                        s.enabled = false;
                        s.time = 0f;
                    }
                }
            }
        }
    }

    // ---- audio ----

    public class AudioSource : Behaviour
    {
        [NonSerialized] bool m_playing;

        public AudioSource() { volume = 1f; playOnAwake = true; }

        public AudioClip clip { get; set; }
        public float volume { get; set; }
        public bool loop { get; set; }
        public bool playOnAwake { get; set; }

        // Playing from Play until Stop: every clip is an empty placeholder of 0 s that never runs out.
        public bool isPlaying { get { return m_playing; } }

        public void Play() { m_playing = true; }

        public void Stop() { m_playing = false; }
    }
}
