/*
 * Turns a pointer press on this UI element into a delayed jump on the player's
 * CharacterController.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class JumpButton : EventTrigger
{
	private EventTrigger button;

	private CharacterController characterController;

	public JumpButton()
	{
	}

	private void Start()
	{
		GameObject player = GameController.instance.player;
		this.characterController = player.GetComponent<CharacterController>();
	}

	public override void OnPointerDown(UnityEngine.EventSystems.PointerEventData eventData)
	{
		// Fetches the controller again if Start had not found one, so a press still reaches the
		// current player.
		if (this.characterController == null)
		{
			this.characterController = GameController.instance.player.GetComponent<CharacterController>();
		}
		this.characterController.DelayJump();
	}
}
