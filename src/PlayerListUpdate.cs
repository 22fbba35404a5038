/*
 * Each frame hands NetworkManager's player list to the sibling SurvivalRoomInfo. != on lists
 * compares references, not contents.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PlayerListUpdate : MonoBehaviour
{
    private List<GameObject> playersList = new List<GameObject>();

	// Update is called once per frame
	void Update ()
	{
	    if (playersList != GameObject.FindGameObjectWithTag("Scripts").GetComponent<NetworkManager>().playersList)
	    {
	        GetComponent<SurvivalRoomInfo>().playersList = GameObject.FindGameObjectWithTag("Scripts")
	            .GetComponent<NetworkManager>()
	            .playersList;
	    }
	}
}
