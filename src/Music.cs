/*
 * Plays background music by name. Awake creates one looping child AudioSource per AudioVariable,
 * routes it to the first mixer group matching "Bgm", and keys it by the asset's name. Play, Stop
 * and IsPlaying look the name up. Unknown names are ignored, or report false. Each name has its
 * own source, and Play does not stop any others, so several tracks can sound at once. It needs an
 * AudioManager in a parent with its mixer control assigned.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// BGMを管理するクラス
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class Music : MonoBehaviour
{
    private AudioManager _audioManager;
    public List<AudioVariable> _audios;
    private Dictionary<string,AudioSource> _audioSourceDictionary;
    private Dictionary<string,AudioVariable> _audioDictionary;
    [Space]
    public AudioClip _playingAudioClip;
    /// <summary>
    /// 初期化
    /// </summary>
    private void Awake()
    {
        // Used only to reach the mixer that the sources are routed into.
        _audioManager = GetComponentInParent<AudioManager>();
        _audioDictionary = new Dictionary<string,AudioVariable>();    
        _audioSourceDictionary = new Dictionary<string,AudioSource>();
        int num=0;
        foreach(var v in _audios)
        {
            // Sources are named by position, so the first one is "AudioSource01".
            var sourceObj = new GameObject("AudioSource" + (num + 1).ToString("D2"));
            sourceObj.transform.parent = transform;
            var source=sourceObj.AddComponent<AudioSource>();
            source.loop = true;
            // Takes the first group whose path matches "Bgm". An empty result makes the [0] index
            // throw.
            source.outputAudioMixerGroup = _audioManager._mixerControl._masterMixer.FindMatchingGroups("Bgm")[0];
            // Dictionary.Add throws on a duplicate asset name, so each AudioVariable name must be
            // unique.
            _audioSourceDictionary.Add(v.name,source);
            _audioDictionary.Add(v.name,v);
            num++;
        }
    }
    /// <summary>
    /// 再生する
    /// </summary>
    /// <param name="name">BGMの名前</param>
    public void Play(string name)
    {
        var v = FindAudioVariable(name);
        var source = FindAudioSource(name);
        if (v != null && source != null)
        {
            // Records the clip last started; Stop does not clear it.
            _playingAudioClip = v.Clip;
            // Assigning the clip on every call means Play restarts the track from the beginning.
            source.clip = v.Clip;
            source.Play();
        }
    }
    /// <summary>
    /// 停止する
    /// </summary>
    /// <param name="name">BGMの名前</param>
    public void Stop(string name)
    {
        var v = FindAudioVariable(name);
        var source = FindAudioSource(name);
        if (v != null && source != null)
        {
            // Needs both lookups to succeed; a name missing from either table does nothing.
            source.Stop();
        }
    }
    /// <summary>
    /// 再生中かどうか
    /// </summary>
    /// <param name="name">BGMの名前</param>
    public bool IsPlaying(string name)
    {
        var source=FindAudioSource(name);
        if (source != null)
        {
            // Reflects only this name's own source.
            return source.isPlaying;
        }
        return false;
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
