/*
 * Adds shieldPointCount to a Player entering the trigger while its shield is below the maximum,
 * caps it there, then has the parent's SelfDestruct remove the box.
 */
using UnityEngine;

public class ShieldBoxPickup : MonoBehaviour {

	public float shieldPointCount = 25;

	void OnTriggerEnter (Collider other) {

		// A player with a full shield leaves the box untouched.
		if (other.tag == "Player" && other.GetComponent<Health>().currentShieldPoints < other.GetComponent<Health>().shieldPoints) {
			other.GetComponent<Health>().currentShieldPoints += shieldPointCount;
			if (other.GetComponent<Health>().currentShieldPoints > other.GetComponent<Health>().shieldPoints) {
				other.GetComponent<Health>().currentShieldPoints = other.GetComponent<Health>().shieldPoints;
			}
			GetComponentInParent <SelfDestruct> ().enabled = true;
			GetComponentInParent <SelfDestruct> ().selfDestructTime = 0.01f;
		}
	}

}
