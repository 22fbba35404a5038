/*
 * Resets time scale, leaves the Photon session and reloads the current scene.
 */
using UnityEngine;

public class StartLevel : MonoBehaviour {
	void Start () {
	
	}
	
	void Update () {
	
	}

	public void RestartLevel() {
		Time.timeScale = 1;
		PhotonNetwork.Disconnect();
		Application.LoadLevel(Application.loadedLevel);
	}
}
