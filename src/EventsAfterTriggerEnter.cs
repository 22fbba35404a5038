/*
 * When a collider tagged Player enters this trigger, it enables the listed spawn points and lets
 * the listed doors open. It hands nextTarget to the CurrentTargetManager on scripts and, when
 * destroyAfter is set, enables a SelfDestruct found on this object or a parent.
 */
using UnityEngine;

public class EventsAfterTriggerEnter : MonoBehaviour 
{
	public GameObject[] spawnPointsToSpawn;
	public GameObject[] doorsToOpen;
	public GameObject nextTarget;
	public GameObject scripts;
	public bool destroyAfter = true;

	void OnTriggerEnter (Collider other)
	{
		if (other.tag == "Player") 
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
				scripts.GetComponent<CurrentTargetManager> ().currentTarget = nextTarget;

			if (destroyAfter)
				gameObject.GetComponentInParent <SelfDestruct> ().enabled = true;
		}
	}
}
