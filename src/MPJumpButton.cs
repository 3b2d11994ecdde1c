/*
 * Turns a press on a UI element into a delayed jump of the local player's character, found through
 * the game's player or, when no game instance exists, the lobby's player.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class MPJumpButton : EventTrigger {
	EventTrigger button;

	MPCharacterController characterController;

	void Start() {
		if (MPGame.instance != null) {
			GameObject player = MPGame.instance.player;
			characterController = player.GetComponent<MPCharacterController>();
		} else {
			GameObject player = MPLobby.instance.player;
			characterController = player.GetComponent<MPCharacterController>();
		}
	}

	public override void OnPointerDown(PointerEventData eventData) {
		// Repeats the lookup from Start when it has not yet set the controller.
		if (characterController == null) {
			if (MPGame.instance != null) {
				GameObject player = MPGame.instance.player;
				characterController = player.GetComponent<MPCharacterController>();
			} else {
				GameObject player = MPLobby.instance.player;
				characterController = player.GetComponent<MPCharacterController>();
			}
		}

		characterController.DelayJump();
	}
}
