/*
 * Keeps a running score, reset in Awake, and writes it to a TextMesh; other code reaches it
 * through the static instance.
 */
using UnityEngine;

public class ScoreManager : MonoBehaviour {
    [SerializeField]
    private int score;
    [SerializeField]
     private TextMesh scoreMesh;
    public static ScoreManager instance;
    private void Awake () {

        score = 0;
        instance = this;

    }
    public  void AssignMyScoreText  () {
        scoreMesh = GameObject.FindWithTag("ScoreText").GetComponent<TextMesh>();
        scoreMesh.text = "Total Score: " + score.ToString();
    }
    private void Update () {

    }
    /// <summary>
    /// scoreMesh must be set, in the inspector or by AssignMyScoreText, before the first call.
    /// </summary>
    public void IncreaseScore (int val) {
        score+=val;
        scoreMesh.text = "Total Score: "+ score.ToString();
    }
    
}
