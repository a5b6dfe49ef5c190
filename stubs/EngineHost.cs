// Stand-in for the Unity engine's player loop and its scene loading: the build list, frames
// (Start, Update, Invoke, coroutines, LateUpdate, destruction), and the hooks through which a host
// program feeds input and assets, as the engine itself would. Not part of the engine's API.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineHost
    {
        internal class Routine
        {
            public MonoBehaviour Owner;
            public IEnumerator Enumerator;
            public double ResumeAt;
            public int StepFrame;
        }

        internal class Timer
        {
            public Component Owner;
            public double At;
            public Action Action;
        }

        internal static readonly List<Object> AllObjects = new List<Object>();
        internal static readonly List<GameObject> SceneObjects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> Behaviours = new List<MonoBehaviour>();
        internal static readonly List<MonoBehaviour> AwakeQueue = new List<MonoBehaviour>();
        internal static readonly List<Routine> Routines = new List<Routine>();
        internal static readonly List<Timer> Timers = new List<Timer>();
        internal static readonly List<Object> DestroyQueue = new List<Object>();
        internal static readonly List<(string Name, Action Build)> BuildScenes = new List<(string, Action)>();
        internal static readonly Dictionary<string, Object> ResourceAssets = new Dictionary<string, Object>();
        internal static int Building;
        internal static bool CreatingAsset;
        internal static int PendingScene = -1;
        internal static Scene ActiveScene;
        static readonly Dictionary<(Type, string), MethodInfo> s_methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>True once Application.Quit has been called.</summary>
        public static bool QuitRequested { get; internal set; }
        /// <summary>True while a LoadScene waits for the next frame.</summary>
        public static bool LoadPending => PendingScene >= 0;

        /// <summary>Drops every object, scene, asset and input and starts the clock at zero.</summary>
        public static void Reset()
        {
            foreach (var o in AllObjects)
            {
                o._destroyed = true;
            }
            foreach (var list in new IList[] { AllObjects, SceneObjects, Behaviours, AwakeQueue, Routines, Timers, DestroyQueue, BuildScenes })
            {
                list.Clear();
            }
            ResourceAssets.Clear();
            Building = 0;
            PendingScene = -1;
            ActiveScene = default;
            QuitRequested = false;
            SceneManager.sceneLoaded = null;
            Time.frameCount = 0;
            Input.Clear();
            Screen.safeArea = new Rect(0, 0, Screen.width, Screen.height);
            AndroidJavaObject.ShownDialog = null;
            GooglePlayGames.PlayGamesPlatform.Instance = null;
        }

        public static string PersistentDataPath
        {
            set => Application.persistentDataPath = value;
        }

        /// <summary>Appends a scene to the build list; build runs each time the scene loads.</summary>
        public static void AddScene(string name, Action build) => BuildScenes.Add((name, build));

        /// <summary>Makes an asset that Resources.Load(path) returns.</summary>
        public static void AddResource(string path, Object asset) => ResourceAssets[path] = asset;

        /// <summary>A prefab: a GameObject kept out of every scene, for Instantiate.</summary>
        public static GameObject Prefab(string name, params Type[] components)
        {
            CreatingAsset = true;
            try
            {
                return new GameObject(name, components);
            }
            finally
            {
                CreatingAsset = false;
            }
        }

        public static void SetTouch(Vector2 position, TouchPhase phase) => Input.SetTouch(position, phase);
        public static void ClearTouch() => Input.ClearTouch();
        public static void PressKey(KeyCode key) => Input.KeysDown.Add(key);
        public static void Scroll(Vector2 delta) => Input.mouseScrollDelta = delta;
        public static void SetSafeArea(Rect area) => Screen.safeArea = area;

        /// <summary>Plays one frame of 1/60 s.</summary>
        public static void Frame()
        {
            Time.frameCount++;
            if (PendingScene >= 0)
            {
                LoadNow(PendingScene);
            }

            foreach (var b in Behaviours.ToList())
            {
                if (!b._started && b._onEnabled)
                {
                    b._started = true;
                    Call(b, "Start");
                }
            }
            RunMessage("Update");

            foreach (var t in Timers.Where(t => t.At <= Time.timeAsDouble + 1e-6).ToList())
            {
                Timers.Remove(t);
                if (t.Owner)
                {
                    t.Action();
                }
            }
            foreach (var r in Routines.ToList())
            {
                if (r.StepFrame != Time.frameCount && r.ResumeAt <= Time.timeAsDouble + 1e-6 && Routines.Contains(r))
                {
                    Step(r);
                }
            }
            RunMessage("LateUpdate");

            foreach (var o in DestroyQueue.ToList())
            {
                DestroyNow(o);
            }
            DestroyQueue.Clear();
            Input.EndFrame();
        }

        /// <summary>Plays frames for the given seconds.</summary>
        public static void Run(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds * 60f) && !QuitRequested; i++)
            {
                Frame();
            }
        }

        static void RunMessage(string message)
        {
            foreach (var b in Behaviours.ToList())
            {
                if (b._started && b._onEnabled)
                {
                    Call(b, message);
                }
            }
        }

        internal static void RequestLoad(int buildIndex)
        {
            if (buildIndex < 0 || buildIndex >= BuildScenes.Count)
            {
                Debug.LogError("Scene with build index " + buildIndex + " couldn't be loaded: it is not in the build list");
                return;
            }
            PendingScene = buildIndex;
        }

        static void LoadNow(int index)
        {
            PendingScene = -1;
            foreach (var go in SceneObjects.Where(g => g.transform.parent == null && !g._persistent).ToList())
            {
                DestroyNow(go);
            }
            ActiveScene = new Scene(index, BuildScenes[index].Name);
            Building++;
            BuildScenes[index].Build();
            Building--;
            FlushAwake();
            Console.WriteLine("[scene] loaded " + index + " " + ActiveScene.name);
            SceneManager.sceneLoaded?.Invoke(ActiveScene, LoadSceneMode.Single);
        }

        internal static void FlushAwake()
        {
            if (Building > 0)
            {
                return;
            }
            var queue = AwakeQueue.ToList();
            AwakeQueue.Clear();
            foreach (var b in queue)
            {
                Refresh(b);
            }
        }

        /// <summary>
        /// Brings a behaviour's messages in line with its state: Awake once its object is active,
        /// then OnEnable / OnDisable as it becomes enabled and active, or stops being so.
        /// </summary>
        internal static void Refresh(MonoBehaviour b)
        {
            if (Building > 0 && AwakeQueue.Contains(b))
            {
                return;
            }
            var active = !b._destroyed && b.gameObject.activeInHierarchy;
            if (active && !b._awoken)
            {
                b._awoken = true;
                Call(b, "Awake");
                active = !b._destroyed && b.gameObject.activeInHierarchy;
            }
            if (!b.gameObject.activeInHierarchy)
            {
                Routines.RemoveAll(r => r.Owner == (object)b);
            }
            var enable = active && b._awoken && b.enabled;
            if (enable != b._onEnabled)
            {
                b._onEnabled = enable;
                Call(b, enable ? "OnEnable" : "OnDisable");
            }
        }

        internal static void Destroy(Object obj)
        {
            if (!DestroyQueue.Contains(obj))
            {
                DestroyQueue.Add(obj);
            }
        }

        static void DestroyNow(Object obj)
        {
            if (obj._destroyed)
            {
                return;
            }
            var go = obj as GameObject;
            var components = go != null ? go.transform.Descendants().SelectMany(t => t.gameObject._components).ToList() : new List<Component> { (Component)obj };
            foreach (var b in components.OfType<MonoBehaviour>())
            {
                if (b._onEnabled)
                {
                    b._onEnabled = false;
                    Call(b, "OnDisable");
                }
                if (b._awoken)
                {
                    Call(b, "OnDestroy");
                }
            }
            foreach (var c in components)
            {
                c._destroyed = true;
                c.gameObject._components.Remove(c);
                Behaviours.Remove(c as MonoBehaviour);
            }
            if (go != null)
            {
                foreach (var t in go.transform.Descendants().ToList())
                {
                    t.gameObject._destroyed = true;
                    SceneObjects.Remove(t.gameObject);
                }
                go.transform.parent?._children.Remove(go.transform);
            }
            Routines.RemoveAll(r => r.Owner._destroyed);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator enumerator)
        {
            var routine = new Routine { Owner = owner, Enumerator = enumerator };
            Routines.Add(routine);
            Step(routine);
            // The returned handle is a new Coroutine not linked to the routine just stored.
            return new Coroutine();
        }

        static void Step(Routine r)
        {
            bool more;
            try
            {
                more = r.Enumerator.MoveNext();
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
                more = false;
            }
            if (!more)
            {
                Routines.Remove(r);
                return;
            }
            r.StepFrame = Time.frameCount;
            // Only WaitForSeconds delays a routine here. Anything else yielded, including a nested
            // coroutine, resumes on the next frame, unlike Unity, which waits for a yielded
            // coroutine to finish.
            r.ResumeAt = r.Enumerator.Current is WaitForSeconds w ? Time.timeAsDouble + w.Seconds : 0d;
        }

        internal static Timer Schedule(Component owner, float delay, Action action)
        {
            var timer = new Timer { Owner = owner, At = Time.timeAsDouble + delay, Action = action };
            Timers.Add(timer);
            return timer;
        }

        /// <summary>Calls a message method by name, as the engine does; an exception is logged.</summary>
        internal static void Call(object target, string method)
        {
            var key = (target.GetType(), method);
            if (!s_methods.TryGetValue(key, out var info))
            {
                for (var t = target.GetType(); t != null && info == null; t = t.BaseType)
                {
                    info = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                s_methods[key] = info;
            }
            try
            {
                // The return value is dropped. An IEnumerator message such as a coroutine Start
                // never runs its body here, unlike Unity, which starts such a Start as a
                // coroutine.
                info?.Invoke(target, null);
            }
            catch (TargetInvocationException e)
            {
                Console.Error.WriteLine(e.InnerException);
            }
        }

        /// <summary>
        /// As the engine's serializer leaves them: serialized fields of serializable classes,
        /// arrays and lists are never null.
        /// </summary>
        internal static void InitSerialized(object target)
        {
            for (var t = target.GetType(); t != null && t != typeof(Object); t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!(f.IsPublic || f.IsDefined(typeof(SerializeField))) || (f.Attributes & FieldAttributes.NotSerialized) != 0 || f.GetValue(target) != null)
                    {
                        continue;
                    }
                    var type = f.FieldType;
                    object value = null;
                    if (type.IsArray)
                    {
                        value = Array.CreateInstance(type.GetElementType(), 0);
                    }
                    else if (type == typeof(string))
                    {
                        value = "";
                    }
                    else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
                    {
                        value = Activator.CreateInstance(type);
                    }
                    else if (type.IsClass && (type.Attributes & TypeAttributes.Serializable) != 0 && !type.IsAbstract && !typeof(Object).IsAssignableFrom(type)
                        && !typeof(Delegate).IsAssignableFrom(type) && type.GetConstructor(Type.EmptyTypes) != null && !(type.Namespace ?? "").StartsWith("System"))
                    {
                        value = Activator.CreateInstance(type);
                        InitSerialized(value);
                    }
                    if (value != null)
                    {
                        f.SetValue(target, value);
                    }
                }
            }
        }
    }
}
