/*
 * Controls the player's forward speed over a race through a static instance. StartRace unfreezes
 * the rigidbody and ramps speed up by 0.1 every 0.07 seconds until it reaches 14. StopPlayer ramps
 * it down by 0.2 every 0.1 seconds, turns on head rotation tracking once speed falls to 8, and
 * freezes the player at zero.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace UnityStandardAssets.Characters.FirstPerson
{
    public class PlayerManager : MonoBehaviour
    {

        //=============Variable section===================
        [SerializeField] private bool skiSoundFlag = true;
        [SerializeField] private InputField speedInputField;
        [SerializeField] private float speed;
        [SerializeField] private float moveSpeed;

        public RigidbodyFirstPersonController newPlayer;

        public static PlayerManager instance;   //===Access that variable from all clases


        private bool oneTimeActivate;

        public GameObject vrInputManager;



        //==============Default function=============

        private void Awake()
        {
            instance = this;
        }

        void Update()
        {

        }



        public void StartRace()
        {
            speed = 14;

            newPlayer.mobileAccelerFlag = true;

            newPlayer.GetComponent<Rigidbody>().isKinematic = false;

            InvokeRepeating("IncreaseMoveSpeed", 0.5f, 0.07f);
        }

        void IncreaseMoveSpeed()
        {
            newPlayer.movementSettings.ForwardSpeed += 0.1f; 

            // The check uses >= because repeated 0.1 additions drift and may never equal 14
            // exactly. From 0, it takes about 140 ticks, roughly 9.8 seconds after the 0.5 second
            // delay.
            if (newPlayer.movementSettings.ForwardSpeed >= 14f)
                CancelInvoke("IncreaseMoveSpeed");
        }



        public void StopPlayer()
        {
            InvokeRepeating("DecreaseMoveSpeed", 0.5f, 0.1f);
         }

        void DecreaseMoveSpeed()
        {
            newPlayer.movementSettings.ForwardSpeed -= 0.2f;
 
            // Head tracking switches on once speed falls to 8, and the flag keeps it to once.
            if (newPlayer.movementSettings.ForwardSpeed <= 8f && !oneTimeActivate)
            {
                oneTimeActivate = true;
                transform.GetChild(0).GetComponent<GvrHead>().trackRotation = true;

            }

            // Stopping at 0.2 keeps the last step from going negative. For example, from 14, 69
            // steps of 0.2 leave about 0.2, after which speed is zeroed and the body is made
            // kinematic.
            if (newPlayer.movementSettings.ForwardSpeed <= 0.2f)
            {
                newPlayer.movementSettings.ForwardSpeed = 0f;

                newPlayer.GetComponent<Rigidbody>().isKinematic = true;

                vrInputManager.transform.localPosition = new Vector3(0,0,8.82f);

                 CancelInvoke("DecreaseMoveSpeed");
            }
        }
    }
}
