using UnityEngine;

public class RotateManager : MonoBehaviour {
    public Vector3 rot;

	// Update is called once per frame
	void Update () {
        // Turns by rot each frame, so the spin depends on frame rate.
        transform.Rotate(rot);
	}
}
