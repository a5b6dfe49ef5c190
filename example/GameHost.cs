/*
 * Runs the game without a device. Boot resets the engine host and points the persistent data path
 * at the save folder. It then builds the assets the inspector would hand in, registers the build
 * scenes and loads scene 0. Execute turns one text command into frames of touch input, a button
 * click, an Escape press, a dialog answer or plain waiting, then lets scene loads and fades
 * finish. Show prints the active scene, mixer volumes, progress, any shown dialog and, in stage
 * scenes, the board. Progress and s_mixerControl are made at boot and handed to the scene builders
 * in the other part of this class.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The engine's part for this game: the assets the inspector would hand in, the build scenes, and
/// the typed commands that stand for a player's touches and keys.
/// </summary>
public static partial class GameHost
{
    /// <summary>
    /// Made once per Boot. Every scene built afterwards is given this same instance, so cleared
    /// stages carry over across scene loads within one run.
    /// </summary>
    public static Progress Progress { get; private set; }
    /// <summary>
    /// Given to AudioManager in the Preload scene and read back by Show, so the reported volumes
    /// are the ones the game changes.
    /// </summary>
    static AudioMixerControl s_mixerControl;

    /// <summary>Starts the engine afresh with the save folder, loads scene 0 and lets it settle.</summary>
    public static void Boot(string saveFolder)
    {
        // Reset must come first: it empties the build list and the resource table, so nothing
        // registered by an earlier Boot survives.
        EngineHost.Reset();
        Directory.CreateDirectory(saveFolder);
        // The full path keeps the persistent data path absolute even when a relative folder such
        // as the default "save" is given.
        EngineHost.PersistentDataPath = Path.GetFullPath(saveFolder);
        CreateAssets();
        RegisterScenes();
        // This only asks for the load; Settle then plays frames until LoadPending clears, so scene
        // 0 is built before Boot returns.
        UnityEngine.SceneManagement.SceneManager.LoadScene(0);
        Settle();
    }

    static void CreateAssets()
    {
        Progress = Asset<Progress>("Progress");
        s_mixerControl = Asset<AudioMixerControl>("AudioMixerControl");
        // The three exposed volume parameters start at these dB values: music -22, sfx -6 and
        // system -6.
        s_mixerControl._masterMixer = new AudioMixer(new[] { "Master/Bgm", "Master/Sfx", "Master/System" },
            new System.Collections.Generic.Dictionary<string, float> { { "MusicVolume", -22f }, { "SfxVolume", -6f }, { "SystemVolume", -6f } });

        // Each event class is found by its bare name in the game's assembly, so these classes must
        // sit in no namespace. A name with no such type gives null, and MakeGenericMethod then
        // throws. Each instance is stored at "Events/<name>", the path Listen loads in the stage
        // builder.
        foreach (var name in new[] { "ScrapValuesEvent", "InvokeCheckEvent", "AppearDoneEvent", "DisappearBeginEvent", "DisappearDoneEvent" })
        {
            var type = typeof(GameEvent).Assembly.GetType(name);
            // ScriptableObject.CreateInstance<T> is called through reflection because the type is
            // known only at run time.
            var instance = (GameEvent)typeof(ScriptableObject).GetMethod("CreateInstance").MakeGenericMethod(type).Invoke(null, null);
            instance.name = name;
            EngineHost.AddResource("Events/" + name, instance);
        }
        // The four mover tuning values are registered under "Variables/BoardMovers/<name>", as
        // FloatAsset builds the path.
        FloatAsset("MinimumMovableDistance", 0.3f);
        FloatAsset("SnapSpeed", 10f);
        FloatAsset("MoveTime", 0.02f);
        FloatAsset("MaxSpeed", 200f);

        var meshSet = Asset<MeshSet>("ValueMeshSet");
        // Seven meshes, Value1 to Value7: the mesh at index i is named after value i + 1.
        for (int i = 0; i < 7; i++)
        {
            meshSet.Meshes.Add(new Mesh { name = "Value" + (i + 1) });
        }
        EngineHost.AddResource("Sets/ValueMeshSet", meshSet);
        // The prefab is kept out of every scene. Its Animator sends DestroySelf to the object one
        // second after the "Next" trigger is set.
        var tutDrag = EngineHost.Prefab("MB_Tut_Drag", typeof(Animator), typeof(TutorialController), typeof(DragTutorial));
        tutDrag.GetComponent<Animator>().OnTrigger("Next", 1f, "DestroySelf");
        var tutorial = tutDrag.GetComponent<TutorialController>();
        // _type is private, so it is set through Set as the inspector would.
        Set(tutorial, "_type", TutorialType.ActionToMove);
        tutorial._actionEvents.AddListener(tutDrag.GetComponent<DragTutorial>().CheckToNextPhase);
        EngineHost.AddResource("Prefabs/Tutorials/MB_Tut_Drag", tutDrag);
    }

    static void FloatAsset(string name, float value)
    {
        var variable = Asset<FloatVariable>(name);
        variable.Value = value;
        EngineHost.AddResource("Variables/BoardMovers/" + name, variable);
    }

    static T Asset<T>(string name) where T : ScriptableObject
    {
        var asset = ScriptableObject.CreateInstance<T>();
        asset.name = name;
        return asset;
    }

    /// <summary>Plays one command line; # starts a comment.</summary>
    public static void Execute(string line)
    {
        // Everything after the first '#' is dropped and runs of spaces collapse. For example, "tap
        // 3 4  # centre" gives ["tap", "3", "4"], and a blank or comment-only line returns at
        // once.
        var words = line.Split('#')[0].Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return;
        }
        // Parses with the invariant culture, so "0.5" reads the same under any locale. A missing
        // argument or a non-number throws out of Execute to the caller.
        float F(int i) => float.Parse(words[i], CultureInfo.InvariantCulture);
        switch (words[0])
        {
            // A tap is two frames at the same point: Began, then Ended.
            case "tap":
                Touch(new Vector2(F(1), F(2)), TouchPhase.Began);
                Touch(new Vector2(F(1), F(2)), TouchPhase.Ended);
                break;
            case "drag":
                Drag(new Vector2(F(1), F(2)), new Vector2(F(3), F(4)));
                break;
            case "click":
                // The button must have this exact name and be enabled. The in-game menu icons,
                // disabled when built, can't be clicked until the game enables them.
                var button = UnityEngine.Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.enabled && b.name == words[1]);
                if (button == null)
                {
                    Console.WriteLine("no active, enabled button named " + words[1]);
                    return;
                }
                button.onClick.Invoke();
                break;
            case "key":
                // Any argument after "key" is ignored: it always presses Escape for one frame.
                EngineHost.PressKey(KeyCode.Escape);
                EngineHost.Frame();
                break;
            case "dialog":
                if (AndroidJavaObject.ShownDialog == null)
                {
                    Console.WriteLine("no dialog is shown");
                    return;
                }
                // "yes" presses the positive button and any other word the negative one. With no
                // second word, words[1] throws.
                AndroidJavaObject.PressShownDialogButton(words[1] == "yes");
                break;
            case "wait":
                // wait and show return before Settle, so wait plays exactly its own rounded frame
                // count and show advances nothing.
                EngineHost.Run(F(1));
                return;
            case "show":
                Console.Write(Show());
                return;
            default:
                Console.WriteLine("unknown command: " + line);
                return;
        }
        // Only the input commands reach this point, so each of them ends with touches cleared and
        // any scene change or fade played out.
        Settle();
    }

    /// <summary>
    /// Sets the touch state and plays one frame with it, so every touch phase lasts exactly one
    /// frame.
    /// </summary>
    static void Touch(Vector2 position, TouchPhase phase)
    {
        EngineHost.SetTouch(position, phase);
        EngineHost.Frame();
    }

    /// <summary>Down at from, moved to to over 10 frames, held 20 frames, released.</summary>
    static void Drag(Vector2 from, Vector2 to)
    {
        // A drag takes 32 frames: Began, 10 Moved, 20 Stationary and Ended. From (0,0) to (2,0),
        // the Moved touches step 0.2 per frame and reach (2,0) on the tenth.
        Touch(from, TouchPhase.Began);
        for (int i = 1; i <= 10; i++)
        {
            Touch(Vector2.Lerp(from, to, i / 10f), TouchPhase.Moved);
        }
        for (int i = 0; i < 20; i++)
        {
            Touch(to, TouchPhase.Stationary);
        }
        Touch(to, TouchPhase.Ended);
    }

    /// <summary>Plays a quarter second, then on until no scene change or fade is under way.</summary>
    static void Settle()
    {
        // Clearing first keeps the last touch of the command from repeating through the settle
        // frames.
        EngineHost.ClearTouch();
        // A quarter second is 15 frames at 60 per second. The loop then adds at most 600 frames,
        // stopping early on quit, or once no load is pending and no SceneLoader is fading. After
        // 600 frames it returns even if a fade is still running.
        EngineHost.Run(0.25f);
        for (int i = 0; i < 600 && !EngineHost.QuitRequested; i++)
        {
            // Looked up again each frame, since a scene load can destroy or replace the loader.
            var loader = UnityEngine.Object.FindObjectOfType<SceneLoader>();
            if (!EngineHost.LoadPending && (loader == null || !loader.Fading))
            {
                break;
            }
            EngineHost.Frame();
        }
    }

    /// <summary>
    /// Builds the state report as text without playing any frame, so it can be called between
    /// commands.
    /// </summary>
    public static string Show()
    {
        var text = new StringBuilder();
        var scene = UnityEngine.SceneManagement.SceneManager.GetActiveScene();
        var mixer = s_mixerControl;
        text.AppendLine($"scene {scene.buildIndex} {scene.name}");
        text.AppendLine($"volumes: music {mixer.GetMusicVolume():F1} dB, sfx {mixer.GetSFXVolume():F1} dB, system {mixer.GetSystemVolume():F1} dB");
        // Cleared stages are listed 1-based, as is the last stage. For example, Cleared = [true,
        // false, true] with LastStage 2 prints "cleared … [1 3], last stage 3".
        text.AppendLine($"progress: cleared {Progress.ClearedCount} [{string.Join(" ", Enumerable.Range(0, Progress.Cleared.Length).Where(i => Progress.Cleared[i]).Select(i => i + 1))}], last stage {Progress.LastStage + 1}");
        if (AndroidJavaObject.ShownDialog != null)
        {
            text.AppendLine($"dialog: \"{AndroidJavaObject.ShownDialog.Message}\" [{AndroidJavaObject.ShownDialog.PositiveText}] [{AndroidJavaObject.ShownDialog.NegativeText}]");
        }
        // Build indices 5 and up are the stage scenes in the registered order. The board must also
        // still exist, which Unity's bool conversion checks for null or destroyed objects.
        if (scene.buildIndex >= 5 && StageScene.s_board)
        {
            var board = StageScene.s_board;
            text.AppendLine("board (top row z = 8; digit = value, # = blocked, . = open):");
            // Rows run from the highest z down, so the first printed row is the top row. Each cell
            // shows a digit when its value is above zero, otherwise # when blocked and . when
            // open.
            for (int z = board.height - 1; z >= 0; z--)
            {
                for (int x = 0; x < board.width; x++)
                {
                    var value = board.GetValue(x, z);
                    text.Append(value > 0 ? value.ToString() : board.GetBlocked(x, z) ? "#" : ".");
                }
                text.AppendLine();
            }
        }
        return text.ToString();
    }

    /// <summary>Sets a field as the inspector would, private serialized ones included.</summary>
    static void Set(object target, string field, object value)
    {
        // GetField finds public and non-public fields declared on the type, but not private fields
        // of a base class. A name it can't find gives null, and the call then throws
        // NullReferenceException.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
    }

    static T Get<T>(object target, string field)
    {
        // Uses the same lookup as Set, so the same limits and failure apply. The cast to T throws
        // if the field holds another type.
        return (T)target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(target);
    }

    static GameObject Make(string name, Transform parent, Vector3 localPosition, params Type[] components)
    {
        var go = new GameObject(name, components);
        // Passing false keeps local values, so localPosition is relative to the parent, or
        // world-space when parent is null.
        go.transform.SetParent(parent, false);
        go.transform.localPosition = localPosition;
        return go;
    }

    static Camera MakeCamera(Vector3 position)
    {
        var go = Make("Main Camera", null, position);
        // Tagged MainCamera so Unity's Camera.main lookup finds it.
        go.tag = "MainCamera";
        var camera = go.AddComponent<Camera>();
        camera.orthographicSize = 8f;
        return camera;
    }

    static Button MakeButton(string name, Transform parent, Vector3 localPosition, UnityAction onClick)
    {
        // Buttons are named so the click command can find them by name.
        var go = Make(name, parent, localPosition, typeof(RectTransform), typeof(Image));
        ((RectTransform)go.transform).sizeDelta = new Vector2(120f, 120f);
        go.tag = "UIButton";
        var button = go.AddComponent<Button>();
        button.onClick.AddListener(onClick);
        return button;
    }
}
