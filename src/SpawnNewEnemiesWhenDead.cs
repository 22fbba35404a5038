/*
 * Waits until the watched enemy is tagged "DiedEnemy", then spawns one networked enemy at each
 * listed spawn point. It copies that point's first two waypoints into slots 1 and 2 of the new
 * enemy's movement waypoints. If a spawn point has its own copy of this component, that copy
 * watches the new enemy, so spawns chain from death to death. Disabling itself afterward makes
 * each trigger fire once.
 */
using UnityEngine;

public class SpawnNewEnemiesWhenDead : MonoBehaviour {
	public EnemySpawnPoint[] newEnemySpawnPoints;
	public GameObject parentEnemyGO;
	private bool parentEnemyIsDead;

	void Update () {
		if(parentEnemyGO != null && parentEnemyGO.tag == "DiedEnemy" && !parentEnemyIsDead) {
			foreach (EnemySpawnPoint point in newEnemySpawnPoints) {
				GameObject obj = PhotonNetwork.Instantiate(point.GetComponent<EnemySpawnPoint>().enemyPrefab.name, point.transform.position, point.transform.rotation, 0);

				if(obj.GetComponent<Health>().typeOfEnemy == Health.EnemyTypes.Beast) {
					obj.GetComponent<BeastMovementManager>().waypoints[1] = point.GetComponent<EnemySpawnPoint>().wayPoints[0].transform.position;
					obj.GetComponent<BeastMovementManager>().waypoints[2] = point.GetComponent<EnemySpawnPoint>().wayPoints[1].transform.position;
				}
				if(obj.GetComponent<Health>().typeOfEnemy == Health.EnemyTypes.HumanoidAI) {
					obj.GetComponent<HumanoidMovementManager>().waypoints[1] = point.GetComponent<EnemySpawnPoint>().wayPoints[0].transform.position;
					obj.GetComponent<HumanoidMovementManager>().waypoints[2] = point.GetComponent<EnemySpawnPoint>().wayPoints[1].transform.position;
				}

				if(point.GetComponent<SpawnNewEnemiesWhenDead>()) point.GetComponent<SpawnNewEnemiesWhenDead>().parentEnemyGO = obj;
			}
			enabled = false;
		}
	}
}
