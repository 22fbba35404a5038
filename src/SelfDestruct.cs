using UnityEngine;

/// <summary>
/// Counts down, then removes the object: a network-instantiated one only on the master client,
/// through PhotonNetwork.Destroy, others locally on every client.
/// </summary>
public class SelfDestruct : Photon.MonoBehaviour {

	public float selfDestructTime = 0.05f;

	void Update () {
		selfDestructTime -= Time.deltaTime;
		if (selfDestructTime <= 0) {
			PhotonView targetPhotonView = GetComponent <PhotonView> ();
			if (targetPhotonView != null && targetPhotonView.instantiationId != 0) {
				if (PhotonNetwork.isMasterClient) PhotonNetwork.Destroy (gameObject);
			} else {
				    Destroy (gameObject);
			}
		}
	}
}
