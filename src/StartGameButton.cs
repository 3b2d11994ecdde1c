/*
 * Starts multiplayer when Photon is connected and reports at least one player, otherwise a local
 * game.
 */
using UnityEngine;

public class StartGameButton : MonoBehaviour
{
	public StartGameButton()
	{
	}

	public void OnClickButton()
	{
		if (PhotonNetwork.connected && PhotonNetwork.countOfPlayers > 0)
		{
			NewMainMenu.instance.StartMultiplayer();
		}
		else
		{
			NewMainMenu.instance.StartGame();
		}
	}
}
