// Stand-in for Photon PUN (classic 1.x API), not the real library: an in-process client and
// server in one. There is one local client; the server has no other players, so the client is
// master of any room it is in. Callbacks (OnJoinedLobby, OnJoinedRoom...) are sent at once to
// every script of the scene through Engine.SendToAll, as PUN sends them to every MonoBehaviour.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public enum PeerState
{
    PeerCreated,
    ConnectedToMaster,
    JoinedLobby,
    Joined,
    Disconnected
}

public enum PhotonTargets
{
    All,
    AllBufferedViaServer
}

/// <summary>Marks a method that PhotonView.RPC may call.</summary>
[System.AttributeUsage(System.AttributeTargets.Method)]
public class PunRPC : System.Attribute
{
}

public class PhotonPlayer
{
    /// <summary>Actor number: 1 for the local client once connected (or offline), -1
    /// before.</summary>
    public int ID { get; internal set; }

    internal PhotonPlayer(int id)
    {
        ID = id;
    }
}

public static class PhotonNetwork
{
    static readonly Dictionary<int, int> lastViewNumber = new Dictionary<int, int>();
    static PeerState state = PeerState.PeerCreated;
    static bool offline;

    static PhotonNetwork()
    {
        player = new PhotonPlayer(-1);
        Engine.Cleared += Reset;
    }

    public static PhotonPlayer player { get; private set; }

    public static PeerState connectionStateDetailed
    {
        get { return state; }
    }

    /// <summary>From connecting to the master server, or going offline, until
    /// Disconnect.</summary>
    public static bool connected
    {
        get { return offline || (state != PeerState.PeerCreated && state != PeerState.Disconnected); }
    }

    /// <summary>Alone in any room, the local client is its master.</summary>
    public static bool isMasterClient
    {
        get { return InRoom; }
    }

    internal static bool InRoom
    {
        get { return state == PeerState.Joined; }
    }

    /// <summary>Setting true connects without a server (ConnectedToMaster, OnConnectedToMaster);
    /// setting false leaves offline mode as Disconnect does.</summary>
    public static bool offlineMode
    {
        get { return offline; }
        set
        {
            if (value == offline)
                return;
            if (!value)
            {
                Disconnect();
                return;
            }
            if (connected)
            {
                Debug.Log("PhotonNetwork: can't start offline mode while connected to a server.");
                return;
            }
            offline = true;
            state = PeerState.ConnectedToMaster;
            player.ID = 1;
            Engine.SendToAll("OnConnectedToMaster");
        }
    }

    /// <summary>Connects to the stand-in's own server and joins its lobby, as PUN does with
    /// autoJoinLobby.</summary>
    public static bool ConnectUsingSettings(string gameVersion)
    {
        if (connected)
        {
            Debug.Log("PhotonNetwork.ConnectUsingSettings: already connected (" + state + ").");
            return false;
        }
        player.ID = 1;
        state = PeerState.JoinedLobby;
        Engine.SendToAll("OnJoinedLobby");
        return true;
    }

    /// <summary>The server's only rooms are ones this client created, and they close when it
    /// leaves, so online the join fails (OnPhotonRandomJoinFailed). Offline it enters the
    /// offline room.</summary>
    public static bool JoinRandomRoom()
    {
        if (!OnMaster("JoinRandomRoom"))
            return false;
        if (offline)
        {
            EnterRoom();
            return true;
        }
        Engine.SendToAll("OnPhotonRandomJoinFailed");
        return true;
    }

    /// <summary>Creates a room and joins it as its master: OnCreatedRoom, then
    /// OnJoinedRoom.</summary>
    public static bool CreateRoom(string roomName)
    {
        if (!OnMaster("CreateRoom"))
            return false;
        Engine.SendToAll("OnCreatedRoom");
        EnterRoom();
        return true;
    }

    static bool OnMaster(string operation)
    {
        if (state == PeerState.ConnectedToMaster || state == PeerState.JoinedLobby)
            return true;
        Debug.Log("PhotonNetwork." + operation + ": not connected to the master server (" + state + ").");
        return false;
    }

    static void EnterRoom()
    {
        state = PeerState.Joined;
        Engine.SendToAll("OnJoinedRoom");
    }

    /// <summary>Leaves the room and the server (or offline mode): OnDisconnectedFromPhoton.
    /// Without a connection there is nothing to leave.</summary>
    public static void Disconnect()
    {
        if (!connected)
            return;
        offline = false;
        player.ID = -1;
        state = PeerState.Disconnected;
        Engine.SendToAll("OnDisconnectedFromPhoton");
    }

    public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, int group)
    {
        return Instantiate(prefabName, position, rotation, group, null);
    }

    /// <summary>Clones the prefab of that name, owned by the local player.</summary>
    public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, int group, object[] data)
    {
        return Spawn("Instantiate", prefabName, position, rotation, player.ID);
    }

    /// <summary>Clones the prefab of that name as an object of the room (owner 0), controlled by
    /// the master client, which the local client always is in a room.</summary>
    public static GameObject InstantiateSceneObject(string prefabName, Vector3 position, Quaternion rotation, int group, object[] data)
    {
        return Spawn("InstantiateSceneObject", prefabName, position, rotation, 0);
    }

    /// <summary>Each PhotonView of the clone gets owner * 1000 + the owner's next number as its
    /// viewID; the first one's is the instantiationId of them all.</summary>
    static GameObject Spawn(string operation, string prefabName, Vector3 position, Quaternion rotation, int owner)
    {
        if (!InRoom)
        {
            Debug.Log("PhotonNetwork." + operation + ": not in a room (" + state + "), \"" + prefabName + "\" not created.");
            return null;
        }
        GameObject prefab = Engine.GetPrefab(prefabName);
        if (prefab == null)
        {
            Debug.Log("PhotonNetwork." + operation + ": no prefab named \"" + prefabName + "\" in the prefab store.");
            return null;
        }
        GameObject go = Engine.Clone(prefab, position, rotation);
        PhotonView[] views = go.Hierarchy().SelectMany(part => part.GetComponents<PhotonView>()).ToArray();
        foreach (PhotonView view in views)
        {
            int number;
            lastViewNumber.TryGetValue(owner, out number);
            lastViewNumber[owner] = ++number;
            view.viewID = owner * 1000 + number;
            view.ownerId = owner;
            view.instantiationId = views[0].viewID;
        }
        Engine.Awaken(go);
        return go;
    }

    /// <summary>Removes the object (for every client of the room, here only this one).</summary>
    public static void Destroy(GameObject go)
    {
        UnityEngine.Object.Destroy(go);
    }

    static void Reset()
    {
        state = PeerState.PeerCreated;
        offline = false;
        player.ID = -1;
        lastViewNumber.Clear();
    }
}
