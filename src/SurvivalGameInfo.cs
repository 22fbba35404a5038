/*
 * Holds the room number and the enemy and boss prefab pools that the survival spawner picks from.
 */
using System.Collections.Generic;
using UnityEngine;

public class SurvivalGameInfo : MonoBehaviour {
	public int currentRoomNum;
	public List<GameObject> enemyPrefabsList = new List<GameObject>();
	public List<GameObject> bossPrefabsList = new List<GameObject>();

	void Start () {

	}
	
	void Update () {

	}
}
