// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component,
// Behaviour, MonoBehaviour, ScriptableObject): hierarchy, components and their lifecycle messages,
// driven frame by frame by EngineHost. Written from this project's callers; it draws nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Registers every object, and every scene object and behaviour, in EngineHost's lists.
    /// Destroyed objects are treated as null. Behaviours are passed to EngineHost when they are
    /// added, enabled, disabled or activated. Instantiate copies a GameObject tree and remaps
    /// references that point inside it to their clones.
    /// </summary>
    public class Object
    {
        internal bool _destroyed;
        private string _name = "";

        public Object()
        {
            EngineHost.AllObjects.Add(this);
        }

        public virtual string name { get => _name; set => _name = value; }

        // As in the engine, a destroyed object compares equal to null.
        static bool IsNull(Object o) => ReferenceEquals(o, null) || o._destroyed;
        public static implicit operator bool(Object o) => !IsNull(o);
        public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && IsNull(this);
        public override int GetHashCode() => base.GetHashCode();

        public static void Destroy(Object obj) => EngineHost.Destroy(obj);

        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            // Marks the root of the target's hierarchy; the engine accepts only root objects or
            // their components and warns for a child instead of keeping its root.
            go.transform.root.gameObject._persistent = true;
        }

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return EngineHost.SceneObjects.Where(g => g.activeInHierarchy).SelectMany(g => g._components).OfType<T>().ToArray();
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            var map = new Dictionary<Object, Object>();
            EngineHost.Building++;
            // Only GameObject originals can be cloned here; a component or ScriptableObject passes
            // null to CloneTree, which then throws, whereas the engine clones those too.
            var clone = CloneTree(original as GameObject, map);
            foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)))
            {
                for (var t = pair.Key.GetType(); t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                {
                    // Copies every instance field declared below Behaviour, private and
                    // non-serialized ones included; the engine copies only serialized fields.
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        var v = f.GetValue(pair.Key);
                        f.SetValue(pair.Value, v is UnityEngine.Events.UnityEvent e ? e.Remap(Mapped) : Mapped(v));
                    }
                }
            }
            EngineHost.Building--;
            EngineHost.FlushAwake();
            return clone as T;

            object Mapped(object v) => v is Object o && map.TryGetValue(o, out var mapped) ? mapped : v;
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name + "(Clone)", source.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
            go.layer = source.layer;
            go.tag = source.tag;
            go._activeSelf = source._activeSelf;
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localRotation = source.transform.localRotation;
            go.transform.localScale = source.transform.localScale;
            map[source] = go;
            map[source.transform] = go.transform;
            foreach (var c in source._components.Where(c => !(c is Transform)))
            {
                var existing = go._components.FirstOrDefault(e => e.GetType() == c.GetType() && !map.ContainsValue(e));
                map[c] = existing ?? go.AddComponent(c.GetType());
            }
            foreach (var child in source.transform._children)
            {
                CloneTree(child.gameObject, map).transform.SetParent(go.transform, false);
            }
            return go;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> _components = new List<Component>();
        internal bool _activeSelf = true;
        internal bool _persistent;
        internal bool _isAsset;

        public int layer;
        public string tag = "Untagged";

        public GameObject() : this("New Game Object") { }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            _isAsset = EngineHost.CreatingAsset;
            transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            transform.gameObject = this;
            _components.Add(transform);
            if (!_isAsset)
            {
                EngineHost.SceneObjects.Add(this);
            }
            foreach (var t in components.Where(t => t != typeof(RectTransform)))
            {
                AddComponent(t);
            }
        }

        public Transform transform { get; private set; }
        public GameObject gameObject => this;
        public bool activeSelf => _activeSelf;
        public bool activeInHierarchy => !_destroyed && !_isAsset && _activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (_activeSelf == value)
            {
                return;
            }
            _activeSelf = value;
            foreach (var b in transform.Descendants().SelectMany(t => t.gameObject._components).OfType<MonoBehaviour>().ToList())
            {
                EngineHost.Refresh(b);
            }
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (!_components.Any(c => r.RequiredType.IsInstanceOfType(c)))
                {
                    AddComponent(r.RequiredType);
                }
            }
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            EngineHost.InitSerialized(component);
            _components.Add(component);
            if (component is MonoBehaviour b)
            {
                EngineHost.Behaviours.Add(b);
                if (EngineHost.Building > 0)
                {
                    EngineHost.AwakeQueue.Add(b);
                }
                else
                {
                    EngineHost.Refresh(b);
                }
            }
            return component;
        }

        public T GetComponent<T>() => _components.OfType<T>().FirstOrDefault();
        public T GetComponentInChildren<T>() => transform.Descendants().Where(t => t.gameObject.activeInHierarchy).SelectMany(t => t.gameObject._components).OfType<T>().FirstOrDefault();
        public T[] GetComponentsInChildren<T>() => transform.Descendants().Where(t => t.gameObject.activeInHierarchy).SelectMany(t => t.gameObject._components).OfType<T>().ToArray();

        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent)
            {
                var c = t.gameObject.GetComponent<T>();
                if (c != null)
                {
                    return c;
                }
            }
            return default;
        }

        /// <summary>
        /// Matches the whole name only; the engine also reads a name containing '/' as a path
        /// through the hierarchy.
        /// </summary>
        public static GameObject Find(string name) => EngineHost.SceneObjects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);

        public void SendMessage(string methodName)
        {
            foreach (var c in _components.ToList())
            {
                EngineHost.Call(c, methodName);
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag => gameObject.tag;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
    }

    public class Behaviour : Component
    {
        private bool _enabled = true;

        public bool enabled
        {
            get => _enabled;
            set
            {
                _enabled = value;
                if (this is MonoBehaviour b)
                {
                    EngineHost.Refresh(b);
                }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool _awoken;
        internal bool _onEnabled;
        internal bool _started;

        public Coroutine StartCoroutine(IEnumerator routine) => EngineHost.StartCoroutine(this, routine);

        public void StopCoroutine(IEnumerator routine) => EngineHost.Routines.RemoveAll(r => r.Enumerator == routine);

        public void Invoke(string methodName, float time)
        {
            EngineHost.Schedule(this, time, () => EngineHost.Call(this, methodName));
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            var instance = Activator.CreateInstance<T>();
            EngineHost.InitSerialized(instance);
            // Only OnEnable is sent; the engine also sends Awake to a new ScriptableObject before
            // OnEnable.
            EngineHost.Call(instance, "OnEnable");
            return instance;
        }
    }

    public sealed class Coroutine
    {
    }

    public sealed class WaitForSeconds
    {
        internal readonly float Seconds;

        public WaitForSeconds(float seconds)
        {
            Seconds = seconds;
        }
    }
}
