/*
 * Moves the player with an on-screen joystick relative to its facing and turns the body and camera
 * from the look axes. Update resets the target rotations from the current transforms before adding
 * look input. FixedUpdate moves the CharacterController with gravity unless the animator's
 * CoverFire flag is set. Touching a Cover trigger sets the Cover flag that PlayerShooting reads.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class WalkMovementManager : MonoBehaviour
{
	
	public Transform currentCamera;
	public SimpleJoystick movementJoystick;
	public UnityEngine.UI.Slider sensitivitySlider;
	
	private CharacterController cc;
	private Animator anim;
	public float XSensitivity = 2f;
	public float YSensitivity = 2f;
	public bool smooth;
	public bool clampVerticalRotation = true;
	public float MinimumX = -90F;
	public float MaximumX = 90F;
	public float smoothTime = 5f;
	public float speed = 7;
	private Vector3 direction = Vector3.zero;
	public Quaternion m_CharacterTargetRot;
	public Quaternion m_CameraTargetRot;


	
	public void Init(Transform character, Transform camera) {
		m_CharacterTargetRot = character.localRotation;
		m_CameraTargetRot = camera.localRotation;
	}
	
	public void LookRotation (Transform character, Transform camera)
	{
		float yRot = CrossPlatformInputManager.GetAxis("Mouse X") * XSensitivity;
		float xRot = CrossPlatformInputManager.GetAxis("Mouse Y") * YSensitivity;
		
		// Yaw goes to the body and pitch to the camera, so only the camera tilts.
		m_CharacterTargetRot *= Quaternion.Euler (0f, yRot, 0f);
		m_CameraTargetRot *= Quaternion.Euler (-xRot, 0f, 0f);
		
		if(clampVerticalRotation) {
			m_CameraTargetRot = ClampRotationAroundXAxis (m_CameraTargetRot);
		}
		if(smooth)
		{
			character.localRotation = Quaternion.Slerp (character.localRotation, m_CharacterTargetRot,
			                                            smoothTime * Time.deltaTime);
			camera.localRotation = Quaternion.Slerp (camera.localRotation, m_CameraTargetRot,
			                                         smoothTime * Time.deltaTime);
		}
		else {
			character.localRotation = m_CharacterTargetRot;
			camera.localRotation = m_CameraTargetRot;
		}
	}
	
	Quaternion ClampRotationAroundXAxis(Quaternion q)
	{
		// Dividing by w makes x equal tan(angle/2); the pitch is clamped in degrees and written
		// back. E.g. x/w of 0.5 gives about 53 degrees, within ±90, so it is kept.
		q.x /= q.w;
		q.y /= q.w;
		q.z /= q.w;
		q.w = 1.0f;
		
		float angleX = 2.0f * Mathf.Rad2Deg * Mathf.Atan (q.x);
		angleX = Mathf.Clamp (angleX, MinimumX, MaximumX);
		q.x = Mathf.Tan (0.5f * Mathf.Deg2Rad * angleX);
		
		return q;
	}
	
	private void RotateView() {
		LookRotation (transform, currentCamera);
	}
	
	void Start ()
	{
		if (PlayerPrefs.HasKey ("Xsens")) {
			XSensitivity = PlayerPrefs.GetInt ("Xsens");
		}
		Init(transform, currentCamera);
		cc = GetComponent <CharacterController> ();
		anim = GetComponent <Animator> ();
	}
	
	void Update () {
		// Calling Init every frame drops the stored targets, so smoothing only blends over one
		// frame's input.
		Init (transform, currentCamera);
		RotateView ();
		
		//движение
		float X = movementJoystick.JoystickPosition.x; 
		float Y = movementJoystick.JoystickPosition.y; 
		// Joystick input is turned into world space and capped at length 1 so diagonals are not
		// faster.
		direction = transform.rotation * new Vector3(X,0,Y);
		if(direction.magnitude > 1)
			direction = direction.normalized;
		anim.SetBool("Walk", false);

		// Strafe needs horizontal input to exceed vertical input by more than 0.1.
		if (Mathf.Abs(X) > Mathf.Abs(Y) && Mathf.Abs(X)-Mathf.Abs(Y) > 0.1) {
			anim.SetBool ("Strafe", true);
		}
		else {
			anim.SetBool ("Strafe", false);
		}
		
		anim.SetFloat ("StrafeSpeed", X);
		anim.SetFloat ("RunSpeed", Y);
	}
	
	void FixedUpdate() {
		// Vertical speed is replaced by one step of gravity each physics frame, not accumulated.
		Vector3 velocity = direction * speed * Time.deltaTime;
		velocity.y = Physics.gravity.y * Time.deltaTime;
		if(!anim.GetBool ("CoverFire")) {
			cc.Move(velocity);
		}
    }

	public void ChangeSensitivity() {
		XSensitivity = sensitivitySlider.value;
		// Stored as a rounded int, so slider fractions are lost on restart.
		PlayerPrefs.SetInt ("Xsens", Mathf.RoundToInt (XSensitivity));
	}

	void OnTriggerStay(Collider other) {
		if (other.tag == "Cover" ) {
			anim.SetBool ("Cover", true);
		}
	}

	void OnTriggerExit(Collider other) {
		if (other.tag == "Cover") {
			anim.SetBool ("Cover", false);
		}
	}
}
