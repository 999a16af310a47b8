using UnityEngine;

using UnityEngine.UI;
using System.Linq;
using UnityEngine.Networking;

using UnityEngine.SocialPlatforms;

/// <summary>
/// Holds the skybox material in one scene object so other scripts can reach it through the static
/// instance.
/// </summary>
public class MaterialData : MonoBehaviour
{
    //===================================Variable Section===================================

    //====skybox material====
    public Material skyBoxMat;


    public static MaterialData instance;    //===access that script from all clases


    //====================================Default Function====================================
    void Awake()
    {
        // Set in Awake so readers in Start, such as MaterialFixer, find it already assigned.
        instance = this;
    }
    // Update is called once per frame
    void Update()
    {

    }
}
