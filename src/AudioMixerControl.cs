/*
 * ScriptableObject asset that reads and writes three exposed AudioMixer parameters, "MusicVolume",
 * "SfxVolume" and "SystemVolume", passing values straight through with no unit conversion.
 */
using UnityEngine;
using UnityEngine.Audio;

[CreateAssetMenu(fileName = "AudioMixerControl", menuName = "Utils/AudioMixerControl", order = 1)]
public class AudioMixerControl : ScriptableObject
{
    /// <summary>
    /// Music and Sfx also reach this mixer, through AudioManager, to route their sources into its
    /// groups.
    /// </summary>
    public AudioMixer _masterMixer;

    public void SetMasterVolume(float volume)
    {
        
    }

    public void SetMusicVolume(float volume)
    {
        _masterMixer.SetFloat("MusicVolume", volume);
    }
    public float GetMusicVolume()
    {
        // The bool returned by GetFloat is discarded, so an unknown parameter name goes unreported
        // and the caller just gets whatever the out value holds.
        _masterMixer.GetFloat("MusicVolume", out var volume);
        return volume;
    }

    public void SetSFXVolume(float volume)
    {
        _masterMixer.SetFloat("SfxVolume", volume);
    }
    public float GetSFXVolume()
    {
        _masterMixer.GetFloat("SfxVolume", out var volume);
        return volume;
    }
    public void SetSystemVolume(float volume)
    {
        _masterMixer.SetFloat("SystemVolume", volume);
    }
    public float GetSystemVolume()
    {
        _masterMixer.GetFloat("SystemVolume", out var volume);
        return volume;
    }
}
