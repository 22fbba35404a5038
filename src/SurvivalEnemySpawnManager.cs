/*
 * Spawns enemies for the current survival room, on the master client only. Each spawn point has a
 * flag in spawnedPoints. RespawnEnemies clears some flags for a new room, and SpawnEnemies spawns
 * at a cleared point once any player comes within dist, then sets the flag again. The room number
 * sets the prefab pool, which points are cleared, and the hit point bonus.
 */
using UnityEngine;
using System.Collections.Generic;

public class SurvivalEnemySpawnManager : Photon.MonoBehaviour {
	public EnemySpawnPoint[] enemySpawnPoints;
	public SurvivalRoomInfo roomInfo;
	public SurvivalGameInfo gameInfo;
	public List<GameObject> playersList = new List<GameObject>();
	public float dist = 50;
	public List<bool> spawnedPoints = new List<bool>();

	void Start () {
		playersList = roomInfo.playersList;
		enemySpawnPoints = GetComponentsInChildren<EnemySpawnPoint>();
		
		for(int i=0; i<enemySpawnPoints.Length; i++) {
			// Every point starts marked as spawned, so only the points RespawnEnemies clears can
			// produce enemies.
			spawnedPoints.Add(true);
		}
		RespawnEnemies();
	}
	
	void Update () { 
		// Only the master client spawns, so enemies are created once over the network.
		if (PhotonNetwork.isMasterClient) SpawnEnemies();
	}
	
	void SpawnEnemies() {
		for(int i = 0; i < enemySpawnPoints.Length; i++) {
			// A prefab is picked again every frame for each point, spawned or not. Rooms that are
			// multiples of 10, room 0 included, use bosses; rooms below 10 pick among the first
			// twelve enemy prefabs.
			if(gameInfo.currentRoomNum % 10 == 0) {
				enemySpawnPoints[i].enemyPrefab = gameInfo.bossPrefabsList[Random.Range(0, gameInfo.bossPrefabsList.Count)];
			}
			else if(gameInfo.currentRoomNum < 10) {
				enemySpawnPoints[i].enemyPrefab = gameInfo.enemyPrefabsList[Random.Range(0, 12)];
			}
			else {
				enemySpawnPoints[i].enemyPrefab = gameInfo.enemyPrefabsList[Random.Range(0, gameInfo.enemyPrefabsList.Count)];
			}

			foreach(GameObject player in roomInfo.playersList) {
				if (Vector3.Distance(player.transform.position, enemySpawnPoints[i].transform.position) < dist && !spawnedPoints[i]) {
					GameObject enemy = PhotonNetwork.Instantiate(enemySpawnPoints[i].GetComponent<EnemySpawnPoint>().enemyPrefab.name, enemySpawnPoints[i].transform.position, enemySpawnPoints[i].transform.rotation, 0);
					spawnedPoints[i] = true;
					
					if(enemySpawnPoints[i].GetComponent<SpawnNewEnemiesWhenDead>()) enemySpawnPoints[i].GetComponent<SpawnNewEnemiesWhenDead>().parentEnemyGO = enemy;

					if(enemy.GetComponent<Health>().typeOfEnemy == Health.EnemyTypes.Beast) {
						enemy.GetComponent<BeastMovementManager>().waypoints[1] = enemySpawnPoints[i].GetComponent<EnemySpawnPoint>().wayPoints[0].transform.position;
						enemy.GetComponent<BeastMovementManager>().waypoints[2] = enemySpawnPoints[i].GetComponent<EnemySpawnPoint>().wayPoints[1].transform.position;
					}
					if(enemy.GetComponent<Health>().typeOfEnemy == Health.EnemyTypes.HumanoidAI) {
						enemy.GetComponent<HumanoidMovementManager>().waypoints[1] = enemySpawnPoints[i].GetComponent<EnemySpawnPoint>().wayPoints[0].transform.position;
						enemy.GetComponent<HumanoidMovementManager>().waypoints[2] = enemySpawnPoints[i].GetComponent<EnemySpawnPoint>().wayPoints[1].transform.position;
					}
					
					if(gameInfo.currentRoomNum > 30) {
						// Past room 30, hit points rise by 3% for every room above 20; at room 40,
						// 100 hit points gain 60.
						enemy.GetComponent<Health>().hitPoints += (gameInfo.currentRoomNum - 20) * 3 * enemy.GetComponent<Health>().hitPoints / 100;
					}
				}
			}
		}
	}
	
	public void RespawnEnemies() {
		for(int i=0; i<spawnedPoints.Count; i++) {
			// Rooms above 20 and multiples of 10 clear every point. Below 10 each point is cleared
			// with chance 1 in 3, and from 11 to 19 with chance 1 in 2. Points not cleared stay
			// marked and spawn nothing.
			if(gameInfo.currentRoomNum > 20 || gameInfo.currentRoomNum % 10 == 0) {
				spawnedPoints[i] = false;
			}
			if(gameInfo.currentRoomNum < 10) {
				if(Random.Range(0, 3) == 0) spawnedPoints[i] = false;
			}
			if(gameInfo.currentRoomNum < 20 && gameInfo.currentRoomNum > 10) {
				if(Random.Range(0, 2) == 0) spawnedPoints[i] = false;
			}
		}

		// Dead enemies and drops from the previous room are removed almost at once by their
		// SelfDestruct.
		foreach(GameObject diedEnemy in GameObject.FindGameObjectsWithTag("DiedEnemy")) {
			diedEnemy.GetComponent<SelfDestruct>().enabled = true;
			diedEnemy.GetComponent<SelfDestruct>().selfDestructTime = 0.01f;
		}
		foreach(GameObject drop in GameObject.FindGameObjectsWithTag("Drop")) {
			drop.GetComponent<SelfDestruct>().enabled = true;
			drop.GetComponent<SelfDestruct>().selfDestructTime = 0.01f;
		}
	}
}
