/*
 * Switches a character between physics-driven and script-driven motion. Awake caches each
 * Rigidbody2D and Collider2D in the hierarchy. DisablePhysics stops their simulation and turns off
 * the colliders, CharacterController and CharacterWeapons; Update then eases the root toward the
 * point last passed to Move. EnablePhysics reverses this. With autoJump on, Update also calls
 * Jump(false) every four seconds.
 */
using UnityEngine;
using System.Collections.Generic;

public class PhysicsController : MonoBehaviour {

	private List<Rigidbody2D> rbs = new List<Rigidbody2D>();
	private List<Collider2D> cols = new List<Collider2D>();
	public bool autoJump;
	private float jumpTime;
	private Vector3 movePosition = Vector3.zero;
	private bool physicsState = true;

	void Awake() {
		rbs.AddRange(GetComponentsInChildren<Rigidbody2D>());
		cols.AddRange(GetComponentsInChildren<Collider2D>());
	}

	public void DisablePhysics() {
		Debug.Log("Disable");
		autoJump = false;
		GetComponent<CharacterController>().enabled = false;
		GetComponent<CharacterWeapons>().enabled = false;
		foreach(var rb in rbs) {
			rb.simulated = false;
			physicsState = false;
			rb.velocity = Vector2.zero;
		}
		foreach(var col in cols) {
			col.enabled = false;
		}
		jumpTime = 0;
	}

	public void EnablePhysics() {
		autoJump = false;
		GetComponent<CharacterController>().enabled = true;
		GetComponent<CharacterWeapons>().enabled = true;
		foreach(var rb in rbs) {
			rb.simulated = true;
			physicsState = true;
		}
		foreach(var col in cols) {
			col.enabled = true;
		}
		jumpTime = 0;
	}

	public void Move(Vector3 movePos) {
		movePosition = movePos;
	}

	public void Update() {
		if(!physicsState) {
			// Moves 5 × deltaTime of the remaining gap each frame, about 8% at 60 fps, so motion
			// slows near the goal; movePosition is the origin until Move is called.
			transform.position = Vector3.Lerp(transform.position, movePosition, Time.deltaTime * 5);
		}
		if(autoJump) {
			jumpTime += Time.deltaTime;
			// jumpTime is reset after each jump and on every physics toggle, so the first jump
			// comes four seconds after autoJump is turned on.
			if(jumpTime > 4) {
				jumpTime = 0;
				GetComponent<CharacterController>().Jump(false);
			}
		}
	}
}
