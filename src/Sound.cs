using System;
using UnityEngine;

/// <summary>
/// One entry of SoundManager.Clips: the clip that plays for a SoundType.
/// </summary>
[Serializable]
public class Sound
{
    public SoundType type;
    public AudioClip clip;
}
