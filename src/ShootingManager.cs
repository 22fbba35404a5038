/*
 * Fires raycast shots for one gun, sends networked damage to the Health found along each ray, and
 * plays the shot sound and tracer effect. Fire is the entry point: it checks reload and cooldown,
 * reloads an empty magazine, and hands shotgun weapons to ShotgunFire, which casts five rays per
 * shot. Both paths spend one round through AmmoCount, which calls Reloading when the magazine runs
 * dry. One cooldown timer serves both as the delay between shots and as the reload wait, and
 * Update clears the flags when their timers expire and passes them to the Animator.
 */
using UnityEngine;

public class ShootingManager : Photon.MonoBehaviour {
	public GameObject muzzleFlashObject;
	public AudioClip bulletShot;
	public bool isReloading;
	public float shotgunBulletsOffset = 0.1f;
	public float bulletsRandomRange = 0.2f;
	private bool isShooting;
	private GunData gunData;
	private FirePoint firePoint;
	private float cooldown;
	private float shootingTimer;
	/// <summary>
	/// Magazine size read once in Start; Reloading refills to this value.
	/// </summary>
	private int fullMagazine;
	private Animator anim;

	void Start () {
		gunData = GetComponent<GunData>();
		fullMagazine = gunData.fullMagazineSize;
		firePoint = GetComponentInChildren<FirePoint>();

		Transform trans = transform;
		// Searches upward starting at the parent, not this object, and stops at the first Animator
		// found.
		while(anim == null && trans.parent) {
			trans = trans.parent;
			anim = trans.GetComponent<Animator>();
		}
	}

	void Update() {
		// Timers are not clamped and may go negative; only their sign is checked.
		shootingTimer -= Time.deltaTime;
		cooldown -= Time.deltaTime;

		if(cooldown <= 0) {
			isReloading = false;
		}
		if(shootingTimer <= 0) {
			isShooting = false;
		}

		anim.SetBool("isShooting", isShooting);
		anim.SetBool("isReloading", isReloading);
	}

	public void ShotgunFire(Transform target) {
		// Called directly, this skips the empty-magazine check and the isShooting flag that Fire
		// sets before calling it.
		if(isReloading || cooldown > 0) return;

		Ray[] ray = new Ray[5];
		Vector3 offset = new Vector3(0, 0, 0);
		// Ray 0 flies straight; rays 1 to 4 are shifted by shotgunBulletsOffset toward -z, +y, +z
		// and -y, a plus-shaped spread, and each ray gets its own random jitter on y and z.
		for (int i = 0; i < ray.Length; i++) {
			if(i == 1) offset = new Vector3(0, 0, -shotgunBulletsOffset);
			if(i == 2) offset = new Vector3(0, shotgunBulletsOffset, 0);
			if(i == 3) offset = new Vector3(0, 0, shotgunBulletsOffset);
			if(i == 4) offset = new Vector3(0, -shotgunBulletsOffset, 0);
			Vector3 random = new Vector3(0, Random.Range(-bulletsRandomRange, bulletsRandomRange), Random.Range(-bulletsRandomRange, bulletsRandomRange));
			if(target == null) {
				ray[i] = new Ray(firePoint.transform.position, anim.gameObject.transform.forward + offset + random);
			}
			else if(target.gameObject.GetComponent<Health>().typeOfEnemy == Health.EnemyTypes.Beast) {
				ray[i] = new Ray(firePoint.transform.position, (target.gameObject.GetComponent<Health>().lastPosition - firePoint.transform.position + offset + random).normalized);
			}
			else {
				ray[i] = new Ray(firePoint.transform.position, (target.gameObject.GetComponent<Health>().lastPosition + target.gameObject.GetComponent<Health>().enemyPosOffset - firePoint.transform.position + offset + random).normalized);
			}

			RaycastHit hit;
			if(Physics.Raycast(ray[i], out hit, gunData.fireRange)) {
				if(hit.collider.tag != null) {
					Transform trans = hit.collider.transform;
					Health hitHealth = trans.GetComponent<Health>();

					// Walks up from the hit collider, so a hit on a child part still finds Health
					// on an ancestor.
					while (hitHealth == null && trans.parent) {
						trans = trans.parent;
						hitHealth = trans.GetComponent<Health>();
					}
					if(hitHealth != null) {
						float distance = Vector3.Distance(ray[i].origin, hit.point);

						// Damage is randomized within 20% either side of base damage and then
						// multiplied by fireRange / distance / 2. With range 40, a pellet at
						// distance 10 doubles it, at 20 leaves it unchanged, and at 40 halves it.
						if(gunData.fireRange > distance) {
							hitHealth.GetComponent<PhotonView>().RPC("TakeDamage", PhotonTargets.All, Random.Range((gunData.damage * 0.8f), (gunData.damage * 1.2f)) * gunData.fireRange / distance * 0.5f);
						}
						else {
							// At or beyond fireRange each pellet deals a flat 20% of the rolled
							// damage.
							hitHealth.GetComponent<PhotonView>().RPC("TakeDamage", PhotonTargets.All, Random.Range((gunData.damage * 0.8f), (gunData.damage * 1.2f)) * 0.2f);
						}
					}
				}
				DoGunFX(hit.point);
			}
			else {
				DoGunFX(Vector3.zero);
			}
		}

		// All five pellets share one cooldown and one round of ammo.
		cooldown = gunData.fireRate;

		AmmoCount();
	}

	public void Fire(Transform target) {
		if(isReloading || cooldown > 0) return;

		// An empty magazine starts a reload instead of a shot, provided a spare magazine remains.
		if(gunData.ammoInMagazine <= 0) {
			if(gunData.amountOfMags >= 1) Reloading();
			return;
		}

		isShooting = true;
		shootingTimer = 0.5f;

		if(gunData.weaponType == GunData.WeaponTypes.Shotgun) {
			ShotgunFire(target);
			return;
		}

		Ray ray;
		Vector3 random = new Vector3(0, Random.Range(-bulletsRandomRange, bulletsRandomRange), Random.Range(-bulletsRandomRange, bulletsRandomRange));
		// With no target the shot goes along the animated body's forward axis without jitter.
		// Beasts are aimed at their last position; other enemies at last position plus
		// enemyPosOffset.
		if(target == null) {
			ray = new Ray(firePoint.transform.position, anim.gameObject.transform.forward);
		}
		else if(target.gameObject.GetComponent<Health>().typeOfEnemy == Health.EnemyTypes.Beast) {
			ray = new Ray(firePoint.transform.position, (target.GetComponent<Health>().lastPosition - firePoint.transform.position + random).normalized);
		}
		else {
			ray = new Ray(firePoint.transform.position, (target.GetComponent<Health>().lastPosition + target.gameObject.GetComponent<Health>().enemyPosOffset - firePoint.transform.position + random).normalized);
		}
		
		RaycastHit hit;
		if(Physics.Raycast(ray, out hit, gunData.fireRange)) {
			if(hit.collider.tag != null) {
				Transform trans = hit.collider.transform;
				Health hitHealth = trans.GetComponent<Health>();
				
				while (hitHealth == null && trans.parent) {
					trans = trans.parent;
					hitHealth = trans.GetComponent<Health>();
				}
				if(hitHealth != null) {
					hitHealth.GetComponent<PhotonView>().RPC("TakeDamage", PhotonTargets.All, Random.Range((gunData.damage * 0.8f), (gunData.damage * 1.2f)));
				}
			}
			DoGunFX(hit.point);
		}
		else { 
			DoGunFX(Vector3.zero);
		}

		cooldown = gunData.fireRate;

		AmmoCount();
	}

	void AmmoCount() {
		gunData.ammoInMagazine--;
		if(gunData.ammoInMagazine <= 0) {
			Reloading();
		}
	}

	public void Reloading() {
		// The magazine refills at once; the wait comes from cooldown, which blocks firing until it
		// reaches zero.
		if(gunData.amountOfMags <= 0) return;
		gunData.amountOfMags--;
		isReloading = true;
		isShooting = false;
		cooldown = gunData.reloadTime;
		gunData.ammoInMagazine = fullMagazine;
		if(gunData.weaponType == GunData.WeaponTypes.Shotgun) anim.SetBool("isShotgun", true);
		else anim.SetBool("isShotgun", false);
	}

	void DoGunFX(Vector3 hitPoint) {
		// A new AudioSource for each shot lets shot sounds overlap; each is destroyed after the
		// clip's length.
		AudioSource gunShot = gameObject.AddComponent<AudioSource>();
		gunShot.PlayOneShot(bulletShot, 0.3f);
		Destroy(gunShot, bulletShot.length);

		float infRange = 30;
		// Vector3.zero means a miss, so a hit exactly at the world origin also draws the miss
		// tracer.
		if(hitPoint != Vector3.zero) {
			GameObject obj = PhotonNetwork.Instantiate(muzzleFlashObject.name, firePoint.transform.position, firePoint.transform.rotation, 0);
			obj.GetComponent<LineRenderer>().useWorldSpace = true;
			obj.GetComponent<LineRenderer>().SetPosition(0, obj.transform.position);
			obj.GetComponent<LineRenderer>().SetPosition(1, hitPoint);
			obj.transform.parent = firePoint.transform;
		}
		else {
			GameObject obj = PhotonNetwork.Instantiate(muzzleFlashObject.name, firePoint.transform.position, firePoint.transform.rotation, 0);
			// On a miss the tracer is drawn in local space, 30 units along the effect's forward
			// axis.
			obj.GetComponent<LineRenderer>().useWorldSpace = false;
			obj.GetComponent<LineRenderer>().SetPosition(0, Vector3.zero);
			obj.GetComponent<LineRenderer>().SetPosition(1, new Vector3(0, 0, infRange));
			obj.transform.parent = firePoint.transform;
		}
	}
}
