/*
 * Drives the player's weapon each frame. It keeps an auto-aim target chosen from visible objects
 * tagged Enemy, turns the body toward it, pins the on-screen crosshair to it, switches between
 * walking and aiming cameras, and fires. Aimed shots raycast from the main camera through Fire and
 * send TakeDamage over Photon to the first Health on the hit object or its parents; hip and cover
 * shots go to the gun's ShootingManager. gunData and shootingManager are fetched again from the
 * children whenever either is missing or weaponChanged is set, and the four timers count down in
 * Update.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using System.Collections.Generic;

public static class RendererExtensions
{
	/// <summary>
	/// Tests the renderer's world bounding box against the camera's six frustum planes, so a box
	/// partly inside counts as visible even when other geometry hides it.
	/// </summary>
	public static bool IsVisibleFrom(this Renderer renderer, Camera camera)
	{
		Plane[] planes = GeometryUtility.CalculateFrustumPlanes (camera);
		return GeometryUtility.TestPlanesAABB(planes, renderer.bounds);
	}
}

public class PlayerShooting : MonoBehaviour {

	public Transform eyesTransform;
	private bool isAiming = false;
	private GameObject crosshair;
	/// <summary>
	/// Seconds until Fire may shoot again; set to gunData.fireRate after each aimed shot.
	/// </summary>
	private float cooldown;
	/// <summary>
	/// Debounce for the AimOn toggle: both aim blocks need it at or below zero and reset it to 0.2
	/// s.
	/// </summary>
	private float aimTimer;
	/// <summary>
	/// Keeps the CoverFire animator flag on for 0.3 s after the last cover-fire input.
	/// </summary>
	private float sitTimer;
	/// <summary>
	/// Grace period of 3 s after a failed line-of-sight check before the target is replaced.
	/// </summary>
	private float targetUnvisibTimer;
	private Animator anim;
	private int animLayer;
	private Ray shootRay;
	private RaycastHit shootHit;
	/// <summary>
	/// Limit for choosing targets and length of the line-of-sight ray in canSeeTarget.
	/// </summary>
	public float distToTarget = 30;
	public float range = 100f;
	public float smoothTime = 2f;
	private GunData gunData;
	private ShootingManager shootingManager;
	private GameObject activeTarget;
	private bool autoAiming = true;
	private Vector3 crosshairStartPos;
	private bool targetVisibility = true;
	public GameObject muzzleFlashObject;
	public AudioClip bulletShot;


	void Start () {
		anim = GetComponent <Animator> ();
		animLayer = anim.GetLayerIndex ("Movement");
		crosshair = GameObject.Find ("Crosshair");
		// Resting screen position of the crosshair, restored whenever there is no target.
		crosshairStartPos = crosshair.transform.position;
	}

	void FixedUpdate() {
	}

	void Update () {

		if (gunData == null || gunData.weaponChanged) {
			gunData = gameObject.GetComponentInChildren<GunData> ();
			shootingManager = gunData.GetComponent <ShootingManager> ();
		}
		
		// sitTimer falls to zero 0.3 s after the last cover-fire frame, which clears CoverFire.
		sitTimer -= Time.deltaTime;
		if (sitTimer <= 0) {
			anim.SetBool ("CoverFire", false);
		}

		cooldown -= Time.deltaTime;
		aimTimer -= Time.deltaTime;
		targetUnvisibTimer -= Time.deltaTime;

		if (activeTarget) {
			// Projects the target's TargetIndicator child into screen pixels each frame so the
			// crosshair tracks it.
			Vector3 target = Camera.main.WorldToScreenPoint(activeTarget.transform.FindChild("TargetIndicator").position);
			crosshair.transform.position = target;
		}
		else {
			crosshair.transform.position = crosshairStartPos;
		}

		// A target whose tag became DiedEnemy is dropped even with auto-aim off; NextTarget only
		// looks at Enemy tags, so it cannot be picked again.
		if (activeTarget && activeTarget.transform.tag == "DiedEnemy") {
			activeTarget = NextTarget(null, distToTarget);
			TurnToTarget(activeTarget);
		}

		//не видно цель
		if (!activeTarget || ! activeTarget.GetComponentInChildren<Renderer>().IsVisibleFrom(Camera.main)){
			if (autoAiming){
				activeTarget = NextTarget(null, distToTarget);
				TurnToTarget(activeTarget);
			}
		}

		//автоприцел
		if (activeTarget && gunData && targetVisibility && targetUnvisibTimer < 0){
			targetVisibility = canSeeTarget(activeTarget, gunData);
			if (!targetVisibility) {
				targetUnvisibTimer = 3;
			}
		}

		// After 3 s without sight a new target is chosen and visibility is assumed again, so the
		// next frame checks it afresh.
		if (!targetVisibility && targetUnvisibTimer < 0 && activeTarget){
			activeTarget = NextTarget(null, distToTarget);
			TurnToTarget(activeTarget); 
			targetVisibility = true;
		}

		if (!isAiming && autoAiming){
			TurnToTarget(activeTarget);
		}

		// Releasing the button cycles to the nearest visible enemy other than the current one.
		if (CrossPlatformInputManager.GetButtonUp("NextTarget") && !isAiming && autoAiming) {
			activeTarget = NextTarget(activeTarget, distToTarget);
			TurnToTarget(activeTarget);
		}

		if (CrossPlatformInputManager.GetButtonDown ("NextTarget") && !autoAiming) {
			autoAiming = true;
			activeTarget = NextTarget(activeTarget, distToTarget);
			TurnToTarget(activeTarget);
		}

		// Clearing the target returns the crosshair to its start and stops retargeting until
		// NextTarget is pressed again.
		if (CrossPlatformInputManager.GetButtonDown("AutoAimOnOff") && autoAiming) {
			autoAiming = false;
			activeTarget = null;
		}

		//наведение
		if (CrossPlatformInputManager.GetButton("AimOn") && aimTimer <= 0 && !isAiming) {
			GetComponent<MyMouseLook> ().enabled = true;
			GetComponent<WalkMovementManager> ().enabled = false;
			transform.FindChild("WalkCamera").gameObject.SetActive(false);
			transform.FindChild("AimCamera").gameObject.SetActive(true);
			crosshair.GetComponent<UnityEngine.UI.Image>().color = new Color(1f, 19/255f, 19/255f, 1f);
			isAiming = true;
			aimTimer = 0.2f;
		}

		// Leaves aim mode. It cannot run in the frame the block above ran, because that block sets
		// aimTimer to 0.2; so holding AimOn flips the mode every 0.2 s.
		if (CrossPlatformInputManager.GetButton("AimOn") && aimTimer <= 0) {
			GetComponent<MyMouseLook> ().enabled = false;
			GetComponent<WalkMovementManager> ().enabled = true;
			transform.FindChild("WalkCamera").gameObject.SetActive(true);
			transform.FindChild("AimCamera").gameObject.SetActive(false);
			// Alpha zero makes the crosshair image transparent outside aim mode.
			crosshair.GetComponent<UnityEngine.UI.Image>().color = new Color(255, 19, 19, 0);
			isAiming = false;
			aimTimer = 0.2f;
		}

		//стрельба
		if (CrossPlatformInputManager.GetButton("Fire1") && isAiming) {
			Fire(Camera.main.transform.position, Camera.main.transform.forward);
		}

		//стрельба в присяди
		if (CrossPlatformInputManager.GetButton("Fire1") && !isAiming  && anim.GetBool("Cover")) {
			sitTimer = 0.3f;
			anim.SetBool("CoverFire", true);

			if (anim.GetCurrentAnimatorStateInfo(animLayer).fullPathHash == Animator.StringToHash("Movement.Fire")) {
				if (gunData == null || gunData.weaponChanged) {
					gunData = gameObject.GetComponentInChildren<GunData> ();
					shootingManager = gunData.GetComponent <ShootingManager> ();
				}
				// ShootingManager gets the target's transform when auto-aim has a target,
				// otherwise null.
				if (activeTarget &&  gunData && autoAiming) {
					Vector3 shootDir = activeTarget.transform.position;
					shootDir.y += 0.5f;
					shootDir = (shootDir - gunData.transform.position)/(shootDir - gunData.transform.position).magnitude;

					float accuracy = 0.01f;
					shootDir.x = Random.Range(shootDir.x - accuracy, shootDir.x + accuracy );
					shootDir.z = Random.Range(shootDir.z - accuracy, shootDir.z + accuracy );

					shootingManager.Fire (activeTarget.transform);
				} else {
					shootingManager.Fire (null);
				}
			}
		}

		//стрельба с хип из гана
		if (CrossPlatformInputManager.GetButton("Fire1") && !isAiming && !anim.GetBool("Cover")) {
			if (gunData == null || gunData.weaponChanged) {
				gunData = gameObject.GetComponentInChildren<GunData> ();
				shootingManager = gunData.GetComponent <ShootingManager> ();
			}

			if (activeTarget &&  gunData && autoAiming) {
				Vector3 shootDir = activeTarget.transform.position;
				shootDir.y += 0.5f;
				shootDir = (shootDir - gunData.transform.position)/(shootDir - gunData.transform.position).magnitude;

				float accuracy = 0.05f;
				shootDir.x = Random.Range(shootDir.x - accuracy, shootDir.x + accuracy );
				shootDir.z = Random.Range(shootDir.z - accuracy, shootDir.z + accuracy );

				shootingManager.Fire (activeTarget.transform);
			} else {
				shootingManager.Fire (null);
			}
		}

		//перезарядка
		if (CrossPlatformInputManager.GetButton ("Reload") && !shootingManager.isReloading && gunData.ammoInMagazine != gunData.fullMagazineSize) {
			shootingManager.Reloading ();
		}
	}


	/// <summary>
	/// LookAt also pitches toward the target's height; zeroing the quaternion's x and z leaves only
	/// y and w, a turn about the vertical axis, so the body stays upright.
	/// </summary>
	void TurnToTarget(GameObject activeTarget){
		if (activeTarget) {
			transform.LookAt(activeTarget.transform.position);
			var oldRot = transform.rotation;
			oldRot.x = 0; oldRot.z = 0;
			transform.rotation = oldRot;
		}
	}

	bool canSeeTarget(GameObject target, GunData gunData) {
		// Objects without Health never count as visible.
		if (target.GetComponent<Health>() == null) {
			return false;
		}

		RaycastHit rayHit;
		Ray enemyRay;
		// Beasts are aimed at their pivot, others at the pivot plus enemyPosOffset.
		if (target.GetComponent<Health>().typeOfEnemy == Health.EnemyTypes.Beast) {
			enemyRay = new Ray (eyesTransform.position, Vector3.Normalize (target.transform.position - eyesTransform.position));
		}
		else {
			enemyRay = new Ray (eyesTransform.position, Vector3.Normalize ((target.transform.position + target.GetComponent<Health>().enemyPosOffset) - eyesTransform.position));
		}
		// True only when the first collider hit within distToTarget belongs to the target or one
		// of its children.
		if (Physics.Raycast(enemyRay, out rayHit, distToTarget)){
			if (rayHit.collider.transform.IsChildOf(target.transform)){
				return true;
			}
		}
		return false;
	}


	/// <summary>
	/// Returns null when no enemy is visible. With no previous target it returns the nearest
	/// visible enemy within distToTarget. Otherwise it returns the nearest other visible enemy, the
	/// only visible enemy when there is just one, or null if the others are out of range.
	/// </summary>
	GameObject NextTarget(GameObject oldActiveTarget, float distToTarget){
		GameObject[] potentialTargets;
		List<GameObject> visibleTargets = new List<GameObject>();
		GameObject closestTarget = null;

		if (gunData == null || gunData.weaponChanged) {
			gunData = gameObject.GetComponentInChildren<GunData> ();
			shootingManager = gunData.GetComponent <ShootingManager> ();
		}

		potentialTargets = GameObject.FindGameObjectsWithTag("Enemy");

		foreach (GameObject target in potentialTargets) {
				if( canSeeTarget(target, gunData) ) {
					visibleTargets.Add (target);
				}
		}

		if (visibleTargets.Count == 0) {
			return null;
		}

		if (oldActiveTarget == null) {
			// The distToTarget parameter shrinks to each accepted distance, so the last pick is
			// the nearest. E.g. limit 30 with enemies at 20, 12, 25: 20 is taken (limit 20), then
			// 12 (limit 12), and 25 is rejected.
			foreach (GameObject target in visibleTargets) {
				if (Vector3.Distance (target.transform.position, transform.position) < distToTarget && canSeeTarget (target, gunData)) {
					closestTarget = target;
					distToTarget = Vector3.Distance (target.transform.position, transform.position);
				}
			}
			if (closestTarget != null) {
				return closestTarget;
			} 
		}

		if (oldActiveTarget != null) {
			// A single visible enemy is returned whatever its range and even if it is the old
			// target.
			if (visibleTargets.Count == 1) {
				return visibleTargets[0];
			}
			// Same shrinking limit, skipping the old target; null if no other visible enemy is
			// inside it.
			foreach (GameObject target in visibleTargets) {
				if (Vector3.Distance (target.transform.position, transform.position) < distToTarget && oldActiveTarget != target) {
					closestTarget = target;
					distToTarget = Vector3.Distance (target.transform.position, transform.position);
				}
			}

			return closestTarget;
		}

		return closestTarget;
	}


	void Fire(Vector3 rayOrigin, Vector3 rayDirection) {

		if (gunData == null || gunData.weaponChanged) {
			gunData = gameObject.GetComponentInChildren<GunData> ();
			shootingManager = gunData.GetComponent <ShootingManager> ();
			if (gunData == null) {
				return;
			}
		}

		// cooldown counts down in Update, giving one shot per gunData.fireRate seconds.
		if(cooldown > 0) {
			return;
		}

		Ray shootRay = new Ray (rayOrigin,rayDirection);
		Vector3 hitPoint;
		Transform hitTransform = FindClosestHitObject (shootRay, out hitPoint);

		if(hitTransform != null) {	
			Health enemyHealth = hitTransform.GetComponent <Health> ();
			// The hit collider may sit on a child, so parents are climbed until a Health is found
			// or the root is reached.
			while(enemyHealth == null  && hitTransform.parent) {
				hitTransform = hitTransform.parent;
				enemyHealth = hitTransform.GetComponent <Health> ();
			}
			if(enemyHealth != null) {
				// The RPC goes to all clients, and each runs TakeDamage on its copy of the enemy.
				enemyHealth.GetComponent<PhotonView>().RPC ("TakeDamage", PhotonTargets.All, gunData.damage);
			}
			DoGunFX (hitPoint);
		}
		else {
			// On a miss the tracer ends 100 units along the camera's forward, measured from the
			// gun.
			hitPoint = gunData.transform.position + Camera.main.transform.forward*100;
			DoGunFX (hitPoint);
		}

		cooldown = gunData.fireRate;
	}

	void DoGunFX(Vector3 hitPoint) {
		AudioSource gunAudio;
		// A new AudioSource for each shot lets shots overlap; each is destroyed once its clip
		// length has passed.
		gunAudio = gameObject.AddComponent<AudioSource> ();
		gunAudio.PlayOneShot (bulletShot, 0.3f);
		Destroy(gunAudio, bulletShot.length);
		// Network-instantiated so other clients see the tracer; its LineRenderer spans muzzle to
		// hitPoint, and parenting to the gun makes it follow.
		GameObject gunLight = PhotonNetwork.Instantiate (muzzleFlashObject.name, gunData.transform.position, gunData.transform.rotation, 0);
		gunLight.GetComponent<LineRenderer> ().SetPosition (0, gunLight.transform.position);
		gunLight.GetComponent<LineRenderer> ().SetPosition (1, hitPoint);
		gunLight.transform.parent = gunData.transform;
	}

	public Transform FindClosestHitObject (Ray ray, out Vector3 hitPoint) {
		// RaycastAll returns hits in no set order, so the loop keeps the smallest distance. Only
		// this object's own transform is skipped, and hitPoint stays Vector3.zero when nothing
		// else is hit.
		RaycastHit[] hits = Physics.RaycastAll (ray, range);

		Transform closestHit = null;
		float distance = 0f;
		hitPoint = Vector3.zero;

		foreach (RaycastHit hit in hits) {
			if (hit.transform != transform) {
				if (closestHit == null || hit.distance < distance) {
					closestHit = hit.transform;
					distance = hit.distance;
					hitPoint = hit.point;
				}
			}
		}
		return closestHit;
	}
}
