using UnityEngine;

/// <summary>
/// Enabled only while aiming: turns the body and the aim camera with WalkMovementManager's
/// look rotation.
/// </summary>
public class MyMouseLook : MonoBehaviour
{
    public Transform aimCamera;

    private WalkMovementManager walkMovementManager;

    void Start()
    {
        walkMovementManager = GetComponent<WalkMovementManager>();
    }

    void Update()
    {
        // As in WalkMovementManager.Update, the targets are re-read first so only this frame's
        // input is applied.
        walkMovementManager.Init(transform, aimCamera);
        walkMovementManager.LookRotation(transform, aimCamera);
    }
}
