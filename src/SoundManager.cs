/*
 * A persistent singleton with separate sources for one-shot effects, a looped state sound, the car
 * engine, an intro clip and music. Every effect call goes through PlayEffect, which skips null
 * arrays, out-of-range indices and empty slots without error. Start applies the saved sound and
 * music settings from UserPrefs. The mute methods set each source's flag rather than stopping it,
 * so loops keep running silently.
 */
using UnityEngine;

/// <summary>
/// Plays the game's effects and loops over its own sources. Music and the effects that SoundManagerNew
/// also plays are muted through SoundManagerNew's sources when one is in the scene.
/// </summary>
public class SoundManager : SingeltonBase<SoundManager>
{
    public AudioSource effectSource;
    public AudioSource loopSource;
    public AudioSource carEngineSource;
    public AudioSource initClipSource;
    public AudioSource musicSource;

    public AudioClip[] otherSounds;
    public AudioClip[] npcSounds;
    public AudioClip[] breakableSounds;
    public AudioClip[] maleDeathSounds;
    public AudioClip[] femaleDeathSounds;
    public AudioClip carEngineClip;
    // One clip for each GameManager.SoundState, indexed by its value.
    public AudioClip[] stateSounds;

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    void Start()
    {
        if (!UserPrefs.isSound)
        {
            MuteSound();
        }
        if (!UserPrefs.isMusic)
        {
            MuteMusic();
        }
    }

    void PlayEffect(AudioClip[] clips, int index)
    {
        // PlayOneShot lets overlapping effects share effectSource without cutting each other off.
        if (clips != null && index >= 0 && index < clips.Length && clips[index])
        {
            effectSource.PlayOneShot(clips[index]);
        }
    }

    public void playOtherSound(int index)
    {
        PlayEffect(otherSounds, index);
    }

    public void playNPCSound(int index)
    {
        PlayEffect(npcSounds, index);
    }

    public void playBreakableSound(int index)
    {
        PlayEffect(breakableSounds, index);
    }

    public void DeathSounds(string gender)
    {
        // Any gender string other than "female", including null, gets the male clips.
        AudioClip[] clips = gender == "female" ? femaleDeathSounds : maleDeathSounds;
        if (clips != null && clips.Length > 0)
        {
            // The int form of Random.Range excludes the maximum, so 3 clips give index 0, 1 or 2.
            PlayEffect(clips, Random.Range(0, clips.Length));
        }
    }

    public void PlayStateSound(GameManager.SoundState state)
    {
        PlayEffect(stateSounds, (int)state);
    }

    public void PlayPoliceRoboLoopedSound(GameManager.SoundState state)
    {
        if (stateSounds != null && (int)state < stateSounds.Length)
        {
            // This replaces whatever loop was playing, since loopSource holds one clip at a time.
            loopSource.clip = stateSounds[(int)state];
            loopSource.loop = true;
            loopSource.Play();
        }
    }

    public void StopPoliceRoboLoopedSound()
    {
        loopSource.Stop();
    }

    public void CarEngineLoop()
    {
        carEngineSource.clip = carEngineClip;
        carEngineSource.loop = true;
        carEngineSource.Play();
    }

    public void CarEngineLoopStop()
    {
        carEngineSource.Stop();
    }

    public void CarSoundHandling(bool play)
    {
        // Effects turned off in settings keep these muted even when play is true; for example,
        // play true with isSound false still mutes.
        bool mute = !play || !UserPrefs.isSound;
        carEngineSource.mute = mute;
        loopSource.mute = mute;
    }

    public void InitClipSoundStop()
    {
        initClipSource.Stop();
    }

    public void MuteMusic()
    {
        // With no SoundManagerNew, musicSource is muted instead; when one exists, musicSource is
        // left as it is.
        if (SingletonForScripts<SoundManagerNew>.Instance)
        {
            SingletonForScripts<SoundManagerNew>.Instance.MuteBGM();
        }
        else
        {
            musicSource.mute = true;
        }
    }

    public void UnMuteMusic()
    {
        if (SingletonForScripts<SoundManagerNew>.Instance)
        {
            SingletonForScripts<SoundManagerNew>.Instance.UnMuteBGM();
        }
        else
        {
            musicSource.mute = false;
        }
    }

    public void MuteSound()
    {
        SetEffectsMute(true);
    }

    public void UnMuteSound()
    {
        SetEffectsMute(false);
    }

    void SetEffectsMute(bool mute)
    {
        // Only the flags change and the sources keep playing, so unmuting brings a loop back
        // partway through its clip.
        effectSource.mute = mute;
        loopSource.mute = mute;
        carEngineSource.mute = mute;
        initClipSource.mute = mute;
        if (SingletonForScripts<SoundManagerNew>.Instance)
        {
            if (mute)
            {
                SingletonForScripts<SoundManagerNew>.Instance.MuteSFX();
            }
            else
            {
                SingletonForScripts<SoundManagerNew>.Instance.UnMuteSFX();
            }
        }
    }

    // Silences the music and the loops, leaving only the effect source to play.
    public void muteMusicExceptEffectSource()
    {
        MuteMusic();
        loopSource.mute = true;
        carEngineSource.mute = true;
        initClipSource.mute = true;
        // Set explicitly so the effect source plays even if sound was muted before.
        effectSource.mute = false;
    }
}
