// Plain stand-in for Unity (the engine): objects, components and scene graph, used so the game scripts run without Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityStandIn;

namespace UnityEngine
{
    /// <summary>Marks engine bookkeeping fields that Instantiate must not copy.</summary>
    [AttributeUsage(AttributeTargets.Field)]
    internal sealed class NoCopyAttribute : Attribute { }

    public class Object
    {
        [NoCopy] internal bool destroyed;
        [NoCopy] internal readonly int id = Host.NextId();
        string _name = "";

        public virtual string name { get => _name; set => _name = value; }

        public static bool operator ==(Object x, Object y)
        {
            bool xn = x is null || x.destroyed, yn = y is null || y.destroyed;
            if (xn || yn) return xn && yn;
            return ReferenceEquals(x, y);
        }
        public static bool operator !=(Object x, Object y) => !(x == y);
        public override bool Equals(object other) => other is Object o ? ReferenceEquals(this, o) : other == null && destroyed;
        public override int GetHashCode() => id;
        public override string ToString() => name + " (" + GetType().FullName + ")";

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
            => (T)Host.Instantiate(original, position, rotation);
        public static void Destroy(Object obj) => Host.Destroy(obj);
        public static void DontDestroyOnLoad(Object target) => Host.DontDestroyOnLoad(target);
    }

    public sealed class GameObject : Object
    {
        [NoCopy] internal readonly List<Component> components = new List<Component>();
        [NoCopy] internal Transform _transform;
        [NoCopy] internal bool _active = true;
        [NoCopy] internal bool dontDestroy;
        [NoCopy] internal bool isPrefab;
        string _tag = "Untagged";
        int _layer;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            _transform = new Transform();
            Host.Register(this);
            Host.AttachComponent(this, _transform);
        }

        public GameObject gameObject => this;
        public Transform transform => _transform;
        /// <summary>
        /// Any string is accepted here; Unity throws for a tag that is not defined in its Tag
        /// Manager.
        /// </summary>
        public string tag { get => _tag; set => _tag = value ?? "Untagged"; }
        public int layer
        {
            get => _layer;
            set { if (value < 0 || value > 31) throw new ArgumentException("A game object can only be in one layer. The layer needs to be in the range [0...31]"); _layer = value; }
        }
        public bool activeSelf => _active;

        internal bool activeInHierarchy
        {
            get
            {
                if (destroyed || !_active) return false;
                Transform p = _transform._parent;
                return p is null ? !isPrefab : p.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (_active == value) return;
            _active = value;
            Host.Refresh(this);
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components) if (c is T t) return t;
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components) if (type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T AddComponent<T>() where T : Component => (T)Host.AddComponent(this, typeof(T));

        public static GameObject Find(string name) => Host.Find(name);
        /// <summary>
        /// This stub gives an empty array for a tag that is not defined, where Unity throws a
        /// UnityException.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) => Host.FindWithTag(tag);
    }

    public class Component : Object
    {
        [NoCopy] internal GameObject _gameObject;
        public GameObject gameObject => _gameObject;
        public Transform transform => _gameObject?._transform;
        public string tag => _gameObject.tag;
        public override string name { get => _gameObject is null ? base.name : _gameObject.name; set { if (_gameObject is null) base.name = value; else _gameObject.name = value; } }
        public T GetComponent<T>() => _gameObject.GetComponent<T>();
    }

    public sealed class Transform : Component, IEnumerable
    {
        [NoCopy] internal Transform _parent;
        [NoCopy] internal readonly List<Transform> children = new List<Transform>();
        [NoCopy] internal Vector3 _localPosition = Vector3.zero;
        [NoCopy] internal Quaternion _localRotation = Quaternion.identity;
        [NoCopy] internal Vector3 _localScale = Vector3.one;

        internal Transform() { }

        public Vector3 localPosition { get => _localPosition; set => _localPosition = value; }
        public Quaternion localRotation { get => _localRotation; set => _localRotation = value.normalizedQ; }
        public Vector3 localScale { get => _localScale; set => _localScale = value; }

        public Vector3 position
        {
            get => _parent is null ? _localPosition : _parent.TransformPoint(_localPosition);
            set => _localPosition = _parent is null ? value : _parent.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => _parent is null ? _localRotation : (_parent.rotation * _localRotation).normalizedQ;
            set => _localRotation = (_parent is null ? value : _parent.rotation.inverse * value).normalizedQ;
        }

        public Vector3 eulerAngles
        {
            get => rotation.EulerAngles();
            set => rotation = Quaternion.Euler(value.x, value.y, value.z);
        }

        internal Vector3 lossyScale => _parent is null ? _localScale : Vector3.Scale(_parent.lossyScale, _localScale);

        internal Vector3 TransformPoint(Vector3 p)
        {
            Vector3 r = _localPosition + _localRotation * Vector3.Scale(_localScale, p);
            return _parent is null ? r : _parent.TransformPoint(r);
        }

        internal Vector3 InverseTransformPoint(Vector3 w)
        {
            Vector3 q = _parent is null ? w : _parent.InverseTransformPoint(w);
            Vector3 l = _localRotation.inverse * (q - _localPosition);
            return new Vector3(Div(l.x, _localScale.x), Div(l.y, _localScale.y), Div(l.z, _localScale.z));
        }

        static float Div(float a, float b) => Math.Abs(b) < 1e-12f ? 0f : a / b;

        /// <summary>Like Unity's setter: keeps the world position, rotation and (approximately) scale.</summary>
        public Transform parent
        {
            get => _parent;
            set
            {
                if (value is null || value.destroyed) value = null;
                if (ReferenceEquals(value, _parent)) return;
                for (Transform t = value; !(t is null); t = t._parent)
                    if (ReferenceEquals(t, this)) throw new InvalidOperationException("Cannot make a transform a child of itself or of its descendants.");
                Vector3 pos = position, scale = lossyScale;
                Quaternion rot = rotation;
                Host.SetParentRaw(this, value);
                position = pos;
                rotation = rot;
                Vector3 ps = value is null ? Vector3.one : value.lossyScale;
                _localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
                Host.Refresh(gameObject);
            }
        }

        public Transform root => _parent is null ? this : _parent.root;

        public Transform Find(string n)
        {
            Transform cur = this;
            foreach (string seg in n.Split('/'))
            {
                if (seg.Length == 0) continue;
                Transform next = null;
                foreach (Transform c in cur.children) if (c.gameObject.name == seg) { next = c; break; }
                if (next is null) return null;
                cur = next;
            }
            return cur;
        }

        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }
    }

    public class Behaviour : Component
    {
        bool _enabled = true;
        public bool enabled
        {
            get => _enabled;
            set { if (_enabled == value) return; _enabled = value; if (this is MonoBehaviour mb) Host.EnabledChanged(mb); }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        [NoCopy] internal bool awoken, started, enabledState;
        public void Invoke(string methodName, float time) => Host.AddInvoke(this, methodName, time);
        public void CancelInvoke() => Host.CancelInvoke(this, null);
        public void CancelInvoke(string methodName) => Host.CancelInvoke(this, methodName);
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute
    {
        public readonly float min, max;
        public RangeAttribute(float min, float max) { this.min = min; this.max = max; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        internal readonly Type type;
        public RequireComponent(Type requiredComponent) { type = requiredComponent; }
    }

    public static class Debug
    {
        /// <summary>
        /// This stub writes to standard output; Unity sends the message to its Console window and
        /// player log.
        /// </summary>
        public static void Log(object message) => Console.WriteLine(message);
    }

    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

    public static class Application
    {
        public static RuntimePlatform platform => Host.platform;
        /// <summary>
        /// The value is only stored: the stub's frame pace comes from the host's calls to
        /// Host.Frame, not from this or from vSyncCount.
        /// </summary>
        public static int targetFrameRate { get; set; } = -1;
        public static string loadedLevelName { get; internal set; } = "Main";
        public static string persistentDataPath
        {
            get { System.IO.Directory.CreateDirectory(Host.persistentDataPath); return Host.persistentDataPath; }
        }
        /// <summary>
        /// This stub only records the URL in Host.openedUrl; Unity opens it with the device's
        /// handler.
        /// </summary>
        public static void OpenURL(string url) => Host.openedUrl = url;
    }

    public static class QualitySettings
    {
        public static int vSyncCount { get; set; } = 1;
    }

    public static class Screen
    {
        public static int width => Host.screenWidth;
        public static int height => Host.screenHeight;
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float unscaledTime { get; internal set; }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum KeyCode { None = 0, KeypadEnter = 271 }

    public static class Input
    {
        public static Vector3 mousePosition => Host.mousePosition;
        public static int touchCount => Host.touches.Count;
        public static Touch GetTouch(int index) => Host.touches[index];
        public static bool GetMouseButton(int button) => Host.MouseHeld(button);
        public static bool GetMouseButtonDown(int button) => Host.MouseDown(button);
        public static bool GetMouseButtonUp(int button) => Host.MouseUp(button);
        public static bool GetKeyUp(KeyCode key) => Host.KeyUp(Host.KeyName(key));
        public static bool GetKeyUp(string name) => Host.KeyUp(name);
    }

    public static class GUI
    {
        public static Color color { get; set; } = Color.white;
        public static int depth { get; set; }
        /// <summary>
        /// Draws nothing and ignores the rect; it returns true only when the host has queued a
        /// click for this exact text with Host.ClickGui.
        /// </summary>
        public static bool Button(Rect position, string text) => Host.ConsumeGuiClick(text);
        /// <summary>Records the rect and GUI.color in Host.guiDrawn.</summary>
        public static void DrawTexture(Rect position, Texture2D image) => Host.guiDrawn.Add((position, color));
    }

    public class Texture2D : Object
    {
        public static Texture2D whiteTexture { get; } = new Texture2D();
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        static string loadedFrom;

        static string FilePath => System.IO.Path.Combine(Host.persistentDataPath, "PlayerPrefs.txt");

        internal static void Reload()
        {
            values.Clear();
            loadedFrom = Host.persistentDataPath;
            string f = FilePath;
            if (!System.IO.File.Exists(f)) return;
            foreach (string line in System.IO.File.ReadAllLines(f))
            {
                string[] p = line.Split('\t');
                if (p.Length != 3) continue;
                string key = Uri.UnescapeDataString(p[1]);
                var inv = System.Globalization.CultureInfo.InvariantCulture;
                if (p[0] == "i" && int.TryParse(p[2], System.Globalization.NumberStyles.Integer, inv, out int i)) values[key] = i;
                else if (p[0] == "f" && float.TryParse(p[2], System.Globalization.NumberStyles.Float, inv, out float fl)) values[key] = fl;
            }
        }

        static void Ensure() { if (loadedFrom != Host.persistentDataPath) Reload(); }

        static void Save()
        {
            System.IO.Directory.CreateDirectory(Host.persistentDataPath);
            var lines = new List<string>();
            foreach (var kv in values)
            {
                string t = kv.Value is int ? "i" : "f";
                lines.Add(t + "\t" + Uri.EscapeDataString(kv.Key) + "\t" + Convert.ToString(kv.Value, System.Globalization.CultureInfo.InvariantCulture));
            }
            System.IO.File.WriteAllLines(FilePath, lines);
        }

        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) { Ensure(); return values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
        public static float GetFloat(string key) { Ensure(); return values.TryGetValue(key, out object v) && v is float f ? f : 0f; }
        /// <summary>
        /// Each set here rewrites PlayerPrefs.txt at once, while Unity keeps changes in memory
        /// until PlayerPrefs.Save or a normal quit.
        /// </summary>
        public static void SetInt(string key, int value) { Ensure(); values[key] = value; Save(); }
        public static void SetFloat(string key, float value) { Ensure(); values[key] = value; Save(); }
    }

    public sealed class TextAsset : Object
    {
        readonly byte[] _bytes;
        internal TextAsset(byte[] bytes) { _bytes = bytes; }
        public byte[] bytes => _bytes;
    }

    public static class Resources
    {
        /// <summary>TextAsset only: reads &lt;Host.workingFolder&gt;/Assets/Resources/&lt;path&gt;.bytes; null when missing.</summary>
        public static T Load<T>(string path) where T : Object
        {
            if (!typeof(T).IsAssignableFrom(typeof(TextAsset))) return null;
            string f = System.IO.Path.Combine(Host.workingFolder, "Assets", "Resources", path + ".bytes");
            if (!System.IO.File.Exists(f)) return null;
            var a = new TextAsset(System.IO.File.ReadAllBytes(f));
            a.name = System.IO.Path.GetFileName(path);
            return (T)(Object)a;
        }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool isPlaying { get; private set; }
        /// <summary>
        /// Only sets the flag: no sound plays, and isPlaying stays true until Stop even for a clip
        /// that does not loop, while Unity clears it when the clip ends.
        /// </summary>
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class Material : Object
    {
        public Color color { get; set; } = Color.white;
        public Vector2 mainTextureOffset { get; set; }
    }

    public class Renderer : Component
    {
        Material _material;
        /// <summary>
        /// This stub creates a new default Material on first use; Unity instead gives a copy of the
        /// renderer's shared material.
        /// </summary>
        public Material material { get => _material ?? (_material = new Material()); set => _material = value; }
    }

    /// <summary>
    /// Empty here, so nothing animates in this stub.
    /// </summary>
    public class Animator : Behaviour { }

    public class Camera : Behaviour
    {
        /// <summary>
        /// Fixed here; Unity exposes this value as nearClipPlane, with 0.3 as its default.
        /// </summary>
        const float near = 0.3f;
        public float fieldOfView { get; set; } = 60f;
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;

        public static Camera main => Host.MainCamera();

        // Offset on the plane at distance 1 (perspective) or the view plane (orthographic).
        Vector3 ViewOffset(Vector3 screen)
        {
            float w = Math.Max(1, Host.screenWidth), h = Math.Max(1, Host.screenHeight);
            float nx = screen.x / w * 2f - 1f, ny = screen.y / h * 2f - 1f, aspect = w / h;
            if (orthographic) return new Vector3(nx * orthographicSize * aspect, ny * orthographicSize, 0);
            float t = (float)Math.Tan(fieldOfView * Math.PI / 360.0);
            return new Vector3(nx * t * aspect, ny * t, 1);
        }

        public Ray ScreenPointToRay(Vector3 pos)
        {
            Transform tr = transform;
            Quaternion rot = tr.rotation;
            Vector3 o = ViewOffset(pos);
            if (orthographic)
                return new Ray(tr.position + rot * new Vector3(o.x, o.y, near), rot * Vector3.forward);
            return new Ray(tr.position + rot * (o * near), rot * o);
        }

        /// <summary>position.z is the distance in front of the camera.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Transform tr = transform;
            Vector3 o = ViewOffset(position);
            Vector3 local = orthographic ? new Vector3(o.x, o.y, position.z) : o * position.z;
            return tr.position + tr.rotation * local;
        }
    }
}
