using UnityEngine;

/// <summary>
/// One sound effect: its clip and the volume it plays at; LDAudioManager.soundEffects holds one per
/// Audio.AudioFile value.
/// </summary>
[System.Serializable]
public class LDAudioFile
{
    public AudioClip clip;
    public float volume;
}
