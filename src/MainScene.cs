/*
 * Runs the title scene. It starts the title music unless that is already playing, triggers the
 * board animation one second after Start, and goes to stage selection when a press begins off the
 * UI while no fade is running. The Escape key opens a native Android quit dialog built through
 * JNI; its Yes listener quits the application and its No listener does nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.EventSystems;

public class MainScene : MonoBehaviour
{
    InputManager _inputManager;
    SceneLoader _sceneLoader;
    AudioManager _audioManager;
    public Animator _boardAnimator;

    void Awake()
    {
        _sceneLoader = FindObjectOfType<SceneLoader>();
        _inputManager = FindObjectOfType<InputManager>();
        _audioManager = FindObjectOfType<AudioManager>();
    }

    void Start()
    {
        if (!_audioManager.Music.IsPlaying(Bgms.Title))
        {
            _audioManager.Music.Play(Bgms.Title);

        }
        StartCoroutine(StartMainAnimation());
        Camera.main.transform.position = new Vector3(0, 10, 0);
    }

    public void ToSelectStage()
    {
        _sceneLoader.FadeToScene(3);
    }
    public void ToCreditScene()
    {
        _sceneLoader.FadeToScene(2);

    }
    public void ExitApplication()
    {
        Application.Quit();
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            ShowDialog();
        }
        var inputData = _inputManager.PrimaryInputData;
        if (inputData.Anything)
        {
            // IsPointerOverGameObject(0) asks about pointer id 0 only.
            bool isPointerOverUI = EventSystem.current.IsPointerOverGameObject(0);
            // The Fading check keeps presses made during a transition from requesting the scene
            // change again.
            if (inputData.Phase == InputPhase.Began && !isPointerOverUI && !_sceneLoader.Fading)
            {
                if (!_audioManager.Sfx.IsPlaying(Sfxs.StageSelect))
                {
                    _audioManager.Sfx.Play(Sfxs.StageSelect);
                }
                ToSelectStage();
            }
        }
    }

    IEnumerator StartMainAnimation()
    {
        yield return new WaitForSeconds(1f);
        _boardAnimator.SetTrigger("Play");
    }


    /// <summary>
    /// Implements Android's DialogInterface.OnClickListener through a proxy; Java calls onClick by
    /// name, so the method's name and parameters must match that interface.
    /// </summary>
    class PositiveButtonListner : AndroidJavaProxy
    {
        public PositiveButtonListner() : base("android.content.DialogInterface$OnClickListener") { }
        public void onClick(AndroidJavaObject obj, int value)
        {
            Application.Quit();
        }
    }

    class NegativeButtonListner : AndroidJavaProxy
    {
        public NegativeButtonListner() : base("android.content.DialogInterface$OnClickListener") { }
        public void onClick(AndroidJavaObject obj, int value)
        {
        }
    }

    private void ShowDialog()
    {
        AndroidJavaClass playerActivity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject activity = playerActivity.GetStatic<AndroidJavaObject>("currentActivity");

        // The dialog is built and shown on Android's UI thread through runOnUiThread.
        activity.Call("runOnUiThread", new AndroidJavaRunnable(() =>
        {
            AndroidJavaObject builder = new AndroidJavaObject("android/app/AlertDialog$Builder", activity);

            builder.Call<AndroidJavaObject>("setMessage", "Quit Application?");
            // Cancelable lets the back key or an outside touch dismiss the dialog without choosing
            // either button.
            builder.Call<AndroidJavaObject>("setCancelable", true);
            builder.Call<AndroidJavaObject>("setPositiveButton", "Yes", new PositiveButtonListner());
            builder.Call<AndroidJavaObject>("setNegativeButton", "No", new NegativeButtonListner());
            AndroidJavaObject dialog = builder.Call<AndroidJavaObject>("create");
            dialog.Call("show");
        }));
    }
}
