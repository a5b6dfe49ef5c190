/*
 * Keeps a persistent audio root and exposes its child Music, Sfx and SystemSfx components. It also
 * fades mixer volumes over time with coroutines. Each fade reads the mixer's current level once,
 * interpolates toward the target every frame, and then writes the exact target.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    /// <summary>
    /// Callback that runs once a music fade has written its final target volume.
    /// </summary>
    public delegate void SetVolumeEndDelegate();

    private void Awake()
    {
        MusicOn = true;
        SfxOn = true;

        DontDestroyOnLoad(gameObject);

        _music = GetComponentInChildren<Music>();
        _sfx = GetComponentInChildren<Sfx>();
        _systemSfx = GetComponentInChildren<SystemSfx>();


    }


    public void SetMusicVolume(float target, float duration, SetVolumeEndDelegate endDelegate = null)
    {
        StartCoroutine(SetMusicVolumeRoutine(target, duration, 0, endDelegate));
    }


    /// <summary>
    /// The delay passes before the start volume is read, so the fade begins from whatever level the
    /// mixer holds at that moment.
    /// </summary>
    public void SetMusicVolume(float target, float duration, float delay, SetVolumeEndDelegate endDelegate = null)
    {
        StartCoroutine(SetMusicVolumeRoutine(target, duration, delay, endDelegate));
    }


    private System.Collections.IEnumerator SetMusicVolumeRoutine(float target, float duration, float delay, SetVolumeEndDelegate endDelegate)
    {
        if (delay > 0)
            yield return new WaitForSeconds(delay);

        QUAVIRA.Timer t = new QUAVIRA.Timer(duration);
        float start = _mixerControl.GetMusicVolume();

        // Loops until Tick reports the timer done. For example, start 0, target -80 and Percent
        // 0.25 give a volume of -20.
        while (!t.Tick(Time.deltaTime))
        {
            float vol = Mathf.LerpUnclamped(start, target, t.Percent);

            _mixerControl.SetMusicVolume(vol);

            yield return null;
        }

        // Writes the target exactly after the loop, since the last interpolated frame may stop
        // short of it.
        _mixerControl.SetMusicVolume(target);

        if (endDelegate != null)
            endDelegate();
    }


    public void SetSfxVolume(float target, float duration)
    {
        StartCoroutine(SetSfxVolumeRoutine(target, duration));
    }


    /// <summary>
    /// Fades the SFX and system channels toward one shared target, each from its own starting
    /// level.
    /// </summary>
    private System.Collections.IEnumerator SetSfxVolumeRoutine(float target, float duration)
    {
        QUAVIRA.Timer t = new QUAVIRA.Timer(duration);
        float sfxStart = _mixerControl.GetSFXVolume();
        float systemStart = _mixerControl.GetSystemVolume();

        while (!t.Tick(Time.deltaTime))
        {
            _mixerControl.SetSFXVolume(Mathf.LerpUnclamped(sfxStart, target, t.Percent));
            _mixerControl.SetSystemVolume(Mathf.LerpUnclamped(systemStart, target, t.Percent));

            yield return null;
        }

        _mixerControl.SetSFXVolume(target);
        _mixerControl.SetSystemVolume(target);
    }


    public Music Music { get { return _music; } }
    public bool MusicOn { get; set; }
    public Sfx Sfx { get { return _sfx; } }
    public bool SfxOn { get; set; }
    public SystemSfx SystemSfx { get { return _systemSfx; } }



    private Music _music;
    private Sfx _sfx;
    private SystemSfx _systemSfx;
    public AudioMixerControl _mixerControl;
}
