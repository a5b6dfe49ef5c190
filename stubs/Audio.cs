// Stand-in for the Unity engine's audio: AudioClip, AudioSource (play, stop, isPlaying, one-shots;
// a non-looping clip stops after its length) and the AudioMixer's float parameters and groups.
// Nothing is heard: what is played is printed, one line each.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    public class AudioSource : Behaviour
    {
        double _playingUntil;

        public AudioClip clip;
        public bool loop;
        public Audio.AudioMixerGroup outputAudioMixerGroup;

        public bool isPlaying => Time.timeAsDouble < _playingUntil;

        public void Play()
        {
            Console.WriteLine("[audio] play " + clip?.name);
            _playingUntil = loop ? double.MaxValue : Time.timeAsDouble + (clip?.length ?? 0f);
        }

        public void Stop()
        {
            if (isPlaying)
            {
                Console.WriteLine("[audio] stop " + clip?.name);
            }
            _playingUntil = 0d;
        }

        public void PlayOneShot(AudioClip clip) => PlayOneShot(clip, 1f);

        /// <summary>
        /// volumeScale is ignored in this stub, while Unity scales the one-shot's volume by it.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            Console.WriteLine("[audio] one-shot " + clip?.name);
            _playingUntil = Math.Max(_playingUntil, Time.timeAsDouble + (clip?.length ?? 0f));
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixerGroup : Object
    {
    }

    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> _parameters;
        readonly AudioMixerGroup[] _groups;

        /// <summary>A mixer asset with its groups and its exposed parameters' starting values.</summary>
        public AudioMixer(string[] groups, Dictionary<string, float> exposedParameters)
        {
            _groups = groups.Select(g => new AudioMixerGroup { name = g }).ToArray();
            _parameters = exposedParameters;
        }

        public bool SetFloat(string name, float value)
        {
            if (!_parameters.ContainsKey(name))
            {
                return false;
            }
            _parameters[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value) => _parameters.TryGetValue(name, out value);

        public AudioMixerGroup[] FindMatchingGroups(string subPath) => _groups.Where(g => g.name.Contains(subPath)).ToArray();
    }
}
