/*
 * A Photon RPC spawns a sniper tracer prefab at startPos facing endPos and stretches the
 * LineRenderer on its child "LineFX" between the two points.
 */
using UnityEngine;

public class FXManager : MonoBehaviour
{

    public GameObject sniperBulletFXPrefab;
	
    /// <summary>
    /// [PunRPC] lets PhotonView.RPC invoke this method on every client it is sent to.
    /// </summary>
    [PunRPC]
    void SniperBulletFX(Vector3 startPos, Vector3 endPos)
    {
        GameObject sniperBulletFX = Instantiate(sniperBulletFXPrefab, startPos, Quaternion.LookRotation(endPos-startPos)) as GameObject;
        var lineRenderer = sniperBulletFX.transform.Find("LineFX").GetComponent<LineRenderer>();
        lineRenderer.SetPosition(0, startPos);
        lineRenderer.SetPosition(1, endPos);
    }
}
