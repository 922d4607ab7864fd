/*
 * Plays music and one-shot sounds through two AudioSources that Init adds to its own object, and
 * that object is kept across scene loads. Init first writes 1 for each volume key that is missing
 * and then applies the saved values, so GetFloat always finds a stored value. The two volume
 * setters change only the sources and never write PlayerPrefs, so a new volume lasts only until
 * Init runs again unless a caller saves it.
 */
using UnityEngine;

/// <summary>
/// Music and sound effects. The two volumes live in PlayerPrefs as 1 or 0 (1 on first start); clips
/// load from Resources "Audio/index".
/// </summary>
public class AudioManager : MonoSingleton<AudioManager>
{
    public string musicVolumePrefs = "MusicVolume";
    public string soundVolumePrefs = "SoundVolume";

    private AudioSource musicSource;
    private AudioSource soundSource;

    protected override void Init()
    {
        DontDestroyOnLoad(gameObject);
        musicSource = gameObject.AddComponent<AudioSource>();
        soundSource = gameObject.AddComponent<AudioSource>();
        if (!PlayerPrefs.HasKey(musicVolumePrefs))
        {
            PlayerPrefs.SetFloat(musicVolumePrefs, 1);
        }
        if (!PlayerPrefs.HasKey(soundVolumePrefs))
        {
            PlayerPrefs.SetFloat(soundVolumePrefs, 1);
        }
        ChangeMusicVolume(PlayerPrefs.GetFloat(musicVolumePrefs));
        ChangeSoundVolume(PlayerPrefs.GetFloat(soundVolumePrefs));
    }

    public void PlaySound(int index, float volume = 1)
    {
        // The index becomes the resource name as text, so 3 loads "Audio/3". PlayOneShot lets
        // sounds overlap and leaves soundSource.clip unchanged.
        soundSource.PlayOneShot(Resources.Load<AudioClip>("Audio/" + index), volume);
    }

    public void PlayMusic(int index, bool loop)
    {
        // Setting the clip and calling Play restarts the music from its beginning, even when the
        // same index is already playing.
        musicSource.clip = Resources.Load<AudioClip>("Audio/" + index);
        musicSource.loop = loop;
        musicSource.Play();
    }

    public void ChangeSoundVolume(float volume)
    {
        soundSource.volume = volume;
    }

    public void ChangeMusicVolume(float volume)
    {
        musicSource.volume = volume;
    }

    protected override void UnInit()
    {
    }
}
