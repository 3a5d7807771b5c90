using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Persistent singleton that plays the music and the sound effects. Its static settings are the
/// ones the Save file holds; beatMap is the map FileManager.LoadBeatmap read for the current song.
/// </summary>
public class AudioManager : MonoBehaviour
{
    public static AudioManager Instance;

    // 0 to 1; the Save file holds them times 100
    public static float musicVolume = 0.5f;
    public static float soundEffectVolume = 0.5f;
    public static int difficulty = 1; // 0 easy, 1 medium, 2 hard
    public static bool ownBeatmap; // true when the level plays a beatmap file instead of the beats found in the song

    public AudioClip song; // the song the next level or the editor plays
    public AudioClip song_1; // demo song of the first level
    public AudioClip song_2; // demo song of the last level
    public AudioSource audioSource; // the music
    public List<(float time, int spawn, int enemy, int projectile)> beatMap = new List<(float time, int spawn, int enemy, int projectile)>();
    private AudioSource effectSource;

    void Awake()
    {
        if (Instance != null && Instance != this)
        {
            Destroy(this.gameObject);
        }
        else
        {
            Instance = this;
            effectSource = gameObject.AddComponent<AudioSource>(); // sound effects play beside the music
        }
        DontDestroyOnLoad(this);
    }

    // Update is called once per frame
    void Update()
    {
        // The levels and the editor start the music themselves, so the stored volume is kept in force here.
        audioSource.volume = musicVolume;
    }

    public void PlaySong(bool change) //change -> put the current song on the music source first
    {
        if (change)
        {
            audioSource.clip = song;
        }
        audioSource.volume = musicVolume;
        audioSource.Play();
    }

    public void SetVolume(float value) //slider value 0 - 100
    {
        musicVolume = value / 100f;
        audioSource.volume = musicVolume;
    }

    public void SetSoundeffectVolume(float value) //slider value 0 - 100
    {
        soundEffectVolume = value / 100f;
    }

    public void PlaySoundeffectsHit(AudioClip clip)
    {
        effectSource.PlayOneShot(clip, soundEffectVolume);
    }
}
