using UnityEngine;


/// <summary>
/// While the left button is used for ownership transfer, the right button is used for Destroy. Any player can Destroy any existing GameObject.
/// 
/// It is recommended to Destroy a networked Instantiated object as is done here.
/// If you use UnityEngine.Destroy(), the original GO needs to be un-registered manually at every client via PhotonNetwork.UnAllocateViewID(photonview.ViewID).
/// </summary>
public class OnClickRightDestroy : MonoBehaviour
{
    public OnClickRightDestroy()
    {}

    public void OnPressRight()
    {
        Debug.Log("RightClick Destroy");
        // Removes the object for every client in the room, not only on this one.
        PhotonNetwork.Destroy(this.gameObject);
    }
}
