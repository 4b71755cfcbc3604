using UnityEngine;

/// <summary>
/// Plays the game's sounds: Play on the AudioSource of this object, CreSoundClip on an object of
/// its own, which its caller destroys to stop the sound.
/// </summary>
public class Sound_ : MonoBehaviour
{
    public static Sound_ sound;
    public SoundList_ _list;

    void Start()
    {
        sound = this;
    }

    public void Play(AudioClip clip)
    {
        AudioSource As_ = GetComponent<AudioSource>();
        As_.clip = clip;
        As_.loop = false;
        As_.Play();
    }

    public AudioSource CreSoundClip(AudioClip clip, bool loop, float volume)
    {
        GameObject gen = new GameObject("Sound_" + clip.name);
        AudioSource As_ = gen.AddComponent<AudioSource>();
        As_.clip = clip;
        As_.loop = loop;
        As_.volume = volume;
        As_.Play();
        return As_;
    }
}

[System.Serializable]
public class SoundList_
{
    public AudioClip _sound_Sfx_END;
    public AudioClip _sound_Sfx_click;
    public AudioClip _sound_Sfx_Turbo;
}
