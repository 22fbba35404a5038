/*
 * Spawns one networked enemy per child EnemySpawnPoint the first time any tracked player comes
 * within dist of it. The spawn point's first two waypoints are copied into the enemy's movement
 * waypoint slots 1 and 2. spawnedPoints runs parallel to enemySpawnPoints so each point fires
 * once. Spawning happens only while canSpawn is set and the network mode matches SpawnPointType:
 * "offline" for Singleplayer, or "coop" with two players on the master client for Cooperative.
 * Start needs networkManager assigned.
 */
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public class EnemySpawnManager : MonoBehaviour {

    public enum SpawnPointTypes
    {
        Singleplayer,
        Cooperative
    }
    /// <summary>
    /// One flag per spawn point, indexed like enemySpawnPoints and filled in Start.
    /// </summary>
    private List<bool> spawnedPoints = new List<bool>(); 
    public EnemySpawnPoint [] enemySpawnPoints;
    public NetworkManager networkManager;
    public List<GameObject> playersList=new List<GameObject>();
    public float dist = 50f;
    public bool canSpawn = false;
    private string gameMode;
    public SpawnPointTypes SpawnPointType = SpawnPointTypes.Singleplayer;
    void Start ()
	{
	    gameMode = networkManager.netGamemode;
	    // Assigning the list shares NetworkManager's list object, so players it adds later are
	    // seen here.
	    playersList = networkManager.playersList;
	    // Replaces any inspector array with the EnemySpawnPoint components found on this object
	    // and its children.
	    enemySpawnPoints = GetComponentsInChildren<EnemySpawnPoint>();
	    for (int i = 0; i < enemySpawnPoints.Length; i++)
	    {
	        spawnedPoints.Add(false);
	    }
	}

    void Update()
    {
        if (canSpawn)
        {
            if (gameMode == "offline" && SpawnPointType == SpawnPointTypes.Singleplayer)
            {
                SpawnEnemies();
            }
            // Restricting this branch to the master client means one client spawns each networked
            // enemy for the room.
            if (gameMode == "coop" && playersList.Count == 2 && SpawnPointType == SpawnPointTypes.Cooperative && PhotonNetwork.isMasterClient)
            {
                SpawnEnemies();
            }
        }
    }

    private void SpawnEnemies()
    {
        for (int i = 0; i < enemySpawnPoints.Length; i++)
        {
            foreach (var playerGO in playersList)
            {
                // The spawned flag stops a second spawn when several players are near the same
                // point.
                if ((playerGO.transform.position - enemySpawnPoints[i].transform.position).magnitude < dist && !spawnedPoints[i])
                {
                    // PhotonNetwork.Instantiate looks the prefab up by name; the last argument is
                    // group 0.
                    GameObject go = PhotonNetwork.Instantiate(enemySpawnPoints[i].GetComponent<EnemySpawnPoint>().enemyPrefab.name, enemySpawnPoints[i].transform.position, enemySpawnPoints[i].transform.rotation, 0);
                    spawnedPoints[i] = true;
                    // Hands the new enemy to the point's SpawnNewEnemiesWhenDead, if it has one.
                    if (enemySpawnPoints[i].GetComponent<SpawnNewEnemiesWhenDead>())
                    {
                        enemySpawnPoints[i].GetComponent<SpawnNewEnemiesWhenDead>().parentEnemyGO = go;
                    }
                    if (go.GetComponent<Health>().typeOfEnemy == Health.EnemyTypes.Beast)
                    {
                        // Waypoint slot 0 is left unchanged. The spawn point needs at least two
                        // wayPoints and the enemy at least three waypoint slots; Mechanic enemies
                        // receive no waypoints.
                        go.GetComponent<BeastMovementManager>().waypoints[1] =
                            enemySpawnPoints[i].GetComponent<EnemySpawnPoint>().wayPoints[0].transform.position;
                        go.GetComponent<BeastMovementManager>().waypoints[2] =
                            enemySpawnPoints[i].GetComponent<EnemySpawnPoint>().wayPoints[1].transform.position;

                    }
                    if (go.GetComponent<Health>().typeOfEnemy == Health.EnemyTypes.HumanoidAI)
                    {
                        go.GetComponent<HumanoidMovementManager>().waypoints[1] =
                            enemySpawnPoints[i].GetComponent<EnemySpawnPoint>().wayPoints[0].transform.position;
                        go.GetComponent<HumanoidMovementManager>().waypoints[2] =
                            enemySpawnPoints[i].GetComponent<EnemySpawnPoint>().wayPoints[1].transform.position;

                    }
                }
            }

        }
    }

}
