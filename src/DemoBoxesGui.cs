using UnityEngine;


/// <summary>
/// Overlay GUI of this demo's game or lobby.
/// </summary>
public class DemoBoxesGui : MonoBehaviour
{
    public bool HideUI;

    public DemoBoxesGui()
    {}

    // ReSharper disable once UnusedMember.Local
    private void OnGUI()
    {
        // Hiding skips the buttons too, so connecting must then happen elsewhere.
        if (this.HideUI)
        {
            return;
        }

        // this GUI is only for the main menu:
        GUILayout.Label(PhotonNetwork.connectionStateDetailed.ToString());

        if (!PhotonNetwork.connected)
        {
            if (GUILayout.Button("Connect"))
            {
                // Connects with the project's PUN server settings; null is passed as the game
                // version.
                PhotonNetwork.ConnectUsingSettings(null);
            }
        }
        else
        {
            if (GUILayout.Button("Disconnect"))
            {
                PhotonNetwork.Disconnect();
            }
        }

    }
}
