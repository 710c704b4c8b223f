/*
 * Drives the pause panel tagged LevelExit. Start freezes and pauses the game through the Manager's
 * PauseResume, mutes all audio, turns car sound off and sets the shared isGamePaused flag. Start
 * runs for each object that carries this script, and its name checks give btn_Cancel and
 * btn_Restart extra setup. Each handler restores Time.timeScale and audio from the player's
 * settings, then resumes, restarts through the Loading prefab and MenuManager.LoadScene, or goes
 * home. BtnOnClick dispatches on the clicked object's name and loads scenes directly instead.
 */
using UnityEngine;
using soomla;
public class LevelExitListener : MonoBehaviour {

	private GameObject manager;

	void Start () {
		manager = GameObject.FindWithTag("Manager");
		if (gameObject.name.Equals ("btn_Cancel")) {
			SingeltonBase<SubMenuManager>.Instance.EnableBackground ();
		}
		if (gameObject.name.Equals ("btn_Restart")) {
			SingeltonBase<SoundManager>.Instance.MuteMusic ();
		}
	
		// Freeze and pauseGame here are paired with UnFreeze and resumeGame in the handlers.
		manager.GetComponent<PauseResume> ().Freeze ();
		manager.GetComponent<PauseResume> ().pauseGame ();
		SingeltonBase<SoundManager>.Instance.MuteMusic ();
		SingeltonBase<SoundManager>.Instance.MuteSound ();
		SingletonForScripts<References>.Instance.isGamePaused = true;
		SingeltonBase<SoundManager>.Instance.CarSoundHandling(false);
	}

	/// <summary>
	/// Sound and music come back only as the player's settings allow. The pause panel is
	/// destroyed last, after the unfreeze.
	/// </summary>
	public void OnResumeClick() {
		// Car sound and isGamePaused are restored first, undoing the last steps of Start.
		SingeltonBase<SoundManager>.Instance.CarSoundHandling(true);
		SingletonForScripts<References>.Instance.isGamePaused = false;
		Time.timeScale = 1f;
		if (UserPrefs.isSound) {
			SingeltonBase<SoundManager>.Instance.UnMuteSound ();
		}
		if (UserPrefs.isMusic) {
			SingeltonBase<SoundManager>.Instance.UnMuteMusic ();
		}	
        SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.GAMEPLAY);
        manager.GetComponent<PauseResume> ().UnFreeze ();
        manager.GetComponent<PauseResume> ().resumeGame ();

		Destroy (GameObject.FindWithTag("LevelExit"));
	}
	void SetGameplayState()
	{
		SingeltonBase<GameManager>.Instance.ChangeState(GameManager.GameState.GAMEPLAY);
	}
    /// <summary>
    /// This differs from OnResumeClick in two ways: the panel is destroyed before the state change,
    /// and car sound and isGamePaused stay as Start set them.
    /// </summary>
    public void OnCancelClick() {
        Time.timeScale = 1f;
        if(UserPrefs.isSound){
            SingeltonBase<SoundManager>.Instance.UnMuteSound();
        }
        if (UserPrefs.isMusic){
            SingeltonBase<SoundManager>.Instance.UnMuteMusic();
        }	
        Destroy (GameObject.FindWithTag("LevelExit"));
        SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.GAMEPLAY);
        manager.GetComponent<PauseResume> ().UnFreeze ();
        manager.GetComponent<PauseResume> ().resumeGame ();
    }

    /// <summary>
    /// The engine loop and the other looped sounds are stopped so nothing carries into the reload.
    /// The panel is then destroyed and Loading is shown. The coroutine is started on MenuManager,
    /// so its lifetime belongs to that object rather than to this component.
    /// </summary>
    public void OnRestartClick() {
		Time.timeScale = 1f;
		if (UserPrefs.isSound) {
			SingeltonBase<SoundManager>.Instance.UnMuteSound ();
		}
		if (UserPrefs.isMusic) {
			SingeltonBase<SoundManager>.Instance.UnMuteMusic ();
		}
		SingeltonBase<AdsManager>.Instance.ShowAdOnLevelEnd();
		// This first call passes only the sound state. The GAMEPLAY state follows once loading has
		// started.
		SingeltonBase<GameManager>.Instance.ChangeState (GameManager.SoundState.BUTTONCLICKSOUND);
		SingeltonBase<SoundManager>.Instance.CarEngineLoopStop ();
		SingeltonBase<SoundManager>.Instance.InitClipSoundStop ();
		SingeltonBase<SoundManager>.Instance.StopPoliceRoboLoopedSound ();
        manager.GetComponent<PauseResume> ().UnFreeze ();
        Destroy(GameObject.FindWithTag("LevelExit"));
        Instantiate (Resources.Load("uGUIMenus/Loading"));
        SingeltonBase<MenuManager>.Instance.StartCoroutine (SingeltonBase<MenuManager>.Instance.LoadScene (1f));
        SingeltonBase<GameManager>.Instance.ChangeState (GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.GAMEPLAY);
        setMissionType ();
    }

    /// <summary>
    /// HUD activity is stopped through StopEverything and currentMenu is set to 0 before Plugins
    /// loads. The MAINMENU state change after LoadLevel still runs within this call.
    /// </summary>
    public void OnHomeClick() {
		Time.timeScale = 1f;
		if (UserPrefs.isSound) {
			SingeltonBase<SoundManager>.Instance.UnMuteSound ();
		}
		if (UserPrefs.isMusic) {
			SingeltonBase<SoundManager>.Instance.UnMuteMusic ();
		}	

		if (GameObject.Find("MenuManager")) {
			GameObject.Find("MenuManager").GetComponent<MenuManager> ().isCameraShifted = false;
		}
		SingeltonBase<AdsManager>.Instance.ShowAdOnLevelEnd();
		manager.GetComponent<PauseResume> ().UnFreeze ();
		SingeltonBase<GameManager>.Instance.ChangeState (GameManager.SoundState.NONE);
		SingeltonBase<SoundManager>.Instance.CarEngineLoopStop ();
		SingeltonBase<SoundManager>.Instance.InitClipSoundStop ();
		SingeltonBase<SoundManager>.Instance.StopPoliceRoboLoopedSound ();
        // This is the shared References instance, the same one whose isGamePaused flag Start sets.
        SingletonForScripts<References>.Instance._eventHandlerHUD.StopEverything ();
		SingeltonBase<MenuManager>.Instance.currentMenu = 0;
		Instantiate (Resources.Load("uGUIMenus/Loading"));
		Application.LoadLevel("Plugins");
		SingeltonBase<GameManager>.Instance.ChangeState (GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.MAINMENU);
	}

	/// <summary>
	/// If the object's name matches none of the four checked here, the method only restores time
	/// scale and audio.
	/// </summary>
	public void BtnOnClick() {
		Time.timeScale = 1f;
		if (UserPrefs.isSound) { 
		    SingeltonBase<SoundManager>.Instance.UnMuteSound ();
		}
		if (UserPrefs.isMusic) {
		    SingeltonBase<SoundManager>.Instance.UnMuteMusic ();
		}
        if (gameObject.name.Equals ("btn_Resume") || gameObject.name.Equals ("btn_Cancel")) {
			SingeltonBase<SoundManager>.Instance.CarSoundHandling(true);
			Destroy(GameObject.FindWithTag("LevelExit"));
			SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.GAMEPLAY);
			manager.GetComponent<PauseResume>().UnFreeze();
			manager.GetComponent<PauseResume>().resumeGame();
		} else if (gameObject.name.Equals ("btn_Restart")) {
			SingeltonBase<AdsManager>.Instance.ShowAdOnLevelEnd();
			SingeltonBase<GameManager>.Instance.ChangeState (GameManager.SoundState.BUTTONCLICKSOUND);
			manager.GetComponent<PauseResume> ().UnFreeze ();
			manager.GetComponent<PauseResume>().resumeGame();
			Destroy(GameObject.FindWithTag("LevelExit"));
		    // This restart path loads the Gameplay scene directly, without the Loading prefab or
		    // LoadScene.
		    Application.LoadLevel("Gameplay");
		    SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.GAMEPLAY);
		    setMissionType();
        } else if (gameObject.name.Equals ("btn_Home")) {
			SingeltonBase<AdsManager>.Instance.ShowAdOnLevelEnd();
			manager.GetComponent<PauseResume> ().UnFreeze ();
			SingeltonBase<GameManager>.Instance.ChangeState (GameManager.SoundState.NONE);
			// The Home path reapplies both settings in full, muting whatever is switched off,
			// after the unmute at the top of the method.
			if (UserPrefs.isSound) {
				SingeltonBase<SoundManager>.Instance.UnMuteSound ();
			} else {
				SingeltonBase<SoundManager>.Instance.MuteSound ();
			}	
		
			if (UserPrefs.isMusic) {
				SingeltonBase<SoundManager>.Instance.UnMuteMusic ();
			} else {
				SingeltonBase<SoundManager>.Instance.MuteMusic ();
			}	
		    SingletonForScripts<References>.Instance._eventHandlerHUD.StopEverything();
			Destroy (GameObject.FindWithTag("LevelExit"));
			// The MAINMENU state is set after LoadLevel is called, still within this call.
			Application.LoadLevel ("MenuScene");
			SingeltonBase<GameManager>.Instance.ChangeState (GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.MAINMENU);
		}	
	}
	private void setMissionType(){
	}
}
