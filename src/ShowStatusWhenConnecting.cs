/*
 * Draws a centred 400 by 100 box with an animated "Connecting" label and Photon's detailed
 * connection state, and turns itself off once the client is in a room.
 */
using UnityEngine;

public class ShowStatusWhenConnecting : MonoBehaviour
{
    /// <summary>Skin for the connection GUI.</summary>
    /// <remarks>If this is null, the SDK uses the skin that is currently set in GUI.skin.</remarks>
    public GUISkin Skin;

    private void OnGUI()
    {
        if (this.Skin != null)
        {
            GUI.skin = this.Skin;
        }

        float width = 400;
        float height = 100;
        Rect rect = new Rect((Screen.width - width) / 2, (Screen.height - height) / 2, width, height);

        GUILayout.BeginArea(rect, GUI.skin.box);
        // The active skin must have at least one custom style.
        GUILayout.Label("Connecting" + this.GetConnectingDots(), GUI.skin.customStyles[0]);
        GUILayout.Label("Status: " + PhotonNetwork.connectionStateDetailed);
        GUILayout.EndArea();

        if (PhotonNetwork.inRoom)
        {
            // A disabled component no longer gets OnGUI calls, so the box disappears.
            this.enabled = false;
        }
    }

    private string GetConnectingDots()
    {
        string dots = string.Empty;
        // The dot count cycles 0 to 3 at three steps a second: at 1.0 s floor(3) gives 3 dots, and
        // at 1.5 s floor(4.5) = 4, mod 4 gives none.
        for (int i = Mathf.FloorToInt(Time.timeSinceLevelLoad*3)%4; i > 0; i--)
        {
            dots += " .";
        }

        return dots;
    }
}
