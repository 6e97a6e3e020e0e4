// Stand-in for the game engine's API: the host's part (scenes by index, the frame loop,
// messages, instantiation and destruction) with the static services the scripts call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    /// <summary>What the engine does around the scripts: the host registers scenes, holds keys and runs frames.</summary>
    public static class Engine
    {
        const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Object> pendingDestroy = new List<Object>();
        static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> messageCache = new Dictionary<(Type, string), MethodInfo>();
        static int pendingLevel = -1;
        static bool building;
        static double fixedSteps;

        /// <summary>False once Application.Quit has been called.</summary>
        public static bool Running { get; internal set; } = true;
        public static int FrameCount { get; private set; }

        public static void RegisterScene(int index, Action build) => scenes[index] = build;

        /// <summary>Keys held from the next frame on, until the next call.</summary>
        public static void Hold(params KeyCode[] keys) => Input.next = new HashSet<KeyCode>(keys);

        /// <summary>Keeps the object (and its children) out of the scene until Instantiate copies it.</summary>
        public static GameObject Prefab(GameObject go) { go.isPrefab = true; return go; }

        /// <summary>Sets a serialized field by name, as the engine's inspector would.</summary>
        public static T With<T>(this T target, string field, object value) where T : Object
        {
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(field, Members);
                if (f == null) continue;
                if (f.FieldType == typeof(LayerMask) && value is int bits) value = (LayerMask)bits;
                else if (value != null && f.FieldType.IsPrimitive) value = Convert.ChangeType(value, f.FieldType);
                f.SetValue(target, value);
                return target;
            }
            throw new MissingFieldException(target.GetType().Name, field);
        }

        /// <summary>Forgets every object, scene, key and setting, as a fresh start of the program.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects) go.destroyed = true;
            objects.Clear(); pendingDestroy.Clear(); scenes.Clear();
            pendingLevel = -1; fixedSteps = 0; FrameCount = 0; Running = true;
            Time.timeScale = 1f; Time.deltaTime = 0.02f;
            Application.loadedLevel = 0;
            Input.next = new HashSet<KeyCode>(); Input.held = new HashSet<KeyCode>(); Input.previous = new HashSet<KeyCode>();
            Physics2D.contacts.Clear();
        }

        /// <summary>Destroys the scene's objects (not those kept by DontDestroyOnLoad, nor prefabs) and builds scene index.</summary>
        public static void LoadScene(int index)
        {
            foreach (GameObject go in objects.ToList())
                if (go.transform.parent == null && !go.dontDestroyOnLoad && !go.isPrefab) DestroyNow(go);
            building = true;
            try { scenes[index](); }
            finally { building = false; }
            Application.loadedLevel = index;
            AwakeAll();
        }

        public static void Frames(int count) { for (int i = 0; i < count && Running; i++) Frame(); }

        /// <summary>
        /// One frame of 0.02 s: Awake and Start where due, the fixed steps for the scaled time gone
        /// (each followed by the physics step), Update, coroutines, animators, LateUpdate, then
        /// destroys and a pending scene load.
        /// </summary>
        public static void Frame()
        {
            FrameCount++;
            Input.previous = Input.held;
            Input.held = new HashSet<KeyCode>(Input.next);
            AwakeAll();
            foreach (MonoBehaviour mb in Behaviours())
                if (mb.awoken && !mb.started && Runs(mb)) { mb.started = true; Invoke(mb, "Start"); }

            // Unlike Unity, which runs fixed steps by the real time that has passed, this stub
            // adds timeScale to a counter each frame and steps once per whole unit: at 1 once a
            // frame, at 0.5 every second frame, at 0 never.
            fixedSteps += Time.timeScale;
            while (fixedSteps >= 1 - 1e-6)
            {
                fixedSteps -= 1;
                Time.deltaTime = Time.fixedDeltaTime;
                Broadcast("FixedUpdate");
                Physics2D.Step(Time.fixedDeltaTime);
            }
            // Every frame counts as 0.02 s times timeScale here, unlike Unity, where deltaTime is
            // the measured length of the frame.
            Time.deltaTime = Time.fixedDeltaTime * Time.timeScale;
            Broadcast("Update");
            foreach (MonoBehaviour mb in Behaviours())
                if (mb.started && Runs(mb))
                    foreach (Coroutine c in mb.coroutines.ToList())
                        if (c.startFrame != FrameCount) mb.Step(c);
            foreach (Animator a in Live().SelectMany(go => go.components.OfType<Animator>()).ToList())
                if (Runs(a)) a.Tick(Time.deltaTime);
            Broadcast("LateUpdate");

            foreach (Object o in pendingDestroy.ToList())
                if (o is GameObject go) DestroyNow(go);
                else if (o is Component c) { c.destroyed = true; c.owner.components.Remove(c); }
            pendingDestroy.Clear();
            if (pendingLevel >= 0)
            {
                int level = pendingLevel;
                pendingLevel = -1;
                LoadScene(level);
            }
        }

        internal static void LoadLevel(int index) => pendingLevel = index;

        internal static void Register(GameObject go) => objects.Add(go);

        /// <summary>Objects of the scene that are active, in the order they were made.</summary>
        internal static IEnumerable<GameObject> Live()
        {
            for (int i = 0; i < objects.Count; i++)
            {
                GameObject go = objects[i];
                if (go.InScene && go.activeInHierarchy) yield return go;
            }
        }

        static List<MonoBehaviour> Behaviours() => Live().SelectMany(go => go.components.OfType<MonoBehaviour>()).ToList();
        static bool Runs(Component c) => !c.destroyed && c.gameObject.InScene && c.gameObject.activeInHierarchy;

        static void AwakeAll()
        {
            for (int i = 0; i < objects.Count; i++)
                if (objects[i].InScene && objects[i].activeInHierarchy) AwakeObject(objects[i]);
        }

        static void AwakeObject(GameObject go)
        {
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList())
                if (!mb.awoken && Runs(mb)) { mb.awoken = true; Invoke(mb, "Awake"); }
        }

        static void Broadcast(string message)
        {
            foreach (MonoBehaviour mb in Behaviours())
                if (mb.started && Runs(mb)) Invoke(mb, message);
        }

        /// <summary>Sends a message with one argument to the awake behaviours of an active object.</summary>
        internal static void Send(GameObject go, string message, object argument)
        {
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList())
                if (mb.awoken && Runs(mb)) Invoke(mb, message, argument);
        }

        /// <summary>Calls the most-derived method of that name, as the engine finds a script's messages.</summary>
        static void Invoke(MonoBehaviour mb, string message, params object[] args)
        {
            Type type = mb.GetType();
            if (!messageCache.TryGetValue((type, message), out MethodInfo method))
            {
                for (Type t = type; method == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                    method = t.GetMethods(Members).FirstOrDefault(m => m.Name == message && m.GetParameters().Length == args.Length);
                messageCache[(type, message)] = method;
            }
            if (method == null) return;
            try { method.Invoke(mb, args); }
            catch (TargetInvocationException e) { Debug.LogError($"{type.Name}.{message}: {e.InnerException}"); }
        }

        internal static T Attach<T>(GameObject go, bool awake) where T : Component => (T)Attach(go, typeof(T), awake);

        static Component Attach(GameObject go, Type type, bool awake)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.owner = go;
            go.components.Add(c);
            if (type.Assembly != typeof(Engine).Assembly) FillDefaults(c, 0);
            if (awake && !building && FrameCount > 0 && c is MonoBehaviour mb && Runs(mb)) { mb.awoken = true; Invoke(mb, "Awake"); }
            return c;
        }

        static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(Members))
                    if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), false) || t.Assembly == typeof(Engine).Assembly))
                        yield return f;
        }

        static bool IsSerializableClass(Type t) =>
            t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Object).IsAssignableFrom(t) && !(t.Namespace ?? "").StartsWith("System");

        /// <summary>Unset serialized fields become empty arrays and lists, "" and new serializable objects, as the engine's serializer leaves them.</summary>
        static void FillDefaults(object target, int depth)
        {
            if (depth > 5) return;
            foreach (FieldInfo f in SerializedFields(target.GetType()))
            {
                if (f.GetValue(target) != null) continue;
                Type t = f.FieldType;
                if (t == typeof(string)) f.SetValue(target, "");
                else if (t.IsArray) f.SetValue(target, Array.CreateInstance(t.GetElementType(), 0));
                else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(target, Activator.CreateInstance(t));
                else if (IsSerializableClass(t) && t.GetConstructor(Type.EmptyTypes) != null)
                {
                    object value = Activator.CreateInstance(t);
                    FillDefaults(value, depth + 1);
                    f.SetValue(target, value);
                }
            }
        }

        /// <summary>Copies the whole hierarchy with its components' serialized fields; references inside it point at the copies.</summary>
        internal static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original is Component oc ? oc.gameObject : (GameObject)original;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<(Component, Component)>();
            GameObject copy = CloneTree(source, null, map, pairs);
            copy.name = source.name + "(Clone)";
            foreach ((Component from, Component to) in pairs)
                foreach (FieldInfo f in SerializedFields(from.GetType()))
                    f.SetValue(to, CloneValue(f.GetValue(from), map, 0));
            copy.transform.localPosition = position;
            copy.transform.rotation = rotation;
            if (!building)
                foreach (Transform t in Tree(copy.transform).ToList()) AwakeObject(t.gameObject);
            return (Object)map[original];
        }

        static IEnumerable<Transform> Tree(Transform t) => new[] { t }.Concat(t.children.ToList().SelectMany(Tree));

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<object, object> map, List<(Component, Component)> pairs)
        {
            var copy = new GameObject(source.name) { tag = source.tag, layer = source.layer };
            copy.SetActive(source.activeSelf);
            map[source] = copy;
            map[source.transform] = copy.transform;
            pairs.Add((source.transform, copy.transform));
            if (parent != null) copy.transform.SetParent(parent, false);
            foreach (Component c in source.components)
            {
                if (c is Transform) continue;
                Component cc = Attach(copy, c.GetType(), false);
                map[c] = cc;
                pairs.Add((c, cc));
            }
            foreach (Transform child in source.transform.children)
                CloneTree(child.gameObject, copy.transform, map, pairs);
            return copy;
        }

        static object CloneValue(object value, Dictionary<object, object> map, int depth)
        {
            switch (value)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out object mapped) ? mapped : o;
                case Array a:
                    Array array = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) array.SetValue(CloneValue(a.GetValue(i), map, depth + 1), i);
                    return array;
                case IList list when value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>):
                    var newList = (IList)Activator.CreateInstance(value.GetType());
                    foreach (object item in list) newList.Add(CloneValue(item, map, depth + 1));
                    return newList;
            }
            if (!IsSerializableClass(value.GetType()) || depth > 5) return value;
            object clone = RuntimeHelpers.GetUninitializedObject(value.GetType());
            foreach (FieldInfo f in SerializedFields(value.GetType())) f.SetValue(clone, CloneValue(f.GetValue(value), map, depth + 1));
            return clone;
        }

        internal static void Destroy(Object obj)
        {
            if (!Object.IsNull(obj) && !pendingDestroy.Contains(obj)) pendingDestroy.Add(obj);
        }

        static void DestroyNow(GameObject go)
        {
            foreach (Transform t in Tree(go.transform).ToList())
            {
                t.gameObject.destroyed = true;
                objects.Remove(t.gameObject);
            }
            go.transform.SetParent(null, false);
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; } = 0.02f;
        /// <summary>
        /// Fixed at 0.02 s and read-only in this stub, unlike Unity, where fixedDeltaTime can be
        /// set (0.02 by default).
        /// </summary>
        public static float fixedDeltaTime => 0.02f;
        public static float timeScale { get; set; } = 1f;
    }

    public static class Application
    {
        /// <summary>Where the Saves folder goes; by default the folder the program runs from.</summary>
        public static string dataPath { get; set; } = AppContext.BaseDirectory.TrimEnd('/', '\\');
        public static int loadedLevel { get; internal set; }
        public static void LoadLevel(int index) => Engine.LoadLevel(index);
        /// <summary>
        /// Here Quit only clears Running, which stops Frames and Program's read loop; Unity closes
        /// the player instead.
        /// </summary>
        public static void Quit() => Engine.Running = false;
    }

    public static class Debug
    {
        /// <summary>
        /// Log goes to standard output and LogError to standard error, not to Unity's console.
        /// </summary>
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.Error.WriteLine(message);
    }

    /// <summary>
    /// Only these keys exist in this stub, numbered from 0 in this order, unlike Unity's KeyCode,
    /// which has many more with other values.
    /// </summary>
    public enum KeyCode { None, A, C, D, E, Q, S, W, X, Z, Space, Escape, LeftShift, UpArrow, DownArrow, LeftArrow, RightArrow }

    /// <summary>Keys the host holds in a frame; axes and buttons as the engine's defaults, with Fire on C.</summary>
    public static class Input
    {
        internal static HashSet<KeyCode> next = new HashSet<KeyCode>(), held = new HashSet<KeyCode>(), previous = new HashSet<KeyCode>();

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => held.Contains(key) && !previous.Contains(key);
        public static bool GetButton(string buttonName) => GetKey(Button(buttonName));
        public static bool GetButtonDown(string buttonName) => GetKeyDown(Button(buttonName));

        public static float GetAxis(string axisName)
        {
            switch (axisName)
            {
                // Axes jump straight to -1, 0 or 1 here, unlike Unity, whose GetAxis eases toward
                // the target by the axis's sensitivity and gravity.
                case "Horizontal": return Pair(KeyCode.D, KeyCode.RightArrow) - Pair(KeyCode.A, KeyCode.LeftArrow);
                case "Vertical": return Pair(KeyCode.W, KeyCode.UpArrow) - Pair(KeyCode.S, KeyCode.DownArrow);
                default: throw new ArgumentException("Input Axis " + axisName + " is not setup.");
            }
        }

        static float Pair(KeyCode a, KeyCode b) => GetKey(a) || GetKey(b) ? 1f : 0f;

        static KeyCode Button(string name)
        {
            switch (name)
            {
                case "Jump": return KeyCode.Space;
                case "Fire": return KeyCode.C;
                default: throw new ArgumentException("Input Button " + name + " is not setup.");
            }
        }
    }
}
