/*
 * A scene-surviving singleton that holds the current GameState. A sound state goes straight to
 * SoundManager as a one-shot. A game state change stores the state and, when a SoundManagerNew
 * exists, switches its music for MAINMENU and GAMEPLAY only. The combined overload plays the sound
 * before changing the state. Coin changes go straight into UserPrefs.totalCoins and are not saved
 * here.
 */
using UnityEngine;

/// <summary>
/// Keeps the game state, plays each sound state through SoundManager and lets the music follow the game state.
/// </summary>
public class GameManager : SingeltonBase<GameManager>
{
    /// <summary>
    /// These values index SoundManager.stateSounds, so the order here must match that array.
    /// </summary>
    public enum SoundState
    {
        NONE,
        MENUSOUND,
        GAMEPLAYSOUND,
        BUTTONCLICKSOUND,
        LEVELFAIL,
        POLEFALL,
        ROBODEATH,
        ROCKETEXPLOSION,
        SWITCHWEAPON,
        RIFFLEFIRELOOP,
        BUILDINGCRASH,
        SIEREN,
        HUMANKILLSOUND
    }

    public enum GameState
    {
        MAINMENU,
        LOADING,
        GAMEPLAY,
        LEVELSELECTIONMENU,
        PLAYERSELECTIONMENU,
        VEHICLESELECTIONMENU,
        LEVELSKIP,
        OUTOFCOINS
    }

    public GameState currentGameState = GameState.GAMEPLAY;

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    public GameState GetCurrentGameState()
    {
        return currentGameState;
    }

    public void ChangeState(SoundState soundState)
    {
        SingeltonBase<SoundManager>.Instance.PlayStateSound(soundState);
    }

    public void ChangeState(GameState gameState)
    {
        currentGameState = gameState;
        if (SingletonForScripts<SoundManagerNew>.Instance)
        {
            // Every other state leaves the music as it was.
            if (gameState == GameState.MAINMENU)
            {
                SingletonForScripts<SoundManagerNew>.Instance.SetStateBasedBGM(SoundState.MENUSOUND);
            }
            else if (gameState == GameState.GAMEPLAY)
            {
                SingletonForScripts<SoundManagerNew>.Instance.SetStateBasedBGM(SoundState.GAMEPLAYSOUND);
            }
        }
    }

    public void ChangeState(SoundState soundState, GameState gameState)
    {
        ChangeState(soundState);
        ChangeState(gameState);
    }

    public void AddCoins(int coins)
    {
        UserPrefs.totalCoins += coins;
    }

    public void SubtractCoins(int coins)
    {
        // There is no floor, so 150 taken from 100 leaves -50.
        UserPrefs.totalCoins -= coins;
    }
}
