/*
 * Drives an AI character by pushing its head rigidbody toward a goal every physics step. A
 * repeating coroutine switches the goal: first a random point near the target, or the origin when
 * goToCenter is set, for 1 to 3 seconds, then the target itself for 4 to 7 seconds.
 */
using UnityEngine;
using System.Collections;

public class CharacterAIController : MonoBehaviour {

	public Transform target;
	private CharacterParts charParts;
	private CharacterParams charParams;
	private Vector3 movePos;
	private bool moveToTarget;
    public bool goToCenter;

	void Awake() {
		charParts = GetComponent<CharacterParts>();
		charParams = GetComponent<CharacterParams>();
		if(target == null) {
			target = GameObject.FindGameObjectWithTag("Player").transform.Find("Head");
		}
		StartCoroutine(RandomMove());
	}

	public void FixedUpdate() {
		// This is the unit vector from head to goal, so the force always has magnitude
		// movementSpeed whatever the distance.
		Vector3 dir = -(charParts.head.transform.position - (moveToTarget ? target.transform.position : movePos)).normalized;
		dir *= charParams.movementSpeed;
		charParts.head.AddForce(dir);
	}

	private IEnumerator RandomMove() {
		moveToTarget = false;
        // Integer Random.Range excludes its maximum, so the offset is -15 to 14 in x and 0 to 14
        // in y.
        if (!goToCenter) movePos = target.transform.position + new Vector3(Random.Range(-15, 15), Random.Range(0, 15));
        else movePos = Vector3.zero;
		yield return new WaitForSeconds(Random.Range(1f, 3f));
		moveToTarget = true;
		yield return new WaitForSeconds(Random.Range(4f, 7f));
		// Each run starts a fresh coroutine instead of looping, then finishes.
		StartCoroutine(RandomMove());
	}

	public void OnDrawGizmos() {
		if(!moveToTarget) {
			Gizmos.color = Color.green;
			Gizmos.DrawWireSphere(movePos, 0.5f);
		} else if(target != null) {
			Gizmos.color = Color.red;
			Gizmos.DrawWireSphere(target.transform.position, 0.5f);
		}
	}
}
