using UnityEngine;



/// <summary>
/// Copies the shared skybox material onto this object's Skybox component at start.
/// </summary>
public class MaterialFixer : MonoBehaviour
{
    //==============Default Function===============================
    // Use this for initialization
    void Start()
    {
        // Needs a Skybox on this object and a MaterialData in the scene whose Awake has already
        // run.
        gameObject.GetComponent<Skybox>().material = MaterialData.instance.skyBoxMat;
    }

    // Update is called once per frame
    void Update()
    {

    }
}
