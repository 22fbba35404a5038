using UnityEngine;

/// <summary>
/// Counts down, then only the master client removes the object: network-instantiated objects
/// through PhotonNetwork.Destroy, others locally.
/// </summary>
public class SelfDestruct : Photon.MonoBehaviour {

	public float selfDestructTime = 0.05f;

	void Update () {
		selfDestructTime -= Time.deltaTime;
		if (selfDestructTime <= 0 && PhotonNetwork.isMasterClient) {
			PhotonView targetPhotonView = GetComponent <PhotonView> ();
			if (targetPhotonView != null && targetPhotonView.instantiationId != 0) {
				PhotonNetwork.Destroy (gameObject);
			} else {
				    Destroy (gameObject);
			}
		}
	}
}
