/*
 * Button handler that asks the main menu to open its settings.
 */
using UnityEngine;

public class OpenSettings : MonoBehaviour
{
	public OpenSettings()
	{
	}

	public void OnClick()
	{
		NewMainMenu.instance.OpenSettings();
	}
}
