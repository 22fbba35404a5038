/*
 * Drives a NavMesh-based enemy through four states: patrolling a loop of waypoints, pausing at
 * random, chasing the nearest visible object tagged "Player", and attacking it once in range. Each
 * frame, Update counts down shared timers and runs the block for the current state; a state can
 * switch mid-frame, so a later block may run in the same frame. SearchTarget and CanSeeTarget cast
 * rays from an eye offset and write canSee, lastSeenPlayerPos, the timers and sometimes
 * currentState directly. Start must run first, since it caches the components, the settings and
 * the game mode that Update reads.
 */
using UnityEngine;


public class HumanoidMovementManager : MonoBehaviour 
{
    /// <summary>
    /// Start overwrites slot 0 with the spawn position, so the array needs at least one element and
    /// the patrol loop always returns to where the agent started.
    /// </summary>
    public Vector3[] waypoints;
    public float walkSpeed = 2f;
    public float runSpeed = 3f;
    public float searchTargetRadius = 100f;
    public float forgetTimer = 15f;
    public float coverForgetTimer = 4f;
    public float stopDistanceToTarget = 30f;
    /// <summary>
    /// Used as an exclusive upper bound of Random.Range(0, stopChance - 1): with 20, values 0..18
    /// are drawn, so a patrolling agent stops with a 1-in-19 chance each frame.
    /// </summary>
    public int stopChance = 20;
    public float reactionTime = 1.5f;


    public AIStates currentState;
    private GunData gunData;
    private ShootingManager shootingManager;
    private GameObject activeTarget;
    private Vector3 posOffset;
    private Vector3 lastSeenPlayerPos;
    private Animator anim;
    private NavMeshAgent nav;
    private Vector3 lastPos;
    private float velocity;
    private int currentWaypoint;
    private bool canSee;
    private float memoryCooldown;
    private float stopTimer;
    private float reactionTimer;
    private float coverCooldown;
    /// <summary>
    /// Set when Attack is entered so that the first pass through the Attack block restarts
    /// reactionTimer, delaying the first shot by reactionTime.
    /// </summary>
    private bool firstShot = true;
    private SettingsManager settings;
    private SettingsManager.DifficLevels currentDifficulty;
    private NetworkManager.GameModes gameMode;


    void Start()
    {
        gameMode = GameObject.FindGameObjectWithTag("Scripts").GetComponent<NetworkManager>().gameMode;
        gunData = GetComponentInChildren<GunData>();
        settings = GameObject.FindGameObjectWithTag("Scripts").GetComponent<SettingsManager>();
        shootingManager = GetComponentInChildren<ShootingManager>();

        posOffset = GetComponent<Health>().enemyPosOffset;
        anim = GetComponent<Animator>();
        nav = GetComponent<NavMeshAgent>();
        nav.speed = walkSpeed;
        lastPos = transform.position;

        activeTarget = SearchTarget();
        waypoints[0] = transform.position;
    }
	


	void Update () 
    {
        // In Survival mode difficulty is never reapplied, so gun damage and kill price keep their
        // starting values.
        if(currentDifficulty != settings.difficulty && gameMode != NetworkManager.GameModes.Survival) //if difficulty changed
            ChangeDifficulty();

        memoryCooldown -= Time.deltaTime;
        stopTimer -= Time.deltaTime;
        coverCooldown -= Time.deltaTime;
        reactionTimer -= Time.deltaTime;

        if (currentState == AIStates.Patrol)
        {
            if (Vector3.Distance(transform.position, waypoints[currentWaypoint]) < 0.5f)
            {
                currentWaypoint = NextWaypoint(currentWaypoint);
                nav.speed = walkSpeed;
                nav.SetDestination(waypoints[currentWaypoint]);
            }
            else if (Random.Range(0, stopChance - 1) == 1)
            {
                nav.SetDestination(transform.position);
                stopTimer = Random.Range(2f, 5f);
                currentState = AIStates.Stop;
            }

            activeTarget = SearchTarget();
        }


        if(currentState == AIStates.Stop)
        {
            if (stopTimer < 0f)
            {
                nav.SetDestination(waypoints[currentWaypoint]);
                currentState = AIStates.Patrol;     
            }

            activeTarget = SearchTarget();

        }

        if (currentState == AIStates.Chase)
        {
            activeTarget = SearchTarget();
            CanSeeTarget(); 
            nav.speed = runSpeed;
            nav.SetDestination(lastSeenPlayerPos);

            if (memoryCooldown < 0 && !canSee)  //forget and return
            {
                activeTarget = null;
                nav.SetDestination(waypoints[currentWaypoint]);
                nav.speed = walkSpeed;
                currentState = AIStates.Patrol;

            }

            // This runs even if the forget branch above just cleared activeTarget; canSee is false
            // in that case, so the short-circuit skips the distance check.
            if (canSee && Vector3.Distance(activeTarget.transform.position, transform.position) < gunData.fireRange) // in fire range
            {
                currentState = AIStates.Attack;
                firstShot = true;
            }


        }

        if(currentState == AIStates.Attack)
        {
            
            CanSeeTarget();
            // After losing sight in Attack, the agent keeps attacking until coverCooldown
            // (coverForgetTimer) runs out, then falls back to Chase.
            if (!canSee && coverCooldown < 0) //if can't see for a while, chase
                currentState = AIStates.Chase;

            if (Vector3.Distance(activeTarget.transform.position, transform.position) < stopDistanceToTarget) //if close, stay an look him
            {
                nav.SetDestination(transform.position);
                transform.LookAt(activeTarget.transform.position);
            }

            if (firstShot) // reaction timer for first shot 
            {
                reactionTimer = reactionTime;
                firstShot = false;
            }

            // Once the reaction delay has passed, Fire or ShotgunFire is called every frame; any
            // rate limiting has to happen inside ShootingManager.
            if (reactionTimer < 0) //shoot
            {
                if (gunData.weaponType == GunData.WeaponTypes.Shotgun)
                    shootingManager.ShotgunFire(activeTarget.transform);
                else
                    shootingManager.Fire(activeTarget.transform);
            }
        }

        // The speed comes from the distance moved since the last frame; moving 3 units per second
        // with runSpeed 3 sends 1.0 to the animator, and walking at 2 sends about 0.67.
        velocity = Vector3.Distance(transform.position, lastPos) / Time.deltaTime; //calculation for make the animator move      
        lastPos = transform.position;
        anim.SetFloat("RunSpeed", velocity / runSpeed);
    }

    /// <summary>
    /// Easy multiplies damage by 0.3 and halves the kill price; any other level divides damage by
    /// 0.3 (about 3.33x) and doubles the price. Each call changes the current values, so the result
    /// depends on the level applied before.
    /// </summary>
    private void ChangeDifficulty()
    {
        if (settings.difficulty == SettingsManager.DifficLevels.Easy)
        {
            currentDifficulty = SettingsManager.DifficLevels.Easy;
            gunData.damage *= 0.3f;
            GetComponent<Health>().killPrice /= 2;
        }
        else
        {
            currentDifficulty = SettingsManager.DifficLevels.Hardcore;
            gunData.damage /= 0.3f;
            GetComponent<Health>().killPrice *= 2;
        }
    }

    private int NextWaypoint(int currentWaypoint)
    {
        // Wraps to the start: with three waypoints, index 2 is followed by 0.
        if (currentWaypoint + 1 == waypoints.Length)
            return 0;
        else
            return currentWaypoint + 1;
    }

    /// <summary>
    /// Casts one ray per "Player" object toward its offset point and keeps the closest direct hit
    /// within searchTargetRadius. activeTarget is not cleared first, so a previous target stays
    /// chosen if no ray reaches a player. Any non-null result forces Chase, even when called from
    /// within Attack or Patrol.
    /// </summary>
    private GameObject SearchTarget()
    {
        float activeDistance = searchTargetRadius;

        GameObject[] enemy = GameObject.FindGameObjectsWithTag("Player");

        foreach (GameObject aEnemy in enemy)
        {
            Ray ray = new Ray(transform.position + posOffset, Vector3.Normalize(aEnemy.transform.position + aEnemy.GetComponent<Health>().enemyPosOffset - (transform.position + posOffset)));
            RaycastHit hit;

            if (Physics.Raycast(ray, out hit, searchTargetRadius))
            {
                if (hit.collider.tag != null)
                {
                    if (hit.distance < activeDistance)
                    {
                        if (hit.collider.tag == "Player") //if see the player, attack him
                        {
                            activeTarget = aEnemy;
                            activeDistance = hit.distance;
                            canSee = true;
                        }
                    }
                }

            }
        }

        if (activeTarget) //go to target
        {
            lastSeenPlayerPos = activeTarget.transform.position;
            currentState = AIStates.Chase;
        }

        return activeTarget;

    }

    private void CanSeeTarget()
    {
        Ray ray = new Ray(transform.position + posOffset, Vector3.Normalize(activeTarget.transform.position + activeTarget.GetComponent<Health>().enemyPosOffset - (transform.position + posOffset)));
        RaycastHit hit;

        if (Physics.Raycast(ray, out hit, searchTargetRadius))
        {
            if (hit.collider.tag != null)
            {
                if (hit.collider.tag != "Player") //can't see
                {
                    // Losing sight during Chase starts the forget timer (forgetTimer). During
                    // Attack the cover timer starts as well, and memory lasts forgetTimer +
                    // coverForgetTimer, 19 seconds with the defaults.
                    if (canSee && currentState == AIStates.Chase) 
                        memoryCooldown = forgetTimer;

                    if (canSee && currentState == AIStates.Attack)
                    {
                        coverCooldown = coverForgetTimer;
                        memoryCooldown = forgetTimer + coverForgetTimer;
                    }

                    canSee = false;

                }
                else //see him and go to his position
                {
                    canSee = true;
                    lastSeenPlayerPos = activeTarget.transform.position;

                }
            }

        }
    }

    public enum AIStates
    {
        Patrol,
        Chase,
        Attack,
        Stop
    };

}
