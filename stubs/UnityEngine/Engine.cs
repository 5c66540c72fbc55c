// Stand-in for the Unity engine, which is not rebuilt here: the frame loop, messages, coroutines,
// destruction, copying and scene loads, and the host's side of it in one static class.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string method;
        internal int frame;
        internal double resumeAt;
        internal bool done;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>
    /// What a host does in Unity's place: registers scenes and resources, loads the first scene,
    /// runs frames, taps, sets serialized fields and starts afresh.
    /// </summary>
    public static class Engine
    {
        private const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Component> components = new List<Component>();
        private static List<Coroutine> coroutines = new List<Coroutine>();
        private static List<KeyValuePair<Object, double>> destroys = new List<KeyValuePair<Object, double>>();
        internal static List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
        internal static Dictionary<string, Object> resources = new Dictionary<string, Object>();
        internal static Dictionary<string, int> prefs = new Dictionary<string, int>();
        private static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        internal static int activeScene = -1;
        private static int pendingScene = -1;
        private static int building;
        internal static int frameCount;
        internal static double time;
        internal static bool mouseDown;
        internal static Vector3 mousePosition;

        public static void AddScene(string name, Action build) { scenes.Add(new KeyValuePair<string, Action>(name, build)); }

        public static void AddResource(string path, Object asset) { resources[path] = asset; }

        /// <summary>
        /// Marks a newly made object as an asset (a prefab): it stays out of the scene and wakes
        /// only in its copies.
        /// </summary>
        public static GameObject Asset(GameObject go)
        {
            go.isAsset = true;
            return go;
        }

        public static void LoadFirstScene() { LoadScene(0); }

        /// <summary>
        /// Sets a field by name on the object or its bases, as Unity's scene loader does.
        /// </summary>
        public static void SetField(object target, string field, object value)
        {
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(field, All);
                if (f != null)
                {
                    f.SetValue(target, value);
                    return;
                }
            }
            throw new MissingFieldException(target.GetType().Name, field);
        }

        /// <summary>
        /// Starts afresh: every object, coroutine, scene, resource, pref and load is dropped
        /// without messages, and time begins again.
        /// </summary>
        public static void Reset()
        {
            foreach (GameObject go in objects) go.destroyed = true;
            foreach (Component c in components) c.destroyed = true;
            objects.Clear();
            components.Clear();
            coroutines.Clear();
            destroys.Clear();
            scenes.Clear();
            resources.Clear();
            prefs.Clear();
            activeScene = pendingScene = -1;
            frameCount = 0;
            time = 0;
            Time.deltaTime = 0;
            Time.timeScale = 1;
            mouseDown = false;
        }

        /// <summary>
        /// Live scene objects (active ones first) named so, in creation order.
        /// </summary>
        public static GameObject Find(string name)
        {
            var named = objects.Where(g => !g.destroyed && g.name == name && !IsAsset(g)).ToList();
            return named.FirstOrDefault(g => g.activeInHierarchy) ?? named.FirstOrDefault();
        }

        public static IEnumerable<GameObject> Roots()
        {
            return objects.Where(g => !g.destroyed && g.transform.parent == null && !g.isAsset).ToList();
        }

        public static Component[] ComponentsOf(GameObject go) { return go.components.ToArray(); }

        public static string AnimatorState(Animator animator) { return animator.state; }

        public static string PlayingClip(AudioSource source) { return source.isPlaying ? source.lastPlayed.name : null; }

        private static bool IsAsset(GameObject go) { return go.transform.root.gameObject.isAsset; }

        /// <summary>
        /// Runs one frame of the given length: Start, Update, coroutines, LateUpdate, then the
        /// end of the frame (destruction and scene loads).
        /// </summary>
        public static void Frame(float seconds)
        {
            frameCount++;
            Time.deltaTime = seconds * Time.timeScale;
            time += Time.deltaTime;

            List<Behaviour> pending;
            while ((pending = Behaviours().Where(b => !b.started && Live(b)).ToList()).Count > 0)
            {
                foreach (Behaviour b in pending)
                {
                    if (b.started || !Live(b)) continue;
                    b.started = true;
                    Send(b, "Start");
                }
            }
            SendAll("Update");
            foreach (Coroutine c in coroutines.ToList())
            {
                if (!c.done && c.frame < frameCount && time >= c.resumeAt - 1e-4) Step(c);
            }
            coroutines.RemoveAll(c => c.done);
            SendAll("LateUpdate");

            foreach (var d in destroys.Where(d => d.Value <= time + 1e-4).ToList())
            {
                destroys.Remove(d);
                DestroyNow(d.Key);
            }
            if (pendingScene >= 0)
            {
                int index = pendingScene;
                pendingScene = -1;
                foreach (GameObject root in Roots().Where(r => !r.keptOnLoad)) DestroyNow(root);
                LoadScene(index);
            }
            mouseDown = false;
        }

        /// <summary>
        /// A tap at a screen point: the mouse button is down for the next frame.
        /// </summary>
        public static void Tap(Vector3 screenPoint)
        {
            mousePosition = screenPoint;
            mouseDown = true;
        }

        internal static void RequestScene(int index)
        {
            if (index < 0 || index >= scenes.Count) throw new ArgumentException("Scene " + index + " is not in the build settings");
            pendingScene = index;
        }

        private static void LoadScene(int index)
        {
            activeScene = index;
            building++;
            try
            {
                scenes[index].Value();
            }
            finally
            {
                building--;
            }
            foreach (GameObject root in Roots()) Wake(root, true);
        }

        private static IEnumerable<Behaviour> Behaviours() { return components.OfType<Behaviour>().ToList(); }

        private static bool Live(Behaviour b) { return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy; }

        private static void SendAll(string message)
        {
            foreach (Behaviour b in Behaviours())
            {
                if (b.started && Live(b)) Send(b, message);
            }
        }

        internal static IEnumerable<Component> LiveComponents(Type type)
        {
            return components.Where(c => type.IsInstanceOfType(c) && !c.destroyed && c.gameObject.activeInHierarchy).ToList();
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            MethodInfo found;
            string key = type.FullName + ":" + name;
            if (!methods.TryGetValue(key, out found)) methods[key] = found = SearchMethod(type, name);
            return found;
        }

        private static MethodInfo SearchMethod(Type type, string name)
        {
            for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
            {
                MethodInfo m = t.GetMethods(All).FirstOrDefault(x => x.Name == name && x.GetParameters().Length == 0);
                if (m != null) return m;
            }
            return null;
        }

        internal static void Send(Behaviour b, string message)
        {
            MethodInfo m = FindMethod(b.GetType(), message);
            if (m == null) return;
            try
            {
                // An iterator method such as IEnumerator Start only builds its enumerator when
                // invoked, and that result is dropped, so its body never runs, unlike Unity, which
                // runs such a Start as a coroutine.
                m.Invoke(b, null);
            }
            catch (TargetInvocationException e)
            {
                LogException(e.InnerException);
            }
        }

        /// <summary>
        /// Writes an exception out as Unity's console would; the caller goes on.
        /// </summary>
        public static void LogException(Exception e)
        {
            string where = e.StackTrace?.Split('\n').FirstOrDefault()?.Trim();
            Console.WriteLine("Error: " + e.GetType().Name + ": " + e.Message + (where != null ? " (" + where + ")" : string.Empty));
        }

        private static IEnumerable<GameObject> Hierarchy(GameObject go)
        {
            yield return go;
            foreach (Transform child in go.transform)
            {
                foreach (GameObject g in Hierarchy(child.gameObject)) yield return g;
            }
        }

        /// <summary>
        /// Awake then OnEnable for the behaviours not yet awake on active objects.
        /// </summary>
        internal static void Wake(GameObject go, bool recurse)
        {
            if (building > 0) return;
            foreach (GameObject g in recurse ? Hierarchy(go).ToList() : new List<GameObject> { go })
            {
                foreach (Behaviour b in g.components.OfType<Behaviour>().ToList())
                {
                    if (!b.awoken) Enable(b);
                }
            }
        }

        private static void Enable(Behaviour b)
        {
            if (b.destroyed || !b.gameObject.activeInHierarchy) return;
            if (!b.awoken)
            {
                b.awoken = true;
                Send(b, "Awake");
            }
            if (b.enabled && !b.destroyed && b.gameObject.activeInHierarchy) Send(b, "OnEnable");
        }

        internal static void ActiveChanged(GameObject go, bool was)
        {
            bool now = go.activeInHierarchy;
            if (now == was || building > 0) return;
            foreach (GameObject g in Hierarchy(go).ToList())
            {
                if (!ChainActive(g, go)) continue;
                foreach (Behaviour b in g.components.OfType<Behaviour>().ToList())
                {
                    if (now) Enable(b);
                    else
                    {
                        if (b.awoken && b.enabled) Send(b, "OnDisable");
                        StopCoroutines(c => c.owner == b);
                    }
                }
            }
        }

        private static bool ChainActive(GameObject g, GameObject top)
        {
            for (Transform t = g.transform; t.gameObject != top; t = t.parent)
            {
                if (!t.gameObject.activeSelf) return false;
            }
            return true;
        }

        internal static void Destroy(Object obj, float delay)
        {
            if (obj != null) destroys.Add(new KeyValuePair<Object, double>(obj, time + delay));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            GameObject go = obj as GameObject;
            if (go == null)
            {
                DestroyComponent((Component)obj);
                return;
            }
            if (go.activeInHierarchy) go.SetActive(false);
            foreach (GameObject g in Hierarchy(go).ToList())
            {
                foreach (Component c in g.components.ToList()) DestroyComponent(c);
                g.destroyed = true;
                objects.Remove(g);
            }
            if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
        }

        private static void DestroyComponent(Component c)
        {
            if (c.destroyed) return;
            var b = c as Behaviour;
            if (b != null && b.awoken)
            {
                if (b.enabled && b.gameObject.activeInHierarchy) Send(b, "OnDisable");
                Send(b, "OnDestroy");
                StopCoroutines(x => x.owner == b);
            }
            c.destroyed = true;
            components.Remove(c);
            if (!(c is Transform)) c.gameObject.components.Remove(c);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string method)
        {
            var c = new Coroutine { owner = owner, routine = routine, method = method };
            coroutines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopCoroutines(Func<Coroutine, bool> which)
        {
            foreach (Coroutine c in coroutines.Where(which)) c.done = true;
        }

        private static void Step(Coroutine c)
        {
            c.frame = frameCount;
            try
            {
                if (!c.routine.MoveNext())
                {
                    c.done = true;
                    return;
                }
            }
            catch (Exception e)
            {
                c.done = true;
                LogException(e);
                return;
            }
            var wait = c.routine.Current as WaitForSeconds;
            // Anything yielded other than a WaitForSeconds resumes on the next frame here, whether
            // it is null, a Coroutine, an IEnumerator or an end-of-frame wait, unlike Unity, which
            // waits for a yielded Coroutine or IEnumerator to finish and resumes an end-of-frame
            // wait later in the same frame.
            c.resumeAt = wait != null ? time + wait.seconds : 0;
        }

        /// <summary>
        /// Copies a whole hierarchy: components are made anew and get the original's serialized
        /// fields; references inside the hierarchy point to the copies.
        /// </summary>
        internal static T Clone<T>(T original, Action<Transform> place) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            building++;
            GameObject copy;
            try
            {
                copy = CopyObject(source, null, map);
                copy.name = source.name + "(Clone)";
                foreach (var pair in map.ToList())
                {
                    if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
                }
                place(copy.transform);
            }
            finally
            {
                building--;
            }
            Wake(copy, true);
            return (T)map[original];
        }

        private static GameObject CopyObject(GameObject source, Transform parent, Dictionary<object, object> map)
        {
            var copy = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
            copy.tag = source.tag;
            copy.SetActive(source.activeSelf);
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.SetParent(parent, false);
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            foreach (Component c in source.components.Where(c => !(c is Transform)))
            {
                map[c] = copy.AddComponent(c.GetType());
            }
            foreach (Transform child in source.transform) CopyObject(child.gameObject, copy.transform, map);
            return copy;
        }

        /// <summary>
        /// As Unity's serializer leaves them: serialized arrays, lists and strings are never null.
        /// </summary>
        internal static void FillSerialized(Component c)
        {
            // A null field whose type is a [Serializable] class stays null here, unlike Unity,
            // whose serializer gives such a field a new instance.
            foreach (FieldInfo f in SerializedFields(c.GetType()).Where(f => f.GetValue(c) == null))
            {
                Type t = f.FieldType;
                if (t.IsArray) f.SetValue(c, Array.CreateInstance(t.GetElementType(), 0));
                else if (t == typeof(string)) f.SetValue(c, string.Empty);
                else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(t));
            }
        }

        private static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(All))
                {
                    bool serialized = f.IsPublic || f.IsDefined(typeof(SerializeField));
                    if (serialized && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && !typeof(Delegate).IsAssignableFrom(f.FieldType)) yield return f;
                }
            }
        }

        private static void CopyFields(object source, object target, Dictionary<object, object> map)
        {
            foreach (FieldInfo f in SerializedFields(source.GetType())) f.SetValue(target, CopyValue(f.GetValue(source), map));
        }

        private static object CopyValue(object value, Dictionary<object, object> map)
        {
            if (value == null || value is string || value.GetType().IsValueType) return value;
            if (value is Object)
            {
                object mapped;
                return map.TryGetValue(value, out mapped) ? mapped : value;
            }
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list)
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(CopyValue(item, map));
                return copy;
            }
            if (value.GetType().IsDefined(typeof(SerializableAttribute), false))
            {
                object copy = RuntimeHelpers.GetUninitializedObject(value.GetType());
                CopyFields(value, copy, map);
                return copy;
            }
            // Any other reference is handed over as it is, so the copy and the original share it,
            // unlike Unity, which does not serialize a field of such a type and leaves the copy
            // with the value its own construction gives.
            return value;
        }
    }
}
