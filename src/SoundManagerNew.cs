/*
 * Routes game sound requests to three Unity AudioSources: short effects on the sfx source, looping
 * music on the bgm source and looping ambience on the env source. Each sound category is an enum
 * whose values map through a dictionary to an AudioClip. Awake fills the dictionaries once from
 * inspector-assigned clips and starts the first music. The Play methods look up a clip and either
 * fire it as a one-shot or swap the looping clip and play or stop. The dictionaries are null until
 * Awake runs, so no Play call works before it. The mute methods flip flags on the sources
 * directly, and the env source is grouped with effects.
 */
using System.Collections.Generic;
using UnityEngine;

public class SoundManagerNew : SingletonForScripts<SoundManagerNew>
{
    /// <summary>
    /// Only chooses which music Awake starts: true gives main menu music, false gives gameplay
    /// music.
    /// </summary>
    public bool isDualAudio;

    public enum BGM
    { NONE, MAIN_MENU, GAME_PLAY }

    public enum PlayerSound
    { NONE, PLAYER_RUN, PLAYER_JUMP, PLAYER_ATTACK, PLAYER_DEATH, PLAYER_HIT, PLAYER_EAT }

    public enum NPCSound
    { NONE }

    public enum EnvironmentSound
    { NONE, NIGHT_MODE, RAIN_MODE }

    public enum FollySound
    { NONE }

    public enum GameSound
    { NONE, LEVEL_SUCCESS, LEVEL_FAIL, BUTTON_CLICK, COLLECTIBLE, UPGRADE }

    // Shorter version of dictionary for each type of sound effect
    // This will reduce clutter of if-else statements
    // With Type -> Audioclip. Will be referenced to playing the correct audioclip
    private Dictionary<BGM, AudioClip> bgmSounds;
    private Dictionary<PlayerSound, AudioClip> playerSounds;
    private Dictionary<NPCSound, AudioClip> npcSounds;
    private Dictionary<EnvironmentSound, AudioClip> envSounds;
    private Dictionary<FollySound, AudioClip> follySounds;
    private Dictionary<GameSound, AudioClip> gameSounds;

    // Separate audiosources for sfx sounds, background music and environment sounds
    [SerializeField]
    private AudioSource sfxAudioSource,bgmAudioSource,envAudioSource;

    // These are just for reference so that we can plug in the clips manually
    [SerializeField]
    private AudioClip mainMenuMusic, gameplayMusic, NightMode, RainMode;
    [SerializeField]
    private AudioClip playerRun, playerJump, playerAttack, playerDeath, playerHit, playerEat;
    [SerializeField]
    private AudioClip levelSuccess, levelFail, buttonClick, collectible, upgrade;

    /// <summary>
    /// The dictionaries copy the serialized clip values at this point, so clips swapped on the
    /// fields after Awake are not picked up.
    /// </summary>
    private void Awake()
    {
        //Keep the audiosource across the game
        DontDestroyOnLoad(this.gameObject);

        // Always assign the sound references
        AssignSoundReferences();

        // Check if we are using dual audiosources
        if(isDualAudio)
        {
            PlayBGMSound(BGM.MAIN_MENU);
        }
        else
        {
            PlayBGMSound(BGM.GAME_PLAY);
        }
    }
	
	//Assign sound settings 
    private void AssignSoundReferences()
    {
        // Each category starts with NONE mapped to null, so requesting NONE stops a looping source
        // or plays nothing. Every enum value declared above has an entry, so the indexer lookups
        // further down don't throw for them.
        bgmSounds = new Dictionary<BGM, AudioClip>();
        bgmSounds.Add(BGM.NONE, null);
        bgmSounds.Add(BGM.MAIN_MENU, mainMenuMusic);
        bgmSounds.Add(BGM.GAME_PLAY, gameplayMusic);

        playerSounds = new Dictionary<PlayerSound, AudioClip>();
        playerSounds.Add(PlayerSound.NONE, null);
        playerSounds.Add(PlayerSound.PLAYER_RUN, playerRun);
        playerSounds.Add(PlayerSound.PLAYER_JUMP, playerJump);
        playerSounds.Add(PlayerSound.PLAYER_ATTACK, playerAttack);
        playerSounds.Add(PlayerSound.PLAYER_DEATH, playerDeath);
        playerSounds.Add(PlayerSound.PLAYER_HIT, playerHit);
        playerSounds.Add(PlayerSound.PLAYER_EAT, playerEat);
        
        npcSounds = new Dictionary<NPCSound, AudioClip>();
        npcSounds.Add(NPCSound.NONE, null);

        envSounds = new Dictionary<EnvironmentSound, AudioClip>();
        envSounds.Add(EnvironmentSound.NONE, null);
        envSounds.Add(EnvironmentSound.NIGHT_MODE, NightMode);
        envSounds.Add(EnvironmentSound.RAIN_MODE, RainMode);

        follySounds = new Dictionary<FollySound, AudioClip>();
        follySounds.Add(FollySound.NONE, null);

        gameSounds = new Dictionary<GameSound, AudioClip>();
        gameSounds.Add(GameSound.NONE, null);
        gameSounds.Add(GameSound.LEVEL_SUCCESS, levelSuccess);
        gameSounds.Add(GameSound.LEVEL_FAIL, levelFail);
        gameSounds.Add(GameSound.BUTTON_CLICK, buttonClick);
        gameSounds.Add(GameSound.COLLECTIBLE, collectible);
        gameSounds.Add(GameSound.UPGRADE, upgrade);
    }

	//Set Background sound to Game manager settings
    public void SetStateBasedBGM(GameManager.SoundState soundState)
    {
        // Any other SoundState leaves the current music untouched.
        if(soundState.Equals(GameManager.SoundState.MENUSOUND))
        {
            PlayBGMSound(BGM.MAIN_MENU);
        }
        else if(soundState.Equals(GameManager.SoundState.GAMEPLAYSOUND))
        {
            PlayBGMSound(BGM.GAME_PLAY);
        }
    }

    #region Plays Sound with required sound type
    /// <summary>
    /// The clip is replaced and Play is called on every request, so asking again for the music
    /// already playing restarts it from the beginning.
    /// </summary>
    public void PlayBGMSound(BGM sound)
    {
        //Get the type of bgm to play
        AudioClip bgmSoundToPlay = GetBGMSound(sound);
        //Assign the audio clip type to the source
        bgmAudioSource.clip = bgmSoundToPlay;
        //Set the loop settings
        bgmAudioSource.loop = true;
        // A Unity object converts to false when it is null or destroyed. For example,
        // PlayBGMSound(BGM.NONE) sets the clip to null and the source stops. An unassigned
        // inspector field does the same.
        if (bgmAudioSource.clip)
        {
            bgmAudioSource.Play();
        }
        else
        {
            bgmAudioSource.Stop();
        }
    }

    public void PlayPlayerSound(PlayerSound sound)
    {
        AudioClip playerSoundToPlay = GetPlayerSound(sound);
        // PlayOneShot layers the clip over anything already sounding on the sfx source rather than
        // replacing it, so player, NPC and game sounds can overlap.
        sfxAudioSource.PlayOneShot(playerSoundToPlay);
    }

    public void PlayNPCSound(NPCSound sound)
    {
        AudioClip npcSoundToPlay = GetNPCSound(sound);
        sfxAudioSource.PlayOneShot(npcSoundToPlay);
    }

    /// <summary>
    /// Uses the same swap-and-loop pattern as the music, so only one ambience plays at a time.
    /// EnvironmentSound.NONE silences it.
    /// </summary>
    public void PlayEnvironmentSound(EnvironmentSound sound)
    {
        AudioClip envSoundToPlay = GetEnvironmentSound(sound);

        envAudioSource.clip = envSoundToPlay;
        envAudioSource.loop = true;
        if (envAudioSource.clip)
        {
            envAudioSource.Play();
        }
        else
        {
            envAudioSource.Stop();
        }
    }

    public void PlayGameSound(GameSound sound)
    {
        AudioClip gameSoundToPlay = GetGameSound(sound);
        sfxAudioSource.PlayOneShot(gameSoundToPlay);
    }

    #endregion

    #region Get the sound from the dict
    // Retrieves sound from the collection
    private AudioClip GetBGMSound(BGM requiredBGMSound)
    {
        // The indexer throws KeyNotFoundException for any value without an entry. An enum value
        // added without a matching Add in AssignSoundReferences would do this.
        return bgmSounds[requiredBGMSound];
    }

    private AudioClip GetPlayerSound(PlayerSound requiredPlayerSound)
    {
        return playerSounds[requiredPlayerSound];
    }

    private AudioClip GetNPCSound(NPCSound requiredNPCSound)
    {
        return npcSounds[requiredNPCSound];
    }

    private AudioClip GetEnvironmentSound(EnvironmentSound requiredEnvironmentSound)
    {
        return envSounds[requiredEnvironmentSound];
    }

    private AudioClip GetFollySound(FollySound requiredFollySound)
    {
        return follySounds[requiredFollySound];
    }

    private AudioClip GetGameSound(GameSound requiredGameSound)
    {
        return gameSounds[requiredGameSound];
    }
    #endregion

    // Handy functions directly referred to the audiosource
    #region Editing the sound sile of the audio source
    public void MuteAudio()
    {
        // All three sources end up muted, because MuteSFX also covers the env source.
        MuteSFX();
        MuteBGM();
    }

    public void UnMuteAudio()
    {
        UnMuteSFX();
        UnMuteBGM();
    }

    public void MuteSFX()
    {
        // Muting keeps the sources playing silently. After unmuting, loops carry on from their
        // current position instead of restarting.
        sfxAudioSource.mute = true;
        envAudioSource.mute = true;
    }

    public void MuteBGM()
    {
        bgmAudioSource.mute = true;
    }

    public void UnMuteSFX()
    {
        sfxAudioSource.mute = false;
        envAudioSource.mute = false;
    }

    public void UnMuteBGM()
    {
        bgmAudioSource.mute = false;
    }
    #endregion
}
