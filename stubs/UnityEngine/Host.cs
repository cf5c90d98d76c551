// Stand-in for the Unity engine: the host entry that plays Unity's player loop for the start and the
// tests, and the lifecycle it runs (Awake, OnEnable/OnDisable, Start, Update, coroutines, LateUpdate,
// end-of-frame destroys, OnDestroy). Message methods are found by name, private ones included.
//
// Host-set state (what the device, the player settings and the event system give in Unity):
//   Application.persistentDataPath, streamingAssetsPath, version  settable; Reset keeps them
//   Host.OpenedUrls         the URLs given to Application.OpenURL
//   Host.Screenshots        the file names given to Application.CaptureScreenshot
//   Host.Axes               Input.GetAxis values by name
//   Host.Buttons / ButtonsDown / ButtonsUp, Host.Keys / KeysDown / KeysUp
//                           names held, gone down or up; the Down and Up sets last one frame
//   Host.Touches            Input.touchCount and Input.GetTouch
//   Host.PointersOverUI     the pointer (finger) ids EventSystem.current.IsPointerOverGameObject(id) answers true for
//   Screen.width, Screen.height
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public static class Host
    {
        public static float FrameTime = 1f / 30f;
        public static readonly List<string> OpenedUrls = new List<string>();
        public static readonly List<string> Screenshots = new List<string>();
        public static readonly Dictionary<string, float> Axes = new Dictionary<string, float>();
        public static readonly HashSet<string> Buttons = new HashSet<string>(), ButtonsDown = new HashSet<string>(), ButtonsUp = new HashSet<string>();
        public static readonly HashSet<string> Keys = new HashSet<string>(), KeysDown = new HashSet<string>(), KeysUp = new HashSet<string>();
        public static readonly List<Touch> Touches = new List<Touch>();
        public static readonly HashSet<int> PointersOverUI = new HashSet<int>();

        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal static double clock;
        private static readonly List<KeyValuePair<Object, double>> pending = new List<KeyValuePair<Object, double>>();
        // Platform answers (sign-in) that come on the next frame.
        internal static readonly List<Action> answers = new List<Action>();
        private static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo> methods = new Dictionary<KeyValuePair<Type, string>, MethodInfo>();

        /// <summary>One frame: Start where due, Update, coroutine steps, LateUpdate, then the destroys due.</summary>
        public static void Frame()
        {
            // Time moves by the fixed FrameTime here, not by measured wall time as in Unity: with
            // FrameTime 1/30 and timeScale 0.5, deltaTime and time gain 1/60 while unscaledTime
            // gains 1/30.
            Time.deltaTime = FrameTime * Time.timeScale;
            clock += Time.deltaTime;
            Time.time = (float)clock;
            Time.unscaledTime += FrameTime;
            Time.frameCount++;
            Action[] due = answers.ToArray();
            answers.Clear();
            foreach (Action answer in due) answer();
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject go in scene)
                foreach (Component c in go.comps)
                    if (c is MonoBehaviour mb) list.Add(mb);
            foreach (MonoBehaviour b in list)
                if (Live(b) && !b.started) { b.started = true; Call(b, "Start"); }
            foreach (MonoBehaviour b in list)
                if (Live(b) && b.started) Call(b, "Update");
            foreach (MonoBehaviour b in list)
            {
                if (b.destroyed || !b.go.activeInHierarchy) continue;
                foreach (Coroutine co in b.coroutines.ToArray())
                    if (co.frame != Time.frameCount) Step(co);
                b.coroutines.RemoveAll(co => co.done);
            }
            foreach (MonoBehaviour b in list)
                if (Live(b) && b.started) Call(b, "LateUpdate");
            for (int i = 0; i < pending.Count; i++)
            {
                if (pending[i].Value > clock + 1e-6) continue;
                Object obj = pending[i].Key;
                pending.RemoveAt(i--);
                DestroyNow(obj);
            }
            ButtonsDown.Clear(); ButtonsUp.Clear(); KeysDown.Clear(); KeysUp.Clear();
        }

        public static void Frames(int n)
        {
            for (int i = 0; i < n; i++) Frame();
        }

        /// <summary>Destroys every object at once and resets the engine's state; the application paths and version stay.</summary>
        public static void Reset()
        {
            foreach (GameObject go in scene.ToArray())
                if (go.transform.parentT == null) DestroyNow(go);
            scene.Clear();
            pending.Clear();
            answers.Clear();
            clock = 0;
            Time.time = Time.unscaledTime = Time.deltaTime = 0;
            Time.frameCount = 0;
            Time.timeScale = 1;
            Axes.Clear(); Buttons.Clear(); ButtonsDown.Clear(); ButtonsUp.Clear(); Keys.Clear(); KeysDown.Clear(); KeysUp.Clear();
            Touches.Clear();
            PointersOverUI.Clear();
            EventSystem.current = null;
            OpenedUrls.Clear();
            Screenshots.Clear();
            Application.targetFrameRate = -1;
            Screen.Reset();
            QualitySettings.SetQualityLevel(QualitySettings.DefaultLevel);
        }

        public static void Focus(bool focus) { Broadcast("OnApplicationFocus", focus); }
        public static void Pause(bool pause) { Broadcast("OnApplicationPause", pause); }

        /// <summary>Calls the message method on every behaviour of go that has it (physics messages and the like).</summary>
        public static void Send(GameObject go, string message, params object[] args)
        {
            foreach (Component c in go.comps.ToArray())
                if (c is MonoBehaviour && !c.destroyed) Call(c, message, args);
        }

        private static void Broadcast(string message, object arg)
        {
            foreach (GameObject go in scene.ToArray())
                foreach (Component c in go.comps.ToArray())
                    if (c is MonoBehaviour b && Live(b)) Call(b, message, arg);
        }

        private static bool Live(MonoBehaviour b) { return b.awoken && b.isActiveAndEnabled; }

        // Exceptions from message methods are logged and the frame goes on, as in Unity.
        internal static void Call(Component c, string name, params object[] args)
        {
            KeyValuePair<Type, string> key = new KeyValuePair<Type, string>(c.GetType(), name);
            if (!methods.TryGetValue(key, out MethodInfo m))
            {
                for (Type t = key.Key; t != null && m == null; t = t.BaseType)
                    m = Array.Find(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly), x => x.Name == name);
                methods[key] = m;
            }
            if (m == null) return;
            try { m.Invoke(c, m.GetParameters().Length == 0 ? null : args); }
            catch (Exception e) { Debug.LogError(e is TargetInvocationException ? e.InnerException : e); }
        }

        internal static Component Attach(GameObject go, Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (go.GetComponent(r.type) == null) go.AddComponent(r.type);
            if (typeof(Transform).IsAssignableFrom(type))
            {
                Transform old = go.transform;
                if (type.IsInstanceOfType(old)) return old;
                Transform t = (Transform)Activator.CreateInstance(type, true);
                t.go = go;
                t.localPosition = old.localPosition; t.localRotation = old.localRotation; t.localScale = old.localScale;
                t.parentT = old.parentT;
                if (t.parentT != null) t.parentT.children[t.parentT.children.IndexOf(old)] = t;
                t.children = old.children;
                foreach (Transform child in t.children) child.parentT = t;
                go.comps[0] = t;
                old.destroyed = true;
                return t;
            }
            Component c = (Component)Activator.CreateInstance(type, true);
            c.go = go;
            go.comps.Add(c);
            return c;
        }

        internal static void Wake(Component c)
        {
            if (c.awoken || c.destroyed || !c.go.activeInHierarchy) return;
            c.awoken = true;
            Call(c, "Awake");
            if (c is Behaviour b && b.on && !c.destroyed) Call(c, "OnEnable");
        }

        internal static void SetActive(GameObject go, bool value)
        {
            if (go.active == value) return;
            bool was = go.activeInHierarchy;
            go.active = value;
            if (was != go.activeInHierarchy) Activated(go, value);
        }

        // go's hierarchy became active (Awake or OnEnable) or inactive (OnDisable; its coroutines stop).
        internal static void Activated(GameObject go, bool on)
        {
            foreach (Component c in go.comps.ToArray())
            {
                if (on && !c.awoken) Wake(c);
                else if (c.awoken && c is Behaviour b && b.on) Call(c, on ? "OnEnable" : "OnDisable");
                if (!on && c is MonoBehaviour mb) mb.coroutines.Clear();
            }
            foreach (Transform child in go.transform.children.ToArray())
                if (child.go.active) Activated(child.go, on);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour b, IEnumerator routine)
        {
            Coroutine co = new Coroutine { frame = Time.frameCount };
            co.stack.Push(routine);
            if (!b.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + b.name + "' is inactive!");
                co.done = true;
                return co;
            }
            b.coroutines.Add(co);
            Step(co);
            return co;
        }

        // yield return null (or any other value) waits a frame, a WWW until it is done, a Coroutine
        // until it ends; a yielded IEnumerator runs nested at once.
        private static void Step(Coroutine co)
        {
            while (!co.done)
            {
                // Unity's own yield instructions, such as WaitForSeconds or WaitForEndOfFrame, are
                // not honoured here; like any other value, they resume on the next frame.
                if (co.wait is WWW w && !w.isDone || co.wait is Coroutine c && !c.done) return;
                co.wait = null;
                IEnumerator top = co.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Debug.LogError(e); co.done = true; return; }
                if (!moved)
                {
                    co.stack.Pop();
                    co.done = co.stack.Count == 0;
                    continue;
                }
                if (top.Current is IEnumerator nested) { co.stack.Push(nested); continue; }
                co.wait = top.Current;
                return;
            }
        }

        internal static void ScheduleDestroy(Object obj, float t)
        {
            if (!ReferenceEquals(obj, null)) pending.Add(new KeyValuePair<Object, double>(obj, clock + t));
        }

        private static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.go);
                bool active = go.activeInHierarchy;
                foreach (Component c in go.comps.ToArray()) Dispose(c, active);
                if (go.transform.parentT != null) go.transform.parentT.children.Remove(go.transform);
                go.destroyed = true;
                scene.Remove(go);
            }
            else if (obj is Transform)
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
            else if (obj is Component c)
            {
                Dispose(c, c.go.activeInHierarchy);
                c.go.comps.Remove(c);
            }
            else obj.destroyed = true;
        }

        private static void Dispose(Component c, bool active)
        {
            if (c.awoken && active && c is Behaviour b && b.on) Call(c, "OnDisable");
            if (c.awoken) Call(c, "OnDestroy");
            c.destroyed = true;
        }

        // Instantiate: the GameObject with its components and children; fields copied with references
        // inside the original hierarchy remapped to the clone's; Awake on the clone.
        internal static T Clone<T>(T original) where T : Object
        {
            GameObject src = original as GameObject ?? (original as Component)?.go;
            if (src == null) throw new ArgumentException("Instantiate: the original is null or not a GameObject or component");
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject root = CloneTree(src, null, map);
            foreach (KeyValuePair<Object, Object> pair in map)
                if (pair.Key is Component c) CopyFields(c, (Component)pair.Value, map);
            root.name = src.name + "(Clone)";
            root.transform.localPosition = src.transform.position;
            root.transform.localRotation = src.transform.rotation;
            foreach (Object o in map.Values)
                if (o is Component c) Wake(c);
            return (T)map[original];
        }

        private static GameObject CloneTree(GameObject src, GameObject parent, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(src.name) { tag = src.tag, active = src.active };
            map[src] = go;
            if (parent != null)
            {
                go.transform.parentT = parent.transform;
                parent.transform.children.Add(go.transform);
            }
            foreach (Component c in src.comps)
            {
                if (c is Transform) { map[c] = Attach(go, c.GetType()); continue; }
                Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
                cc.go = go;
                go.comps.Add(cc);
                map[c] = cc;
            }
            foreach (Transform child in src.transform.children) CloneTree(child.go, go, map);
            return go;
        }

        // Serialized fields as Unity copies them: public ones, and the engine's own state.
        private static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            for (Type t = src.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    // Private fields of the game's own types keep their defaults here even when
                    // marked SerializeField, which Unity's Instantiate copies. Public fields are
                    // copied whatever their type, dictionaries included, which Unity would not
                    // serialize.
                    if (f.IsPublic || (t.Namespace ?? "").StartsWith("UnityEngine"))
                        f.SetValue(dst, CloneValue(f.GetValue(src), map));
                }
            if (src is Behaviour b) ((Behaviour)dst).on = b.on;
        }

        private static object CloneValue(object v, Dictionary<Object, Object> map)
        {
            if (v is Object o) return map.TryGetValue(o, out Object m) ? m : o;
            if (v is Array a && a.Rank == 1)
            {
                Array copy = (Array)a.Clone();
                for (int i = 0; i < a.Length; i++) copy.SetValue(CloneValue(a.GetValue(i), map), i);
                return copy;
            }
            if (v is IList l && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(v.GetType());
                foreach (object e in l) copy.Add(CloneValue(e, map));
                return copy;
            }
            // Other values are shared, not copied: a plain class instance held in a field ends up
            // in both the original and the clone, whereas Unity copies serializable classes by
            // value.
            return v;
        }
    }
}
