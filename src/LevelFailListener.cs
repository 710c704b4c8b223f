/*
 * Handles the level-fail screen. Start turns car sound off, sets Variables.isLevelFail, logs an
 * analytics event with the 1-based level number, mutes music, passes the LEVELFAIL sound state and
 * sets Time.timeScale to 0. Home and Retry leave through the Loading prefab, Close unfreezes and
 * removes the panel tagged LevelFail, and Skip resumes play and hands off to ShowSkipMenu.
 * ShowSkipMenu chooses between loading the next level free, offering a coin skip, reporting too
 * few coins or returning to the menu. NextLevel and LevelOfNextEp advance UserPrefs and load the
 * chosen scene.
 */
using UnityEngine;
using UnityEngine.UI;
using soomla;

public class LevelFailListener : MonoBehaviour {
	/// <summary>
	/// This is the object tagged Manager, found in Start. The Home, Skip and Close handlers use its
	/// PauseResume component.
	/// </summary>
	private GameObject manager;

	void Start () {
        SingeltonBase<SoundManager>.Instance.CarSoundHandling(false);
        manager = GameObject.FindWithTag("Manager");
		Variables.isLevelFail = true;
        SingeltonBase<GAManager>.Instance.LogDesignEvent("Gameplay:LevelFail:" + (UserPrefs.currentLevel + 1));

        SingeltonBase<SoundManager>.Instance.MuteMusic();
        // Only a sound state is passed here, the LEVELFAIL one.
        SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.LEVELFAIL);
        if (UserPrefs.isSound){
            SingeltonBase<SoundManager>.Instance.muteMusicExceptEffectSource();
		}
		Time.timeScale = 0f;
        SingeltonBase<SoundManager>.Instance.CarEngineLoopStop();
        SingeltonBase<SoundManager>.Instance.InitClipSoundStop();
        SingeltonBase<SoundManager>.Instance.StopPoliceRoboLoopedSound();
    }
    public void onHomeBtnClick() {
        if (UserPrefs.isSound) {
            SingeltonBase<SoundManager>.Instance.UnMuteSound();
        }
        if (UserPrefs.isMusic) {
            SingeltonBase<SoundManager>.Instance.UnMuteMusic();
        }
        if (GameObject.Find("MenuManager")){
            GameObject.Find("MenuManager").GetComponent<MenuManager>().isCameraShifted = false;
        }
        manager.GetComponent<PauseResume>().UnFreeze();
        manager.GetComponent<PauseResume>().resumeGame();
        Time.timeScale = 1f;
        SingeltonBase<AdsManager>.Instance.ShowAdOnLevelEnd();
        SingeltonBase<MenuManager>.Instance.currentMenu = 0;
        Destroy(GameObject.FindWithTag("LevelFail"));
        Instantiate(Resources.Load("uGUIMenus/Loading"));
        // LoadLevelAsync begins loading Plugins. The MAINMENU state is set right after it, within
        // this call.
        Application.LoadLevelAsync("Plugins");
        SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.MAINMENU);
    }
    public void onRetryBtnClick() {
        if (UserPrefs.isSound) {
            SingeltonBase<SoundManager>.Instance.UnMuteSound();
        }
        if (UserPrefs.isMusic) {
            SingeltonBase<SoundManager>.Instance.UnMuteMusic();
        }
        SingeltonBase<AdsManager>.Instance.ShowAdOnLevelEnd();
        Destroy(GameObject.FindWithTag("LevelFail"));
        Instantiate(Resources.Load("uGUIMenus/Loading"));
        setMissionType();
        SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.LOADING);
        // The coroutine is started on MenuManager, so its lifetime belongs to that object and not
        // to this component or the destroyed panel. timeScale is restored last, after the load has
        // been scheduled.
        SingeltonBase<MenuManager>.Instance.StartCoroutine(SingeltonBase<MenuManager>.Instance.LoadScene(1f));
        Time.timeScale = 1f;
    }

	public void onSkipBtnClick(){
		if(UserPrefs.isSound){
            SingeltonBase<SoundManager>.Instance.UnMuteSound();
		}
		if(UserPrefs.isMusic){
            SingeltonBase<SoundManager>.Instance.UnMuteMusic();
		}
        manager.GetComponent<PauseResume>().UnFreeze();
        manager.GetComponent<PauseResume>().resumeGame();
        Time.timeScale = 1f;
        // Play resumes before ShowSkipMenu, so whatever panel or scene it picks starts with time
        // running.
        ShowSkipMenu();
	}

	public void onCloseBtnClick(){
        if (UserPrefs.isSound){
            SingeltonBase<SoundManager>.Instance.UnMuteSound();
		}	
		if(UserPrefs.isMusic){
            SingeltonBase<SoundManager>.Instance.UnMuteMusic();
		}	
        manager.GetComponent<PauseResume>().UnFreeze();
        Time.timeScale = 1f;
        Destroy(GameObject.FindWithTag("LevelFail"));
    }

	/// <summary>
	/// Level+1 &gt;= 24 means the index is the last level, 23. There, skipping is
	/// offered only if the next episode exists and is still locked; otherwise play returns to the
	/// menu.
	/// </summary>
	private void ShowSkipMenu(){
		if(UserPrefs.currentLevel+1 >= 24){
			if(UserPrefs.currentEpisode < UserPrefs.unlockLevelsArrays.Length){
                // At the last level, the next episode's flag is at index currentEpisode. If that
                // episode is still locked, the skip is offered.
                if (!UserPrefs.episodeUnlockArray[UserPrefs.currentEpisode]) {
                    SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.LEVELSKIP);
                } else {
                    SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.MAINMENU);
                    Application.LoadLevel("MenuScene");
                }
			}else{
                SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.MAINMENU);
                Application.LoadLevel ("MenuScene");
			}
		}else{			
			// Episodes are 1-based here, so the episode's unlock entry sits at currentEpisode-1.
			// Example: episode 1, level 4, entry 6 gives 5 ≤ 6, so NextLevel runs at no coin cost.
			// With an entry of 4, the coin check runs instead.
			if(UserPrefs.currentLevel+1 <= UserPrefs.unlockLevelsArrays[UserPrefs.currentEpisode-1]){
				NextLevel();
			}else{
                // The fail panel is removed before the skip or out-of-coins state takes over. A
                // player with 200 coins or more is offered the skip.
                Destroy(GameObject.FindGameObjectWithTag("LevelFail"));
                if (UserPrefs.totalCoins >= 200){
                    SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.LEVELSKIP);
				}else{
                    SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.OUTOFCOINS);
                }
			}
		}
	}

	/// <summary>
	/// From ShowSkipMenu this is reached only with currentLevel+1 below 24, so the else branch runs
	/// there: index 7 becomes 8 and LoadScene(0f) starts it. The episode branch sets the next
	/// episode's flag, moves to that episode and resets the level to 0 before saving.
	/// </summary>
	private void NextLevel(){
		if(UserPrefs.currentLevel+1 >= 24){
			if (UserPrefs.currentEpisode < UserPrefs.unlockLevelsArrays.Length) {
				UserPrefs.episodeUnlockArray[UserPrefs.currentEpisode] = true;
				UserPrefs.currentEpisode ++;
				UserPrefs.currentLevel = 0;
				UserPrefs.Save ();		
				// LevelOfNextEp raises currentLevel once more, to 1, after the save.
				LevelOfNextEp ();		
			}else{
                SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.MAINMENU);
                Application.LoadLevel("MenuScene");
			}
		}else{
			UserPrefs.currentLevel ++;
			setMissionType ();
            SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.GAMEPLAY);
            StartCoroutine (SingeltonBase<MenuManager>.Instance.LoadScene (0f));
		}	
	}

	/// <summary>
	/// If MenuManager reports a vehicle menu, MenuScene opens in the vehicle-selection state.
	/// Otherwise the level loads through LoadScene(0f).
	/// </summary>
	private void LevelOfNextEp(){
		UserPrefs.currentLevel ++;
		if (SingeltonBase<MenuManager>.Instance.isVehicleMenuPresent) {
            SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.VEHICLESELECTIONMENU);
            Application.LoadLevel ("MenuScene");	
		} else {
            SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND,GameManager.GameState.GAMEPLAY);
            StartCoroutine (SingeltonBase<MenuManager>.Instance.LoadScene (0f));
		}	
	}


	private void UnlockNextEpisode(){
		if (UserPrefs.currentLevel >= 24) {
			Debug.Log ("Next Episode Unlocked");
			if(UserPrefs.currentEpisode < UserPrefs.unlockLevelsArrays.Length){
				UserPrefs.episodeUnlockArray [UserPrefs.currentEpisode] = true;
				UserPrefs.unlockLevelsArrays [UserPrefs.currentEpisode-1] = 6;
				UserPrefs.unlockLevelsArrays [UserPrefs.currentEpisode] = 1;
				UserPrefs.Save ();
			}
		}
	}
	
	private void setMissionType(){
	}
}
