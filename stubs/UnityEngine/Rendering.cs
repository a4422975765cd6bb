// Stand-in for the Unity engine: cameras, lights, shaders, materials, textures, renderers (visible inside a camera's view), sprites, particles, animator (clip events as the scene setup gives them), immediate GUI (no drawing).
using System.Collections.Generic;

namespace UnityEngine.Rendering
{
    internal static class RenderingNamespace { }
}

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        static readonly List<Camera> all = new List<Camera>();
        float? _aspect;
        public float orthographicSize = 5f;

        static Camera() { UnityHost.OnReset += all.Clear; }
        public Camera() { all.Add(this); }

        // Inside some enabled camera's orthographic view (isVisible).
        internal static bool InView(Vector3 p)
        {
            all.RemoveAll(c => c.destroyed);
            foreach (Camera c in all)
            {
                if (!c.isActiveAndEnabled) continue;
                Vector3 at = c.transform.position;
                if (Mathf.Abs(p.y - at.y) <= c.orthographicSize && Mathf.Abs(p.x - at.x) <= c.orthographicSize * c.aspect) return true;
            }
            return false;
        }
        public float aspect { get { return _aspect ?? (float)pixelWidth / pixelHeight; } set { _aspect = value; } }
        public int pixelWidth { get { return Screen.width; } }
        public int pixelHeight { get { return Screen.height; } }

        public static Camera main
        {
            get
            {
                foreach (Camera c in FindObjectsOfType<Camera>())
                    if (c.isActiveAndEnabled && c.gameObject.tag == "MainCamera") return c;
                return null;
            }
        }

        /// <summary>
        /// Camera rotation and projection are ignored, and z is added to the camera's z; Unity
        /// applies the camera's full view and projection.
        /// </summary>
        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (position.x * 2f - 1f) * orthographicSize * aspect, c.y + (position.y * 2f - 1f) * orthographicSize, c.z + position.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return ViewportToWorldPoint(new Vector3(position.x / pixelWidth, position.y / pixelHeight, position.z));
        }
    }

    public enum LightType { Spot, Directional, Point }

    public class Light : Behaviour
    {
        public float intensity = 1f;
        public LightType type = LightType.Point;
    }

    public class Shader : Object
    {
        /// <summary>
        /// Any name gives a new Shader here; Unity returns null for a shader it cannot find.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Material : Object
    {
        public Material(Shader shader) { name = shader != null ? shader.name : ""; }
        /// <summary>
        /// These setters drop their values; Unity keeps them on the material.
        /// </summary>
        public void SetColor(string name, Color value) { }
        public void SetFloat(string name, float value) { }
        public void SetTexture(string name, Texture value) { }
        public void SetVector(string name, Vector4 value) { }
    }

    public enum FilterMode { Point, Bilinear, Trilinear }

    public class Texture : Object
    {
        public int width, height;
        public FilterMode filterMode = FilterMode.Bilinear;
    }

    public class Texture2D : Texture
    {
        internal Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
    }

    public static class Graphics
    {
        /// <summary>
        /// Both overloads copy nothing; Unity renders the source into the destination.
        /// </summary>
        public static void Blit(Texture source, RenderTexture dest) { }
        public static void Blit(Texture source, RenderTexture dest, Material mat) { }
    }

    public enum TextAnchor { UpperLeft }

    public class GUIStyleState
    {
        public Color textColor;
    }

    public class GUIStyle
    {
        public TextAnchor alignment;
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
    }

    public static class GUI
    {
        public static Color color = Color.white;
        public static void Box(Rect position, string text) { }
        public static void Label(Rect position, string text, GUIStyle style) { }
    }

    public class Sprite : Object
    {
        public Rect rect { get; private set; }
        public Texture2D texture { get; private set; }
        Vector2 pivot;
        float pixelsPerUnit;

        internal Vector2 size { get { return new Vector2(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit); } }
        public Bounds bounds { get { Vector2 s = size; return new Bounds(new Vector3((0.5f - pivot.x) * s.x, (0.5f - pivot.y) * s.y, 0f), new Vector3(s.x, s.y, 0f)); } }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            return new Sprite { texture = texture, rect = rect, pivot = pivot, pixelsPerUnit = pixelsPerUnit };
        }

        internal static Sprite Placeholder(string name)
        {
            Sprite s = Create(new Texture2D(1, 1), new Rect(0f, 0f, 1f, 1f), new Vector2(0.5f, 0.5f), 1f);
            s.name = name;
            return s;
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material;
        public string sortingLayerName = "Default";
        public int sortingOrder;
        /// <summary>
        /// A zero-size box at the position; Unity returns the world bounds of the drawn geometry.
        /// </summary>
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
        /// <summary>
        /// Visible here only means the transform's position falls inside some enabled camera's
        /// unrotated orthographic rectangle; Unity instead tests the renderer's bounds against each
        /// camera's frustum.
        /// </summary>
        public bool isVisible { get { return enabled && gameObject.activeInHierarchy && Camera.InView(transform.position); } }
    }

    public class SpriteRenderer : Renderer
    {
        Vector2? _size;
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX;
        public Vector2 size { get { return _size ?? (sprite != null ? sprite.size : new Vector2(1f, 1f)); } set { _size = value; } }

        public override Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                Vector2 z = size;
                Quaternion q = transform.rotation;
                Vector3 a = q * new Vector3(z.x * s.x * 0.5f, 0f, 0f), b = q * new Vector3(0f, z.y * s.y * 0.5f, 0f);
                return new Bounds(transform.position, new Vector3(Mathf.Abs(a.x) + Mathf.Abs(b.x), Mathf.Abs(a.y) + Mathf.Abs(b.y), 0f) * 2f);
            }
        }
    }

    public class TrailRenderer : Renderer
    {
        public void Clear() { }
    }

    public class LineRenderer : Renderer
    {
        public void SetPosition(int index, Vector3 position) { }
    }

    public class ParticleSystem : Component
    {
        float lifetime = 1f, startSize = 1f, speed = 1f;
        bool playing;
        /// <summary>
        /// No particles are simulated, so isPlaying stays true from Play until Stop; Unity ends a
        /// non-looping system once its duration passes and its particles die.
        /// </summary>
        public bool isPlaying { get { return playing; } }
        public bool isStopped { get { return !playing; } }
        public MainModule main { get { return new MainModule(this); } }
        public void Play() { playing = true; }
        public void Stop() { playing = false; }

        public struct MainModule
        {
            readonly ParticleSystem ps;
            internal MainModule(ParticleSystem ps) { this.ps = ps; }
            public float startLifetimeMultiplier { get { return ps.lifetime; } set { ps.lifetime = value; } }
            public float startSizeMultiplier { get { return ps.startSize; } set { ps.startSize = value; } }
            public float startSpeedMultiplier { get { return ps.speed; } set { ps.speed = value; } }
        }
    }

    // Clip events are data in Unity: the scene setup gives them with AddClipEvent. A trigger's events (trigger null: the
    // clip played when the animator starts, i.e. becomes enabled and active) are sent to the animator's object by
    // SendMessage after their time (scaled, times speed); triggering again while they are pending does not restart them.
    public class Animator : Behaviour
    {
        class ClipEvent { public string trigger, message; public float seconds; }
        class Pending { public ClipEvent e; public float left; }
        static readonly List<Animator> all = new List<Animator>();
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        readonly List<Pending> pending = new List<Pending>();
        List<ClipEvent> events = new List<ClipEvent>();
        bool live;
        public float speed = 1f;

        static Animator() { UnityHost.OnReset += all.Clear; }
        public Animator() { all.Add(this); }

        public void AddClipEvent(string trigger, string message, float seconds)
        {
            events.Add(new ClipEvent { trigger = trigger, message = message, seconds = seconds });
        }

        void Begin(string trigger)
        {
            pending.RemoveAll(p => p.e.trigger == trigger);
            foreach (ClipEvent e in events) if (e.trigger == trigger) pending.Add(new Pending { e = e, left = e.seconds });
        }

        // Activation: Unity restarts the default state when the object becomes active and drops it when inactive.
        internal void ActiveChanged(bool active)
        {
            live = active && enabled_;
            if (live) Begin(null);
            else pending.Clear();
        }

        internal static void UpdateAll(float deltaTime)
        {
            all.RemoveAll(a => a.destroyed);
            foreach (Animator a in all.ToArray())
            {
                if (a.go == null) continue;
                if (a.isActiveAndEnabled != a.live) a.ActiveChanged(a.isActiveAndEnabled);
                if (!a.live) continue;
                foreach (Pending p in a.pending.ToArray())
                {
                    p.left -= deltaTime * a.speed;
                    if (p.left > 0f || !a.pending.Remove(p) || !a.live) continue;
                    a.go.SendMessage(p.e.message, SendMessageOptions.DontRequireReceiver);
                }
            }
        }

        public void SetTrigger(string name)
        {
            parameters[name] = true;
            if (isActiveAndEnabled && !pending.Exists(p => p.e.trigger == name)) Begin(name);
        }
        public void ResetTrigger(string name) { parameters[name] = false; }
        /// <summary>
        /// Parameters are only stored; no state machine reads them, so unlike Unity a trigger is
        /// never consumed by a transition.
        /// </summary>
        public void SetBool(string name, bool value) { parameters[name] = value; }
        public bool GetBool(string name) { object v; return parameters.TryGetValue(name, out v) && v is bool && (bool)v; }
        public void SetInteger(string name, int value) { parameters[name] = value; }
    }
}
