/*
 * Registers the build scenes in index order and builds each one in code when it loads, giving
 * components the field values and listeners the inspector would. The order is Preload 0, Main 1,
 * Credit 2, Select 3, Explanation 4, then Stage01 to Stage80 as 5 to 84. Each builder makes
 * GameObjects with Make, adds game components and fills their fields directly or through Set and
 * Get. The Progress and mixer assets from boot are shared by all of them, and Preload holds App,
 * the managers, SceneLoader and AudioManager. Every stage gets the same placeholder board; the
 * number only names its Board asset.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarviLio.Achievement;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The build scenes, made in code when they load: the objects each scene holds, with the field
/// values and listeners the inspector would give them.
/// </summary>
public static partial class GameHost
{
    /// <summary>
    /// Registration order fixes the build indices that LoadScene(0) and Show's "index 5 and up is a
    /// stage" test rely on.
    /// </summary>
    static void RegisterScenes()
    {
        EngineHost.AddScene("Preload", BuildPreload);
        EngineHost.AddScene("Main", BuildMain);
        EngineHost.AddScene("Credit", BuildCredit);
        EngineHost.AddScene("Select", BuildSelect);
        EngineHost.AddScene("Explanation", BuildExplanation);
        for (int i = 1; i <= 80; i++)
        {
            // Copied into a fresh local because a for-loop variable is shared by all closures.
            // Capturing i would make every stage lambda see 81 once the loop ends.
            var stage = i;
            // "D2" pads to two digits, giving Stage01 through Stage80.
            EngineHost.AddScene("Stage" + stage.ToString("D2"), () => BuildStage(stage));
        }
    }

    static void BuildPreload()
    {
        // InputManager, AchievementManager and EventSystem are children of App, so scene loads
        // treat them together with their root.
        var app = Make("App", null, Vector3.zero);
        app.AddComponent<App>()._progress = Progress;
        Make("InputManager", app.transform, Vector3.zero).AddComponent<InputManager>();
        Make("AchievementManager", app.transform, Vector3.zero).AddComponent<AchievementManager>()._progress = Progress;
        Make("EventSystem", app.transform, Vector3.zero).AddComponent<EventSystem>();

        var loader = Make("SceneLoader", null, Vector3.zero);
        var fade = loader.AddComponent<Animator>();
        // The fade Animator answers fadeOut with OnFadeComplete and fadeIn with OnFadeInComplete,
        // each one second after its trigger.
        fade.OnTrigger("fadeOut", 1f, "OnFadeComplete");
        fade.OnTrigger("fadeIn", 1f, "OnFadeInComplete");
        loader.AddComponent<SceneLoader>();

        var audio = Make("AudioManager", null, Vector3.zero);
        // The same mixer control Show reads, so volume changes made in game show up in the report.
        audio.AddComponent<AudioManager>()._mixerControl = s_mixerControl;
        Make("Music", audio.transform, Vector3.zero).AddComponent<Music>()._audios = AudioVariables(typeof(Bgms));
        Make("Sfx", audio.transform, Vector3.zero).AddComponent<Sfx>()._audios = AudioVariables(typeof(Sfxs));
        Make("SystemSfx", audio.transform, Vector3.zero).AddComponent<SystemSfx>()._audios = AudioVariables(typeof(SystemSfxs));
    }

    /// <summary>One AudioVariable for each name the class lists, over a blank one-second clip.</summary>
    static List<AudioVariable> AudioVariables(Type names)
    {
        // Reads every public field of the given type with GetValue(null) and casts it to string,
        // so each must be a static string. Each value becomes both the asset name and the clip
        // name.
        return names.GetFields().Select(f => (string)f.GetValue(null)).Select(name =>
        {
            var variable = Asset<AudioVariable>(name);
            // 44100 samples on one channel at 44100 Hz is one second of silence, not streamed.
            variable.Clip = AudioClip.Create(name, 44100, 1, 44100, false);
            return variable;
        }).ToList();
    }

    static void BuildMain()
    {
        MakeCamera(new Vector3(0f, 10f, 0f));
        var mainScene = Make("MainScene", null, Vector3.zero).AddComponent<MainScene>();
        // No triggers are registered on this Animator, so any SetTrigger on it schedules nothing.
        mainScene._boardAnimator = Make("Board", null, Vector3.zero).AddComponent<Animator>();

        var canvas = Make("MainCanvas", null, Vector3.zero, typeof(RectTransform)).AddComponent<MainCanvas>();
        // These names are what the click command uses: Play, Credit, Achievements and Exit,
        // stacked 150 units apart.
        MakeButton("Play", canvas.transform, new Vector3(540f, 600f, 0f), canvas.OnPlay);
        MakeButton("Credit", canvas.transform, new Vector3(540f, 450f, 0f), canvas.OnCredit);
        MakeButton("Achievements", canvas.transform, new Vector3(540f, 300f, 0f), canvas.ShowAchievements);
        MakeButton("Exit", canvas.transform, new Vector3(540f, 150f, 0f), canvas.OnExit);
    }

    static void BuildCredit()
    {
        MakeCamera(new Vector3(0f, 10f, 0f));
        Make("CreditScene", null, Vector3.zero).AddComponent<CreditScene>();
        var canvas = Make("CreditCanvas", null, Vector3.zero, typeof(RectTransform)).AddComponent<CreditCanvas>();
        MakeButton("Back", canvas.transform, new Vector3(100f, 1820f, 0f), canvas.ToMainScene);
    }

    static void BuildSelect()
    {
        MakeCamera(new Vector3(0f, 10f, 0f)).gameObject.AddComponent<Tweening>();
        var select = Make("SelectStage", null, Vector3.zero).AddComponent<SelectStage>();
        select._progress = Progress;
        select._multipleSwipeMinDelta.ConstantValue = 0.15f;
        select._multipleDividor.ConstantValue = 0.05f;
        select._maximumSwipableTime = 0.3f;
        // _cameraSpeedMult is private, so it goes through Set, unlike the public fields above.
        Set(select, "_cameraSpeedMult", 20f);

        var stages = Make("StagesParent", null, Vector3.zero);
        // One stage object per entry of Progress.Cleared, spaced SelectStage.Offset apart along z.
        // For example, the third sits at z = 2 × Offset and is named Stage03 with its text "3".
        for (int i = 0; i < Progress.Cleared.Length; i++)
        {
            var stage = Make("Stage" + (i + 1).ToString("D2"), stages.transform, new Vector3(0f, 0f, i * SelectStage.Offset));
            Make("OutBoard", stage.transform, Vector3.zero).AddComponent<MeshRenderer>();
            Make("Board", stage.transform, Vector3.zero).AddComponent<MeshRenderer>();
            var answer = Make("Answer", stage.transform, Vector3.zero);
            // The creation order matches StageConstants.AnswerObjects: ValuesParent is child 0
            // (Values) and AnswersParent is child 1 (Answers).
            Make("ValuesParent", answer.transform, Vector3.zero).AddComponent<MeshRenderer>();
            Make("AnswersParent", answer.transform, Vector3.zero).AddComponent<MeshRenderer>();
            answer.AddComponent<SelectStageAnswer>();
            Make("Text", stage.transform, Vector3.zero, typeof(RectTransform)).AddComponent<TextMeshProUGUI>().text = (i + 1).ToString();
            var collider = Make("Collider", stage.transform, Vector3.zero);
            collider.layer = 10;
            // A 9 by 1 by 9 box on the collider object, which is on layer 10.
            collider.AddComponent<BoxCollider>().size = new Vector3(9f, 1f, 9f);
        }
        Make("LockPanel", stages.transform, Vector3.zero);

        var canvas = Make("SelectCanvas", null, Vector3.zero, typeof(RectTransform)).AddComponent<SelectCanvas>();
        MakeButton("Back", canvas.transform, new Vector3(100f, 1820f, 0f), canvas.ToMainScene);
    }

    /// <summary>
    /// Array order decides which Viewed method each explanation calls: Explanation01 gets
    /// ViewedFirst and so on, up to Explanation05 with ViewedWarning. The array length sets how
    /// many explanations are built.
    /// </summary>
    static readonly Func<TutorialController, UnityAction>[] s_viewed =
    {
        t => t.ViewedFirst, t => t.ViewedSecond, t => t.ViewedThird, t => t.ViewedFourth, t => t.ViewedWarning
    };

    static void BuildExplanation()
    {
        MakeCamera(new Vector3(0f, 10f, 0f));
        var scene = Make("ExplanationScene", null, Vector3.zero).AddComponent<ExplanationScene>();
        scene._progress = Progress;
        scene._explanations = new GameObject[s_viewed.Length];
        for (int i = 0; i < s_viewed.Length; i++)
        {
            var tutorial = Make("Explanation" + (i + 1).ToString("D2"), null, Vector3.zero).AddComponent<TutorialController>();
            // Two phase events. Only the second gets listeners, in add order: the Viewed call
            // first, then ToStageScene. The view is therefore recorded before the stage scene is
            // requested.
            tutorial._phaseEvents = new[] { new UnityEvent(), new UnityEvent() };
            tutorial._phaseEvents[1].AddListener(s_viewed[i](tutorial));
            tutorial._phaseEvents[1].AddListener(tutorial.ToStageScene);
            scene._explanations[i] = tutorial.gameObject;
        }
    }

    /// <summary>
    /// The placeholder puzzle of every stage: target (4,4) with answer 3, block A (value 2) at
    /// (1,1), block B (values 1, 1) at (0,7)-(1,7).
    /// </summary>
    static void BuildStage(int number)
    {
        // Camera, plane and target are all centred on x = z = 4.5.
        MakeCamera(new Vector3(4.5f, 10f, 4.5f));
        var plane = Make("Plane", null, new Vector3(4.5f, 0f, 4.5f));
        // The plane is on layer 9 and has a flat 30 by 30 box with zero height.
        plane.layer = 9;
        plane.AddComponent<BoxCollider>().size = new Vector3(30f, 0f, 30f);

        var board = Asset<Board>("Board" + number.ToString("D2"));
        // Both arrays are width × height long: InitialBlocked starts with every cell true, Blocked
        // with every cell false.
        board.InitialBlocked = Enumerable.Repeat(true, board.width * board.height).ToArray();
        board.Blocked = new bool[board.width * board.height];

        var stage = Make("StageScene", null, Vector3.zero);
        stage.AddComponent<CurtainCallSystem>();
        // Sends Reset by hand, the callback the editor runs when a component is added, so
        // CurtainCallSystem sets itself up as it would there.
        stage.SendMessage("Reset");
        var scene = stage.AddComponent<StageScene>();
        scene._board = board;
        scene._progress = Progress;

        // BlockA is one tile of value 2 at cell (1,1). BlockB is two tiles of value 1 starting at
        // (0,7).
        var blocks = new[] { MakeBlock("BlockA", 1, 1, 2), MakeBlock("BlockB", 0, 7, 1, 1) };
        Listen<InvokeCheckEventListener>(stage, "InvokeCheckEvent", scene.CheckAnswers);
        // When AppearDoneEvent fires, each block's SetCanInteract(true) runs first and
        // ShowTutorialIfNeeded last. Each lambda captures the b of its own Select step.
        Listen<AppearDoneEventListener>(stage, "AppearDoneEvent", blocks.Select(b => (UnityAction)(() => b.SetCanInteract(true)))
            .Append(scene.ShowTutorialIfNeeded).ToArray());
        Listen<DisappearDoneEventListener>(stage, "DisappearDoneEvent", scene.ToNext);

        var target = Make("Target", null, new Vector3(4.5f, 0f, 4.5f), typeof(Animator));
        var answer = target.AddComponent<AnswerBehaviour>();
        answer.Answer = 3;
        // The two FromTo ranges are private fields, set through Set: -8 to 8 along x and along z.
        Set(answer, "_horizontalFromTo", new FromTo(new Vector2Int(-8, 0), new Vector2Int(8, 0)));
        Set(answer, "_verticalFromTo", new FromTo(new Vector2Int(0, -8), new Vector2Int(0, 8)));
        var visualizer = target.AddComponent<ShapeVisualizer>();
        // Shrink time 0.2 s and grow time 0.3 s, set on the private FloatReference fields read
        // through Get.
        Get<FloatReference>(visualizer, "_shrinkTime").ConstantValue = 0.2f;
        Get<FloatReference>(visualizer, "_growTime").ConstantValue = 0.3f;
        target.AddComponent<CurtainCall>();
        Make("ValuesParent", target.transform, Vector3.zero).AddComponent<MeshFilter>();
        Listen<ScrapValuesEventListener>(target, "ScrapValuesEvent", answer.ScrapValues);

        BuildInGameCanvas();
    }

    static DragInteraction MakeBlock(string name, int x, int z, params int[] values)
    {
        // Placed at the world position Board.ToWorldCoord gives for the anchor cell.
        var block = Make(name, null, Board.ToWorldCoord(x, z));
        // Offsetting the collider by n × 0.5 - 0.5 centres it over n tiles: 0 for one tile, 0.5
        // for two.
        Make("Collider", block.transform, new Vector3(values.Length * 0.5f - 0.5f, 0.5f, 0f)).AddComponent<BoxCollider>();
        block.AddComponent<Animator>();
        var positioner = block.AddComponent<DragPositioner>();
        var interaction = block.AddComponent<DragInteraction>();
        block.AddComponent<CurtainCall>();
        // Sends Reset as the editor would on adding the components, before the collider size and
        // fields are set below.
        block.SendMessage("Reset");
        // The collider is just under the tiles: two tiles give 1.99 by 1 by 0.9.
        block.transform.Find("Collider").GetComponent<BoxCollider>().size = new Vector3(values.Length - 0.01f, 1f, 0.9f);

        // This method adds no BoardGroup itself, so it must come with one of the components added
        // above; otherwise group is null and Set throws.
        var group = block.GetComponent<BoardGroup>();
        // Extension is (tile count, 1). BoardMover uses extension.x to stop the block before a
        // blocked cell: moving forward toward a blocked x = 5, BlockB (2 tiles) is held at target
        // x ≤ 5 - 2 + 0.5 = 3.5.
        Set(group, "_extension", new Vector2Int(values.Length, 1));
        for (int i = 0; i < values.Length; i++)
        {
            // Tile i sits at local x = i and carries values[i].
            var tile = Make("Tile" + (i + 1), block.transform, new Vector3(i, 0f, 0f)).AddComponent<ValueBehaviour>();
            Set(tile, "_value", values[i]);
            group.ValueBehaviours.Add(tile);
        }
        interaction._beginDragEvent.AddListener(positioner.OnDragStart);
        interaction._dragEvent.AddListener(positioner.OnDrag);
        interaction._endDragEvent.AddListener(positioner.OnDrawgEnd);
        return interaction;
    }

    /// <summary>
    /// Adds one listener component per call, whose response runs the actions in the order given.
    /// The event comes from the asset CreateAssets stored at "Events/&lt;eventName&gt;"; a name
    /// never stored loads null.
    /// </summary>
    static void Listen<T>(GameObject go, string eventName, params UnityAction[] responses) where T : GameEventListener
    {
        var listener = go.AddComponent<T>();
        listener._gameEvent = Resources.Load<GameEvent>("Events/" + eventName);
        foreach (var response in responses)
        {
            listener._response.AddListener(response);
        }
    }

    static void BuildInGameCanvas()
    {
        var canvas = Make("InGameCanvas", null, Vector3.zero, typeof(RectTransform));
        var safePanel = Make("SafePanel", canvas.transform, Vector3.zero, typeof(RectTransform), typeof(SafeArea));
        // The stage label's parent is at the top centre (540, 1820), inside SafePanel so it
        // follows the safe area.
        var stageParent = Make("StageParent", safePanel.transform, new Vector3(540f, 1820f, 0f), typeof(RectTransform));
        Make("Stage", stageParent.transform, Vector3.zero, typeof(RectTransform)).AddComponent<Text>();

        var menu = canvas.AddComponent<InGameCanvas>();
        var circle = Make("CircleMenu", canvas.transform, new Vector3(960f, 1800f, 0f), typeof(RectTransform));
        // Both the big circle and the centre Menu button toggle the menu. _bigOpenScale sets the
        // big circle's open size to 4.
        var big = MakeButton("BigCircle", circle.transform, Vector3.zero, menu.ToggleOpen);
        menu._bigCircle = (RectTransform)big.transform;
        menu._centerCircle = (RectTransform)MakeButton("Menu", circle.transform, Vector3.zero, menu.ToggleOpen).transform;
        menu._bigOpenScale.ConstantValue = new Vector3(4f, 4f, 4f);

        // Index order is fixed by the lines below: index 2 gives _bgmImage, index 3 _sfxImage. The
        // open positions match by index: Back (-360,0), Replay (-240,0), Bgm (0,-240) and Sfx
        // (0,-360).
        var icons = new[]
        {
            MakeButton("Back", circle.transform, Vector3.zero, menu.ToSelectStage),
            MakeButton("Replay", circle.transform, Vector3.zero, menu.Replay),
            MakeButton("Bgm", circle.transform, Vector3.zero, menu.ToggleBgm),
            MakeButton("Sfx", circle.transform, Vector3.zero, menu.ToggleSfx),
        };
        foreach (var icon in icons)
        {
            // Icons start disabled and inactive, so the click command can't reach them until the
            // game turns them on.
            icon.enabled = false;
            icon.gameObject.SetActive(false);
        }
        menu._icons = icons.Select(i => i.transform).ToArray();
        menu._bgmImage = icons[2].GetComponent<Image>();
        menu._sfxImage = icons[3].GetComponent<Image>();
        menu._iconsOpenPos = Asset<Vector3ArrayVariable>("IconsOpenPos");
        menu._iconsOpenPos.Elements = new[] { new Vector3(-360f, 0f, 0f), new Vector3(-240f, 0f, 0f), new Vector3(0f, -240f, 0f), new Vector3(0f, -360f, 0f) };
    }
}
