/*
 * Starts the game when an object whose layer bit is set in triggerMask enters the trigger.
 */
using UnityEngine;

public class GameTrigger : MonoBehaviour {

	[SerializeField] private LayerMask triggerMask;

	private bool state;
	private bool enable = true;

	public void OnTriggerEnter2D(Collider2D other)

	{
		if ((1 << other.gameObject.layer & triggerMask) != 0)
		{
			NewMainMenu.instance.StartGame();

		}
	}
}
