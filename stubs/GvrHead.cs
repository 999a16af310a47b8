// Stand-in for the Google VR SDK's head tracker (a headset device): only the flag the scripts set.
public class GvrHead : UnityEngine.MonoBehaviour
{
    public bool trackRotation = true;
}
