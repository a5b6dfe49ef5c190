// Stand-in for the Unity engine's runtime services: Time, Input (touches fed by the host, the mouse
// simulated from the first touch), Screen, Application, Debug, Resources, SceneManager and the
// inspector attributes. Written from this project's callers.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        internal static int frameCount;
        /// <summary>
        /// Time comes from the frame count at a fixed 60 frames per second, and deltaTime is always
        /// 1/60, while Unity measures both from the real clock.
        /// </summary>
        internal static double timeAsDouble => frameCount / 60d;
        public static float time => (float)timeAsDouble;
        public static float deltaTime => 1f / 60f;
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public enum KeyCode
    {
        Escape
    }

    public struct Touch
    {
        public Vector2 position;
        public Vector2 deltaPosition;
        public TouchPhase phase;
    }

    public static class Input
    {
        static Touch? s_touch;
        internal static readonly HashSet<KeyCode> KeysDown = new HashSet<KeyCode>();

        public static int touchCount => s_touch.HasValue ? 1 : 0;
        /// <summary>
        /// The index is ignored, so any index gives the one touch, and with no touch Nullable.Value
        /// throws InvalidOperationException, where Unity throws for an index out of range.
        /// </summary>
        public static Touch GetTouch(int index) => s_touch.Value;
        public static Vector3 mousePosition { get; private set; }
        public static Vector2 mouseScrollDelta { get; internal set; }

        public static bool GetKeyDown(KeyCode key) => KeysDown.Contains(key);
        public static bool GetMouseButtonDown(int button) => button == 0 && s_touch?.phase == TouchPhase.Began;
        public static bool GetMouseButtonUp(int button) => button == 0 && s_touch?.phase == TouchPhase.Ended;
        public static bool GetMouseButton(int button) => button == 0 && s_touch.HasValue && s_touch.Value.phase != TouchPhase.Ended && s_touch.Value.phase != TouchPhase.Canceled;

        internal static void SetTouch(Vector2 position, TouchPhase phase)
        {
            var delta = s_touch.HasValue && phase != TouchPhase.Began ? position - s_touch.Value.position : Vector2.zero;
            s_touch = new Touch { position = position, deltaPosition = delta, phase = phase };
            mousePosition = position;
        }

        internal static void ClearTouch() => s_touch = null;

        internal static void EndFrame()
        {
            KeysDown.Clear();
            mouseScrollDelta = Vector2.zero;
        }

        internal static void Clear()
        {
            EndFrame();
            s_touch = null;
            mousePosition = Vector3.zero;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// The size is fixed in portrait, while Unity reports the real screen or window size.
        /// </summary>
        public static int width => 1080;
        public static int height => 1920;
        public static Rect safeArea { get; internal set; } = new Rect(0, 0, 1080, 1920);
    }

    public static class Application
    {
        public static int targetFrameRate;
        public static string persistentDataPath { get; internal set; } = ".";

        public static void Quit()
        {
            Console.WriteLine("[app] quit");
            EngineHost.QuitRequested = true;
        }

        public static void OpenURL(string url) => Console.WriteLine("[app] open URL " + url);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public static class Resources
    {
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        public static Object Load(string path, Type systemTypeInstance)
        {
            // Assets come only from the host's path table, not from Resources folders in the build
            // as in Unity.
            return EngineHost.ResourceAssets.TryGetValue(path, out var asset) && systemTypeInstance.IsInstanceOfType(asset) ? asset : null;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class SpaceAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string fileName;
        public string menuName;
        public int order;
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        public readonly Type RequiredType;

        public RequireComponent(Type requiredComponent)
        {
            RequiredType = requiredComponent;
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class SelectionBaseAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute { }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    public struct Scene
    {
        public Scene(int buildIndex, string name)
        {
            this.buildIndex = buildIndex;
            this.name = name;
        }

        public int buildIndex { get; }
        public string name { get; }
    }

    public static class SceneManager
    {
        public static UnityEngine.Events.UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() => EngineHost.ActiveScene;

        /// <summary>Takes effect at the start of the next frame.</summary>
        public static void LoadScene(int sceneBuildIndex) => EngineHost.RequestLoad(sceneBuildIndex);

        public static void LoadScene(string sceneName) => EngineHost.RequestLoad(EngineHost.BuildScenes.FindIndex(s => s.Name == sceneName));
    }
}
