// Stand-in for the Unity engine: the frame loop, script messages, scene loading and cloning.
// The host (the example and the tests) registers scene builders with AddScene and runs frames with Frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 0.02f;

        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static int hold;
        static List<Object> toDestroy = new List<Object>();
        static List<KeyValuePair<MonoBehaviour, IEnumerator>> onNull = new List<KeyValuePair<MonoBehaviour, IEnumerator>>();
        static List<KeyValuePair<MonoBehaviour, IEnumerator>> onEndOfFrame = new List<KeyValuePair<MonoBehaviour, IEnumerator>>();
        static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        static string sceneToLoad;

        /// <summary>Registers the builder that creates a scene's objects when the scene is loaded.</summary>
        public static void AddScene(string name, Action build) { scenes[name] = build; }

        /// <summary>Puts one finger on the screen at that point, or moves it there.</summary>
        public static void Touch(Vector2 screenPoint) { Input.touch = new Touch { position = screenPoint }; }
        public static void Lift() { Input.touch = null; }
        /// <summary>The key counts as pressed during the next frame.</summary>
        public static void Press(KeyCode key) { Input.key = key; }

        internal static void Load(string name) { sceneToLoad = name; }

        /// <summary>Runs one frame.</summary>
        public static void Frame()
        {
            if (sceneToLoad != null) LoadScene();
            Physics.SendTriggers();
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (b.enabledNow && !b.started && !Doomed(b)) { b.started = true; Call(b, "Start"); }
            var waiting = onNull.ToArray();
            onNull.Clear();
            Each("Update");
            Resume(waiting);
            Each("LateUpdate");
            waiting = onEndOfFrame.ToArray();
            onEndOfFrame.Clear();
            Resume(waiting);
            while (toDestroy.Count > 0)
            {
                Object o = toDestroy[0];
                toDestroy.RemoveAt(0);
                DestroyNow(o);
            }
            Input.key = null;
            // Time moves by a fixed 0.02 seconds each frame, whatever real time passes, unlike
            // Unity, where it follows the real frame time.
            Time.time += FrameTime;
        }

        /// <summary>Waiting to be destroyed: such a script is not started, as in the engine, where a tap's Destroy ends its own frame.</summary>
        static bool Doomed(Component c)
        {
            for (Transform t = c.transform; t != null; t = t.parentT)
                if (toDestroy.Contains(t.gameObject)) return true;
            return toDestroy.Contains(c);
        }

        static void Each(string message)
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (b.enabledNow && b.started) Call(b, message);
        }

        static void LoadScene()
        {
            string name = sceneToLoad;
            sceneToLoad = null;
            foreach (GameObject g in objects.ToArray())
                if (g.transform.parentT == null) DestroyNow(g);
            toDestroy.Clear();
            onNull.Clear();
            onEndOfFrame.Clear();
            Application.loadedLevelName = name;
            hold++;
            try { scenes[name](); }
            finally { hold--; }
            foreach (GameObject g in objects.ToArray())
                if (g.transform.parentT == null) Sync(g);
        }

        /// <summary>Sends Awake, OnEnable and OnDisable as the objects' active state has changed.</summary>
        internal static void Sync(GameObject go)
        {
            if (hold > 0 || go.destroyed) return;
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour b = c as MonoBehaviour;
                if (b == null || b.destroyed) continue;
                if (go.activeInHierarchy && !b.enabledNow)
                {
                    if (!b.awoken) { b.awoken = true; Call(b, "Awake"); }
                    if (!go.activeInHierarchy || b.enabledNow) continue;
                    b.enabledNow = true;
                    Call(b, "OnEnable");
                }
                else if (!go.activeInHierarchy && b.enabledNow)
                {
                    b.enabledNow = false;
                    Call(b, "OnDisable");
                }
            }
            foreach (Transform child in go.transform.children.ToArray()) Sync(child.gameObject);
        }

        /// <summary>Calls a message, of any visibility, if the script has it; an exception is logged.</summary>
        internal static void Call(MonoBehaviour b, string message, params object[] args)
        {
            string key = b.GetType().FullName + "." + message;
            MethodInfo method;
            if (!methods.TryGetValue(key, out method))
            {
                for (Type t = b.GetType(); method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (m.Name == message && m.GetParameters().Length == args.Length) method = m;
                methods[key] = method;
            }
            if (method == null) return;
            try { method.Invoke(b, args); }
            catch (TargetInvocationException e) { Fail(b, message, e.InnerException); }
        }

        static void Fail(MonoBehaviour b, string where, Exception e)
        {
            // Only the exception's type and message are logged, through Debug.Log, and the frame
            // goes on; Unity logs the whole exception with its stack trace as an error.
            Debug.Log(e.GetType().Name + " in " + b.GetType().Name + "." + where + ": " + e.Message);
        }

        internal static void Step(MonoBehaviour b, IEnumerator routine)
        {
            try
            {
                // Only WaitForEndOfFrame is told apart. Any other yielded value resumes after the
                // next frame's Update, so a yielded wait for seconds or a nested coroutine does
                // not wait longer here, as it would in Unity.
                if (routine.MoveNext())
                    (routine.Current is WaitForEndOfFrame ? onEndOfFrame : onNull).Add(new KeyValuePair<MonoBehaviour, IEnumerator>(b, routine));
            }
            catch (Exception e) { Fail(b, "coroutine", e); }
        }

        static void Resume(KeyValuePair<MonoBehaviour, IEnumerator>[] waiting)
        {
            foreach (var w in waiting)
                if (w.Key.enabledNow) Step(w.Key, w.Value);
        }

        /// <summary>The components of the active objects, in the order the objects were made.</summary>
        internal static IEnumerable<T> Live<T>() where T : Object
        {
            foreach (GameObject g in objects.ToArray())
                if (g.activeInHierarchy && !g.destroyed)
                    foreach (Component c in g.components)
                        if (c is T) yield return (T)(Object)c;
        }

        internal static void Destroy(Object o)
        {
            if (o && !toDestroy.Contains(o)) toDestroy.Add(o);
        }

        static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            GameObject go = o as GameObject;
            if (go == null)
            {
                Component c = (Component)o;
                Quit(c);
                c.gameObject.components.Remove(c);
                return;
            }
            foreach (Component c in go.components.ToArray()) Quit(c);
            foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
            go.destroyed = true;
            objects.Remove(go);
            go.transform.Link(null);
        }

        static void Quit(Component c)
        {
            MonoBehaviour b = c as MonoBehaviour;
            if (b != null)
            {
                behaviours.Remove(b);
                if (b.enabledNow) { b.enabledNow = false; Call(b, "OnDisable"); }
                if (b.awoken) Call(b, "OnDestroy");
            }
            c.destroyed = true;
        }

        /// <summary>
        /// Copies the whole hierarchy: scripts are made anew and get the fields the engine serializes,
        /// with references inside the original pointing to their copies; engine components keep their values.
        /// </summary>
        internal static T Clone<T>(T original, Transform parent, bool place, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
            GameObject copy;
            hold++;
            try
            {
                copy = Copy(source, parent, copies);
                copy.name = source.name + "(Clone)";
                foreach (var pair in copies)
                    if (pair.Key is MonoBehaviour) CopyFields(pair.Key, pair.Value, copies);
                if (place)
                {
                    copy.transform.position = position;
                    copy.transform.rotation = rotation;
                }
            }
            finally { hold--; }
            Sync(copy);
            return (T)copies[original];
        }

        static GameObject Copy(GameObject source, Transform parent, Dictionary<Object, Object> copies)
        {
            GameObject go = new GameObject(source.name);
            go.components.Clear();
            go.layer = source.layer;
            go.active = source.active;
            copies[source] = go;
            foreach (Component c in source.components)
            {
                Component n = c is MonoBehaviour ? (Component)Activator.CreateInstance(c.GetType(), true) : (Component)c.Copy();
                copies[c] = go.Attach(n);
                Transform t = n as Transform;
                if (t == null) continue;
                go.transform = t;
                t.children = new List<Transform>();
                t.parentT = null;
                t.Link(parent);
            }
            foreach (Transform child in source.transform.children) Copy(child.gameObject, go.transform, copies);
            return go;
        }

        static void CopyFields(Object from, Object to, Dictionary<Object, Object> copies)
        {
            for (Type t = from.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.FieldType.IsGenericType)
                        f.SetValue(to, Remap(f.GetValue(from), copies));
        }

        static object Remap(object value, Dictionary<Object, Object> copies)
        {
            Object copy;
            if (value is Object && copies.TryGetValue((Object)value, out copy)) return copy;
            Array array = value as Array;
            if (array == null) return value;
            array = (Array)array.Clone();
            for (int i = 0; i < array.Length; i++) array.SetValue(Remap(array.GetValue(i), copies), i);
            return array;
        }
    }
}
