using UnityEngine;

/// <summary>
/// On join room, the master client will instantiate some objects of this demo.
/// Instantiate via PhotonNetwork is best on scene objects.
/// </summary>
public class Demo2DJumpAndRun : MonoBehaviour
{
    public Demo2DJumpAndRun()
    { }

    // called by PUN when client joins a room
    private void OnJoinedRoom()
    {
        // OnJoinedRoom runs on every client that joins. Without this check each one would add six
        // more boxes.
        if (!PhotonNetwork.isMasterClient)
        {
            return;    // only do this once and do this only by the current master
        }

        // instantiate scene objects. This is best option for objects that get destroyed on room-cleanup. Persistent objects can get a message to clean-up themselves.
        // this must be called on the master! scene objects are always locally controlled by the master client.
        PhotonNetwork.InstantiateSceneObject("Physics Box", new Vector3(-4.5f, 5.5f, 0.0f), Quaternion.identity, 0, null);
        // Two columns of three boxes at x = -4.5 and 4.5, stacked one unit apart from y = 5.5 down
        // to 3.5.
        PhotonNetwork.InstantiateSceneObject("Physics Box", new Vector3(-4.5f, 4.5f, 0.0f), Quaternion.identity, 0, null);
        PhotonNetwork.InstantiateSceneObject("Physics Box", new Vector3(-4.5f, 3.5f, 0.0f), Quaternion.identity, 0, null);
        PhotonNetwork.InstantiateSceneObject("Physics Box", new Vector3(4.5f, 5.5f, 0.0f), Quaternion.identity, 0, null);
        PhotonNetwork.InstantiateSceneObject("Physics Box", new Vector3(4.5f, 4.5f, 0.0f), Quaternion.identity, 0, null);
        PhotonNetwork.InstantiateSceneObject("Physics Box", new Vector3(4.5f, 3.5f, 0.0f), Quaternion.identity, 0, null);
    }
}
