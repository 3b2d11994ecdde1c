/*
 * Button handler that opens the main menu, then respawns the player.
 */
using UnityEngine;

public class BackToMainMenu : MonoBehaviour
{
	public BackToMainMenu()
	{
	}

	public void OnClick()
	{
		NewMainMenu.instance.OpenMainMenu();
		GameController.instance.ReSpawnPlayer();
	}
}
