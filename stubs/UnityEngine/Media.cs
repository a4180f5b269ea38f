// Stand-in for the Unity engine's media, rendering and IMGUI parts the game calls. Nothing is drawn or
// heard: audio sources and animations keep their state and play for a short fixed time; an animation
// clip's events (data/clip_events.txt) are sent when it ends. Textures, materials and meshes are blank.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
    public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
    public enum FilterMode { Point, Bilinear, Trilinear }
    public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

    public class AudioClip : Object
    {
        /// <summary>
        /// Every clip reports one second here, whatever it holds, whereas Unity gives the clip's
        /// real duration.
        /// </summary>
        public float length { get { return 1f; } }
    }

    public class AudioSource : Behaviour
    {
        float m_until = -1f;
        public AudioClip clip;
        public bool loop, mute, playOnAwake = true;
        public float volume = 1f, pitch = 1f, time;
        public bool isPlaying { get { return m_until >= 0f && (loop || Time.time < m_until); } }
        public void Play() { m_until = Time.time + (clip != null ? clip.length : 0f); }
        /// <summary>
        /// Ignores the delay and starts playback at once.
        /// </summary>
        public void Play(ulong delay) { Play(); }
        /// <summary>
        /// Does nothing here, so a one-shot never makes isPlaying true.
        /// </summary>
        public void PlayOneShot(AudioClip c) { }
        public void PlayOneShot(AudioClip c, float volumeScale) { }
        public void Stop() { m_until = -1f; }
        /// <summary>
        /// Acts the same as Stop here, whereas Unity keeps the position so UnPause can resume.
        /// </summary>
        public void Pause() { m_until = -1f; }
    }

    /// <summary>
    /// Every clip has the length Engine.ClipLength rather than its own duration.
    /// </summary>
    public class AnimationClip : Object { public float length { get { return Engine.ClipLength; } } public WrapMode wrapMode; }

    public class AnimationState
    {
        public string name;
        public float speed = 1f, time, weight = 1f;
        public bool enabled;
        public WrapMode wrapMode;
        public float length { get { return Engine.ClipLength; } }
        public float normalizedTime { get { return time / length; } set { time = value * length; } }
    }

    /// <summary>Plays a named clip for Engine.ClipLength seconds (scaled by its speed), then sends its events.</summary>
    public class Animation : Behaviour, IEnumerable
    {
        readonly Dictionary<string, AnimationState> m_states = new Dictionary<string, AnimationState>();
        AnimationState m_playing;
        public AnimationClip clip;
        public bool playAutomatically = true;
        public WrapMode wrapMode;

        /// <summary>
        /// An unknown name creates and stores a new state here, whereas Unity returns null.
        /// </summary>
        public AnimationState this[string name]
        {
            get
            {
                AnimationState s;
                if (!m_states.TryGetValue(name, out s)) m_states[name] = s = new AnimationState { name = name };
                return s;
            }
        }
        public IEnumerator GetEnumerator() { return m_states.Values.GetEnumerator(); }
        public bool isPlaying { get { return m_playing != null; } }
        public bool IsPlaying(string name) { return m_playing != null && m_playing.name == name; }
        public bool Play() { return Play(clip != null ? clip.name : "default"); }
        public bool Play(PlayMode mode) { return Play(); }
        /// <summary>
        /// Always succeeds here, even for a name with no clip, whereas Unity returns false.
        /// </summary>
        public bool Play(string name) { m_playing = this[name]; m_playing.time = 0f; m_playing.enabled = true; return true; }
        public bool Play(string name, PlayMode mode) { return Play(name); }
        public void CrossFade(string name) { Play(name); }
        /// <summary>
        /// Ignores the fade time and switches clips at once.
        /// </summary>
        public void CrossFade(string name, float fade) { Play(name); }
        /// <summary>
        /// Starts at once instead of after the current clip, and returns the stored state rather
        /// than a new queued one.
        /// </summary>
        public AnimationState PlayQueued(string name) { Play(name); return m_playing; }
        public void Stop() { if (m_playing != null) m_playing.enabled = false; m_playing = null; }
        public void Stop(string name) { if (IsPlaying(name)) Stop(); }
        public void Sample() { }
        public void AddClip(AnimationClip c, string name) { this[name].name = name; }

        void Update()
        {
            if (m_playing == null) return;
            AnimationState s = m_playing;
            // A negative speed advances time like a positive one, whereas Unity plays the clip
            // backward.
            s.time += Time.deltaTime * Math.Abs(s.speed == 0f ? 0f : s.speed);
            if (s.time < s.length) return;
            WrapMode w = s.wrapMode != WrapMode.Default ? s.wrapMode : wrapMode;
            if (w == WrapMode.Loop || w == WrapMode.PingPong) { s.time = 0f; Engine.ClipEnded(gameObject, s.name); return; }
            if (w != WrapMode.ClampForever) { m_playing = null; s.enabled = false; }
            Engine.ClipEnded(gameObject, s.name);
        }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 1f, fieldOfView = 60f, depth, nearClipPlane = 0.3f, farClipPlane = 1000f;
        public bool orthographic = true;
        public Color backgroundColor = Color.black;
        public int cullingMask = -1;
        public Rect rect = new Rect(0, 0, 1, 1);

        public static Camera main
        {
            get
            {
                GameObject g = GameObject.FindGameObjectWithTag("MainCamera");
                // Falls back to any camera when none is tagged MainCamera, whereas Unity returns
                // null.
                return g != null ? g.GetComponent<Camera>() : FindObjectOfType(typeof(Camera)) as Camera;
            }
        }
        public static Camera[] allCameras { get { return Array.ConvertAll(FindObjectsOfType(typeof(Camera)), o => (Camera)o); } }
        public float aspect { get { return (float)Screen.width / Screen.height; } }

        /// <summary>An orthographic camera: the screen's height spans twice orthographicSize world units.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            // Treats every camera as orthographic here and ignores the orthographic flag and
            // fieldOfView.
            float unit = 2f * orthographicSize / Screen.height;
            return transform.TransformPoint(new Vector3((p.x - Screen.width / 2f) * unit, (p.y - Screen.height / 2f) * unit, p.z));
        }
        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            float unit = 2f * orthographicSize / Screen.height;
            Vector3 l = transform.InverseTransformPoint(w);
            return new Vector3(l.x / unit + Screen.width / 2f, l.y / unit + Screen.height / 2f, l.z);
        }
        public Vector3 ScreenToViewportPoint(Vector3 p) { return new Vector3(p.x / Screen.width, p.y / Screen.height, p.z); }
        public Vector3 ViewportToWorldPoint(Vector3 p) { return ScreenToWorldPoint(new Vector3(p.x * Screen.width, p.y * Screen.height, p.z)); }
        public Ray ScreenPointToRay(Vector3 p) { return new Ray(ScreenToWorldPoint(p), transform.forward); }
    }

    public class Collider : Component
    {
        public bool enabled = true, isTrigger;
        /// <summary>
        /// Ignores the box center and size and the sphere radius; the bounds come only from the
        /// transform's position and lossy scale.
        /// </summary>
        public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
    }
    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero, size = Vector3.one;
    }
    public class SphereCollider : Collider { public float radius = 0.5f; public Vector3 center; }

    public class Shader : Object
    {
        /// <summary>
        /// Never returns null here, even for an unknown name, unlike Unity.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Material : Object
    {
        public Material() { }
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source) { color = source.color; mainTexture = source.mainTexture; shader = source.shader; }
        public Color color = Color.white;
        public Texture mainTexture;
        public Shader shader;
        public Vector2 mainTextureOffset, mainTextureScale = Vector2.one;
        public int renderQueue;
        readonly Dictionary<string, Color> m_colors = new Dictionary<string, Color>();
        public void SetColor(string n, Color c) { m_colors[n] = c; if (n == "_Color") color = c; }
        public Color GetColor(string n) { Color c; return m_colors.TryGetValue(n, out c) ? c : color; }
        public void SetFloat(string n, float v) { }
        public void SetTexture(string n, Texture t) { if (n == "_MainTex") mainTexture = t; }
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
        public FilterMode filterMode;
    }

    public class Texture2D : Texture
    {
        Color[] m_pixels;
        public Texture2D() : this(2, 2) { }
        public Texture2D(int width, int height) { this.width = width; this.height = height; m_pixels = new Color[width * height]; }
        public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }
        public void SetPixel(int x, int y, Color c) { if (x >= 0 && y >= 0 && x < width && y < height) m_pixels[y * width + x] = c; }
        public Color GetPixel(int x, int y) { return x >= 0 && y >= 0 && x < width && y < height ? m_pixels[y * width + x] : Color.clear; }
        public void SetPixels(Color[] c) { m_pixels = (Color[])c.Clone(); }
        public Color[] GetPixels() { return (Color[])m_pixels.Clone(); }
        public void Apply() { }
        /// <summary>
        /// Only checks that data is not empty; the width, height and pixels stay unchanged.
        /// </summary>
        public bool LoadImage(byte[] data) { return data != null && data.Length > 0; }
        /// <summary>
        /// Always returns an empty array here.
        /// </summary>
        public byte[] EncodeToPNG() { return new byte[0]; }
    }

    public class Renderer : Component
    {
        Material m_material;
        public bool enabled = true;
        public Material material { get { if (m_material == null) m_material = new Material(); return m_material; } set { m_material = value; } }
        /// <summary>
        /// Returns the same object as material, whereas Unity keeps a shared asset apart from the
        /// per-renderer copy.
        /// </summary>
        public Material sharedMaterial { get { return material; } set { material = value; } }
        /// <summary>
        /// Holds only one material; entries after the first in an assigned array are dropped.
        /// </summary>
        public Material[] materials { get { return new[] { material }; } set { if (value.Length > 0) material = value[0]; } }
        public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
        public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }
    }
    public class MeshRenderer : Renderer { }

    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        public Vector2[] uv = new Vector2[0];
        public int[] triangles = new int[0];
        public Color[] colors = new Color[0];
        public void Clear() { vertices = new Vector3[0]; uv = new Vector2[0]; triangles = new int[0]; colors = new Color[0]; }
        public void RecalculateBounds() { }
        public void RecalculateNormals() { }
    }

    public class MeshFilter : Component
    {
        Mesh m_mesh;
        public Mesh mesh { get { if (m_mesh == null) m_mesh = new Mesh(); return m_mesh; } set { m_mesh = value; } }
        public Mesh sharedMesh { get { return mesh; } set { mesh = value; } }
    }

    public class Font : Object { }

    public static class RenderSettings
    {
        public static Color fogColor = Color.gray;
        public static bool fog;
        public static Color ambientLight = Color.gray;
    }

    // ---- IMGUI: nothing is drawn; a button is pressed by a mouse button released inside it ---------

    public enum EventType { MouseDown = 0, MouseUp = 1, MouseMove = 2, MouseDrag = 3, KeyDown = 4, KeyUp = 5, Repaint = 7, Layout = 8, Used = 12 }

    public class Event
    {
        static readonly Event s_current = new Event();
        public static Event current { get { return s_current; } }
        public EventType type = EventType.Repaint;
        public Vector2 mousePosition;
        public int clickCount, button;
        public KeyCode keyCode;
        public void Use() { type = EventType.Used; }
    }

    public class GUIContent
    {
        public string text = "", tooltip = "";
        public Texture image;
        public GUIContent() { }
        public GUIContent(string text) { this.text = text; }
        public GUIContent(Texture image) { this.image = image; }
        public GUIContent(string text, Texture image) { this.text = text; this.image = image; }
    }

    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

    public class GUIStyleState { public Color textColor = Color.white; public Texture2D background; }

    public class GUIStyle
    {
        public GUIStyle() { }
        public GUIStyle(GUIStyle other) { if (other != null) { fontSize = other.fontSize; alignment = other.alignment; fontStyle = other.fontStyle; wordWrap = other.wordWrap; } }
        public int fontSize;
        public TextAnchor alignment;
        public FontStyle fontStyle;
        public bool wordWrap, richText;
        public Font font;
        public GUIStyleState normal = new GUIStyleState(), hover = new GUIStyleState(), active = new GUIStyleState(), onNormal = new GUIStyleState();
        public void Draw(Rect position, GUIContent content, bool isHover, bool isActive, bool on, bool hasKeyboardFocus) { }
        public void Draw(Rect position, string text, bool isHover, bool isActive, bool on, bool hasKeyboardFocus) { }
        /// <summary>A style named in the current skin.</summary>
        public static implicit operator GUIStyle(string name) { return new GUIStyle(); }
        public Vector2 CalcSize(GUIContent content) { return new Vector2(content.text.Length * 8, 20); }
        public static GUIStyle none { get { return new GUIStyle(); } }
    }

    public class GUISkin : Object
    {
        public GUIStyle label = new GUIStyle(), button = new GUIStyle(), box = new GUIStyle(), textField = new GUIStyle(), window = new GUIStyle();
    }

    public static class GUI
    {
        public static Color color = Color.white, backgroundColor = Color.white, contentColor = Color.white;
        public static bool enabled = true, changed;
        public static int depth;
        public static GUISkin skin = new GUISkin();
        public static Matrix4x4 matrix;
        /// <summary>True in the frame where the mouse button is released inside the rect; the drawn button is kept for the player's screen.</summary>
        public static bool Button(Rect r, string text)
        {
            Event e = Event.current;
            if (e.type == EventType.Repaint) Engine.GuiButtons.Add(new KeyValuePair<string, Rect>(text, r));
            if (e.type != EventType.MouseUp || !r.Contains(e.mousePosition)) return false;
            e.Use();
            return true;
        }
        /// <summary>
        /// This overload and every other Button overload except (Rect, string) always return false
        /// here, so those buttons can never be pressed.
        /// </summary>
        public static bool Button(Rect r, string text, GUIStyle style) { return false; }
        public static bool Button(Rect r, Texture image) { return false; }
        public static bool Button(Rect r, GUIContent content) { return false; }
        public static bool Button(Rect r, GUIContent content, GUIStyle style) { return false; }
        public static void Label(Rect r, string text) { }
        public static void Label(Rect r, string text, GUIStyle style) { }
        public static void Label(Rect r, GUIContent content) { }
        public static void Label(Rect r, GUIContent content, GUIStyle style) { }
        public static void Box(Rect r, string text) { }
        public static void Box(Rect r, string text, GUIStyle style) { }
        public static void DrawTexture(Rect r, Texture t) { }
        public static string TextField(Rect r, string text) { return text; }
        public static bool Toggle(Rect r, bool value, string text) { return value; }
        public static float HorizontalSlider(Rect r, float value, float min, float max) { return value; }
        public static Vector2 BeginScrollView(Rect position, Vector2 scroll, Rect view) { return scroll; }
        public static void EndScrollView() { }
        public static void BeginGroup(Rect r) { }
        public static void EndGroup() { }
        /// <summary>
        /// Never calls the window function here, so the window's contents never run.
        /// </summary>
        public static Rect Window(int id, Rect r, WindowFunction f, string title) { return r; }
        public static void DragWindow() { }
        public delegate void WindowFunction(int id);
    }

    public class GUILayoutOption { }

    public static class GUILayout
    {
        public static bool Button(string text, params GUILayoutOption[] o) { return false; }
        public static bool Button(string text, GUIStyle style, params GUILayoutOption[] o) { return false; }
        public static bool Button(GUIContent content, GUIStyle style, params GUILayoutOption[] o) { return false; }
        public static void Label(string text, params GUILayoutOption[] o) { }
        public static void Label(string text, GUIStyle style, params GUILayoutOption[] o) { }
        public static void Label(GUIContent content, GUIStyle style, params GUILayoutOption[] o) { }
        public static void Box(string text, params GUILayoutOption[] o) { }
        public static string TextField(string text, params GUILayoutOption[] o) { return text; }
        public static bool Toggle(bool value, string text, params GUILayoutOption[] o) { return value; }
        public static void Space(float pixels) { }
        public static void FlexibleSpace() { }
        public static void BeginHorizontal(params GUILayoutOption[] o) { }
        public static void BeginHorizontal(GUIStyle style, params GUILayoutOption[] o) { }
        public static void EndHorizontal() { }
        public static void BeginVertical(params GUILayoutOption[] o) { }
        public static void BeginVertical(GUIStyle style, params GUILayoutOption[] o) { }
        public static void EndVertical() { }
        public static void BeginArea(Rect r) { }
        public static void EndArea() { }
        public static Vector2 BeginScrollView(Vector2 scroll, params GUILayoutOption[] o) { return scroll; }
        public static void EndScrollView() { }
        public static GUILayoutOption Width(float w) { return new GUILayoutOption(); }
        public static GUILayoutOption Height(float h) { return new GUILayoutOption(); }
        public static GUILayoutOption ExpandWidth(bool e) { return new GUILayoutOption(); }
        public static GUILayoutOption ExpandHeight(bool e) { return new GUILayoutOption(); }
    }

    public static class GUILayoutUtility
    {
        public static Rect GetRect(GUIContent content, GUIStyle style, params GUILayoutOption[] o) { return new Rect(0, 0, 0, 0); }
        public static Rect GetLastRect() { return new Rect(0, 0, 0, 0); }
    }

    public struct Matrix4x4
    {
        /// <summary>
        /// This Matrix4x4 holds no elements, so identity and TRS carry no transform.
        /// </summary>
        public static Matrix4x4 identity { get { return new Matrix4x4(); } }
        public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s) { return new Matrix4x4(); }
    }
}
