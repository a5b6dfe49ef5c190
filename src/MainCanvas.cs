/*
 * Title-screen button handlers that forward to the MainScene, AchievementManager and AudioManager
 * found in Awake, or quit the application.
 */
using GarviLio.Achievement;
using UnityEngine;
public class MainCanvas : MonoBehaviour
{
    MainScene _mainScene;
    AudioManager _audioManager;
    AchievementManager _achievementManager;

    void Awake()
    {
        _mainScene = FindObjectOfType<MainScene>();
        _audioManager = FindObjectOfType<AudioManager>();
        _achievementManager = FindObjectOfType<AchievementManager>();
    }

    public void OnCredit()
    {
        _mainScene.ToCreditScene();
    }

    public void OnPlay()
    {
        // Plays the stage-select sound only if it is not already playing, so it does not stack
        // when played again.
        if (!_audioManager.Sfx.IsPlaying(Sfxs.StageSelect))
        {
            _audioManager.Sfx.Play(Sfxs.StageSelect);
        }
        _mainScene.ToSelectStage();
    }

    public void ShowAchievements()
    {
        _achievementManager.ShowAchievements();
    }

    public void OnExit()
    {
        Application.Quit();
    }
}
