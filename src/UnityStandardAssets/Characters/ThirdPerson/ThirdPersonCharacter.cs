/*
 * Move is the one entry point and is called with the input vector and flags. It flattens the
 * input, turns at up to m_TurnSpeed degrees per second and drives both animator floats with the
 * same magnitude. On each call it also runs the jump state from a ground ray.
 */
using UnityEngine;

namespace UnityStandardAssets.Characters.ThirdPerson
{
    /// <summary>
    /// Turns the robot toward its move, feeds the Animator's "Move" and "Forward", and jumps when grounded.
    /// isJumping stays true from the jump until the robot lands.
    /// </summary>
    public class ThirdPersonCharacter : MonoBehaviour
    {
        public float m_JumpPower = 8f;
        public float m_TurnSpeed = 360f;
        public float m_GroundCheckDistance = 0.3f;

        public bool isJumping;

        Rigidbody m_Rigidbody;
        Animator m_Animator;

        void Start()
        {
            m_Rigidbody = GetComponent<Rigidbody>();
            m_Animator = GetComponent<Animator>();
        }

        public void Move(Vector3 move, bool crouch, bool jump)
        {
            if (move.magnitude > 1f)
            {
                // Keeps the input length at most 1, so the animator values stay within 0 to 1.
                move.Normalize();
            }
            move.y = 0;
            // LookRotation of a zero vector is invalid, so a still robot keeps its heading.
            if (move != Vector3.zero)
            {
                transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(move), m_TurnSpeed * Time.deltaTime);
            }
            m_Animator.SetFloat("Move", move.magnitude);
            m_Animator.SetFloat("Forward", move.magnitude);

            // The ray starts 0.1 above the pivot and, with the default 0.3 check distance, reaches
            // 0.3 below it.
            bool grounded = Physics.Raycast(transform.position + Vector3.up * 0.1f, Vector3.down, 0.1f + m_GroundCheckDistance);
            if (isJumping)
            {
                // Requiring velocity that is not rising stops the first jump frame from counting
                // as a landing while the ray still touches the ground.
                if (grounded && m_Rigidbody.velocity.y <= 0)
                {
                    isJumping = false;
                    m_Animator.SetBool("OnGround", true);
                }
            }
            else if (jump && grounded)
            {
                isJumping = true;
                m_Rigidbody.velocity = new Vector3(m_Rigidbody.velocity.x, m_JumpPower, m_Rigidbody.velocity.z);
                m_Animator.SetBool("OnGround", false);
            }
        }
    }
}
