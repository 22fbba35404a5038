/*
 * Places the camera 7 units back on x and 10 units above the target in Start and stores that
 * offset. Each FixedUpdate then moves the camera toward target plus offset.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
    public Transform target;
    Vector3 offset;
    public float smoothing = 1f;
	// Use this for initialization
	void Start () {
        transform.position = new Vector3(target.position.x - 7, target.position.y + 10, target.position.z);
        offset = transform.position - target.position;

    }

	// Update is called once per frame
	void Update () {
	
	}

    void FixedUpdate()
    {
        Vector3 newPos = target.position + offset;
        // Slerp treats both positions as vectors from the world origin. A step fraction of
        // smoothing × deltaTime, for example 1 × 0.02, covers about 2% of the gap per step.
        transform.position = Vector3.Slerp(transform.position, newPos , smoothing* Time.deltaTime);
    }
}
