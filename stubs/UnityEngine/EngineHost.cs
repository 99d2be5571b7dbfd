// Stand-in for the Unity engine's player loop and scene data. The host program registers a
// builder per scene, loads scenes and advances simulated frames of 1/60 s; nothing is rendered.
// A scene load fills every unset serialized field the way the engine's scene data would.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        /// <summary>
        /// Every frame advances time by exactly this step, whereas Unity's frame time varies with
        /// the running game.
        /// </summary>
        public const float FrameTime = 1f / 60f;
        /// <summary>Arrays the scene data fills hold one entry per candidate id.</summary>
        const int FilledArrayLength = 7;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<CoroutineRun> coroutines = new List<CoroutineRun>();
        internal static bool buildingAsset;
        internal static Camera mainCamera;

        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static readonly List<MonoBehaviour> pendingWake = new List<MonoBehaviour>();
        static readonly List<Object> pendingDestroy = new List<Object>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static int suspendWake;
        static bool inFrame;
        static string pendingScene;
        static double now;

        public static int Frame { get; private set; }
        public static string SceneName { get; private set; }
        public static string PrefsPath { get; private set; }
        /// <summary>Exceptions the scripts threw; each is printed and the game goes on, as in the engine.</summary>
        public static readonly List<Exception> Errors = new List<Exception>();

        public static IEnumerable<GameObject> Roots => objects.Where(g => g.transform.parent == null).ToList();

        public static IEnumerable<MonoBehaviour> Behaviours => objects.ToList().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();

        /// <summary>Starts a fresh world with no scenes, saving preferences to the given file.</summary>
        public static void Reset(string prefsPath)
        {
            objects.ForEach(g => g.destroyed = true);
            objects.Clear();
            coroutines.Clear();
            builders.Clear();
            pendingWake.Clear();
            pendingDestroy.Clear();
            Errors.Clear();
            DG.Tweening.DOTween.KillAll();
            mainCamera = null;
            suspendWake = 0;
            inFrame = false;
            pendingScene = null;
            SceneName = null;
            Frame = 0;
            now = 0;
            Input.pointer = Vector3.zero;
            Input.pressed = false;
            PrefsPath = prefsPath;
        }

        public static void RegisterScene(string name, Action build) => builders[name] = build;

        /// <summary>Builds an asset kept out of every scene: its behaviours never run, only its clones do.</summary>
        public static GameObject Prefab(string name, Action<GameObject> build)
        {
            buildingAsset = true;
            var prefab = new GameObject(name);
            build(prefab);
            foreach (var t in prefab.transform.Subtree())
                foreach (var behaviour in t.gameObject.components.OfType<MonoBehaviour>())
                    FillFields(behaviour, t.gameObject, 0);
            buildingAsset = false;
            return prefab;
        }

        public static void SetPointer(Vector3 screenPosition, bool pressed)
        {
            Input.pointer = screenPosition;
            Input.pressed = pressed;
        }

        /// <summary>Runs one frame; the input action runs after Start and before Update, as input does.</summary>
        public static void Step(Action input = null)
        {
            Frame++;
            now += FrameTime;
            inFrame = true;
            var behaviours = Behaviours;
            foreach (var b in behaviours.Where(b => Live(b) && b.awoken && !b.started))
            {
                b.started = true;
                Call(b, "Start");
            }
            if (input != null) Run(input);
            // Only Start and Update are sent to behaviours here; Unity's player loop also sends
            // FixedUpdate and LateUpdate.
            foreach (var b in behaviours.Where(b => b.started)) if (Live(b)) Call(b, "Update");
            foreach (var run in coroutines.ToList()) if (run.frame < Frame && now >= run.resumeAt && coroutines.Contains(run)) Resume(run);
            DG.Tweening.DOTween.Update(FrameTime);
            ProcessDestroys();
            if (pendingScene != null)
            {
                string scene = pendingScene;
                pendingScene = null;
                LoadNow(scene);
            }
            inFrame = false;
        }

        public static void Run(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Report(e is TargetInvocationException && e.InnerException != null ? e.InnerException : e);
            }
        }

        internal static void Report(Exception e)
        {
            Errors.Add(e);
            Console.Error.WriteLine(e);
        }

        internal static void LoadScene(string name)
        {
            if (!builders.ContainsKey(name))
            {
                Report(new ArgumentException("Scene '" + name + "' couldn't be loaded"));
                return;
            }
            if (inFrame) pendingScene = name;
            else LoadNow(name);
        }

        static void LoadNow(string name)
        {
            foreach (var root in Roots.Where(r => !r.keep)) DestroyTree(root);
            SceneName = name;
            suspendWake++;
            var camera = new GameObject("Main Camera");
            camera.transform.position = new Vector3(0, 0, -10);
            mainCamera = camera.AddComponent<Camera>();
            Run(builders[name]);
            FillScene();
            suspendWake--;
            Flush();
        }

        /// <summary>
        /// Fills the unset serialized fields of every behaviour the loading scene holds so far. A scene
        /// builder calls it to arrange the filled objects, as the scene's data would, before any wakes.
        /// </summary>
        public static void FillScene()
        {
            for (int i = 0; i < pendingWake.Count; i++) FillFields(pendingWake[i], pendingWake[i].gameObject, 0);
        }

        static bool IsStub(Type type) => type.Assembly == typeof(EngineHost).Assembly;

        static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (; type != null && type != typeof(Component) && type != typeof(object); type = type.BaseType)
                foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && (f.IsPublic && !f.IsDefined(typeof(NonSerializedAttribute)) || f.IsDefined(typeof(SerializeField))))
                        yield return f;
        }

        static bool IsSceneObject(Type t) => t == typeof(Sprite) || t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t);

        static bool IsSerializableClass(Type t) => t.IsClass && t != typeof(string) && !t.IsArray && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Object).IsAssignableFrom(t);

        /// <summary>Fills the game's unset serialized fields of a behaviour or serializable object.</summary>
        static void FillFields(object holder, GameObject owner, int depth)
        {
            // Unity leaves an unassigned object reference null and an unset array empty, but here
            // every null serialized field the game declares gets an object made for it, and an
            // array of scene objects gets seven new entries.
            foreach (var f in SerializedFields(holder.GetType()).Where(f => !IsStub(f.DeclaringType) && f.GetValue(holder) == null))
            {
                Type t = f.FieldType;
                // Only nested strings become empty here; Unity also gives a behaviour's own unset
                // serialized string the empty string, while this leaves it null.
                if (t == typeof(string) && depth > 0) f.SetValue(holder, "");
                else if (t.IsArray && IsSceneObject(t.GetElementType()))
                {
                    var array = Array.CreateInstance(t.GetElementType(), FilledArrayLength);
                    for (int i = 0; i < array.Length; i++) array.SetValue(SceneObject(t.GetElementType(), f.Name + "_" + i, owner), i);
                    f.SetValue(holder, array);
                }
                else if (t.IsArray && depth > 0) f.SetValue(holder, Array.CreateInstance(t.GetElementType(), 0));
                else if (IsSceneObject(t)) f.SetValue(holder, SceneObject(t, f.Name, owner));
                else if (IsSerializableClass(t) && depth < 7)
                {
                    object value = Activator.CreateInstance(t);
                    FillFields(value, owner, depth + 1);
                    f.SetValue(holder, value);
                }
            }
        }

        static object SceneObject(Type type, string name, GameObject owner)
        {
            if (type == typeof(Sprite)) return new Sprite { name = name };
            if (typeof(MonoBehaviour).IsAssignableFrom(type))
            {
                // An unset behaviour reference is given the first live behaviour of its type
                // anywhere in the world, where Unity would leave it null.
                var existing = objects.SelectMany(g => g.components).FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed);
                if (existing != null) return existing;
            }
            var go = new GameObject(name);
            go.transform.parent = owner.transform;
            if (type == typeof(GameObject)) return go;
            return typeof(Transform).IsAssignableFrom(type) ? go.transform : go.AddComponent(type);
        }

        internal static T Instantiate<T>(T original) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            bool asset = buildingAsset;
            buildingAsset = false;
            suspendWake++;
            var clone = CloneTree(source, map);
            clone.name = source.name + "(Clone)";
            foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)))
            {
                foreach (var f in SerializedFields(pair.Key.GetType())) f.SetValue(pair.Value, Remap(f.GetValue(pair.Key), map));
                if (pair.Key is Behaviour b) ((Behaviour)pair.Value).enabled = b.enabled;
            }
            buildingAsset = asset;
            suspendWake--;
            Flush();
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            var clone = new GameObject(source.name) { active = source.active };
            map[source] = clone;
            map[source.transform] = clone.transform;
            clone.transform.localPosition = source.transform.localPosition;
            clone.transform.localRotation = source.transform.localRotation;
            clone.transform.localScale = source.transform.localScale;
            ((RectTransform)clone.transform).sizeDelta = ((RectTransform)source.transform).sizeDelta;
            foreach (var c in source.components.Skip(1)) map[c] = clone.AddComponent(c.GetType());
            foreach (Transform child in source.transform) CloneTree(child.gameObject, map).transform.parent = clone.transform;
            return clone;
        }

        /// <summary>Copies a serialized value, pointing references inside the original at the clone's own objects.</summary>
        static object Remap(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case Object o:
                    return map.TryGetValue(o, out var mapped) ? mapped : o;
                case Array a:
                    var array = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) array.SetValue(Remap(a.GetValue(i), map), i);
                    return array;
                case object v when IsSerializableClass(v.GetType()):
                    object copy = Activator.CreateInstance(v.GetType());
                    foreach (var f in SerializedFields(v.GetType())) f.SetValue(copy, Remap(f.GetValue(v), map));
                    return copy;
                default:
                    return value;
            }
        }

        internal static GameObject Root(Object target)
        {
            Transform t = (target as GameObject)?.transform ?? ((Component)target).transform;
            while (t.parent != null) t = t.parent;
            return t.gameObject;
        }

        static bool Live(MonoBehaviour b) => !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;

        internal static void Call(MonoBehaviour behaviour, string message)
        {
            var key = (behaviour.GetType(), message);
            if (!messages.TryGetValue(key, out var method))
            {
                for (Type t = behaviour.GetType(); method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, Type.EmptyTypes);
                messages[key] = method;
            }
            if (method != null) Run(() => method.Invoke(behaviour, null));
        }

        internal static void Added(MonoBehaviour behaviour)
        {
            if (behaviour.gameObject.isAsset) return;
            if (suspendWake > 0) pendingWake.Add(behaviour);
            else Wake(behaviour);
        }

        static void Wake(MonoBehaviour b)
        {
            if (b.destroyed || b.awoken || !b.gameObject.activeInHierarchy) return;
            b.awoken = true;
            Call(b, "Awake");
            if (b.enabled && b.gameObject.activeInHierarchy && !b.destroyed) Call(b, "OnEnable");
        }

        static void Flush()
        {
            if (suspendWake > 0) return;
            var woken = pendingWake.ToList();
            pendingWake.Clear();
            woken.ForEach(Wake);
        }

        internal static void Activated(GameObject go)
        {
            if (go.isAsset) return;
            foreach (var b in go.components.OfType<MonoBehaviour>().ToList())
            {
                if (b.awoken && b.enabled) Call(b, "OnEnable");
                else if (!b.awoken && suspendWake > 0 && !pendingWake.Contains(b)) pendingWake.Add(b);
                else if (!b.awoken) Wake(b);
            }
        }

        internal static void Deactivated(GameObject go)
        {
            foreach (var b in go.components.OfType<MonoBehaviour>().Where(b => b.awoken && b.enabled).ToList())
            {
                coroutines.RemoveAll(c => c.owner == b);
                Call(b, "OnDisable");
            }
        }

        internal static void Destroy(Object obj)
        {
            if (obj != null) pendingDestroy.Add(obj);
        }

        /// <summary>
        /// No behaviour is sent OnDestroy here, though Unity sends it to each awoken behaviour it
        /// destroys.
        /// </summary>
        static void ProcessDestroys()
        {
            var list = pendingDestroy.ToList();
            pendingDestroy.Clear();
            foreach (var obj in list.Where(o => !o.destroyed))
            {
                if (obj is GameObject go) DestroyTree(go);
                else if (obj is Component c && !(c is Transform))
                {
                    if (c is MonoBehaviour b && b.awoken && b.enabled && c.gameObject.activeInHierarchy) Call(b, "OnDisable");
                    c.gameObject.components.Remove(c);
                    c.destroyed = true;
                }
            }
        }

        static void DestroyTree(GameObject root)
        {
            var tree = root.transform.Subtree().Select(t => t.gameObject).ToList();
            foreach (var go in tree.Where(g => g.activeInHierarchy)) Deactivated(go);
            foreach (var go in tree)
            {
                go.destroyed = true;
                go.components.ForEach(c => c.destroyed = true);
                objects.Remove(go);
            }
            root.transform.parent = null;
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var run = new CoroutineRun { owner = owner, routine = routine };
            coroutines.Add(run);
            Resume(run);
        }

        static void Resume(CoroutineRun run)
        {
            bool more = false;
            Run(() => more = run.routine.MoveNext());
            if (!more)
            {
                coroutines.Remove(run);
                return;
            }
            run.frame = Frame;
            // Any yielded value other than WaitForSeconds, a nested coroutine included, waits just
            // one frame here, whereas Unity waits for a nested routine to finish.
            run.resumeAt = run.routine.Current is WaitForSeconds wait ? now + wait.seconds - 1e-9 : now;
        }

        internal sealed class CoroutineRun
        {
            public MonoBehaviour owner;
            public IEnumerator routine;
            public int frame;
            public double resumeAt;
        }
    }
}
