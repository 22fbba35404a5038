using UnityEngine;


/// <summary>
/// In each client side instantiated Prefab for the demo, disable collisions with itself. Other Clients get non kinematic (active) bodies to handle collisions.
/// </summary>
[RequireComponent(typeof(PhotonView))]
public class OnAwakePhysicsSettings : Photon.MonoBehaviour
{
    public OnAwakePhysicsSettings()
    {}

    // Use this for initialization
    public void Awake()
    {
        // only execute the following for remote objects (= not owned and controlled locally)
        if (!this.photonView.isMine)
        {
            var Rg = this.GetComponent<Rigidbody>();
            if (Rg != null)
            {
                Rg.isKinematic = true;
                return;  // have this so we only access Rg when it's non null!
            }

            // Reached only when no 3D Rigidbody exists, so a 2D body is set up only in that case.
            var Rg2D = this.GetComponent<Rigidbody2D>();
            if (Rg2D != null)
            {
                Rg2D.isKinematic = true;
            }
        }
    }
}
