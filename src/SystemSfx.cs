/*
 * Plays system UI sounds by name through the single AudioSource on this object. Play swaps that
 * source's clip and restarts it. The PlayOneShot variants layer sounds on it with each asset's
 * volume, and PlayOneShotDelayed waits first. IsPlaying reports the shared source, so it covers
 * both Play and one-shots. Unknown names do nothing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class SystemSfx : MonoBehaviour
{
    private AudioManager _audioManager;
    public List<AudioVariable> _audios;
    private Dictionary<string, AudioVariable> _audioDictionary;
    private AudioSource _audioSource;
    public bool IsPlaying => _audioSource.isPlaying;
    private void Awake()
    {
        _audioManager = GetComponentInParent<AudioManager>();
        _audioDictionary = new Dictionary<string, AudioVariable>();
        foreach (var v in _audios)
        {
            // Dictionary.Add throws on a duplicate asset name.
            _audioDictionary.Add(v.name, v);
        }
        _audioSource = GetComponent<AudioSource>();
    }
    /// <summary>
    /// 効果音のワンショット再生
    /// </summary>
    /// <param name="clip"></param>
    public void PlayOneShot(AudioClip clip)
    {
        _audioSource.PlayOneShot(clip);
    }
    public void Play(string name)
    {
        var v = FindAudioVariable(name);
        if (v != null)
        {
            // Replacing the clip stops whatever Play started earlier, while one-shots already
            // playing continue.
            _audioSource.clip = v.Clip;
            _audioSource.Play();
        }
    }
    public void PlayOneShot(string name)
    {
        var v = FindAudioVariable(name);
        if (v != null)
        {
            _audioSource.PlayOneShot(v.Clip,v.Volume);
        }
    }
    public void PlayOneShotDelayed(string name, float delayTime)
    {
        var v=FindAudioVariable(name);
        if (v != null)
        {
            // Deactivating the GameObject cancels the pending delayed sound.
            StartCoroutine(PlayOneShotDelayedRoutine(v.Clip,delayTime,v.Volume));
        }
    }
    private IEnumerator PlayOneShotDelayedRoutine(AudioClip clip, float delayTime, float volume)
    {
        yield return new WaitForSeconds(delayTime);
        _audioSource.PlayOneShot(clip, volume);
    }
    private AudioVariable FindAudioVariable(string name)
    {
        AudioVariable result = null;
        if (_audioDictionary.TryGetValue(name, out result))
        {
            return result;
        }
        else
        {
            return null;
        }
    }
}
