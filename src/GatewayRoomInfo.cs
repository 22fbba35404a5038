using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A room between oldRoom and newRoom: once all players are inside it, the next room is spawned;
/// once all have left it, the next room's exit is unlocked.
/// </summary>
public class GatewayRoomInfo : MonoBehaviour 
{
	public GameObject roomEnter;
	public GameObject doorEnter;
	public GameObject roomExit;
	public GameObject doorExit;
	public GameObject newRoom;
	public GameObject oldRoom;
	public Transform minXObject;
	public Transform maxXObject;
	public Transform minZObject;
	public Transform maxZObject;
	public List<GameObject> playersList = new List<GameObject>();
	public bool roomIsSpawned;
	private float minX;
	private float maxX;
	private float minZ;
	private float maxZ;
	private Transform playersParent;
	
	void Start () 
	{
		// Needs at least one player in playersList; their original parent is restored when they
		// leave.
		playersParent = playersList [0].transform.parent;
	}
	
	void Update () 
	{
		int pInRoomCount = PlayersInRoomCount ();

		// Fires only when every listed player is inside the bounds and the entry door is not still
		// open.
		if (pInRoomCount == playersList.Count && !roomIsSpawned && !doorEnter.GetComponent <DoorManager> ().openNow) 
		{
			//ReParenting. Making this room a father of players, to avoid double positioning.
			foreach (GameObject pObject in playersList) 
			{
				// Players are parented to this room before it is moved below, so they move with it
				// and keep their place in it.
				pObject.transform.parent = transform;
			}

			//Changing Door State <DoorManager> .
			doorEnter.GetComponent <DoorManager> ().canOpen = false;
			doorExit.GetComponent <DoorManager> ().canOpen = true;

			//Disabling an old room.
			oldRoom.SetActive (false);

			//Creating a new Room
			NewRoomActivation (newRoom);
			
			//Positioning current Gateway room to placed it between door and roomEnter.
			this.transform.position = newRoom.GetComponent <SurvivalRoomInfo> ().roomEnter.transform.position + newRoom.GetComponent <SurvivalRoomInfo> ().positionOffset - roomExit.transform.localPosition;
			
			//Updating minX... values according to a new room position.
			MinMaxUpdate ();
			
			//Saving state in bool to avoid consistently spawning new enemies.
			roomIsSpawned = true;
		}

		// Runs once after all players have left: the canOpen check becomes false as soon as the
		// new room's exit is armed.
		if (pInRoomCount == 0 && !newRoom.GetComponent <SurvivalRoomInfo> ().doorExit.GetComponent <DoorManager> ().canOpen && !doorExit.GetComponent <DoorManager> ().openNow ) 
		{
			//Changing Door State <DoorManager> in the newRoom
			newRoom.GetComponent <SurvivalRoomInfo> ().doorExit.GetComponent <DoorManager> ().canOpen = true;
			//Disabling all doors in the Gateway room.
			doorExit.GetComponent <DoorManager> ().canOpen = false;

			//Parenting players back to Scene.
			foreach (GameObject pObject in playersList) 
			{
				pObject.transform.parent = playersParent;
			}
		}
	}

	//Function to update minimum value and maximum of all axis.
	public void MinMaxUpdate ()
	{
		//Adding some offset to be more correcly 
		minX = minXObject.position.x - 1;
		// Bounds are padded by 1 unit, so a minX object at 10 gives 9; all bounds stay 0 until
		// this is called.
		maxX = maxXObject.position.x + 1;
		
		minZ = minZObject.position.z - 1;
		maxZ = maxZObject.position.z + 1;
	}

	/// <summary>
	/// Checks X and Z only, ignoring height; a player exactly on a bound counts as inside.
	/// </summary>
	private int PlayersInRoomCount()
	{
		//Adding a full players count. Later will be subtracting result.
		int playersInRoomCount = playersList.Count;

		foreach (GameObject pObject in playersList) 
		{
			//Checking that object don't fit in the limits
			if(pObject.transform.position.x < minX || pObject.transform.position.x > maxX || pObject.transform.position.z < minZ || pObject.transform.position.z > maxZ)
			{
				playersInRoomCount--;
			}
		}
		return playersInRoomCount;
	}

	private void NewRoomActivation (GameObject newRoom)
	{
		SurvivalRoomInfo sRI = newRoom.GetComponent <SurvivalRoomInfo> ();

		//Creating a players list and updating .roomIsSpawned.
		sRI.playersList = playersList;
		// Both rooms now share one list instance, so a change made through either is seen by both.
		sRI.roomIsSpawned = false;

		//Opening Enter DoorManager>.
		sRI.doorEnter.GetComponent <DoorManager> ().canOpen = true;
		sRI.doorExit.GetComponent <DoorManager> ().canOpen = false;

		newRoom.SetActive (true);

		// Called after SetActive because GetComponentInChildren skips inactive objects by default.
		sRI.GetComponentInChildren <SurvivalEnemySpawnManager> ().RespawnEnemies ();
	}
}
