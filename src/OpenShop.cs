/*
 * Button handler that asks the main menu to open the garderobe screen.
 */
using UnityEngine;

public class OpenShop : MonoBehaviour
{
	public OpenShop()
	{
	}

	public void OnClick()
	{
		NewMainMenu.instance.OpenGarderobe();
	}
}
