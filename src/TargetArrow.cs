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
		Quaternion euler = transform.rotation;
		transform.LookAt(target.transform.position);
		// These are quaternion components, not angles. x comes from the camera, y from the look
		// rotation, and z is zeroed.
		euler.x = walkCamera.rotation.x;
		euler.y = transform.rotation.y;
		euler.z = 0;
		transform.rotation = euler;
	}
}
