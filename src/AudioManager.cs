/*
 * Music and sound effects of the mini games. Clips are loaded by name from Resources/Audio and
 * cached; a missing clip plays nothing. The object is created on first use
 * and kept across scene loads, so the mute switches and the music outlive the scene.
 */
using System.Collections.Generic;
using UnityEngine;

public class AudioManager : Singleton<AudioManager>
{
    /// <summary>
    /// Set by PlayBGM before the mute check, so OnClickBGM can tell whether any track has been
    /// chosen.
    /// </summary>
    public string CurrentBGM;

    private AudioSource bgmSource;
    private List<AudioSource> effectSources = new List<AudioSource>();
    private Dictionary<string, AudioClip> clips = new Dictionary<string, AudioClip>();

    private bool muteBGM;
    private bool muteEffect;
    private bool muteVoice;

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// The clip is assigned even while music is muted, so a later unmute through OnClickBGM starts
    /// this track.
    /// </summary>
    public void PlayBGM(string name)
    {
        CurrentBGM = name;
        AudioSource source = GetBGMSource();
        source.clip = LoadClip(name);
        if (!muteBGM)
        {
            source.Play();
        }
    }

    public void PlayEffect(string name, bool loop = false)
    {
        if (muteEffect)
        {
            return;
        }

        // The first idle source is reused; another is added only when all are busy.
        AudioSource source = null;
        foreach (AudioSource effect in effectSources)
        {
            if (!effect.isPlaying)
            {
                source = effect;
                break;
            }
        }
        if (source == null)
        {
            source = gameObject.AddComponent<AudioSource>();
            effectSources.Add(source);
        }

        source.clip = LoadClip(name);
        // Set on every call because a reused source may still carry loop from an earlier effect.
        source.loop = loop;
        source.Play();
    }

    /// <summary>
    /// Only pooled effect sources are stopped; the music source is separate, so background music
    /// keeps playing.
    /// </summary>
    public void StopAllEffectAndVoice()
    {
        foreach (AudioSource effect in effectSources)
        {
            effect.Stop();
        }
    }

    public bool IsMuteBGM()
    {
        return muteBGM;
    }

    public bool IsMuteEffect()
    {
        return muteEffect;
    }

    public bool IsMuteVoice()
    {
        return muteVoice;
    }

    public void OnClickBGM()
    {
        muteBGM = !muteBGM;
        AudioSource source = GetBGMSource();
        // Stop rewinds the source, so unmuting restarts the track from its beginning; with no
        // track chosen yet, unmuting plays nothing.
        if (muteBGM)
        {
            source.Stop();
        }
        else if (!string.IsNullOrEmpty(CurrentBGM))
        {
            source.Play();
        }
    }

    public void OnClickEffect()
    {
        muteEffect = !muteEffect;
        if (muteEffect)
        {
            StopAllEffectAndVoice();
        }
    }

    public void OnClickVoice()
    {
        muteVoice = !muteVoice;
    }

    private AudioSource GetBGMSource()
    {
        // Created once on first use and set to loop, so every track played through it repeats.
        if (bgmSource == null)
        {
            bgmSource = gameObject.AddComponent<AudioSource>();
            bgmSource.loop = true;
        }
        return bgmSource;
    }

    private AudioClip LoadClip(string name)
    {
        AudioClip clip;
        // Failed loads are not cached, so a missing name goes to Resources again on every call and
        // returns null.
        if (!clips.TryGetValue(name, out clip))
        {
            clip = Resources.Load<AudioClip>("Audio/" + name);
            if (clip != null)
            {
                clips.Add(name, clip);
            }
        }
        return clip;
    }
}
