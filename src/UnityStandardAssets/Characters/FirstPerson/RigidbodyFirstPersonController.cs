/*
 * Each physics step moves the player's rigidbody from flags that other scripts set: while
 * mobileAccelerFlag is on, the horizontal velocity follows the facing at ForwardSpeed, m_Jump
 * gives one upward kick of JumpForce and clears itself, and lookFlag keeps the body turned toward
 * rootateTarget. Awake records the starting local rotation so that ResetMyRotate can restore it.
 */
using UnityEngine;

namespace UnityStandardAssets.Characters.FirstPerson
{
    public class RigidbodyFirstPersonController : MonoBehaviour
    {
        [System.Serializable]
        public class MovementSettings
        {
            public float ForwardSpeed;
            public float JumpForce;
        }

        //=============Variable section===================
        public MovementSettings movementSettings = new MovementSettings();

        public bool m_Jump;
        public bool mobileAccelerFlag;

        public Transform rootateTarget;
        public bool lookFlag;

        private Quaternion startRotation;
        private Rigidbody body;

        //==============Default function=============

        private void Awake()
        {
            body = GetComponent<Rigidbody>();
            startRotation = transform.localRotation;
        }

        /// <summary>
        /// Moves along forward at ForwardSpeed keeping the vertical speed, jumps once with JumpForce and
        /// faces the target while lookFlag is on.
        /// </summary>
        private void FixedUpdate()
        {
            // Turning comes first so that the move below uses the new facing.
            if (lookFlag)
                transform.LookAt(rootateTarget);

            if (mobileAccelerFlag)
            {
                Vector3 move = transform.forward * movementSettings.ForwardSpeed;
                // Keeping y lets gravity and jumps act: facing (0, 0, 1) at speed 14 with y at -2
                // gives (0, -2, 14).
                body.velocity = new Vector3(move.x, body.velocity.y, move.z);
            }

            if (m_Jump)
            {
                body.velocity = new Vector3(body.velocity.x, movementSettings.JumpForce, body.velocity.z);
                m_Jump = false;
            }
        }

        public void ResetMyRotate()
        {
            transform.localRotation = startRotation;
        }
    }
}
