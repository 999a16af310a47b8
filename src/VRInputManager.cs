/*
 * Runs menu selection in VR: while a collider stays in a named button's trigger, a fill image
 * grows, and when it is full the button's action runs. Actions load levels through GameManager,
 * reload the scene or go to the login scene. Level starts fade a black image in, reset the camera,
 * then fade it out and start the race.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Characters.FirstPerson;
using UnityEngine.SceneManagement;
using UnityEngine.XR;

public class VRInputManager : MonoBehaviour {
    #region Serializable
    [SerializeField]
    private Image blackImage;
    [SerializeField]
    private Transform playerCam;
    #endregion
    [SerializeField]
    private Image inputImage;
    public bool cookHangFlag;
    [SerializeField]
    private GameObject lockObj;
    public static VRInputManager instance;
    [SerializeField]
    private string currentLevel;
    private void Awake () {
        instance = this;
    }
    void Start () {
        inputImage.fillAmount = 0;
        // The lock object is hidden once the UpDownLevel preference is 1, the same check the Slope
        // button uses.
        if ( PlayerPrefs.GetInt ( "UpDownLevel" ) == 1 ) lockObj.SetActive ( false );

    }
    void Update () {
	}

	/// <summary>
	/// At 0.01 per call, a button needs 100 stay calls in a row to fire, because OnTriggerExit
	/// clears the progress.
	/// </summary>
	private void OnTriggerStay(Collider other) {
		switch (other.transform.name)
		{
            case "Forward Button":
                inputImage.fillAmount += 0.01f;
                break;


            case "Slope Button":
                inputImage.fillAmount += 0.01f;
                break;


            case "Loop Button":

                inputImage.fillAmount += 0.01f;
                break;
            case "Restart Button":


                inputImage.fillAmount += 0.01f;

                break;
            case "Home Button":
                inputImage.fillAmount += 0.01f;
                break;
            case "Start Game Button":
                inputImage.fillAmount += 0.01f;
                break;

        }
      
      
            // After firing, the fill is cleared and the pointer child is hidden until ShowPointer
            // turns it back on.
            if (inputImage.fillAmount >= 1)
            {
                ChangeName(other.transform);
                inputImage.fillAmount = 0f;
                inputImage.transform.GetChild(0).gameObject.SetActive(false);
            
			}
		
	}
	

	private void OnTriggerExit(Collider other) {
		inputImage.fillAmount = 0f;
	}
	/// <summary>
	/// Records the button name and runs its action, then appends " Selected", so the renamed button
	/// matches no case in either switch.
	/// </summary>
	private void ChangeName (Transform tran) {
          
        currentLevel = tran.name;
      
        switch (tran.name)
        {
            case "Forward Button":

                // Starts the fade to black after 0.1 seconds, repeating every 0.007 seconds, while
                // the level loads.
                InvokeRepeating("OpenBlackImage", 0.1f, 0.007f);

                GameManager.instance.LoadLevel("Level 1");
                break;



            case "Slope Button":
                // Without the UpDownLevel unlock, the slope button leaves VR for the login scene
                // instead of loading Level 2.
                if (PlayerPrefs.GetInt("UpDownLevel") == 1)
                {
                    InvokeRepeating("OpenBlackImage", 0.1f, 0.007f);
                    GameManager.instance.LoadLevel("Level 2");
                }
                else
                {
                    SceneManager.LoadScene ( "Login Scene" );
                    XRSettings.enabled = false;
                }
                break;


            case "Loop Button":
                InvokeRepeating("OpenBlackImage", 0.1f, 0.007f);
                break;
            case "Start Game Button":
                InvokeRepeating("OpenBlackImage", 0.1f, 0.007f);
                break;
            case "Home Button":
                SceneManager.LoadScene(SceneManager.GetActiveScene().name);
                
                break;
            case "Restart Button":

        SceneManager.LoadScene ( SceneManager.GetActiveScene().name );
                
                break;
        }

      
          tran.name+=" Selected";

    }

    /// <summary>
    /// Each call adds 0.01, so about 100 calls fill the screen. Head tracking then stops, the
    /// camera rotation is reset to identity, the second music track plays, and the fade-out begins
    /// one second later.
    /// </summary>
    private void OpenBlackImage () {

        blackImage.fillAmount += 0.01f;
        if (blackImage.fillAmount >= 1)
        {
            playerCam.GetComponent<GvrHead>().trackRotation = false;
            playerCam.localRotation = new Quaternion(0f, 0f,0f,1f);
            CancelInvoke("OpenBlackImage");
            
			InvokeRepeating("CloseBlackImage", 1f, 0.007f);
			SoundManager.instance.PlayMusic(1);
		}
		
    }
    private void CloseBlackImage () {

        blackImage.fillAmount -= 0.01f;
      
        // Once the image is fully clear, the race starts and the repeating fade-out stops.
        if (blackImage.fillAmount <= 0)
        {
            
			UnityStandardAssets.Characters.FirstPerson.PlayerManager.instance.StartRace();

			CancelInvoke("CloseBlackImage");
        }
        
    }
   public void ShowPointer () {
        inputImage.transform.GetChild(0).gameObject.SetActive(true);
    }
}
