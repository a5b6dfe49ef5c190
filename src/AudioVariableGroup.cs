/*
 * Asset holding a list of audio variable assets; the list starts empty rather than null, so
 * callers can add to it directly.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "AudioVariableGroup", menuName = "Variables/Audios/AudioVariableGroup", order = 1)]
public class AudioVariableGroup : ScriptableObject
{
    public List<AudioVariable> Audios = new List<AudioVariable>();
}
