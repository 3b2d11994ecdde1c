/*
 * Each time a masked-layer object named Head enters the trigger, alternates between opening the
 * wardrobe and respawning the player.
 */
using UnityEngine;

public class GarderobeTrigger : MonoBehaviour {

	private bool state;
	[SerializeField] private LayerMask triggerMask;

	private bool enable = true;

	public void OnTriggerEnter2D(Collider2D other)
	
	{
		if(!enable)
		{
			return;
		}

		if ((1 << other.gameObject.layer & triggerMask) != 0)
		{
			if(other.gameObject.name != "Head")
			{
				return;
			}

			// Odd-numbered entries open the wardrobe and even-numbered ones respawn.
			state = !state;

			if(state)
			{
				NewMainMenu.instance.OpenGarderobe();
			}else {
				GameController.instance.ReSpawnPlayer();
			}
		}
	}
}
