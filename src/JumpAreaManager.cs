using UnityEngine;

/// <summary>
/// Settings of one jump area, read by PlayerTriggerManager when the player enters it.
/// </summary>
public class JumpAreaManager : MonoBehaviour {
    public float jumpForce;
    public bool lookAtFlag;
    public Transform lookTarget;
    public bool springFlag;
}
