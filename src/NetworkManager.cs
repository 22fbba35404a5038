using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Starts the level's network session as netGamemode says, spawns this client's player at a
/// random SpawnPoint and keeps playersList to the players in the room.
/// </summary>
public class NetworkManager : MonoBehaviour
{
    public enum GameModes
    {
        Campaign,
        Survival
    }

    public GameModes gameMode;
    public string netGamemode = "offline";
    public string playerPrefabName = "Player";
    public List<GameObject> playersList = new List<GameObject>();
    public GameObject myPlayerGO;

    private const string gameVersion = "1.0";

    void Start()
    {
        if (netGamemode == "offline")
        {
            // Offline mode needs no server: the room is created locally and OnJoinedRoom follows.
            PhotonNetwork.offlineMode = true;
            PhotonNetwork.CreateRoom(null);
        }
        else if (netGamemode == "coop")
        {
            PhotonNetwork.ConnectUsingSettings(gameVersion);
        }
    }

    void OnJoinedLobby()
    {
        PhotonNetwork.JoinRandomRoom();
    }

    /// <summary>
    /// No open room to join: this client opens one and waits there for the second player.
    /// </summary>
    void OnPhotonRandomJoinFailed()
    {
        PhotonNetwork.CreateRoom(null);
    }

    /// <summary>
    /// Spawns the player at a random SpawnPoint of the scene and gives it its saved values.
    /// </summary>
    void OnJoinedRoom()
    {
        SpawnPoint[] spawnPoints = Object.FindObjectsOfType<SpawnPoint>();
        SpawnPoint spawnPoint = spawnPoints[Random.Range(0, spawnPoints.Length)];

        myPlayerGO = PhotonNetwork.Instantiate(playerPrefabName, spawnPoint.transform.position, spawnPoint.transform.rotation, 0);
        // The prefab holds its input-driven parts off, so that the copies of other players on this
        // client do not follow this device's controls: only this client's own player gets them.
        myPlayerGO.GetComponent<WalkMovementManager>().enabled = true;
        myPlayerGO.GetComponent<PlayerShooting>().enabled = true;
        myPlayerGO.transform.Find("WalkCamera").gameObject.SetActive(true);

        GetComponent<PlayerDataManager>().LoadPlayerDataFromPlayerPrefs();
        GetComponent<PlayerDataManager>().LoadWeaponDataFromPlayerPrefs();
    }

    void Update()
    {
        // Refilled in place, never replaced: the spawn managers and room scripts hold this same
        // list instance.
        playersList.Clear();
        playersList.AddRange(GameObject.FindGameObjectsWithTag("Player"));
    }
}
