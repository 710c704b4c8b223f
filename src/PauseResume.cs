/*
 * Freeze sets Time.timeScale to zero and locks the active control set (car controls when
 * References.isTransformed, otherwise robot controls). UnFreeze restores a scale of 1 and unlocks
 * them. pauseGame and resumeGame set only the flag, apart from the time scale.
 */
using UnityEngine;

/// <summary>
/// Stops and restarts play and the HUD controls, and keeps References.isGamePaused.
/// </summary>
public class PauseResume : MonoBehaviour
{
    public void Freeze()
    {
        Time.timeScale = 0f;
        SetControlsInteractable(false);
    }

    public void UnFreeze()
    {
        Time.timeScale = 1f;
        SetControlsInteractable(true);
    }

    void SetControlsInteractable(bool value)
    {
        References references = SingletonForScripts<References>.Instance;
        CanvasGroup controls = references.isTransformed ? references.carControlles : references.roboControlles;
        // A hidden group (alpha 0) stays non-interactive on resume, so unfreezing cannot wake
        // controls that are not shown.
        controls.interactable = value && controls.alpha > 0;
        controls.blocksRaycasts = controls.interactable;
    }

    public void pauseGame()
    {
        SingletonForScripts<References>.Instance.isGamePaused = true;
    }

    public void resumeGame()
    {
        SingletonForScripts<References>.Instance.isGamePaused = false;
    }
}
