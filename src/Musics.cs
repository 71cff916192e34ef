using UnityEngine;

/// <summary>
/// Holds the background music. Clip 0 is the menu music, clips 1 to 3 the battle music.
/// </summary>
public class Musics : MonoBehaviour {

    public static Musics THIS;
    [HideInInspector]
    public AudioSource musicAudioSource;

    public AudioClip[] backgroundMusic;

    void Awake () {
        // The first instance keeps THIS, as in FXSounds.
        if (THIS == null)
        {
            THIS = this;
            musicAudioSource = GetComponent<AudioSource>();
        }
    }

    void Start()
    {
        // The saved "Sound" is the volume, as for FXSounds: 1 plays, 0 mutes.
        musicAudioSource.volume = PlayerPrefs.GetInt("Sound");
        musicAudioSource.clip = backgroundMusic[0];
        musicAudioSource.loop = true;
        musicAudioSource.Play();
    }
}
