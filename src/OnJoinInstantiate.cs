using UnityEngine;


/// <summary>
/// If attached to a GameObject in a Scene, you can instantiate additional objects as scene objects OnJoin (when a client joins a room).
/// If a prefab for instantiation is placed into an Editor's "Resources" folder, this can also be in a Lobby Scene.
/// </summary>
public class OnJoinInstantiate : MonoBehaviour
{
    public Transform ObjectToInstantiate;
    public bool InstantiateSceneObjects;
    public GameObject newObj;

    public OnJoinInstantiate()
    {}

    // called by PUN when client joins a room
    public void OnJoinedRoom()
    {
        Vector3 pos = Vector3.zero;
        // Spawns objects along x by player ID: player 1 at x = 1, player 2 at x = 2, so joins do
        // not overlap.
        pos.x += PhotonNetwork.player.ID;

        if (!this.InstantiateSceneObjects)
        {
            // The prefab is looked up by the name of ObjectToInstantiate, so that name must match
            // a Resources prefab.
            this.newObj = PhotonNetwork.Instantiate(this.ObjectToInstantiate.name, pos, Quaternion.identity, 0, null);
        }
        else
        {
            // Scene objects are created by the master client.
            this.newObj = PhotonNetwork.InstantiateSceneObject(this.ObjectToInstantiate.name, pos, Quaternion.identity, 0, null);
        }
    }
}
