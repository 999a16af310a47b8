/*
 * Reacts to the player entering trigger colliders, picking the action by the other object's name.
 * The race end slows the player to a stop and shows the pointer. A flag plays a sound and adds 100
 * score. A jump area sets the jump force, adds speed, makes the player jump, and can turn the
 * player toward a target and play a spring animation. A look area resets rotation, and a ring
 * plays a sound. All of this goes through the static instances of PlayerManager, VRInputManager,
 * SoundManager and ScoreManager, which must exist before any trigger fires.
 */
using UnityEngine;

public class PlayerTriggerManager : MonoBehaviour {


    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
    void OnTriggerEnter(Collider other)
    {
        // Matching is by exact object name, so a trigger object whose name differs by even one
        // character falls through to default and does nothing.
        switch (other.transform.name)
        {
            case "Race End":
                UnityStandardAssets.Characters.FirstPerson.PlayerManager.instance.StopPlayer();

                VRInputManager.instance.ShowPointer();

                break;

            case "Flag":

                SoundManager.instance.PlaySound(0, "Get Score");

                //===increase score
                ScoreManager.instance.IncreaseScore(100);
                break;

            // The 0.3 speed boost stacks: passing through three jump areas adds 0.9 to forward
            // speed in total.
            case "Jump Area":

                //===controlling jump speed
                UnityStandardAssets.Characters.FirstPerson.PlayerManager.instance.newPlayer.movementSettings.JumpForce = other.GetComponent<JumpAreaManager>().jumpForce;

                //==increasing player speed through jump area
                UnityStandardAssets.Characters.FirstPerson.PlayerManager.instance.newPlayer.movementSettings.ForwardSpeed += 0.3f;

                //===player jump
                UnityStandardAssets.Characters.FirstPerson.PlayerManager.instance.newPlayer.m_Jump = true;

                // Turns the player toward the area's target for 2 seconds, then PreventPlayerLook
                // clears the flag.
                if (other.GetComponent<JumpAreaManager>().lookAtFlag)
                {
                    UnityStandardAssets.Characters.FirstPerson.PlayerManager.instance.newPlayer.rootateTarget = other.GetComponent<JumpAreaManager>().lookTarget ;

                    UnityStandardAssets.Characters.FirstPerson.PlayerManager.instance.newPlayer.lookFlag = true;

                    Invoke("PreventPlayerLook", 2f);
                }
                //====spring animation play through jump area
                if (other.GetComponent<JumpAreaManager>().springFlag)
                {
                    other.transform.GetChild(0).GetComponent<SpringManager>().PlaySpringAnimation();
                }
                break;

            case "Look Area":

                UnityStandardAssets.Characters.FirstPerson.PlayerManager.instance.newPlayer.ResetMyRotate();

                break;

            case "Ring":

                SoundManager.instance.PlaySound(0, "Ring");

                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Called by Invoke 2 seconds after a jump area sets lookFlag. If a second such area is hit
    /// within that time, the first scheduled call still runs and clears the flag before the second
    /// one's 2 seconds are up.
    /// </summary>
    private void PreventPlayerLook()
    {
        UnityStandardAssets.Characters.FirstPerson.PlayerManager.instance.newPlayer.lookFlag = false;
    }
}
