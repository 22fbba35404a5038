// Stand-in for the demo helpers shipped with Photon PUN, not the real ones: joining a room once
// connected, mouse input turned into OnClick / OnPressRight messages and drag gestures, and a
// colour per player. In-process, one local client; the host drives the mouse through
// UnityEngine.Input.
using UnityEngine;

/// <summary>Put in the scene: once connected (the scene itself connects), joins a random room,
/// or creates one when no room can be joined.</summary>
public class ConnectAndJoinRandom : UnityEngine.MonoBehaviour
{
    void OnConnectedToMaster()
    {
        PhotonNetwork.JoinRandomRoom();
    }

    void OnJoinedLobby()
    {
        PhotonNetwork.JoinRandomRoom();
    }

    void OnPhotonRandomJoinFailed()
    {
        PhotonNetwork.CreateRoom(null);
    }
}

/// <summary>Put on the camera: raycasts mouse presses into the scene and sends the object hit
/// OnClick (left press and release without a drag) or OnPressRight (right press).</summary>
public class InputToEvent : UnityEngine.MonoBehaviour
{
    /// <summary>Pixels the mouse must move from the press for it to count as a drag.</summary>
    const float DragThreshold = 5f;

    /// <summary>The point the last press hit.</summary>
    public static Vector3 inputHitPos;

    public bool Dragging;
    /// <summary>Mouse position minus the press position while the left button is held.</summary>
    public Vector2 DragVector;

    Vector2 pressPosition;
    GameObject pressed;

    static InputToEvent()
    {
        Engine.Cleared += () => inputHitPos = Vector3.zero;
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            pressPosition = Input.mousePosition;
            pressed = RaycastObject();
        }
        if (Input.GetMouseButton(0))
        {
            DragVector = (Vector2)Input.mousePosition - pressPosition;
            Dragging = DragVector.magnitude > DragThreshold;
        }
        if (Input.GetMouseButtonUp(0))
        {
            if (!Dragging && pressed != null)
                pressed.SendMessage("OnClick");
            pressed = null;
            Dragging = false;
            DragVector = Vector2.zero;
        }
        if (Input.GetMouseButtonDown(1))
        {
            GameObject hit = RaycastObject();
            if (hit != null)
                hit.SendMessage("OnPressRight");
        }
    }

    /// <summary>The object under the mouse, seen from this camera; keeps the point hit in
    /// inputHitPos.</summary>
    GameObject RaycastObject()
    {
        Camera cam = GetComponent<Camera>();
        RaycastHit hit;
        if (cam == null || !Physics.Raycast(cam.ScreenPointToRay(Input.mousePosition), out hit) || hit.collider == null)
            return null;
        inputHitPos = hit.point;
        return hit.collider.gameObject;
    }
}

/// <summary>A colour per player, for the demos' objects.</summary>
public static class PlayerVariables
{
    /// <summary>Indexed by player ID (0: no player, a scene object), wrapping around.</summary>
    static readonly Color[] playerColors =
    {
        new Color(1f, 1f, 1f),
        new Color(1f, 0f, 0f),
        new Color(0f, 0f, 1f),
        new Color(0f, 1f, 0f),
        new Color(1f, 1f, 0f),
        new Color(0f, 1f, 1f),
        new Color(1f, 0f, 1f),
        new Color(1f, 0.5f, 0f)
    };

    /// <summary>A copy of the material in the player's colour; the original is left as it
    /// is.</summary>
    public static Material GetMaterial(Material original, int playerId)
    {
        Material material = original != null ? new Material(original) : new Material();
        int n = playerColors.Length;
        material.color = playerColors[((playerId % n) + n) % n];
        return material;
    }
}
