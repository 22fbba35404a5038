/*
 * Marks a spawn location with the team it belongs to.
 */
using UnityEngine;

public class SpawnPoint : MonoBehaviour {
	
	public int teamId;
}
