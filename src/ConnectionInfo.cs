/*
 * Each frame shows the name of Photon's detailed connection state in the attached Text. The label
 * is blanked while the state is Joined or PeerCreated, so text appears only in other states.
 */
using UnityEngine;
using UnityEngine.UI;

public class ConnectionInfo : MonoBehaviour {

	// Update is called once per frame
	void Update () {
	    if (PhotonNetwork.connectionStateDetailed.ToString() != "Joined" && PhotonNetwork.connectionStateDetailed.ToString() != "PeerCreated")
	    {
            GetComponent<Text>().text = PhotonNetwork.connectionStateDetailed.ToString();
        }
        else
        {
            GetComponent<Text>().text = string.Empty;
        }
	}
}
