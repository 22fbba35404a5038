using UnityEngine;


/// <summary>
/// Applies a material to a renderer (e.g. of the object *this* is attached to) by player ID.
/// </summary>
[RequireComponent(typeof(PhotonView))]
public class MaterialPerOwner : Photon.MonoBehaviour
{
    /// <summary>
    /// Starts at 0, so an object whose ownerId is 0 keeps its material until ownership changes.
    /// </summary>
    private int assignedColorForUserId;

    Renderer m_Renderer;

    public MaterialPerOwner()
    {}

    // Use this for initialization
    private void Start()
    {
        this.m_Renderer = this.GetComponent<Renderer>();
    }

    // Update is called once per frame
    private void Update()
    {
        // apply the color if it changed (means: owner changed)
        if (this.photonView.ownerId != this.assignedColorForUserId)
        {
            this.m_Renderer.material = PlayerVariables.GetMaterial(this.m_Renderer.material, this.photonView.ownerId);
            this.assignedColorForUserId = this.photonView.ownerId;
        }
    }
}
