/*
 * Tracks hit and shield points for players and enemies. TakeDamage, also callable as a Photon RPC,
 * drains shield first and passes any overflow to hit points. At 0.5 hit points or less, an Enemy
 * is disabled according to its type, retagged "DiedEnemy", counted as a kill and rewarded with
 * energy; any other object goes through Die. Update samples the position every updatePositionTimer
 * seconds into lastPosition. Start needs an object tagged "Scripts" carrying a DropManager.
 */
using UnityEngine;

public class Health : Photon.MonoBehaviour
{

    public enum EnemyTypes
    {
        HumanoidAI,
        Mechanic,
        Beast
    }

    public float hitPoints = 100f;
    public float shieldPoints;
    public float currentHitPoints;
    public float currentShieldPoints;
    public EnemyTypes typeOfEnemy;
    public DropManager dropManager;
    public int killPrice = 1;
    public bool isDead = false;
    public bool inRageMode = false;
    public Vector3 enemyPosOffset = new Vector3(0f, 1.2f, 0f);
    public float updatePositionTimer=0.3f;
    /// <summary>
    /// The first position sample is taken one second after start.
    /// </summary>
    private float lastPositionUpdate=1f;
    public Vector3 lastPosition;
    private GameObject mainCamera;
    private GameObject scripts;

    void Start()
    {
        // Only Enemy-tagged objects copy their maxima into the current values here; other objects
        // keep whatever current values they were given.
        if (transform.tag == "Enemy")
        {
            currentHitPoints = hitPoints;
            currentShieldPoints = shieldPoints;
        }


        scripts = GameObject.FindGameObjectWithTag("Scripts");
        dropManager = scripts.GetComponent<DropManager>();

    }

    void Update()
    {
      
        lastPositionUpdate -= Time.deltaTime;
        if (lastPositionUpdate < 0)
        {
            lastPosition = transform.position;
            lastPositionUpdate = updatePositionTimer;
        }
     
    }

    [PunRPC]
    public void TakeDamage(float amt)
    {
        // A player in rage mode takes no damage at all.
        if (inRageMode && this.tag == "Player")
        {
            return;
        }
        currentShieldPoints -= amt;

        if (currentShieldPoints < 0f)
        {
            // Overflow example: shield 10, hit points 100, damage 25 leaves shield at -15, so hit
            // points become 85 and shield 0.
            currentHitPoints += currentShieldPoints;
            currentShieldPoints = 0f;
        }
        if (currentHitPoints <= 0.5f)
        {
            if (transform.tag == "Enemy")
            {
                if (scripts.GetComponent<StatManager>())
                {
                    scripts.GetComponent<StatManager>().fragsCountInt++;
                }
                if (typeOfEnemy == EnemyTypes.HumanoidAI)
                {
                    GetComponent<NavMeshAgent>().enabled = false;
                    GetComponent<HumanoidMovementManager>().enabled = false;
                    GetComponent<SelfDestruct>().enabled = true;
                    // After retagging, later hits fall to the else branch, and Die returns early
                    // for "DiedEnemy". The kill is therefore counted only once.
                    transform.tag = "DiedEnemy";
                    Animator anim = GetComponent<Animator>();
                    // The Arms layer weight is zeroed so that layer does not override the death
                    // animation.
                    int armsLayer = anim.GetLayerIndex("Arms");
                    anim.SetLayerWeight(armsLayer, 0f);
                    anim.SetBool("Die", true);
                    GetComponent<CapsuleCollider>().enabled = false;
                }
                if (typeOfEnemy == EnemyTypes.Mechanic)
                {
                    transform.FindChild("DamagedPS").gameObject.SetActive(true);
                    transform.tag = "DiedEnemy";
                    // A Mechanic disables whichever shooting component it carries.
                    if (GetComponent<TurretShooting>())
                        GetComponent<TurretShooting>().enabled = false;
                    else
                        GetComponent<Boss1Shooting>().enabled = false;
                }
                if (typeOfEnemy == EnemyTypes.Beast)
                {
                    GetComponent<NavMeshAgent>().enabled = false;
                    GetComponent<BeastMovementManager>().enabled = false;
                    GetComponent<BeastAttackManager>().enabled = false;
                    GetComponent<SelfDestruct>().enabled = true;
                    transform.tag = "DiedEnemy";
                    GetComponent<CapsuleCollider>().enabled = false;
                    Animator anim = GetComponent<Animator>();
                    anim.SetBool("Die", true);
                }
                if (typeOfEnemy == EnemyTypes.HumanoidAI || typeOfEnemy == EnemyTypes.Beast)
                {
                    dropManager.Drop(transform.position);
                }
                // Each enemy kill adds killPrice to the saved "PlayerEnergy".
                PlayerPrefs.SetInt("PlayerEnergy", killPrice + PlayerPrefs.GetInt("PlayerEnergy"));

            }
            else
            {
                Die();
            }

        }
    }
    void Die()
    {
        if(transform.tag=="DiedEnemy")
            return;

        // A PhotonView whose instantiationId equals 1 is destroyed locally. Otherwise only the
        // owner acts: its player pauses the game via timeScale 0 and raises the game-over flag,
        // and any other object is destroyed over the network.
        if (GetComponent<PhotonView>().instantiationId == 1)
        {

            Destroy(gameObject);
        }
        else if (GetComponent<PhotonView>().isMine)
        {
            if (gameObject.tag == "Player")
            {
                scripts.GetComponent<GameOverMenuManager>().playerIsDead = true;
                Time.timeScale = 0f;
            }
            else
            {
                PhotonNetwork.Destroy(gameObject);
            }
        }
    }
}
