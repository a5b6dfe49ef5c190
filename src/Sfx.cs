/*
 * Plays sound effects by name in two ways. Play uses a dedicated non-looping child source per
 * AudioVariable, routed to the first "Sfx" mixer group, so replaying a name restarts it. The
 * PlayOneShot variants use the AudioSource on this object with the asset's volume, so calls can
 * overlap. That shared source is not routed here; its mixer output depends on how the component is
 * set up. PlayOneShotDelayed waits in a coroutine before the same one-shot call.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class Sfx : MonoBehaviour
{
    private AudioManager _audioManager;
    public List<AudioVariable> _audios;
    private Dictionary<string, AudioVariable> _audioDictionary;
    private Dictionary<string,AudioSource> _audioSourceDictionary;
    /// <summary>
    /// Shared source for every one-shot.
    /// </summary>
    private AudioSource _audioSource;
    private void Awake()
    {
        _audioManager = GetComponentInParent<AudioManager>();
        _audioDictionary = new Dictionary<string, AudioVariable>();
        _audioSourceDictionary = new Dictionary<string,AudioSource>();
        int num=0;
        foreach (var v in _audios)
        {
            var sourceObj = new GameObject("AudioSource" + (num + 1).ToString("D2"));
            sourceObj.transform.parent = transform;
            var source = sourceObj.AddComponent<AudioSource>();
            // Same routing rule as Music, using the "Sfx" group; duplicate names throw in
            // Dictionary.Add.
            source.outputAudioMixerGroup = _audioManager._mixerControl._masterMixer.FindMatchingGroups("Sfx")[0];
            _audioSourceDictionary.Add(v.name,source);
            _audioDictionary.Add(v.name, v);
            num++;
        }
        _audioSource = GetComponent<AudioSource>();
    }
    /// <summary>
    /// 効果音のワンショット再生
    /// </summary>
    /// <param name="clip"></param>
    public void PlayOneShot(AudioClip clip)
    {
        // Plays at the default volume scale, unlike the name-based overload.
        _audioSource.PlayOneShot(clip);
    }
    public void Play(string name)
    {
        var v=FindAudioVariable(name);
        var source=FindAudioSource(name);
        if (v != null && source != null)
        {
            // Replacing the clip on the dedicated source cuts off any earlier play of the same
            // name.
            source.clip = v.Clip;
            source.Play();
        }
    }
    public bool IsPlaying(string name)
    {
        var source=FindAudioSource(name);
        if (source != null)
        {
            return source.isPlaying;
        }
        return false;
    }
    public void PlayOneShot(string name)
    {
        var v=FindAudioVariable(name);
        if (v != null)
        {
            // Uses the AudioVariable's volume as the one-shot scale.
            _audioSource.PlayOneShot(v.Clip,v.Volume);
        }
    }
    public void PlayOneShotDelayed(string name,float delayTime)
    {
        var v=FindAudioVariable(name);
        if (v != null)
        {
            // The coroutine runs on this component, so deactivating its GameObject cancels a
            // pending sound.
            StartCoroutine(PlayOneShotDelayedRoutine(v.Clip,delayTime,v.Volume));
        }
    }
    private IEnumerator PlayOneShotDelayedRoutine(AudioClip clip,float delayTime,float volume)
    {
        // WaitForSeconds follows scaled time, so Time.timeScale stretches or pauses the delay.
        yield return new WaitForSeconds(delayTime);
        _audioSource.PlayOneShot(clip,volume);   
    }
    private AudioVariable FindAudioVariable(string name)
    {
        AudioVariable result=null;
        if (_audioDictionary.TryGetValue(name,out result))
        {
            return result;
        }
        return null;
    }
    private AudioSource FindAudioSource(string name)
    {
        AudioSource result=null;
        if (_audioSourceDictionary.TryGetValue(name,out result))
        {
            return result;
        }
        return null;
    }
}
