/*
 * Once this object's Health is 0.5 or below, each frame enables the listed spawn points and lets
 * the listed doors open. When nextTarget is set, it also becomes the current target of the
 * CurrentTargetManager on the object tagged Scripts.
 */
using UnityEngine;

public class EventsAfterKill : MonoBehaviour 
{
	public GameObject[] spawnPointsToSpawn;
	public GameObject[] doorsToOpen;
	public GameObject nextTarget;

	void Start () 
	{
		
	}

	
	void Update () 
	{
		if (gameObject.GetComponent<Health> ().currentHitPoints <= 0.5f) 
		{
			if (spawnPointsToSpawn.Length > 0) 
			{
				foreach (GameObject pointObject in spawnPointsToSpawn) 
				{
					pointObject.GetComponent<EnemySpawnManager> ().canSpawn = true;
				}
			}

			if (doorsToOpen.Length > 0) 
			{
				foreach (GameObject doorObject in doorsToOpen) 
				{
					doorObject.GetComponent<DoorManager> ().canOpen = true;
				}
			}

			if (nextTarget != null)
				GameObject.FindGameObjectWithTag ("Scripts").GetComponent<CurrentTargetManager> ().currentTarget = nextTarget;
		}
	}
}
