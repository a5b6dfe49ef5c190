/*
 * Runs the credits scene: on start it may switch the music to the title track, and Escape or
 * ToMainScene fades to build index 1 through the shared SceneLoader.
 */
using UnityEngine;

public class CreditScene : MonoBehaviour
{
    InputManager _inputManager;
    SceneLoader _sceneLoader;
    AudioManager _audioManager;

    
    private void Awake()
    {
        _inputManager = FindObjectOfType<InputManager>();
        _sceneLoader = FindObjectOfType<SceneLoader>();
        _audioManager = FindObjectOfType<AudioManager>();
    }

    private void Start()
    {
        // The two in-game tracks are stopped and the title track started only when the music
        // volume is below -70; otherwise the current music keeps playing.
        if (_audioManager._mixerControl.GetMusicVolume() < -70) {
            _audioManager.Music.Stop(Bgms.InGame01);
            _audioManager.Music.Stop(Bgms.InGame02);
            _audioManager.Music.Play(Bgms.Title);
            if (_audioManager.MusicOn) {
                _audioManager.SetMusicVolume(-22, 0.2f, null);
            }
        }
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape)) {
            ToMainScene();
        }
    }

    public void ToMainScene()
    {
        _sceneLoader.FadeToScene(1);
    }
}
