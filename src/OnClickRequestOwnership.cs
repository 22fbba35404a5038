/*
 * Left click requests ownership of this PhotonView unless the local player already owns it.
 * Shift-click instead sends ColorRpc with a random color to every client.
 */
using UnityEngine;


/// <summary>
/// On click, request ownership for this client.
/// </summary>
[RequireComponent(typeof(PhotonView))]
public class OnClickRequestOwnership : Photon.MonoBehaviour
{
    public OnClickRequestOwnership()
    {}

    public void OnClick()
    {
        if (Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift))
        {
            Vector3 v = new Vector3(Random.Range(0.0f, 1.0f), Random.Range(0.0f, 1.0f), Random.Range(0.0f, 1.0f));
            // AllBufferedViaServer routes the call through the server and buffers it, so clients
            // that join later also receive the color.
            this.photonView.RPC("ColorRpc", PhotonTargets.AllBufferedViaServer, v);
        }
        else
        {
            if (this.photonView.ownerId == PhotonNetwork.player.ID)
            {
                Debug.Log("Not requesting ownership. Already mine.");
                return;
            }

            this.photonView.RequestOwnership();
        }
    }

    // example RPC. sets a color
    [PunRPC]
    public void ColorRpc(Vector3 col)
    {
        // Each component is between 0 and 1, the range Color expects; alpha keeps its default.
        Color c = new Color(col.x, col.y, col.z);
        this.gameObject.GetComponent<Renderer>().material.color = c;
    }
}
