using UnityEngine;

public class TargetArrow : MonoBehaviour {
	GameObject scripts;
	GameObject target;
	public Transform walkCamera;

	void Start() {
		scripts = GameObject.FindGameObjectWithTag("Scripts");
	}

	/// <summary>
	/// Needs a "Scripts"-tagged object with CurrentTargetManager and a non-null target every frame.
	/// </summary>
	void Update () {
		target = scripts.GetComponent<CurrentTargetManager>().currentTarget;
		Vector3 euler = transform.rotation.eulerAngles;
		transform.LookAt(target.transform.position);
		// Euler angles: the pitch comes from the camera, the yaw from the look rotation, and the
		// roll is zeroed.
		euler.x = walkCamera.rotation.eulerAngles.x;
		euler.y = transform.rotation.eulerAngles.y;
		euler.z = 0;
		transform.rotation = Quaternion.Euler(euler.x, euler.y, euler.z);
	}
}
