/*
 * Runs the in-game tutorial for the first three levels by showing and hiding control buttons and
 * their hint popups. Awake hides every popup and shows the buttons only when the tutorial is
 * already finished. Start then picks the opening step from UserPrefs.currentLevel and activates
 * that level's data object. Each later step goes through ManageTutorials, which records the state
 * and hides the previous step's popup while showing the next. Shooting is gated separately through
 * the player's disableShoot flag after a half-second delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class TutorialManager : MonoBehaviour
{
    [Header("Buttons Reference")]
    public GameObject Joystick;
    public GameObject ShootingJoystick;
    public GameObject SwitchWeaponButton;
    public GameObject JumpAttackButton;
    public GameObject TransformButton;

    [Header("Popup Reference")]
    public GameObject JoystickPopup;
    public GameObject ShootingJoystickPopup;
    public GameObject SwitchWeaponButtonPopup;
    public GameObject SwipePopup;
    public GameObject TransformPopup;
    public GameObject JumpAttackPopup;
    public GameObject NotInRangePopup;

    [Header("Tutorial Data Reference")]
    public GameObject Level1Data;
    public GameObject Level2Data;
    public GameObject Level3Data;
    public GameObject Level4Data;

    [Header("NPC Reference")]
    public GameObject Humans;
    public GameObject TrafficCar;

    bool DisableHumans;

    private void Awake()
    {
        
        EnableAllPopups(false);
        // Awake runs before Start, so the buttons are already hidden when Start shows the first
        // tutorial step.
        if (UserPrefs.isTutorialFinished)
        {
            EnableAllButtons(true);
        }
        else
        {
            EnableAllButtons(false);
        }
    }

    // Use this for initialization
    void Start()
    {
        if (!UserPrefs.isTutorialFinished)
        {
            // Levels 0, 1 and 2 each have an opening step; any other level gets no tutorial here,
            // though the buttons stay hidden from Awake.
            if (UserPrefs.currentLevel.Equals(0))
            {
                ManageTutorials(TutorialState.JOYSTICK_TUTORIAL);
                Level1Data.SetActive(true);
            }
            else if (UserPrefs.currentLevel.Equals(1))
            {
                ManageTutorials(TutorialState.Swipe_Tutorial);
                // Levels 1 and 2 start with the movement joystick hidden.
                EnableJoystick(false);

                Level2Data.SetActive(true);
            }
            else if (UserPrefs.currentLevel.Equals(2))
            {
                ManageTutorials(TutorialState.TRANSFORM);
                Level3Data.SetActive(true);
                EnableJoystick(false);
            }
          
        }
    }

    void SetTutorialState(TutorialState state)
    {
        currentTutorialState = state;
    }

    public void ManageTutorials(TutorialState state)
    {
        SetTutorialState(state);
        switch (state)
        {
            case TutorialState.JOYSTICK_TUTORIAL:
                // Button is null because this step toggles only the movement joystick's popup, not
                // the joystick itself.
                EnableButtonAndPopup(null, JoystickPopup, true);
                break;
            case TutorialState.Shooting_Joystick_TUTORIAL:
                // What this step hides depends on the level: level 0 hides the joystick popup, and
                // level 1 hides the switch-weapon button and its popup. On other levels this step
                // does nothing.
                if (UserPrefs.currentLevel == 0)
                {
                    EnableButtonAndPopup(null, JoystickPopup, false);
                    EnableButtonAndPopup(ShootingJoystick, ShootingJoystickPopup, true);
                    // The coroutine re-enables shooting half a second after the shooting joystick
                    // appears.
                    StartCoroutine(EnableShootingJoyStick(true));
                }
                if (UserPrefs.currentLevel == 1)
                {
                    EnableButtonAndPopup(SwitchWeaponButton, SwitchWeaponButtonPopup, false);
                    EnableButtonAndPopup(ShootingJoystick, ShootingJoystickPopup, true);
                    StartCoroutine(EnableShootingJoyStick(true));
                }

                break;
            case TutorialState.Swipe_Tutorial:
                EnableButtonAndPopup(null, SwipePopup, true);
                break;
            case TutorialState.Switch_Weapon_TUTORIAL:
                EnableButtonAndPopup(null, SwipePopup, false);
                EnableButtonAndPopup(SwitchWeaponButton, SwitchWeaponButtonPopup, true);
                break;
            case TutorialState.Jump_Attack_TUTORIAL:
                EnableButtonAndPopup(ShootingJoystick, ShootingJoystickPopup, false);
                EnableButtonAndPopup(JumpAttackButton, JumpAttackPopup, true);
                break;
            case TutorialState.TRANSFORM:
                EnableButtonAndPopup(TransformButton, TransformPopup, true);
                break;
            // NONE hides the popups but leaves the buttons as they are.
            case TutorialState.NONE:
                EnableAllPopups(false);
                break;
        }
    }

    public void EnableButtonAndPopup(GameObject Button,GameObject Popup,bool value)
    {
        // Button may be null so that only the popup is toggled; Popup must not be null.
        if(Button != null)
        {
            Button.SetActive(value);
        }
        Popup.SetActive(value);
        
    }

    public void EnableButtons(GameObject Button)
    {
        Button.SetActive(true);
    }

    public void EnablePopupNotInRange()
    {
        NotInRangePopup.SetActive(true);
        // Invoke calls HideNotInRange by name after 3 seconds, so renaming that method breaks this
        // without a compile error.
        Invoke("HideNotInRange",3);
    }

    void HideNotInRange()
    {
        NotInRangePopup.SetActive(false);
    }

    public void EnableAllPopups(bool value)
    {

        JoystickPopup.SetActive(value);
        ShootingJoystickPopup.SetActive(value);
        SwitchWeaponButtonPopup.SetActive(value);
        SwipePopup.SetActive(value);
        TransformPopup.SetActive(value);
        JumpAttackPopup.SetActive(value);
    }

    public void EnableAllButtons(bool value)
    {
        ShootingJoystick.SetActive(value);
        // Shooting is enabled or disabled only after the 0.5 second delay, to match the button
        // state.
        StartCoroutine(EnableShootingJoyStick(value));
        JumpAttackButton.SetActive(value);
        SwitchWeaponButton.SetActive(value);
        TransformButton.SetActive(value);
    }

    public void ShowTutorial()
    {
        // This needs a CanvasGroup on this object, and only alpha changes; the group's
        // interactable and blocksRaycasts settings are left as they are.
        GetComponent<CanvasGroup>().alpha = 1;
    }

    public void HideTutorial()
    {
        GetComponent<CanvasGroup>().alpha = 0;
    }


    IEnumerator EnableShootingJoyStick(bool value)
    {
        yield return new WaitForSeconds(.5f);
        if (value)
        {
            
            SingletonForScripts<References>.Instance.player.gameObject.GetComponent<PlayerControllerModified>().disableShoot = false;
        }
        else
        {
            SingletonForScripts<References>.Instance.player.gameObject.GetComponent<PlayerControllerModified>().disableShoot = true;
        }
    }

    public void EnableJoystick(bool value)
    {
        Joystick.SetActive(value);
    }

    /// <summary>
    /// Within this class it is set only by SetTutorialState, at the start of ManageTutorials.
    /// </summary>
    public TutorialState currentTutorialState;

    public enum TutorialState
    {
        NONE,
        JOYSTICK_TUTORIAL,
        Shooting_Joystick_TUTORIAL,
        Switch_Weapon_TUTORIAL,
        Swipe_Tutorial,
        Jump_Attack_TUTORIAL,
        TRANSFORM
    }
}
