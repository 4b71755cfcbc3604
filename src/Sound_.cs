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
        AudioSource source = GetComponent<AudioSource>();
        source.clip = clip;
        source.loop = false;
        source.Play();
    }

    public AudioSource CreSoundClip(AudioClip clip, bool loop, float volume)
    {
        GameObject gen = new GameObject("Sound_" + clip.name);
        AudioSource source = gen.AddComponent<AudioSource>();
        source.clip = clip;
        source.loop = loop;
        source.volume = volume;
        source.Play();
        return source;
    }
}

[System.Serializable]
public class SoundList_
{
    public AudioClip _sound_Sfx_END;
    public AudioClip _sound_Sfx_click;
    public AudioClip _sound_Sfx_Turbo;
}
