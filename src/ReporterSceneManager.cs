using UnityEngine;
using UnityEngine.SceneManagement;
/// <summary>
/// Loads the named scene once, after the set delay from start.
/// </summary>
public class ReporterSceneManager : MonoBehaviour {
    //===============Variable section===============
    [SerializeField] float time;
    [SerializeField] string sceneName;

    //===============Default Function==============
    // Use this for initialization
    void Start () {
        // Time is in seconds; zero loads on the next frame.
        Invoke("LoadScene", time);
    }
	
	// Update is called once per frame
	void Update () {
		
	}

    void LoadScene() {
        SceneManager.LoadScene(sceneName);
    }
}
