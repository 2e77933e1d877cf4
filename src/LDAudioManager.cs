/*
 * Plays music and sound effects through two AudioSources. The first instance to wake becomes the
 * shared Instance, and any later duplicate destroys its own object.
 */
using UnityEngine;

public class LDAudioManager : MonoBehaviour
{
    public static LDAudioManager Instance;

    public AudioClip[] musicTracks;
    public LDAudioFile[] soundEffects;

    public AudioSource musicSource;
    public AudioSource soundSource;

    private void Awake()
    {
        if (Instance != null)
        {
            Destroy(gameObject);
            return;
        }

        Instance = this;
    }

    void Update()
    {
        
    }

    /// <summary>
    /// The enum value's integer is used directly as the array index, so soundEffects must list
    /// clips in the same order as Audio.AudioFile.
    /// </summary>
    public void PlaySfx(Audio.AudioFile file)
    {
        soundSource.PlayOneShot(soundEffects[(int)file].clip, soundEffects[(int)file].volume);
    }

    public void PlayTrack(int trackNumber)
    {
        // Out-of-range track numbers log a warning and leave the current music playing.
        if(trackNumber < 0 || trackNumber >= musicTracks.Length)
        {
            Debug.LogWarning("Track "+ trackNumber+ " not found.");
            return;
        }
        musicSource.clip = musicTracks[trackNumber];
        musicSource.Play();
    }
}
