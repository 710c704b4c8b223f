using System;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
namespace UnityStandardAssets.Characters.ThirdPerson
{
    [RequireComponent(typeof (ThirdPersonCharacter))]
    public class ThirdPersonUserControl : MonoBehaviour
    {
        private ThirdPersonCharacter m_Character; // A reference to the ThirdPersonCharacter on the object
        private Transform m_Cam;                  // A reference to the main camera in the scenes transform

        [HideInInspector]
        public bool useControlles = true;
        private Vector3 m_CamForward;             // The current forward direction of the camera
        private Vector3 m_Move;
        private bool m_Jump;

        private void Start()
        {
            // get the transform of the main camera
            if (SingletonForScripts<References>.Instance != null)
            {
                // If References is missing, m_Cam stays null and FixedUpdate moves along world
                // axes instead of camera axes.
                m_Cam = SingletonForScripts<References>.Instance.sf.transform;



            }
            else
            {
                Debug.LogWarning(
                    "Warning: no main camera found. Third person character needs a Camera tagged \"MainCamera\", for camera-relative controls.", gameObject);
            }

            // get the third person character ( this should never be null due to require component )
            m_Character = GetComponent<ThirdPersonCharacter>();
        }


        private void Update()
        {
            // Once a jump press is seen it is not read again until FixedUpdate uses it, so a press
            // between physics steps is not lost.
            if (!m_Jump && useControlles)
            {
                m_Jump = CrossPlatformInputManager.GetButtonDown("Jump");

                if (m_Jump)
                {
                    if (!UserPrefs.isTutorialFinished)
                    {
                        // A jump during the jump-attack tutorial step moves the tutorial to NONE.
                        if (SingletonForScripts<References>.Instance._tutorialManager.currentTutorialState.Equals(TutorialManager.TutorialState.Jump_Attack_TUTORIAL))
                        {
                            SingletonForScripts<References>.Instance._tutorialManager.ManageTutorials(TutorialManager.TutorialState.NONE);
                        }
                    }
                  
                }
            }
        }


        // Fixed update is called in sync with physics
        private void FixedUpdate()
        {
            // read inputs


            float h = SingletonForScripts<References>.Instance.moveMentJoyStick.position.x;
            float v = SingletonForScripts<References>.Instance.moveMentJoyStick.position.y;
            bool crouch = Input.GetKey(KeyCode.C);

  
            if (SingletonForScripts<References>.Instance._tutorialManager.currentTutorialState.Equals(TutorialManager.TutorialState.JOYSTICK_TUTORIAL) && !UserPrefs.isTutorialFinished)
            {
                // Only positive joystick values count, so pushing just left or down does not leave
                // the joystick step.
                if(h > 0.0f || v > 0.0f)
                {
                    SingletonForScripts<References>.Instance._tutorialManager.ManageTutorials(TutorialManager.TutorialState.Shooting_Joystick_TUTORIAL);
                }
               
            }


            // Input is zeroed after the tutorial check, so the joystick step can still advance
            // while controls are off.
            if (!useControlles)
            {
                h = 0;
                v = 0;
                crouch = false;
            }

            // calculate move direction to pass to character
            if (m_Cam != null)
            {
                // calculate camera relative direction to move:
                m_CamForward = Vector3.Scale(m_Cam.forward, new Vector3(1, 0, 1)).normalized;
                // Camera forward is flattened onto the ground plane, so camera pitch does not tilt
                // or shorten movement.
                m_Move = v*m_CamForward + h*m_Cam.right;
                
            }
            else
            {
                // we use world-relative directions in the case of no main camera
                m_Move = v*Vector3.forward + h*Vector3.right;
        }



            // pass all parameters to the character control script
            m_Character.Move(m_Move, crouch, m_Jump);
            // Cleared after one use so each press gives a single jump.
            m_Jump = false;
        }
    }
}
