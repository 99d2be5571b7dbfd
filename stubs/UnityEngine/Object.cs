// Stand-in for the Unity engine's object model (Object, GameObject, Component, Behaviour,
// MonoBehaviour, ScriptableObject, Sprite). Scenes do not exist here, so GetComponent adds a
// missing component the way a scene would have held it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        string objectName = "";
        internal bool destroyed;

        public virtual string name { get => objectName; set => objectName = value; }

        public static implicit operator bool(Object obj) => obj is not null && !obj.destroyed;

        public static void Destroy(Object obj) => EngineHost.Destroy(obj);

        public static void DontDestroyOnLoad(Object target) => EngineHost.Root(target).keep = true;

        public static T Instantiate<T>(T original) where T : Object => EngineHost.Instantiate(original);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            T clone = EngineHost.Instantiate(original);
            Transform t = (clone as GameObject)?.transform ?? (clone as Component).transform;
            t.position = position;
            t.localRotation = rotation;
            return clone;
        }

        public static T FindObjectOfType<T>() where T : Component =>
            EngineHost.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().FirstOrDefault();
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true, keep, isAsset;

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            isAsset = EngineHost.buildingAsset;
            transform = new RectTransform();
            transform.gameObject = this;
            components.Add(transform);
            if (!isAsset) EngineHost.objects.Add(this);
        }

        public Transform transform { get; }
        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (active == value) return;
            var before = transform.Subtree().Where(t => t.gameObject.activeInHierarchy).ToList();
            active = value;
            var after = transform.Subtree().Where(t => t.gameObject.activeInHierarchy).ToList();
            foreach (var t in after.Except(before)) EngineHost.Activated(t.gameObject);
            foreach (var t in before.Except(after)) EngineHost.Deactivated(t.gameObject);
        }

        public T GetComponent<T>() where T : Component, new()
        {
            // Unity returns null when the object has no such component. This stub adds one
            // instead, so the result is never null.
            return TryGetComponent(out T found) ? found : AddComponent<T>();
        }

        public bool TryGetComponent<T>(out T component) where T : Component
        {
            component = components.OfType<T>().FirstOrDefault();
            return component != null;
        }

        public T AddComponent<T>() where T : Component, new() => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            if (component is MonoBehaviour behaviour) EngineHost.Added(behaviour);
            return component;
        }

        public static GameObject Find(string name) =>
            EngineHost.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() where T : Component, new() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;

        public bool enabled
        {
            get => isEnabled;
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (this is MonoBehaviour behaviour && behaviour.awoken && gameObject.activeInHierarchy)
                    EngineHost.Call(behaviour, value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        /// <summary>
        /// This returns nothing, while Unity's StartCoroutine returns a Coroutine handle. To stop a
        /// routine here, pass the same IEnumerator.
        /// </summary>
        public void StartCoroutine(IEnumerator routine) => EngineHost.StartCoroutine(this, routine);

        public void StopCoroutine(IEnumerator routine) => EngineHost.coroutines.RemoveAll(c => c.routine == routine);
    }

    public class ScriptableObject : Object
    {
    }

    /// <summary>Missing art: every sprite is a blank placeholder of its rect's size.</summary>
    public class Sprite : Object
    {
        /// <summary>
        /// Every sprite is fixed at 100 by 100, while Unity's Sprite.rect is the sprite's region of
        /// its texture.
        /// </summary>
        internal Rect rect = new Rect(0, 0, 100, 100);
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }
}
