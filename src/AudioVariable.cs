/*
 * Asset pairing an audio clip with a playback volume that defaults to full volume.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "AudioVariable", menuName = "Variables/Audios/AudioVariable", order = 1)]
public class AudioVariable : ScriptableObject {

    public AudioClip Clip;
    public float Volume = 1.0f;

}
