/*
 * Drives a pop-out in-game menu. Open animates the center circle, a larger backing circle and a
 * set of icon buttons into place with iTween, and a new press away from any UI button closes the
 * menu again. Open and Close each run a coroutine that holds _interpolating for the tween time and
 * updates _isOpen and the enabled buttons only at the end. The icons forward to music and
 * sound-effect toggles, stage replay and a return to stage selection on the AudioManager and
 * StageScene found in Awake.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using GarviLio;

public class InGameCanvas : MonoBehaviour
{
    StageScene _stageScene;
    InputManager _inputManager;
    AudioManager _audioManager;
    [Space]
    public RectTransform _centerCircle;
    public RectTransform _bigCircle;
    Button _bigButton;
    Image _bigCircleImage;
    public iTween.EaseType _easeType;
    [Space]
    public Sprite _outlineCircle;
    public Sprite _circle;
    [Space]
    public Sprite _bgmOnSprite;
    public Sprite _bgmOffSprite;
    public Sprite _sfxOnSprite;
    public Sprite _sfxOffSprite;
    [Space]
    public Vector3Reference _centerOpenPos;
    public Vector3Reference _centerClosePos;
    [Space]
    public Vector3Reference _bigOpenPos;
    public Vector3Reference _bigClosePos;
    public Vector3Reference _bigOpenScale;
    [Space]
    public Color _bigCloseColor;
    public Color _bigOpenColor;
    /// <summary>
    /// True while an open or close coroutine runs; ToggleOpen checks it so a second tap cannot
    /// start an overlapping animation.
    /// </summary>
    bool _interpolating;
    /// <summary>
    /// Changes only at the end of a routine, so it still reads false during the opening tween.
    /// </summary>
    bool _isOpen;

    [Space]
    [Header("Buttons References")]
    public Transform[] _icons;
    public Image _bgmImage;
    public Image _sfxImage;
    /// <summary>
    /// Local open positions indexed in step with _icons; it needs at least as many elements as
    /// _icons has entries.
    /// </summary>
    public Vector3ArrayVariable _iconsOpenPos;
    public float _time = 0.2f;
    /// <summary>
    /// Local copies of the AudioManager flags, synced shortly after Start and then flipped together
    /// with them by the toggles.
    /// </summary>
    bool _isBgmOn = true;
    bool _isSfxOn = true;

    void Awake()
    {
        _stageScene = FindObjectOfType<StageScene>();
        if (_stageScene == null)
        {
            Debug.LogWarning("Warning no stagescene");
        }

        _inputManager = FindObjectOfType<InputManager>();
        _audioManager = FindObjectOfType<AudioManager>();
        // _bigCircle must carry both an Image and a Button: the image is recolored during the
        // tweens and the button is disabled while the menu is open.
        _bigCircleImage = _bigCircle.GetComponent<Image>();
        _bigButton = _bigCircle.GetComponent<Button>();
    }

    void Start()
    {
        // Invoke looks the method up by its name string, so renaming SetAudioVolumeStates breaks
        // this call without a compile error.
        Invoke("SetAudioVolumeStates", 0.2f);
    }

    /// <summary>
    /// Copies MusicOn and SfxOn from the AudioManager into the local flags and picks the matching
    /// on or off sprite for each icon.
    /// </summary>
    void SetAudioVolumeStates()
    {
        _isBgmOn = _audioManager.MusicOn;

        if (_isBgmOn)
        {
            _bgmImage.sprite = _bgmOnSprite;
        }
        else
        {
            _bgmImage.sprite = _bgmOffSprite;
        }

        _isSfxOn = _audioManager.SfxOn;

        if (_isSfxOn)
        {
            _sfxImage.sprite = _sfxOnSprite;
        }
        else
        {
            _sfxImage.sprite = _sfxOffSprite;
        }
    }

    /// <summary>
    /// Only the Began phase of a press counts, and only while the menu is open, so held or released
    /// presses never close it.
    /// </summary>
    void LateUpdate()
    {
        var data = _inputManager.PrimaryInputData;
        if (data.Anything)
        {
            if (data.Phase == InputPhase.Began)
            {
                // _isOpen stays false for the whole opening animation, so a press made during
                // opening does not close the menu.
                if (!IsPointerOverUIObject(data) && _isOpen)
                {
                    ToggleOpen();
                }
            }
        }
    }

    /// <summary>
    /// Raycasts every UI raycaster at the input position. A single hit on an object named Plane
    /// returns false; otherwise the result is true only if some hit object is tagged UIButton. For
    /// example, hits on a panel and a UIButton icon return true, while a hit on an untagged panel
    /// alone returns false.
    /// </summary>
    bool IsPointerOverUIObject(InputData data)
    {
        PointerEventData eventDataCurrentPosition = new PointerEventData(EventSystem.current);
        eventDataCurrentPosition.position = data.Position;
        List<RaycastResult> results = new List<RaycastResult>();
        EventSystem.current.RaycastAll(eventDataCurrentPosition, results);

        if (results.Count == 1)
        {
            if (results[0].gameObject.name == "Plane")
            {
                return false;
            }
        }

        foreach (var result in results)
        {
            if (result.gameObject.tag == "UIButton") return true;
        }
        return false;
    }

    /// <summary>
    /// Records progress, plays the back sound and hands the scene change to StageScene, after
    /// passing -80 and 0.8 to SetMusicVolume.
    /// </summary>
    public void ToSelectStage()
    {
        _audioManager.SetMusicVolume(-80f, 0.8f);
        _stageScene.SetProgressLastStageToCurrent();
        _audioManager.SystemSfx.PlayOneShot(SystemSfxs.UIBackButton);
        _stageScene.ToSelectStage();
    }

    /// <summary>
    /// Flips both the local flag and AudioManager.MusicOn, then sets the sprite and volume from the
    /// new local value; the click sound plays only when music turns back on.
    /// </summary>
    public void ToggleBgm()
    {

        _isBgmOn = !_isBgmOn;
        _audioManager.MusicOn = !_audioManager.MusicOn;
        if (_isBgmOn)
        {
            _bgmImage.sprite = _bgmOnSprite;
            _audioManager.SystemSfx.PlayOneShot(SystemSfxs.UIMute);
            _audioManager.SetMusicVolume(-22, 0.2f);
        }
        else
        {
            _audioManager.SetMusicVolume(-80f, 0.2f);
            _bgmImage.sprite = _bgmOffSprite;
        }

    }

    /// <summary>
    /// Follows ToggleBgm for sound effects; turning off sets the mixer's SFX volume directly and
    /// also through SetSfxVolume, and the click plays only when turning on.
    /// </summary>
    public void ToggleSfx()
    {
        _isSfxOn = !_isSfxOn;

        _audioManager.SfxOn = !_audioManager.SfxOn;
        if (_isSfxOn)
        {
            _sfxImage.sprite = _sfxOnSprite;
            _audioManager.SystemSfx.PlayOneShot(SystemSfxs.UIMute);
            _audioManager.SetSfxVolume(-6, 0.2f);
        }
        else
        {
            _audioManager._mixerControl.SetSFXVolume(-80);
            _audioManager.SetSfxVolume(-80f, 0.2f);
            _sfxImage.sprite = _sfxOffSprite;
        }
    }

    public void Replay()
    {
        _audioManager.SystemSfx.PlayOneShot(SystemSfxs.UIReset);
        // The board is reverted before ReloadStage runs.
        _stageScene._board.RevertToOriginals();
        _stageScene.ReloadStage();
    }



    /// <summary>
    /// Does nothing at all while a routine is interpolating, so repeated taps cannot queue opposite
    /// animations.
    /// </summary>
    public void ToggleOpen()
    {
        if (!_interpolating)
        {
            if (_isOpen)
            {
                Close();
            }
            else
            {
                Open();
            }
        }
    }
    /// <summary>
    /// Checks only _isOpen; the _interpolating guard is in ToggleOpen.
    /// </summary>
    public void Open()
    {
        if (!_isOpen)
        {
            StartCoroutine(OpenRoutine());
        }
    }

    IEnumerator OpenRoutine()
    {
        _audioManager.SystemSfx.PlayOneShot(SystemSfxs.UIParentOpen);
        // Icons are activated first so they are visible as they slide out from their closed
        // positions.
        for (int i = 0; i < _icons.Length; i++)
        {
            _icons[i].gameObject.SetActive(true);
        }
        _interpolating = true;
        iTween.MoveTo(_centerCircle.gameObject, iTween.Hash(
             "position", _centerOpenPos.Value,
             "time", _time,
             "isLocal", true,
             "easetype", _easeType
        ));
        // The center circle grows to three times unit scale while open; CloseRoutine scales it
        // back to Vector3.one.
        iTween.ScaleTo(_centerCircle.gameObject, iTween.Hash(
            "scale", new Vector3(3, 3, 3),
             "time", _time,
            "easetype", _easeType
       ));

        _bigCircle.gameObject.SetActive(true);
        // Resetting to the closed color makes the fade always start from _bigCloseColor.
        _bigCircleImage.color = _bigCloseColor;
        iTween.MoveTo(_bigCircle.gameObject, iTween.Hash(
         "position", _bigOpenPos.Value,
         "time", _time,
         "isLocal", true,
          "easetype", _easeType
     ));
        iTween.ScaleTo(_bigCircle.gameObject, iTween.Hash(
            "scale", _bigOpenScale.Value,
             "time", _time,
            "easetype", _easeType
       ));

        for (int i = 0; i < _icons.Length; i++)
        {
            iTween.MoveTo(_icons[i].gameObject, iTween.Hash(
             "position", _iconsOpenPos.Elements[i],
             "time", _time,
             "isLocal", true,
              "easetype", _easeType
         ));
        }
        // The color fade runs as its own coroutine, alongside the tweens and over the same _time.
        LerpImageColor(_bigCircleImage, _bigOpenColor, _time);

        // Icon buttons become clickable only after _time has passed, and the big circle's button
        // is then disabled so that only the icons respond.
        yield return new WaitForSeconds(_time);
        for (int i = 0; i < _icons.Length; i++)
        {
            var button = _icons[i].GetComponent<Button>();
            button.enabled = true;
        }
        _isOpen = true;
        _interpolating = false;
        _bigButton.enabled = false;
    }

    public void Close()
    {
        if (_isOpen)
        {
            StartCoroutine(CloseRoutine());
        }
    }

    IEnumerator CloseRoutine()
    {
        _audioManager.SystemSfx.PlayOneShot(SystemSfxs.UIParentClose);

        _interpolating = true;
        // Icon buttons are disabled at once so none can be clicked while it slides back to local
        // zero.
        for (int i = 0; i < _icons.Length; i++)
        {
            var button = _icons[i].GetComponent<Button>();
            button.enabled = false;
        }
        iTween.MoveTo(_centerCircle.gameObject, iTween.Hash(
            "position", _centerClosePos.Value,
            "time", _time,
            "isLocal", true,
            "easetype", _easeType
       ));
        iTween.ScaleTo(_centerCircle.gameObject, iTween.Hash(
            "scale", Vector3.one,
            "time", _time,
           "easetype", _easeType
      ));

        iTween.MoveTo(_bigCircle.gameObject, iTween.Hash(
         "position", _bigClosePos.Value,
         "time", _time,
         "isLocal", true,
          "easetype", _easeType
     ));
        iTween.ScaleTo(_bigCircle.gameObject, iTween.Hash(
            "scale", Vector3.one,
             "time", _time,
            "easetype", _easeType
       ));

        for (int i = 0; i < _icons.Length; i++)
        {
            iTween.MoveTo(_icons[i].gameObject, iTween.Hash(
             "position", Vector3.zero,
             "time", _time,
             "isLocal", true,
              "easetype", _easeType
         ));
        }
        // The big circle keeps its open color for the first half of the close and fades over the
        // second half; with _time 0.2 that is a 0.1 s wait, then a 0.1 s fade.
        yield return new WaitForSeconds(_time * 0.5f);
        LerpImageColor(_bigCircleImage, _bigCloseColor, _time * 0.5f);
        yield return new WaitForSeconds(_time * 0.5f);

        // Icons are deactivated only after the full _time, once their tweens have had time to
        // reach local zero.
        for (int i = 0; i < _icons.Length; i++)
        {
            var button = _icons[i].GetComponent<Button>();
            button.gameObject.SetActive(false);
            button.enabled = false;
        }
        _bigButton.enabled = true;
        // Close starts this routine only while _isOpen is true, so flipping it here sets it to
        // false.
        _isOpen = !_isOpen;
        _interpolating = false;
    }

    void LerpImageColor(Image image, Color targetColor, float time)
    {
        StartCoroutine(LerpImageColorRoutine(image, targetColor, time));
    }
    /// <summary>
    /// Blends from the image's current color by the fraction of duration elapsed, one step per
    /// frame, then snaps to the target. With duration 0.2 and 0.05 s frames, the blend runs through
    /// roughly 0, 0.25, 0.5 and 0.75 before landing on the target.
    /// </summary>
    IEnumerator LerpImageColorRoutine(Image image, Color targetColor, float duration)
    {
        var time = 0f;
        var startColor = image.color;
        // A duration of zero or less skips the loop and sets the target color at once, so no
        // division by zero takes place.
        while (time < duration)
        {
            image.color = Color.Lerp(startColor, targetColor, time / duration);
            time += Time.deltaTime;
            yield return null;
        }
        image.color = targetColor;
    }
}
