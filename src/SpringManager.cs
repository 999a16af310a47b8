/*
 * Plays the spring sound on the first sound child, then the Spring animation state.
 */
using UnityEngine;


public class SpringManager : MonoBehaviour {

    [SerializeField]
    private Animator animator;
	void Start () {
		
	}
	
	void Update () {
	}

	public void PlaySpringAnimation () {
        SoundManager.instance.PlaySound ( 0 , "Spring" );
		animator.Play("Spring");
	}
}
