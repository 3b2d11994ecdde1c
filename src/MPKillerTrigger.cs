/*
 * On the master client, damages characters that enter this 2D trigger on a masked layer: 9999 if
 * killer, else 40 and an upward push.
 */
using UnityEngine;

public class MPKillerTrigger : MonoBehaviour {
	[SerializeField]
	private LayerMask triggerMask;
	[SerializeField]
	private bool killer = true;

	private void OnTriggerEnter2D(Collider2D collision) {
		// Passes only if the collider's layer bit is already in the mask.
		if (PhotonNetwork.isMasterClient && triggerMask == (triggerMask | (1 << collision.gameObject.layer))) {
			if (killer) {
				collision.transform.root.gameObject.GetComponent<MPCharacterParams>().Damage(9999, 228);
			} else {
				collision.transform.root.gameObject.GetComponent<MPCharacterParams>().Damage(40, 228);
				Rigidbody2D rb = collision.gameObject.GetComponent<Rigidbody2D>();
				if (rb != null) {
					rb.AddForce(Vector2.up * 1500);
				}
			}
		}
	}
}
