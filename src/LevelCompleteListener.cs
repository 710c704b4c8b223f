/*
 * Runs when the level-complete screen appears. It stops the player's run animation, sets
 * Variables.isLevelComplete, may raise the unlock count, saves, logs an analytics event, freezes
 * the game through the Manager object's PauseResume and sets Time.timeScale to 0. Each button
 * handler undoes that pause before leaving: Home loads the Plugins scene in the main-menu state,
 * Retry and Next show the Loading prefab and load gameplay through MenuManager.LoadScene, and
 * Close only unfreezes and resumes. Every handler uses the Manager object that Start caches.
 */
using soomla;
using UnityEngine;
using UnityEngine.UI;

public class LevelCompleteListener : MonoBehaviour {
	/// <summary>
	/// This is the object tagged Manager, looked up once in Start. Every handler reads its
	/// PauseResume component, so the scene needs an object with that tag.
	/// </summary>
	private GameObject manager;

	public Button btnNext;
	public Button btn_Home;
	public Button btn_retry;

	void Start () {
		// The Animator check covers a player without one. Setting RunSpeed to 0 halts the run
		// animation while the screen shows.
		if (SingletonForScripts<References>.Instance.player.GetComponent<Animator>()) {
			SingletonForScripts<References>.Instance.player.GetComponent<Animator>().SetFloat("RunSpeed", 0);
		}
		manager=GameObject.FindWithTag("Manager");
		Variables.isLevelComplete = true;

        SingeltonBase<SoundManager>.Instance.CarSoundHandling(false);
        // The first entry goes up only when the finished level is the highest unlocked one and is
        // not the last, index 23. Example: currentLevel 5 with an entry of 6 gives 7, while
        // replaying level 2 leaves the entry at 6.
        if (UserPrefs.unlockLevelsArrays[0] == UserPrefs.currentLevel + 1 && UserPrefs.currentLevel < 23) {
			UserPrefs.unlockLevelsArrays [0] = UserPrefs.unlockLevelsArrays [0] + 1;
		}
		SingeltonBase<SoundManager>.Instance.CarSoundHandling(false);

		UserPrefs.Save();

        // The level is logged as a 1-based number, so index 5 is reported as 6.
        SingeltonBase<GAManager>.Instance.LogDesignEvent("Gameplay:LevelComplete:" + (UserPrefs.currentLevel + 1));

        manager.GetComponent<PauseResume>().Freeze();

		// Index 23 is the final level, so Next is hidden and Home and Retry are moved into its
		// space.
		if (UserPrefs.currentLevel == 23) {
            btnNext.gameObject.SetActive (false);
			btn_Home.transform.GetComponent<RectTransform>().anchoredPosition = new Vector2 (-163f, 55f);
            btn_retry.transform.GetComponent<RectTransform>().anchoredPosition = new Vector2 (159f, 55f);
		}

		if(UserPrefs.isSound){
			SingeltonBase<SoundManager>.Instance.muteMusicExceptEffectSource();
		}

		// A timeScale of 0 stops time-scaled updates. Every handler below sets it back to 1 before
		// leaving the screen.
		Time.timeScale = 0f;
		SingeltonBase<SoundManager>.Instance.CarEngineLoopStop();
		SingeltonBase<SoundManager>.Instance.InitClipSoundStop();
		SingeltonBase<SoundManager>.Instance.StopPoliceRoboLoopedSound();
	}

	/// <summary>
	/// The camera-shift flag is cleared only if a MenuManager object exists. currentMenu is set to
	/// 0 before the Plugins scene loads.
	/// </summary>
	public void onHomeBtnClick(){
		if(UserPrefs.isSound){
			SingeltonBase<SoundManager>.Instance.UnMuteSound();
		}
		if(UserPrefs.isMusic){
			SingeltonBase<SoundManager>.Instance.UnMuteMusic();
		}
		if (GameObject.Find("MenuManager")) {
			GameObject.Find("MenuManager").GetComponent<MenuManager> ().isCameraShifted = false;
		}

		manager.GetComponent<PauseResume> ().UnFreeze ();
		Time.timeScale = 1f;
        SingeltonBase<MenuManager>.Instance.currentMenu = 0;
        SingeltonBase<AdsManager>.Instance.ShowAdOnLevelEnd();
        SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.MAINMENU);
        Instantiate (Resources.Load("uGUIMenus/Loading"));
		Application.LoadLevel ("Plugins");
	}

	/// <summary>
	/// The level indices are left as they are, so LoadScene reloads the same level. It gets 1f here
	/// and 0f on the Next path.
	/// </summary>
	public void onRetryBtnClick(){
        if (UserPrefs.isSound){
			SingeltonBase<SoundManager>.Instance.UnMuteSound();
		}
		if(UserPrefs.isMusic){
            SingeltonBase<SoundManager>.Instance.UnMuteMusic();
		}	
		manager.GetComponent<PauseResume> ().UnFreeze ();
		Time.timeScale = 1f;
        SingeltonBase<AdsManager>.Instance.ShowAdOnLevelEnd();
        Instantiate (Resources.Load("uGUIMenus/Loading"));
		setMissionType ();
		SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND,GameManager.GameState.LOADING);
		StartCoroutine (SingeltonBase<MenuManager>.Instance.LoadScene (1f));
	}

	public void onNextBtnClick(){
		// Finishing level index 3 or 4 marks the tutorial done. Save runs only when the flag
		// actually changes.
		if(UserPrefs.currentLevel == 4 || UserPrefs.currentLevel == 3){
			if(!UserPrefs.isTutorialFinished){
				UserPrefs.isTutorialFinished = true;
				UserPrefs.Save();
			}
		}

		if (UserPrefs.isSound){
			SingeltonBase<SoundManager>.Instance.UnMuteSound();
		}
		if(UserPrefs.isMusic){
			SingeltonBase<SoundManager>.Instance.UnMuteMusic();
		}	
		manager.GetComponent<PauseResume> ().UnFreeze ();
		Time.timeScale = 1f;
        SingeltonBase<AdsManager>.Instance.ShowAdOnLevelEnd();
        Instantiate (Resources.Load("uGUIMenus/Loading"));
		NextLevel ();
	}

	/// <summary>
	/// This only unfreezes and resumes, with no scene change.
	/// </summary>
	public void onCloseBtnClick(){
		if (UserPrefs.isSound) {
            SingeltonBase<SoundManager>.Instance.UnMuteSound();
		}

		manager.GetComponent<PauseResume> ().UnFreeze();
		manager.GetComponent<PauseResume> ().resumeGame();
		if (UserPrefs.isMusic) {
            SingeltonBase<SoundManager>.Instance.UnMuteMusic();
		}
        Time.timeScale = 1f;
	}

	/// <summary>
	/// At index 23 the next episode's flag is set, the level resets to 0, and gameplay reloads. If
	/// currentEpisode is not below the array length, the main menu loads instead. Otherwise the
	/// index goes up by one, for example 7 to 8, and LoadScene(0f) starts that level.
	/// </summary>
	private void NextLevel(){
		if (UserPrefs.currentLevel + 1 >= 24) {
			if (UserPrefs.currentEpisode < UserPrefs.unlockLevelsArrays.Length) {
				UserPrefs.episodeUnlockArray [UserPrefs.currentEpisode] = true;
				UserPrefs.currentLevel = 0;
			    UserPrefs.Save ();
				setMissionType ();
                SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.GAMEPLAY);
                StartCoroutine (SingeltonBase<MenuManager>.Instance.LoadScene (0f));			
			} else {
                SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.MAINMENU);
                Application.LoadLevel ("MenuScene");
			}
		} else {
			if(UserPrefs.currentLevel < 23){
				UserPrefs.currentLevel++;
			}
			setMissionType ();
            SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.GAMEPLAY);
            StartCoroutine (SingeltonBase<MenuManager>.Instance.LoadScene (0f));

		}
	}

	private void LevelOfNextEp(){
		if(UserPrefs.currentLevel < 23){
			UserPrefs.currentLevel++;
		}
		if (SingeltonBase<MenuManager>.Instance.isVehicleMenuPresent) {
            SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND,GameManager.GameState.VEHICLESELECTIONMENU);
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
