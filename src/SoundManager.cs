/*
 * Keeps one SoundManager alive across scene loads and plays clips on four AudioSources: short
 * effects, long effects, a second effect channel and music. Effect calls do nothing while
 * EffectEnable is false, and setting MusicEnable stops or starts the music source at once.
 */
using UnityEngine;


public class SoundManager : MonoBehaviour {
	public static SoundManager instance = null;

    public AudioSource efxSourceLong;
    public AudioSource efxSource;
    public AudioSource musicSource;
    public AudioSource efxSourceChannel2;

    private bool effectEnable = true;
    public bool EffectEnable
    {
        get { return effectEnable; }
        set { effectEnable = value; }
    }


    private bool musicEnable = true;
    public bool MusicEnable
    {
        get { return musicEnable; }
        set
        {
            musicEnable = value;
            if (!musicEnable)
            {
                musicSource.Stop();
            }
            else
            {
                musicSource.Play();
            }
        }
    }
	
	void Awake ()
	{
		// The first instance becomes the shared one, and any later copy destroys its own
		// GameObject, so each scene can hold a SoundManager without doubling it.
		if (instance == null) {
			instance = this;
		} else if (instance != this) {
			Destroy(gameObject);
		}
		DontDestroyOnLoad(gameObject);
	}


    
	public void PlaySingle(AudioClip clip)
    {
        if (EffectEnable)
        {
            // This replaces whatever efxSource is playing, whereas PlaySingle2 keeps a clip that
            // is still playing and drops the new one.
            efxSource.clip = clip;
            efxSource.Play();
        }
	}


    public void PlayLongEffect(AudioClip clip)
    {
        if (EffectEnable)
        {
            efxSourceLong.clip = clip;
            efxSourceLong.Play();
        }
    }

    public void StopLongEffect()
    {
        // Stops are also gated by EffectEnable, so a clip still playing when effects are turned
        // off keeps playing.
        if (EffectEnable)
        {
            efxSourceLong.Stop();
        }
    }

    public void PlaySingle2(AudioClip clip)
    {
        if (efxSource.isPlaying)
        {
            return;
        }
        if (EffectEnable)
        {
            efxSource.clip = clip;
            efxSource.Play();
        }
    }

    public void StopSingle()
    {
        if (EffectEnable)
        {
            efxSource.Stop();
        }
    }

    public void PlayChannel2(AudioClip clip)
    {
        if (EffectEnable)
        {
            efxSourceChannel2.clip = clip;
            efxSourceChannel2.Play();
        }
    }

    public bool Channel2IsPlaying()
    {
        return efxSourceChannel2.isPlaying;
    }

    public void StopChannel2()
    {
        if (EffectEnable)
        {
            efxSourceChannel2.Stop();
        }
    }
}
