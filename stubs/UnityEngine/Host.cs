// Plain stand-in for Unity (the engine): the host-side API and the frame loop, used so the game scripts run without Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using UnityEngine;
using Object = UnityEngine.Object;

namespace UnityStandIn
{
    /// <summary>The part Unity's engine plays: builds no scene itself, but runs frames, messages, physics and input.</summary>
    public static class Host
    {
        // ---- host-visible settings and state ----
        public static Vector3 mousePosition;
        public static List<Touch> touches = new List<Touch>();
        public static int screenWidth = 1024, screenHeight = 768;
        public static RuntimePlatform platform = DefaultPlatform();
        public static string persistentDataPath = Path.Combine(Path.GetTempPath(), "UnityStandIn-" + Environment.ProcessId);
        public static string workingFolder = Directory.GetCurrentDirectory();
        public static string openedUrl;
        public static Action<string> sceneLoaded;
        public static List<string> scenes = new List<string>();
        /// <summary>Exceptions thrown by scripts' messages (and failed Invokes); each is also written to Console.Error.</summary>
        public static List<Exception> errors = new List<Exception>();
        /// <summary>What GUI.DrawTexture drew in the last frame (rect and GUI.color); cleared as each frame starts.</summary>
        public static List<(Rect rect, Color color)> guiDrawn = new List<(Rect rect, Color color)>();

        // ---- engine state ----
        static int nextId;
        static bool inFrame;
        static int constructing;
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Component> components = new List<Component>();
        static readonly List<Object> pendingDestroy = new List<Object>();
        static string pendingScene;
        static string activeScene = "Main";
        static double time, unscaledTime;
        static long invokeSeq;
        static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        static Dictionary<(int, int), (Collider, Collider)> touching = new Dictionary<(int, int), (Collider, Collider)>();
        static readonly HashSet<int> mouseHeld = new HashSet<int>(), mouseDownNext = new HashSet<int>(), mouseUpNext = new HashSet<int>(),
                                     mouseDown = new HashSet<int>(), mouseUp = new HashSet<int>();
        static readonly HashSet<string> keyHeld = new HashSet<string>(), keyDownNext = new HashSet<string>(), keyUpNext = new HashSet<string>(),
                                        keyDown = new HashSet<string>(), keyUp = new HashSet<string>();
        static readonly List<string> guiClicks = new List<string>();
        static readonly List<Action> nextFrame = new List<Action>();
        static readonly Dictionary<(Type, string, Type), MethodInfo> messageCache = new Dictionary<(Type, string, Type), MethodInfo>();

        sealed class InvokeEntry { public MonoBehaviour target; public string method; public double due; public long seq; }

        static RuntimePlatform DefaultPlatform()
        {
            if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows)) return RuntimePlatform.WindowsPlayer;
            if (RuntimeInformation.IsOSPlatform(OSPlatform.OSX)) return RuntimePlatform.OSXPlayer;
            return RuntimePlatform.LinuxPlayer;
        }

        // =====================================================================
        // Public host API
        // =====================================================================

        /// <summary>Destroys every object and clears scenes, invokes, input, errors, GUI draws and time; active scene "Main".
        /// PlayerPrefs are re-read from the current persistentDataPath. Keeps screen size, platform and folders.</summary>
        public static void Reset()
        {
            inFrame = false;
            pendingDestroy.Clear();
            pendingScene = null;
            foreach (GameObject go in objects.ToArray()) if (go._transform._parent is null) DestroyGameObject(go);
            objects.Clear();
            components.Clear();
            invokes.Clear();
            touching.Clear();
            scenes.Clear();
            activeScene = "Main";
            Application.loadedLevelName = "Main";
            sceneLoaded = null;
            openedUrl = null;
            time = unscaledTime = 0;
            Time.time = Time.unscaledTime = Time.deltaTime = 0;
            mousePosition = Vector3.zero;
            touches.Clear();
            foreach (var s in new[] { mouseHeld, mouseDownNext, mouseUpNext, mouseDown, mouseUp }) s.Clear();
            foreach (var s in new[] { keyHeld, keyDownNext, keyUpNext, keyDown, keyUp }) s.Clear();
            guiClicks.Clear();
            guiDrawn.Clear();
            nextFrame.Clear();
            errors.Clear();
            PlayerPrefs.Reload();
        }

        /// <summary>One frame: time; input edges; RunNextFrame actions; Start; FixedUpdate; triggers; Update; due Invokes; OnGUI;
        /// deferred destroys (and a scene load asked for during the frame); input edges cleared.</summary>
        public static void Frame(float dt = 0.02f)
        {
            // Time moves only by the dt the host passes, not by wall clock, and FixedUpdate below
            // runs exactly once per call, whereas Unity runs it zero or more times per frame on
            // its fixed time step.
            time += dt; unscaledTime += dt;
            Time.deltaTime = dt; Time.time = (float)time; Time.unscaledTime = (float)unscaledTime;
            Move(mouseDownNext, mouseDown); Move(mouseUpNext, mouseUp);
            Move(keyDownNext, keyDown); Move(keyUpNext, keyUp);
            guiDrawn.Clear();
            inFrame = true;
            try
            {
                Action[] queued = nextFrame.ToArray();
                nextFrame.Clear();
                foreach (Action a in queued)
                {
                    try { a(); }
                    catch (Exception e) { Report(e, "RunNextFrame"); }
                }
                RunStarts();
                foreach (MonoBehaviour mb in Behaviours()) if (Runnable(mb) && mb.started) Send(mb, "FixedUpdate");
                RunTriggers();
                foreach (MonoBehaviour mb in Behaviours())
                {
                    if (!Runnable(mb)) continue;
                    if (!mb.started) { mb.started = true; Send(mb, "Start"); if (!Runnable(mb)) continue; }
                    // No LateUpdate is sent in this stub; Unity sends it to every active script
                    // after all Update calls.
                    Send(mb, "Update");
                }
                RunInvokes();
                // Sent once per frame here; Unity calls OnGUI at least twice per frame, for layout
                // and repaint, and again for input events.
                foreach (MonoBehaviour mb in Behaviours()) if (Runnable(mb) && mb.started) Send(mb, "OnGUI");
            }
            finally
            {
                inFrame = false;
                foreach (Object o in pendingDestroy.ToArray()) DestroyNow(o);
                pendingDestroy.Clear();
                if (pendingScene != null) { string s = pendingScene; pendingScene = null; DoLoadScene(s); }
                mouseDown.Clear(); mouseUp.Clear(); keyDown.Clear(); keyUp.Clear();
            }
        }

        public static void Frames(int n, float dt = 0.02f) { for (int i = 0; i < n; i++) Frame(dt); }

        /// <summary>Press or release a mouse button; GetMouseButtonDown/Up see the change in the next frame.</summary>
        public static void SetMouseButton(int button, bool pressed) => SetInput(mouseHeld, mouseDownNext, mouseUpNext, button, pressed);

        public static void SetKey(KeyCode key, bool pressed) => SetKey(KeyName(key), pressed);
        public static void SetKey(string name, bool pressed) => SetInput(keyHeld, keyDownNext, keyUpNext, (name ?? "").ToLowerInvariant(), pressed);

        /// <summary>The next GUI.Button call with this text returns true (once).</summary>
        public static void ClickGui(string text) => guiClicks.Add(text);

        /// <summary>Makes go a prefab asset: out of the scene (no messages, physics, Find, scene unloading),
        /// while Instantiate(go, ...) gives a normal scene object. Returns go.</summary>
        public static GameObject MakePrefab(GameObject go)
        {
            Transform root = go.transform;
            while (!(root._parent is null)) root = root._parent;
            root.gameObject.isPrefab = true;
            Refresh(root.gameObject);
            return go;
        }

        /// <summary>Runs the action at the start of the next frame (for SDK stand-ins' callbacks); exceptions are reported like scripts'.</summary>
        public static void RunNextFrame(Action action) { if (action != null) nextFrame.Add(action); }

        // =====================================================================
        // Internals used by the UnityEngine types
        // =====================================================================

        internal static int NextId() => ++nextId;

        internal static void Register(GameObject go) => objects.Add(go);

        internal static void AttachComponent(GameObject go, Component c)
        {
            c._gameObject = go;
            go.components.Add(c);
            components.Add(c);
        }

        internal static Component AddComponent(GameObject go, Type type)
        {
            if (go is null || go.destroyed) throw new NullReferenceException("AddComponent on a destroyed GameObject");
            if (type == typeof(Transform)) return go.transform;
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (rc.type != null && go.GetComponent(rc.type) is null) AddComponent(go, rc.type);
            Component c = CreateComponent(go, type);
            if (c is MonoBehaviour mb && constructing == 0 && go.activeInHierarchy) Activate(mb);
            return c;
        }

        static Component CreateComponent(GameObject go, Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);   // runs the script's constructor
            AttachComponent(go, c);
            return c;
        }

        internal static void SetParentRaw(Transform t, Transform parent)
        {
            if (!(t._parent is null)) t._parent.children.Remove(t);
            t._parent = parent;
            if (!(parent is null)) parent.children.Add(t);
        }

        /// <summary>After activation changes: Awake/OnEnable for scripts now active, and forget enabled state of inactive ones.</summary>
        internal static void Refresh(GameObject go)
        {
            if (constructing > 0 || go.destroyed) return;
            bool active = go.activeInHierarchy;
            // Scripts that become inactive only lose their enabled state here: no OnDisable is
            // sent, unlike Unity.
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour mb)
                {
                    if (active) Activate(mb);
                    else mb.enabledState = false;
                }
            foreach (Transform child in go._transform.children.ToArray()) Refresh(child.gameObject);
        }

        internal static void EnabledChanged(MonoBehaviour mb)
        {
            if (mb.destroyed) return;
            // Disabling a script likewise sends no OnDisable in this stub.
            if (mb.enabled) { if (constructing == 0 && mb.gameObject.activeInHierarchy) Activate(mb); }
            else mb.enabledState = false;
        }

        static void Activate(MonoBehaviour mb)
        {
            if (mb.destroyed || !mb.gameObject.activeInHierarchy) return;
            if (!mb.awoken) { mb.awoken = true; Send(mb, "Awake"); }
            if (mb.destroyed || !mb.gameObject.activeInHierarchy) return;
            if (mb.enabled && !mb.enabledState) { mb.enabledState = true; Send(mb, "OnEnable"); }
        }

        static bool Runnable(MonoBehaviour mb) => !mb.destroyed && mb.awoken && mb.enabled && mb.gameObject.activeInHierarchy;

        static MonoBehaviour[] Behaviours() => components.OfType<MonoBehaviour>().ToArray();

        static void RunStarts()
        {
            for (int pass = 0; pass < 100; pass++)
            {
                bool any = false;
                foreach (MonoBehaviour mb in Behaviours())
                    if (Runnable(mb) && !mb.started) { mb.started = true; any = true; Send(mb, "Start"); }
                if (!any) break;
            }
        }

        // ---- messages ----

        static MethodInfo FindMessage(Type type, string name, Type param)
        {
            var key = (type, name, param);
            if (messageCache.TryGetValue(key, out MethodInfo m)) return m;
            m = null;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
            {
                foreach (MethodInfo mi in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (mi.Name != name || mi.IsGenericMethodDefinition) continue;
                    ParameterInfo[] ps = mi.GetParameters();
                    if (param == null ? ps.Length == 0 : ps.Length == 1 && ps[0].ParameterType.IsAssignableFrom(param)) { m = mi; break; }
                }
                if (m != null) break;
            }
            messageCache[key] = m;
            return m;
        }

        static void Send(MonoBehaviour mb, string message, Type paramType = null, object arg = null)
        {
            MethodInfo m = FindMessage(mb.GetType(), message, paramType);
            if (m == null) return;
            Call(mb, m, paramType == null ? null : new[] { arg });
        }

        static void Call(MonoBehaviour mb, MethodInfo m, object[] args)
        {
            try { m.Invoke(mb, args); }
            catch (TargetInvocationException e) { Report(e.InnerException ?? e, mb.GetType().Name + "." + m.Name); }
            catch (Exception e) { Report(e, mb.GetType().Name + "." + m.Name); }
        }

        static void Report(Exception e, string where)
        {
            errors.Add(e);
            Console.Error.WriteLine("[" + where + "] " + e);
        }

        // ---- invokes ----

        internal static void AddInvoke(MonoBehaviour mb, string method, float delay)
            => invokes.Add(new InvokeEntry { target = mb, method = method, due = time + delay, seq = invokeSeq++ });

        internal static void CancelInvoke(MonoBehaviour mb, string method)
            => invokes.RemoveAll(e => e.target == mb && (method == null || e.method == method));

        static void RunInvokes()
        {
            var due = invokes.Where(e => e.due <= time + 1e-6).OrderBy(e => e.due).ThenBy(e => e.seq).ToList();
            foreach (InvokeEntry e in due)
            {
                if (!invokes.Remove(e)) continue;
                if (e.target.destroyed) continue;
                MethodInfo m = FindMessage(e.target.GetType(), e.method, null);
                if (m == null)
                {
                    Report(new MissingMethodException("Trying to Invoke method: " + e.target.GetType().Name + "." + e.method + " couldn't be called."),
                           e.target.GetType().Name + ".Invoke");
                    continue;
                }
                Call(e.target, m, null);
            }
        }

        // ---- triggers ----

        internal static IEnumerable<Collider> LiveColliders()
        {
            foreach (Component c in components.ToArray())
                if (c is Collider col && !col.destroyed && col.gameObject.activeInHierarchy) yield return col;
        }

        static void RunTriggers()
        {
            Collider[] live = LiveColliders().ToArray();
            Shape[] shapes = live.Select(c => c.GetShape()).ToArray();
            var now = new Dictionary<(int, int), (Collider, Collider)>();
            var order = new List<(int, int)>();
            for (int i = 0; i < live.Length; i++)
                for (int j = i + 1; j < live.Length; j++)
                {
                    Collider a = live[i], b = live[j];
                    // No Rigidbody is required here: any overlapping pair that includes a trigger
                    // gets messages, while Unity needs a Rigidbody on at least one of the two.
                    if (ReferenceEquals(a.gameObject, b.gameObject) || !(a.isTrigger || b.isTrigger)) continue;
                    if (!Shape.Overlap(shapes[i], shapes[j])) continue;
                    if (a.id > b.id) { Collider s = a; a = b; b = s; }
                    var key = (a.id, b.id);
                    now[key] = (a, b);
                    order.Add(key);
                }
            var previous = touching;
            touching = now;
            foreach (var key in order)
                Deliver(now[key], previous.ContainsKey(key) ? "OnTriggerStay" : "OnTriggerEnter");
            foreach (var kv in previous)
                if (!now.ContainsKey(kv.Key)) Deliver(kv.Value, "OnTriggerExit");
        }

        static void Deliver((Collider, Collider) pair, string message)
        {
            SendTo(pair.Item1, message, pair.Item2);
            SendTo(pair.Item2, message, pair.Item1);
        }

        static void SendTo(Collider self, string message, Collider other)
        {
            if (self.destroyed || !self.gameObject.activeInHierarchy) return;
            foreach (Component c in self.gameObject.components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed && mb.awoken) Send(mb, message, typeof(Collider), other);
        }

        // ---- destroy ----

        internal static void Destroy(Object obj)
        {
            if (obj is null || obj.destroyed) return;
            // Outside a frame the object goes at once; in play mode Unity delays Destroy until the
            // end of the current frame.
            if (inFrame) { if (!pendingDestroy.Any(o => ReferenceEquals(o, obj))) pendingDestroy.Add(obj); return; }
            DestroyNow(obj);
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go) DestroyGameObject(go);
            else if (obj is Transform) Console.Error.WriteLine("Destroying the transform component is not permitted.");
            else if (obj is Component c) { c._gameObject.components.Remove(c); Unregister(c); }
            else obj.destroyed = true;
        }

        static void DestroyGameObject(GameObject go)
        {
            if (go.destroyed) return;
            foreach (Transform child in go._transform.children.ToArray()) DestroyGameObject(child.gameObject);
            foreach (Component c in go.components) Unregister(c);
            go.destroyed = true;
            SetParentRaw(go._transform, null);
            objects.Remove(go);
        }

        static void Unregister(Component c)
        {
            // Only OnDestroy is sent, with no OnDisable before it as Unity sends to an enabled
            // script.
            if (c is MonoBehaviour mb && mb.awoken) Send(mb, "OnDestroy");
            c.destroyed = true;
            components.Remove(c);
            invokes.RemoveAll(e => ReferenceEquals(e.target, c));
        }

        internal static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go is null) return;
            Transform root = go._transform;
            while (!(root._parent is null)) root = root._parent;
            root.gameObject.dontDestroy = true;
        }

        // ---- scenes ----

        internal static void LoadScene(string name)
        {
            // A scene asked for during a frame loads as that frame ends, and outside a frame it
            // loads at once; Unity loads it in a later frame.
            if (inFrame) { pendingScene = name; return; }
            DoLoadScene(name);
        }

        static void DoLoadScene(string name)
        {
            var survivors = new List<GameObject>();
            foreach (GameObject go in objects.ToArray())
            {
                if (go.destroyed || !(go._transform._parent is null)) continue;
                if (go.dontDestroy || go.isPrefab) survivors.Add(go);
                else DestroyGameObject(go);
            }
            activeScene = name;
            Application.loadedLevelName = name;
            int index = ActiveBuildIndex();
            // This stub loads no scene content itself: Unity builds the new scene's objects, while
            // here only the host's sceneLoaded callback can add any.
            sceneLoaded?.Invoke(name);
            var targets = new List<MonoBehaviour>();
            foreach (GameObject root in survivors) Collect(root, targets);
            foreach (MonoBehaviour mb in targets)
                if (!mb.destroyed && mb.awoken && mb.gameObject.activeInHierarchy) Send(mb, "OnLevelWasLoaded", typeof(int), index);
        }

        static void Collect(GameObject go, List<MonoBehaviour> into)
        {
            foreach (Component c in go.components) if (c is MonoBehaviour mb) into.Add(mb);
            foreach (Transform t in go._transform.children) Collect(t.gameObject, into);
        }

        internal static int ActiveBuildIndex()
        {
            int i = scenes.IndexOf(activeScene);
            // Any scene name is accepted and appended to the list; Unity refuses to load a scene
            // that is not in its build settings.
            if (i < 0) { scenes.Add(activeScene); i = scenes.Count - 1; }
            return i;
        }

        // ---- finding ----

        internal static GameObject Find(string name)
        {
            if (name == null) return null;
            if (name.Contains('/'))
            {
                string[] segs = name.Split('/', StringSplitOptions.RemoveEmptyEntries);
                if (segs.Length == 0) return null;
                foreach (GameObject root in objects)
                {
                    if (!(root._transform._parent is null) || root.name != segs[0] || !root.activeInHierarchy) continue;
                    Transform cur = root._transform;
                    for (int k = 1; k < segs.Length && !(cur is null); k++)
                    {
                        Transform next = null;
                        foreach (Transform ch in cur.children) if (ch.gameObject.name == segs[k] && ch.gameObject.activeInHierarchy) { next = ch; break; }
                        cur = next;
                    }
                    if (!(cur is null)) return cur.gameObject;
                }
                return null;
            }
            foreach (GameObject go in objects) if (go.name == name && go.activeInHierarchy) return go;
            return null;
        }

        internal static GameObject[] FindWithTag(string tag)
            => objects.Where(go => go.tag == tag && go.activeInHierarchy).ToArray();

        internal static Camera MainCamera()
        {
            foreach (Component c in components)
                if (c is Camera cam && !cam.destroyed && cam.enabled && cam.gameObject.activeInHierarchy && cam.gameObject.tag == "MainCamera") return cam;
            return null;
        }

        // ---- input ----

        static void SetInput<T>(HashSet<T> held, HashSet<T> downNext, HashSet<T> upNext, T key, bool pressed)
        {
            if (pressed && held.Add(key)) downNext.Add(key);
            if (!pressed && held.Remove(key)) upNext.Add(key);
        }

        static void Move<T>(HashSet<T> from, HashSet<T> to) { to.Clear(); to.UnionWith(from); from.Clear(); }

        internal static bool MouseHeld(int b) => mouseHeld.Contains(b);
        internal static bool MouseDown(int b) => mouseDown.Contains(b);
        internal static bool MouseUp(int b) => mouseUp.Contains(b);
        internal static bool KeyUp(string name) => keyUp.Contains((name ?? "").ToLowerInvariant());
        internal static string KeyName(KeyCode key) => key == KeyCode.KeypadEnter ? "[enter]" : key.ToString().ToLowerInvariant();

        internal static bool ConsumeGuiClick(string text)
        {
            int i = guiClicks.IndexOf(text);
            if (i < 0) return false;
            guiClicks.RemoveAt(i);
            return true;
        }

        // ---- instantiate ----

        internal static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            if (original is null || original.destroyed) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            var map = new Dictionary<Object, Object>(ReferenceComparer.Instance);
            if (src is null)
            {
                var copy = (Object)Activator.CreateInstance(original.GetType(), true);
                CopyFields(original, copy, map, new Dictionary<object, object>(ReferenceComparer.Instance));
                copy.name = original.name + "(Clone)";
                return copy;
            }
            GameObject clone;
            constructing++;
            try
            {
                clone = CloneObject(src, null, map);
                var seen = new Dictionary<object, object>(ReferenceComparer.Instance);
                foreach (var kv in map.ToArray())
                    if (kv.Key is Component c && !(c is Transform)) CopyFields(c, kv.Value, map, seen);
            }
            finally { constructing--; }
            clone.name = src.name + "(Clone)";
            clone._transform._localPosition = position;
            clone._transform._localRotation = rotation.normalizedQ;
            Refresh(clone);
            return map[original];
        }

        static GameObject CloneObject(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name) { tag = src.tag, layer = src.layer };
            go._active = src._active;
            map[src] = go;
            map[src._transform] = go._transform;
            Transform t = go._transform, s = src._transform;
            t._localPosition = s._localPosition; t._localRotation = s._localRotation; t._localScale = s._localScale;
            if (!(parent is null)) SetParentRaw(t, parent);
            foreach (Component c in src.components)
                if (!(c is Transform)) map[c] = CreateComponent(go, c.GetType());
            foreach (Transform child in s.children) CloneObject(child.gameObject, t, map);
            return go;
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map, Dictionary<object, object> seen)
        {
            for (Type t = from.GetType(); t != null && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    // Copies every field without NoCopy, private and non-serialized fields
                    // included; Unity's Instantiate copies only serialized fields.
                    if (f.IsDefined(typeof(NoCopyAttribute), false)) continue;
                    f.SetValue(to, CloneValue(f.GetValue(from), map, seen));
                }
        }

        /// <summary>Object references inside the cloned hierarchy are remapped; arrays, List&lt;&gt; and [Serializable]
        /// classes of the game are copied (recursively); anything else is shared.</summary>
        static object CloneValue(object v, Dictionary<Object, Object> map, Dictionary<object, object> seen)
        {
            if (v == null || v is string) return v;
            if (v is Object o) return map.TryGetValue(o, out Object m) ? m : o;
            Type t = v.GetType();
            if (t.IsValueType || typeof(Delegate).IsAssignableFrom(t)) return v;
            if (seen.TryGetValue(v, out object done)) return done;
            if (v is Array arr && arr.Rank == 1)
            {
                var copy = Array.CreateInstance(t.GetElementType(), arr.Length);
                seen[v] = copy;
                for (int i = 0; i < arr.Length; i++) copy.SetValue(CloneValue(arr.GetValue(i), map, seen), i);
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var copy = (IList)Activator.CreateInstance(t);
                seen[v] = copy;
                foreach (object item in (IList)v) copy.Add(CloneValue(item, map, seen));
                return copy;
            }
            if (t.IsDefined(typeof(SerializableAttribute), false) && t.IsClass && !(t.Namespace ?? "").StartsWith("System"))
            {
                object copy = RuntimeHelpers.GetUninitializedObject(t);
                seen[v] = copy;
                CopyFields(v, copy, map, seen);
                return copy;
            }
            return v;
        }

        sealed class ReferenceComparer : IEqualityComparer<object>, IEqualityComparer<Object>
        {
            public static readonly ReferenceComparer Instance = new ReferenceComparer();
            bool IEqualityComparer<object>.Equals(object a, object b) => ReferenceEquals(a, b);
            int IEqualityComparer<object>.GetHashCode(object o) => RuntimeHelpers.GetHashCode(o);
            bool IEqualityComparer<Object>.Equals(Object a, Object b) => ReferenceEquals(a, b);
            int IEqualityComparer<Object>.GetHashCode(Object o) => RuntimeHelpers.GetHashCode(o);
        }
    }
}
