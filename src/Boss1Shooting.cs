/*
 * Boss turret that picks the nearest player in line of sight, turns its head toward them and fires
 * spinning machine guns and a cannon by raycast, each on its own cooldown. FindTarget writes
 * activeTarget and canSee directly. CantSeeTarget clears canSee and starts a forget timer when
 * something blocks the view, and Update searches again when the target leaves fireRange or stays
 * unseen until that timer runs out. Hits send randomized TakeDamage RPCs to the nearest Health up
 * the hierarchy.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class Boss1Shooting : MonoBehaviour {

    public Transform turretHead; // We need a reference to our head so that we can easily rotate 
    public Transform[] machineGunFirePoints; // We need a reference to where our projectiles will come from
    public Transform cannonFirePoint; // We need a reference to where our projectiles will come from
    public Transform aimSensor;
    public GameObject muzzleFlashObject; //& a muzzleflash prefab
    public AudioClip bulletShot;
    
    public float fireRange = 50f; // in Meters
    public float machineGunDamage = 5f;
    public float cannonDamage = 20f;
    public float turretRotationSpeed = 0.3f;
    public float machineGunFireRate = 0.1f; // in Seconds
    public float cannonFireRate = 2f; // in Seconds
    public float forgetTimer = 3;
    public float mgRotationSpeed = 30;

    public GameObject activeTarget;
    
    Vector3 playerPosOffset = new Vector3(0, 1, 0);
    float mgCooldown;
    float cannonCooldown;
    /// <summary>
    /// Counts down after sight is lost; once it is below zero with canSee still false, Update
    /// searches again.
    /// </summary>
    float memoryCooldown;
    bool canSee;
    Quaternion defaultHeadRotation;

    SettingsManager settings;
    SettingsManager.DifficLevels currentDifficulty;
    NetworkManager.GameModes gameMode;

    void Start() {
        gameMode = GameObject.FindGameObjectWithTag("Scripts").GetComponent<NetworkManager>().gameMode;
        settings = GameObject.FindGameObjectWithTag("Scripts").GetComponent<SettingsManager>();
        defaultHeadRotation = turretHead.localRotation;
        activeTarget = FindTarget(); 
    }

    /// <summary>
    /// Applied once per difficulty change: on Easy, 5 machine-gun damage becomes 1 and killPrice
    /// drops to a third; any other level multiplies damage by 5 and killPrice by 3.
    /// </summary>
    void ChangeDifficulty() {
        if (settings.difficulty == SettingsManager.DifficLevels.Easy) {
            currentDifficulty = SettingsManager.DifficLevels.Easy;
            machineGunDamage *= 0.2f;
            cannonDamage *= 0.2f;
            GetComponent<Health>().killPrice /= 3;
        }
        else {
            currentDifficulty = SettingsManager.DifficLevels.Hardcore;
            machineGunDamage *= 5f;
            cannonDamage *= 5;
            GetComponent<Health>().killPrice *= 3;
        }
    }

    void Update() {
        if (currentDifficulty != settings.difficulty && gameMode != NetworkManager.GameModes.Survival) {
            ChangeDifficulty();
        }

        // All three timers fall every frame and may go negative; a fire method acts only when its
        // own timer is at or below zero, then resets it.
        mgCooldown -= Time.deltaTime;
        cannonCooldown -= Time.deltaTime;
        memoryCooldown -= Time.deltaTime;

        if (activeTarget == null) {
            turretHead.localRotation = Quaternion.Slerp(turretHead.localRotation, defaultHeadRotation, turretRotationSpeed*Time.deltaTime); 
            activeTarget = FindTarget(); 
        }

        else {
            TurnToTarget(activeTarget);
            MachineGunFire();
            CannonFire();
            if (Vector3.Distance(transform.position, activeTarget.transform.position) > fireRange) {
                // The return value is unused because FindTarget assigns activeTarget itself and
                // may leave it null, which is why the check below tests for null again.
                FindTarget();
            }
            if (canSee && activeTarget != null) { 
                CantSeeTarget();
            }
            if (memoryCooldown < 0 && !canSee) {
                FindTarget();
            }
        } 
    }

    void MachineGunFire() {
        if (mgCooldown > 0) {
            return;
        }

        foreach (Transform fPoint in machineGunFirePoints) {
            // Each volley spins the barrel's parent by mgRotationSpeed degrees (30 by default)
            // about its local Z axis.
            fPoint.parent.Rotate(0f, 0f, mgRotationSpeed);
       
            RaycastHit rHit;
            Vector3 tempForward = fPoint.forward; // change forward vector Y axis to prevent going thru the ground
            // Keeps the barrel's horizontal heading but takes the vertical component from the
            // direction toward the target's aim point, so the shot tilts up or down toward the
            // target.
            tempForward.y = Vector3.Normalize(activeTarget.GetComponent<Health>().enemyPosOffset + activeTarget.transform.position - fPoint.position).y;
            Ray ray = new Ray(fPoint.position, tempForward);
            if (Physics.Raycast(ray, out rHit, fireRange)) {
                if (rHit.collider.tag != null ) {
                    Transform target = rHit.collider.transform;
                    Health hitHealth = target.GetComponent<Health>();
                    // Walks up the parents of the hit collider until it finds a Health component,
                    // so hits on child colliders still damage their owner.
                    while (hitHealth == null && target.parent) {
                        target = target.parent;
                        hitHealth = target.GetComponent<Health>();
                    }
                    if (hitHealth != null) {
                        // Damage
                        hitHealth.GetComponent<PhotonView>().RPC("TakeDamage", PhotonTargets.All, UnityEngine.Random.Range(machineGunDamage*0.8f, machineGunDamage*1.2f));
                    }
                }
                // Graphics Things
                DoGunFX(fPoint, rHit.point);
            }
            // Set on every pass with the same value, so all fire points shoot in one call before
            // the next wait.
            mgCooldown = machineGunFireRate;
        }
    }

    void CannonFire() {
        if (cannonCooldown > 0) {
            return;
        }
        
        RaycastHit rHit;
        Vector3 tempForward = cannonFirePoint.forward; // change forward vector Y axis to prevent going thru the ground
        tempForward.y = Vector3.Normalize(activeTarget.GetComponent<Health>().enemyPosOffset + activeTarget.transform.position - cannonFirePoint.position).y;
        Ray ray = new Ray(cannonFirePoint.position, tempForward);
        if (Physics.Raycast(ray, out rHit, fireRange)) {
            if (rHit.collider.tag != null ) {
                Transform target = rHit.collider.transform;
                Health hitHealth = target.GetComponent<Health>();
                while (hitHealth == null && target.parent) {
                    target = target.parent;
                    hitHealth = target.GetComponent<Health>();
                }
                if (hitHealth != null) {
                    // Damage
                    hitHealth.GetComponent<PhotonView>().RPC("TakeDamage", PhotonTargets.All, UnityEngine.Random.Range(cannonDamage*0.8f, cannonDamage*1.2f));
                }
            }
            // Graphics Things
            DoGunFX(cannonFirePoint, rHit.point);
        }
        cannonCooldown = cannonFireRate;
    }

    void DoGunFX(Transform firePoint, Vector3 hitPoint) {
        // Each shot gets its own AudioSource, removed after 0.2 s, so overlapping shots can play
        // at the same time.
        AudioSource audS = gameObject.AddComponent<AudioSource>();
        audS.PlayOneShot(bulletShot, 0.2f);
        Destroy(audS, 0.2f);
        // Spawned for all clients by prefab name; the LineRenderer draws a tracer from the muzzle
        // to the hit point, and parenting it to the fire point keeps it on the barrel.
        GameObject muzzleFX = PhotonNetwork.Instantiate(muzzleFlashObject.name, firePoint.position, firePoint.rotation, 0);
        muzzleFX.GetComponent<LineRenderer>().SetPosition(0, muzzleFX.transform.position);
        muzzleFX.GetComponent<LineRenderer>().SetPosition(1, hitPoint);
        muzzleFX.transform.parent = firePoint;
    }

    GameObject FindTarget() {

        float closest = fireRange;
        GameObject[] possibleTargets;

        possibleTargets = GameObject.FindGameObjectsWithTag("Player");
        activeTarget = null;
        foreach (GameObject possibleTarget in possibleTargets) {
            RaycastHit rHit;
            Ray ray = new Ray(aimSensor.position, Vector3.Normalize(possibleTarget.transform.position + playerPosOffset - aimSensor.position));
            if (Physics.Raycast(ray, out rHit, fireRange)) {
                Debug.DrawLine (ray.origin, rHit.point, Color.green); 
                if (rHit.collider.tag != null) {
                    // Only a hit tagged Player that is nearer than the best so far wins, so an
                    // obstacle in front of a player excludes them; the winner also sets canSee.
                    if (rHit.distance < closest) {
                        if (rHit.collider.tag == "Player") {
                            activeTarget = possibleTarget;
                            closest = rHit.distance;
                            canSee = true;
                        }
                    }
                }
            }
        }
        return activeTarget;

        
    }

    /// <summary>
    /// Runs only while canSee is true, so the forget timer starts once when the view becomes
    /// blocked and does not restart each frame.
    /// </summary>
    void CantSeeTarget() {
        RaycastHit rHit;
        Ray ray = new Ray(aimSensor.position, Vector3.Normalize(activeTarget.transform.position + playerPosOffset - aimSensor.position));
        Debug.DrawLine (ray.origin, activeTarget.transform.position, Color.red);
        if (Physics.Raycast(ray, out rHit, fireRange)) {
            if (rHit.collider.tag != null ) {
                if (rHit.collider.tag != "Player") {
                    canSee = false;
                    memoryCooldown = forgetTimer;
                }
            }
        }
    }

    void TurnToTarget(GameObject activeTarget) {
        //TurnToTarget
        Quaternion currentRot = turretHead.localRotation;
        turretHead.LookAt(activeTarget.transform.position);
        Quaternion tempRot = turretHead.localRotation;
        // Zeroing the x and z components keeps only the turn about the vertical axis, and the
        // Slerp moves a small fraction of the way toward it each frame.
        tempRot.x = 0;
        tempRot.z = 0;
        turretHead.localRotation = Quaternion.Slerp(currentRot, tempRot, turretRotationSpeed*Time.deltaTime);
        
    }
}
