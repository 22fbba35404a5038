/*
 * Spawns a networked copy of Prefab when this object receives OnClick, but only while the client
 * is in a room. InstantiateType 0 creates a player-owned object 3 units above this transform. Type
 * 1 creates a room-owned scene object 5 units above the last input hit point. Any other value does
 * nothing.
 */
using UnityEngine;


/// <summary>
/// Instantiates a prefab and just sets a color (in OnPhotonInstantiate()).
/// </summary>
public class InstantiateCube : MonoBehaviour
{
    public GameObject Prefab;
    public int InstantiateType;
    public bool showGui;

    public InstantiateCube()
    {}

    private void OnClick()
    {
        if (PhotonNetwork.connectionStateDetailed != PeerState.Joined)
        {
            return;
        }

        switch (this.InstantiateType)
        {
            case 0:
                PhotonNetwork.Instantiate(this.Prefab.name, this.transform.position + 3.0f * Vector3.up, Quaternion.identity, 0);
                break;
            case 1:
                PhotonNetwork.InstantiateSceneObject(this.Prefab.name, InputToEvent.inputHitPos + new Vector3(0, 5.0f, 0), Quaternion.identity, 0, null);
                break;
        }
    }
}
