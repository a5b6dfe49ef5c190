/*
 * Runs one stage scene. Awake derives the 0-based stage index from the board's name, writes the
 * 1-based number into the canvas label and loads the drag tutorial prefab. Start picks the in-game
 * track by theme range and opens the curtain. Once every AnswerBehaviour in the scene reports
 * correct, CheckAnswers records and saves progress, checks achievements and closes the curtain.
 * ToNext then chooses the next build index, where stage scenes start at 5, possibly going through
 * scene 4 or scenes 2 and 3, and fades there.
 */
using GarviLio;
using GarviLio.Achievement;
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class StageScene : MonoBehaviour
{
    private AudioManager _audioManager;
    /// <summary>
    /// Static handle to the scene's board, set in Awake.
    /// </summary>
    public static Board s_board;
    public Board _board;
    private AnswerBehaviour[] _answers;
    private CurtainCallSystem _curtainCallSystem;
    /// <summary>
    /// Set to false once all answers are correct, so a stage clears only once per load.
    /// </summary>
    private bool _canCheckAnswer = true;
    private int _sceneIndex;

    public Progress _progress;

    private SceneLoader _sceneLoader;
    private AchievementManager _achievementManager;

    private GameObject _tutDrag;

    /// <summary>
    /// The cleared flag from before this win, captured in CheckAnswers.
    /// </summary>
    private bool _wasCleared;

    private void Awake()
    {
        // Tall screens whose height is at least twice the width, such as 1080 by 2160, get a
        // larger orthographic size.
        float aspect = Screen.height / (float)Screen.width;

        if (aspect >= 2f)
        {
            Camera.main.orthographicSize = 11f;
        }

        // s_board is published first; the board then records its blocked and original states so
        // that RevertToOriginals in ToNext can restore them.
        s_board = _board;

        _board.SetInitialBlockedToBlocked();
        _board.SetOriginals();
        _answers = FindObjectsOfType<AnswerBehaviour>();

        _sceneLoader = FindObjectOfType<SceneLoader>();
        _achievementManager = FindObjectOfType<AchievementManager>();

        // The board's name holds the stage number after its first five characters. For example, a
        // board named Board7 gives scene index 6.
        var boardName = _board.name;
        var stageNumber = boardName.Substring(5);
        _sceneIndex = int.Parse(stageNumber) - 1;

        _curtainCallSystem = GetComponent<CurtainCallSystem>();
        _audioManager = FindObjectOfType<AudioManager>();

        var inGameCanvas = GameObject.Find("InGameCanvas");
        var safePanel = inGameCanvas.transform.Find("SafePanel");
        // The stage label sits under SafePanel when that panel exists, and directly under the
        // canvas otherwise.
        if (safePanel == null)
        {
            var stageParent = inGameCanvas.transform.Find("StageParent");
            var stageTransform = stageParent.Find("Stage");
            stageTransform.GetComponent<Text>().text = (_sceneIndex + 1).ToString();
        }
        else
        {
            var stageParent = safePanel.transform.Find("StageParent");
            var stageTransform = stageParent.Find("Stage");
            stageTransform.GetComponent<Text>().text = (_sceneIndex + 1).ToString();
        }

        _tutDrag = Resources.Load<GameObject>("Prefabs/Tutorials/MB_Tut_Drag");
    }

    private void Start()
    {
        string musicNameToPlay = string.Empty;
        string musicNameToStop = string.Empty;
        var themeIndex = -1;
        // Themes alternate tracks: even theme indexes use InGame01 and odd ones use InGame02.
        for (int i = 0; i < SceneConstants.ThemeRanges.Length; i++)
        {
            var theme = SceneConstants.ThemeRanges[i];
            if (theme.IsInRange(_sceneIndex))
            {
                themeIndex = i;
                musicNameToPlay = themeIndex % 2 == 0 ? Bgms.InGame01 : Bgms.InGame02;
                musicNameToStop = themeIndex % 2 == 0 ? Bgms.InGame02 : Bgms.InGame01;
                // On a theme's first stage, music starts only if no in-game track is playing yet;
                // when arriving from the previous theme, ToNext has already switched the track.
                if (theme.From == _sceneIndex)
                {
                    if (!_audioManager.Music.IsPlaying(Bgms.InGame01) && !_audioManager.Music.IsPlaying(Bgms.InGame02))
                    {
                        _audioManager.SetMusicVolume(-22, 0.7f, () =>
                        {
                            _audioManager.Music.Stop(musicNameToStop);
                            _audioManager.Music.Play(musicNameToPlay);
                        });
                    }

                    break;
                }
                else
                {
                    // Within a theme, its track starts if it is not already playing.
                    if (!_audioManager.Music.IsPlaying(musicNameToPlay))
                    {
                        _audioManager.SetMusicVolume(-22, 0.7f, () =>
                        {
                            _audioManager.Music.Play(musicNameToPlay);
                        });
                    }
                }
            }
        }

        _curtainCallSystem.Appear();
    }

    public void ShowTutorialIfNeeded()
    {
        // The drag tutorial shows once, on stage indexes 0 to 2, and the flag is saved before the
        // tutorial is spawned.
        if (_sceneIndex >= 0 && _sceneIndex < 3)
        {
            if (!_progress.TutDragViewed)
            {
                _progress.TutDragViewed = true;
                _progress.Save();

                Instantiate(_tutDrag);
            }
        }
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            ToSelectStage();
        }
    }

    public void CheckAnswers()
    {
        // Every answer must pass for the stage to clear, and checking stops at the first wrong
        // answer.
        if (_canCheckAnswer)
        {
            // Becomes true when any answer is wrong; the stage clears only while it stays false.
            var anyWrong = false;
            for (int i = 0; i < _answers.Length; i++)
            {
                var correct = _answers[i].CheckAnswer();
                if (!correct)
                {
                    anyWrong = true;
                    break;
                }
            }

            if (!anyWrong)
            {
                _canCheckAnswer = false;
                _progress.LastStage = _sceneIndex;
                _wasCleared = _progress.Cleared[_sceneIndex];
                _progress.Cleared[_sceneIndex] = true;
                // Progress is saved before achievements are checked, so the check sees this clear.
                _progress.Save();

                _achievementManager.Check();

                _curtainCallSystem.Disappear();
            }
        }
    }

    public void ToNext()
    {
        // Nothing happens when no SceneLoader exists.
        if (_sceneLoader != null)
        {
            _audioManager.Sfx.PlayOneShot(Sfxs.StageClear);

            // The default destination is the next build index, which is the next stage.
            var targetIndex = SceneManager.GetActiveScene().buildIndex + 1;

            for (int i = 0; i < SceneConstants.ThemeRanges.Length; i++)
            {
                var theme = SceneConstants.ThemeRanges[i];
                if (theme.IsInRange(_sceneIndex + 1))
                {
                    // When entering a new theme, the music fades out, switches to the theme's
                    // track by parity and fades back in. The break keeps i unchanged, so the
                    // callback reads the matching theme index.
                    if (_sceneIndex + 1 == theme.From)
                    {
                        _audioManager.SetMusicVolume(-80f, 1f, 1f, () =>
                        {
                            _audioManager.Music.Stop(Bgms.InGame01);
                            _audioManager.Music.Stop(Bgms.InGame02);
                            _audioManager.Music.Play(i % 2 == 0 ? Bgms.InGame01 : Bgms.InGame02);
                            _audioManager.SetMusicVolume(-22f, 1f);
                        });
                        break;
                    }
                }
            }

            var willLoadExplanation = false;
            for (int i = 0; i < _progress.ExplanationsViewed.Length; i++)
            {
                // Explanation entries are 0-based stage indexes, and adding 5 turns them into
                // build indexes.
                if (SceneConstants.ExplanationsStagesIndex[i] + 5 == targetIndex && !_progress.ExplanationsViewed[i])
                {
                    willLoadExplanation = true;
                    break;
                }
            }

            if (willLoadExplanation)
            {
                // Scene 4 runs first, and the loader keeps the real target for afterwards.
                _sceneLoader.NextStageIndexToLoad = targetIndex;
                targetIndex = 4;
            }
            else if (_progress.AllCleared)
            {
                // With everything cleared, scene 2 is shown the first time, which sets
                // ClearedCreditViewed, and scene 3 is shown after that.
                if (_progress.ClearedCreditViewed)
                {
                    targetIndex = 3;
                    _progress.Save();
                }
                else
                {
                    targetIndex = 2;
                    _progress.ClearedCreditViewed = true;
                    _progress.Save();                    
                }
            }
            else if (targetIndex == 104)
            {
                // When the next build index is 104 and the furthest stage is below Cleared.Length
                // - 2, scene 3 opens instead, one board past the furthest stage.
                var furthestStageIndex = _progress.FurthestStage;
                if (furthestStageIndex < _progress.Cleared.Length - 2)
                {
                    targetIndex = 3;
                    _progress.LastStage = _progress.FurthestStage + 1;
                    _progress.Save();
                }
            }
            // The board state is reset before the fade starts.
            _board.RevertToOriginals();
            _sceneLoader.FadeToSceneWait(targetIndex, 1.3f, () =>
            {
                if (targetIndex == 2)
                {
                    _audioManager.SetMusicVolume(-80f, 0.5f);
                }
            });
            // The dialog shows when heading to the rating stage's build index while that stage is
            // not yet cleared.
            if (targetIndex == 5 + SceneConstants.RatingShowIndex[0] && !_progress.Cleared[SceneConstants.RatingShowIndex[0]])
            {
                ShowDialog();
            }
        }
    }

    public void ToSelectStage()
    {
        // Saving this stage as the last played makes the select screen open on its board.
        _progress.LastStage = _sceneIndex;
        _progress.Save();
        _sceneLoader.FadeToScene(3);
    }

    public void ReloadStage()
    {
        _sceneLoader.FadeToScene(SceneManager.GetActiveScene().buildIndex);
    }

    public void SetProgressLastStageToCurrent()
    {
        _progress.LastStage = _sceneIndex;
    }

    /// <summary>
    /// Builds a cancelable Android alert dialog through the Java bridge on the activity's UI
    /// thread, with its OK and NOT NOW buttons wired to the listeners below.
    /// </summary>
    private void ShowDialog()
    {
        AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        activity.Call("runOnUiThread", new AndroidJavaRunnable(() =>
        {
            AndroidJavaObject alert = new AndroidJavaObject("android/app/AlertDialog$Builder", activity);
            alert.Call<AndroidJavaObject>("setMessage", "Rate our game on Google play!");
            alert.Call<AndroidJavaObject>("setCancelable", true);
            alert.Call<AndroidJavaObject>("setPositiveButton", "OK", new PositiveButtonListner());
            alert.Call<AndroidJavaObject>("setNegativeButton", "NOT NOW", new NegativeButtonListner());
            AndroidJavaObject dialog = alert.Call<AndroidJavaObject>("create");
            dialog.Call("show");
        }));
    }


    /// <summary>
    /// Handler for the OK button, which opens the store page through Application.OpenURL.
    /// </summary>
    class PositiveButtonListner : AndroidJavaProxy
    {
        public PositiveButtonListner() : base("android.content.DialogInterface$OnClickListener")
        {
        }

        public void onClick(AndroidJavaObject obj, int value)
        {
            Application.OpenURL("market://details?id=com.example.garvilio");
        }
    }

    /// <summary>
    /// Handler for the NOT NOW button; it implements the click interface but does nothing, so the
    /// button only dismisses the dialog.
    /// </summary>
    class NegativeButtonListner : AndroidJavaProxy
    {
        public NegativeButtonListner() : base("android.content.DialogInterface$OnClickListener")
        {
        }

        public void onClick(AndroidJavaObject obj, int value)
        {
        }
    }
}
