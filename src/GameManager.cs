using UnityEngine;

public class GameManager : MonoBehaviour {
    [SerializeField]
    private GameObject[] levels;
    public static GameManager instance;   //===access that script from all clases
    private void Awake () {
        instance = this;
    }

    /// <summary>
    /// Shows the level of that name and hides the others, then joins the shown level's score text.
    /// </summary>
    public void LoadLevel (string levelName) {
        foreach (GameObject level in levels)
            level.SetActive(level.name == levelName);
        ScoreManager.instance.AssignMyScoreText();
    }
}
