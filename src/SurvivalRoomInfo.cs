/*
 * On the master client, when any listed player comes within 2 units of the room exit while the
 * exit door can open, it picks the next room at random and moves the shared gateway room onto the
 * exit. The gateway receives the new room, this room and the players, gets its entry door opened
 * and its exit door shut, and is activated. roomIsSpawned stops this from repeating.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class SurvivalRoomInfo : MonoBehaviour {

	public GameObject roomEnter;
	public GameObject doorEnter;
	public GameObject roomExit;
	public GameObject doorExit;
	public GameObject oldRoom;
	public GameObject gatewayRoom;
	private GameObject newRoom;

	public bool roomIsSpawned = false;
	public GameObject scripts;
	public List<GameObject> playersList = new List<GameObject>();
	public Vector3 positionOffset = new Vector3(0f, 0f, -2f);

	public List<GameObject> roomsList = new List<GameObject>();
	public List<GameObject> bossRoomsList = new List<GameObject>();

	void Start () {
	}

	void Update () {
		foreach (GameObject player in playersList) {

			if (Vector3.Distance(player.transform.position, roomExit.transform.position) < 2.0f
			    && !roomIsSpawned && doorExit.GetComponent<DoorManager>().canOpen
			    && PhotonNetwork.isMasterClient) {

				// E.g. currentRoomNum 9, 19 or 29 gives a boss room; the counter then goes up by
				// one.
				if (scripts.GetComponent<SurvivalGameInfo>().currentRoomNum % 10 == 9) {
					newRoom = bossRoomsList[Random.Range(0, bossRoomsList.Count)];
				}
				else {
					newRoom = roomsList[Random.Range(0, roomsList.Count)];
				}


				// Places the gateway so that its entrance sits at the exit point minus
				// positionOffset.
				gatewayRoom.transform.position = roomExit.transform.position - positionOffset - gatewayRoom.GetComponent<GatewayRoomInfo>().roomEnter.transform.localPosition;
				gatewayRoom.GetComponent<GatewayRoomInfo>().newRoom = newRoom;
				gatewayRoom.GetComponent<GatewayRoomInfo>().oldRoom = gameObject;

				gatewayRoom.GetComponent<GatewayRoomInfo>().doorEnter.GetComponent<DoorManager>().canOpen = true;
				gatewayRoom.GetComponent<GatewayRoomInfo>().doorExit.GetComponent<DoorManager>().canOpen = false;

				gatewayRoom.GetComponent<GatewayRoomInfo>().playersList = playersList;
				gatewayRoom.GetComponent<GatewayRoomInfo>().roomIsSpawned = false;

				gatewayRoom.SetActive(true);

				gatewayRoom.GetComponent<GatewayRoomInfo>().MinMaxUpdate();
				scripts.GetComponent<SurvivalGameInfo>().currentRoomNum++;

				roomIsSpawned = true;
			}
		}
	}



	void SpawnEnemies () {

	}
}
