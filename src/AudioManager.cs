using UnityEngine;

/// <summary>
/// The scene's sound and music sources; the settings switches turn them on (volume 1) or off (0).
/// </summary>
public class AudioManager : MonoBehaviour
{
    public AudioSource soundSource;
    public AudioSource soundSource2;
    public AudioSource musicSource;
    public AudioClip gameMusic;
    public AudioClip uiClick;
    public AudioClip levelUp;

    public void PlayGameMusic()
    {
        musicSource.clip = gameMusic;
        musicSource.loop = true;
        musicSource.Play();
    }

    public void PlayUIClick()
    {
        soundSource.PlayOneShot(uiClick);
    }

    public void PlayLevelUpSound()
    {
        soundSource2.PlayOneShot(levelUp);
    }
}
