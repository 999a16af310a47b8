/*
 * Moves the object back and forth along its local z axis by a fixed step each frame between z1 and
 * z2. Each time it turns around, it flips the sign of its RotateManager's x rotation.
 */
using UnityEngine;

public class RingManager : MonoBehaviour {
    [SerializeField] private float speed, z1, z2;
    [SerializeField] private bool moveRightFlag;
    private RotateManager rotateManager;
	// Use this for initialization
	void Start () {
        rotateManager = GetComponent<RotateManager>();
    }
	
	// Update is called once per frame
	void Update () {
        Tween();
	}

    /// <summary>
    /// The step is applied per frame and not scaled by time, so how fast the object travels depends
    /// on the frame rate.
    /// </summary>
    void Tween()
    {
        if(moveRightFlag)
            transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, transform.localPosition.z + speed);
        else
            transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, transform.localPosition.z - speed);

        if (transform.localPosition.z < z1)
        {
            moveRightFlag = true;
            rotateManager.rot.x = rotateManager.rot.x * -1;
        }
        if (transform.localPosition.z > z2)
        {
            moveRightFlag = false;
            rotateManager.rot.x = rotateManager.rot.x * -1;
        }
    }
}
