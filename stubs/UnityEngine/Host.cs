// Stand-in for the Unity engine: the scene in memory, the messages it sends to scripts, and the
// host side (Host) that builds scenes, registers levels and prefabs, feeds input and steps frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Scene
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Object> toDestroy = new List<Object>();
        internal static bool deferAwake;
        const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static void Add(GameObject go) { go.inScene = true; objects.Add(go); }

        internal static IEnumerable<GameObject> Active() { return objects.Where(g => !g.destroyed && g.activeInHierarchy).ToList(); }

        internal static List<MonoBehaviour> Behaviours()
        {
            return objects.ToList().SelectMany(g => g.components.ToList()).OfType<MonoBehaviour>().ToList();
        }

        static IEnumerable<GameObject> Tree(GameObject go)
        {
            yield return go;
            foreach (Transform child in go.transform.children.ToList())
                foreach (GameObject g in Tree(child.gameObject)) yield return g;
        }

        internal static void Added(Component component)
        {
            MonoBehaviour behaviour = component as MonoBehaviour;
            if (behaviour != null && !deferAwake && component.gameObject.inScene && component.gameObject.activeInHierarchy) Awake(behaviour);
        }

        static void Awake(MonoBehaviour behaviour)
        {
            if (behaviour.awoken) return;
            behaviour.awoken = true;
            Call(behaviour, "Awake");
            if (behaviour.enabled) Call(behaviour, "OnEnable");
        }

        internal static void AwakeAll()
        {
            foreach (MonoBehaviour behaviour in Behaviours())
                if (!behaviour.awoken && !behaviour.destroyed && behaviour.gameObject.inScene && behaviour.gameObject.activeInHierarchy) Awake(behaviour);
        }

        internal static void Activated(GameObject go)
        {
            foreach (GameObject g in Tree(go).Where(g => g.activeInHierarchy && g.inScene).ToList())
                foreach (MonoBehaviour behaviour in g.components.OfType<MonoBehaviour>().ToList())
                {
                    if (!behaviour.awoken) { if (!deferAwake) Awake(behaviour); }
                    else if (behaviour.enabled) Call(behaviour, "OnEnable");
                }
        }

        internal static void Deactivated(GameObject go)
        {
            foreach (GameObject g in Tree(go).Where(g => g.inScene).ToList())
                foreach (MonoBehaviour behaviour in g.components.OfType<MonoBehaviour>().ToList())
                    if (behaviour.awoken && behaviour.enabled) Call(behaviour, "OnDisable");
        }

        static MethodInfo Find(Type type, string name, Func<MethodInfo, bool> fits)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo method = t.GetMethods(Members).FirstOrDefault(m => m.Name == name && fits(m));
                if (method != null) return method;
            }
            return null;
        }

        /// <summary>Calls a message that takes no argument, as the engine calls Awake, Update and the rest.</summary>
        internal static object Call(Component target, string name, params object[] args)
        {
            MethodInfo method = Find(target.GetType(), name, m => m.GetParameters().Length == args.Length);
            return method == null ? null : Invoke(target, method, args);
        }

        static object Invoke(Component target, MethodInfo method, object[] args)
        {
            try { return method.Invoke(target, args); }
            catch (TargetInvocationException e) { LogException(target, e.InnerException); }
            return null;
        }

        internal static void LogException(Component target, Exception e)
        {
            Debug.LogError(e.GetType().Name + ": " + e.Message + " (in " + target.GetType().Name + " on " + target.gameObject.name + ")\n" + e.StackTrace);
        }

        internal static void Send(GameObject go, string name, object value, bool hasValue, bool requireReceiver)
        {
            bool received = false;
            if (go.activeInHierarchy)
                foreach (MonoBehaviour behaviour in go.components.OfType<MonoBehaviour>().ToList())
                {
                    MethodInfo method = hasValue ? Find(behaviour.GetType(), name, m => Takes(m, value)) : null;
                    if (method != null) { Invoke(behaviour, method, new[] { value }); received = true; continue; }
                    method = Find(behaviour.GetType(), name, m => m.GetParameters().Length == 0);
                    if (method != null) { Invoke(behaviour, method, new object[0]); received = true; }
                }
            if (!received && requireReceiver) Debug.LogError("SendMessage " + name + " has no receiver!");
        }

        static bool Takes(MethodInfo method, object value)
        {
            ParameterInfo[] parameters = method.GetParameters();
            if (parameters.Length != 1) return false;
            Type type = parameters[0].ParameterType;
            return value == null ? !type.IsValueType : type.IsInstanceOfType(value);
        }

        internal static void Broadcast(GameObject go, string name, object value)
        {
            if (go.destroyed) return;
            foreach (MonoBehaviour behaviour in go.components.OfType<MonoBehaviour>().ToList())
                if (!behaviour.destroyed && go.activeInHierarchy) Call(behaviour, name, value);
        }

        /// <summary>
        /// Neither path sends OnDisable or OnDestroy to the scripts it removes, unlike Unity, which
        /// calls OnDisable on enabled scripts and OnDestroy on those that have awoken. A Transform
        /// passed here is skipped without a word, while Unity logs an error that a Transform cannot
        /// be destroyed.
        /// </summary>
        internal static void Destroy(Object obj, bool immediate)
        {
            if (!immediate) { toDestroy.Add(obj); return; }
            if (obj is GameObject go)
            {
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
                foreach (GameObject g in Tree(go).ToList())
                {
                    g.destroyed = true;
                    foreach (Component c in g.components) c.destroyed = true;
                    objects.Remove(g);
                }
            }
            else if (obj is Component component && !(obj is Transform))
            {
                component.destroyed = true;
                component.gameObject.components.Remove(component);
            }
        }

        internal static void FlushDestroy()
        {
            foreach (Object obj in toDestroy.ToList()) Destroy(obj, true);
            toDestroy.Clear();
        }

        internal static void Clear()
        {
            foreach (GameObject go in objects.ToList()) Destroy(go, true);
            objects.Clear();
            toDestroy.Clear();
        }

        internal static void TakeOut(GameObject go)
        {
            foreach (GameObject g in Tree(go)) { g.inScene = false; objects.Remove(g); }
        }

        internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            bool defer = deferAwake;
            deferAwake = true;
            GameObject copy = CloneTree(source, null, map);
            deferAwake = defer;
            copy.name = source.name + "(Clone)";
            copy.transform.localPosition = position ?? source.transform.position;
            copy.transform.localRotation = rotation ?? source.transform.rotation;
            foreach (KeyValuePair<Object, Object> pair in map)
                if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
            if (!deferAwake) Activated(copy);
            return map[original];
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(source.name) { tag = source.tag, layer = source.layer };
            if (!source.activeSelf) go.SetActive(false);
            map[source] = go;
            map[source.transform] = go.transform;
            if (parent != null) { go.transform.parentTransform = parent; parent.children.Add(go.transform); }
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localRotation = source.transform.localRotation;
            go.transform.localScale = source.transform.localScale;
            foreach (Component component in source.components.Skip(1))
            {
                Component c = (Component)Activator.CreateInstance(component.GetType());
                c.gameObject = go;
                go.components.Add(c);
                map[component] = c;
            }
            foreach (Transform child in source.transform.children) CloneTree(child.gameObject, go.transform, map);
            return go;
        }

        static readonly object Skip = new object();

        /// <summary>Copies what the engine serializes: an engine part's state, a script's public and [SerializeField] fields.</summary>
        static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != typeof(Component) && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (FieldInfo field in t.GetFields(Members))
                {
                    bool engine = t.Assembly == typeof(Scene).Assembly;
                    bool serialized = (field.IsPublic && !field.IsDefined(typeof(NonSerializedAttribute), false)) || field.IsDefined(typeof(SerializeField), false);
                    if (field.IsInitOnly || !(engine || serialized)) continue;
                    object value = Copy(field.GetValue(from), map);
                    if (value != Skip) field.SetValue(to, value);
                }
        }

        static object Copy(object value, Dictionary<Object, Object> map)
        {
            if (value == null || value is string || value is ValueType) return value;
            if (value is Object obj) { Object mapped; return map.TryGetValue(obj, out mapped) ? mapped : obj; }
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(Copy(array.GetValue(i), map), i);
                return copy;
            }
            if (value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in (IList)value) copy.Add(Copy(item, map));
                return copy;
            }
            // A field of any other class type, such as a [Serializable] class, keeps whatever the
            // clone's constructor gave it, because Skip leaves the field unset. Unity instead
            // copies such serializable classes field by field into the clone.
            return Skip;
        }
    }

    /// <summary>The host side of the stand-in: what the engine's player does around the scripts.</summary>
    public static class Host
    {
        public const float FrameTime = 1f / 60f;
        static readonly Dictionary<int, KeyValuePair<string, Action>> levels = new Dictionary<int, KeyValuePair<string, Action>>();
        internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        internal static readonly Dictionary<string, int> layers = new Dictionary<string, int>();
        internal static int? pendingLevel;

        /// <summary>Everything Debug.Log, Debug.LogError and print wrote, in order.</summary>
        public static readonly List<string> Log = new List<string>();
        /// <summary>The GUI.Label texts of the last frame.</summary>
        public static readonly List<string> Labels = new List<string>();
        public static bool QuitRequested;
        public static Action<string> Output = Console.WriteLine;

        public static IEnumerable<string> Errors { get { return Log.Where(l => l.StartsWith("Error: ")); } }

        /// <summary>A fresh engine: empty scene, time zero, no input, no saved preferences, 800x600.</summary>
        public static void Reset()
        {
            Scene.Clear();
            Scene.deferAwake = false;
            levels.Clear();
            prefabs.Clear();
            layers.Clear();
            pendingLevel = null;
            Log.Clear();
            Labels.Clear();
            QuitRequested = false;
            Time.Reset();
            Input.Reset();
            PlayerPrefs.store.Clear();
            Screen.width = 800;
            Screen.height = 600;
            Screen.lockCursor = false;
            Application.loadedLevel = 0;
            Application.loadedLevelName = "";
            Physics.Reset();
            GUIElement.ResetMouse();
        }

        /// <summary>Replaces the scene with what build makes, then wakes it, as a scene file loads.</summary>
        public static void BuildScene(Action build)
        {
            Scene.Clear();
            Physics.Reset();
            GUIElement.ResetMouse();
            Scene.deferAwake = true;
            try { build(); }
            finally { Scene.deferAwake = false; }
            Scene.AwakeAll();
        }

        public static void RegisterLevel(int index, string name, Action build) { levels[index] = new KeyValuePair<string, Action>(name, build); }

        internal static int LevelIndex(string name) { return levels.First(l => l.Value.Key == name).Key; }

        /// <summary>Takes the object out of the scene and serves it to Resources.Load(path).</summary>
        public static void RegisterPrefab(string path, GameObject prefab)
        {
            Scene.TakeOut(prefab);
            prefabs[path] = prefab;
        }

        public static void NameLayer(int layer, string name) { layers[name] = layer; }

        static void LoadPendingLevel()
        {
            if (pendingLevel == null) return;
            int index = pendingLevel.Value;
            pendingLevel = null;
            Application.loadedLevel = index;
            Application.loadedLevelName = levels[index].Key;
            BuildScene(levels[index].Value);
        }

        /// <summary>Loads a level now, as the player does at its start.</summary>
        public static void LoadLevel(int index) { pendingLevel = index; LoadPendingLevel(); }

        public static void Frame()
        {
            Time.Advance();
            Input.Advance();
            Scene.AwakeAll();
            foreach (MonoBehaviour behaviour in Scene.Behaviours())
                if (behaviour.Running && !behaviour.started)
                {
                    behaviour.started = true;
                    IEnumerator routine = Scene.Call(behaviour, "Start") as IEnumerator;
                    if (routine != null) behaviour.StartCoroutine(routine);
                }
            GUIElement.SendMouseEvents();
            Each("Update");
            RunCoroutines(false);
            Physics.Step();
            Each("LateUpdate");
            Labels.Clear();
            // OnGUI runs once a frame here, while Unity calls it several times a frame, once for
            // each GUI event such as layout, repaint and input.
            Each("OnGUI");
            RunCoroutines(true);
            Scene.FlushDestroy();
            LoadPendingLevel();
        }

        public static void Frames(int count) { for (int i = 0; i < count; i++) Frame(); }

        /// <summary>Runs the frames that so many seconds of real time take.</summary>
        public static void Wait(float seconds) { Frames((int)Math.Ceiling(seconds / FrameTime - 1e-4)); }

        static void Each(string message)
        {
            foreach (MonoBehaviour behaviour in Scene.Behaviours())
                if (behaviour.Running && behaviour.started) Scene.Call(behaviour, message);
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (MonoBehaviour behaviour in Scene.Behaviours())
            {
                foreach (Coroutine coroutine in behaviour.coroutines.ToList())
                    if (behaviour.Running && coroutine.Ready(endOfFrame)) coroutine.Step(behaviour);
                behaviour.coroutines.RemoveAll(c => c.done);
            }
        }

        // Input for the next frames.
        public static void Press(KeyCode key) { Input.held.Add(key); }
        public static void Release(KeyCode key) { Input.held.Remove(key); }
        public static void MoveMouse(float x, float y) { Input.mousePosition = new Vector3(x, y, 0); }
        public static void MouseButton(int button, bool down) { if (down) Input.buttonsHeld.Add(button); else Input.buttonsHeld.Remove(button); }
        public static void Type(string text) { Input.typed += text; }
    }
}
