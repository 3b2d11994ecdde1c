/*
 * A weapon's pickup zone: when a collider on a triggerMask layer whose root is not flagged dead
 * enters it, the master gives the weapon to that root's PhotonView.
 */
using UnityEngine;

public class MPPickupTrigger : MonoBehaviour {


	[SerializeField]
	private LayerMask triggerMask;
	[SerializeField]
	private MPWeapon weapon;

	private void OnTriggerEnter2D(Collider2D collision) {
		if ((((1 << collision.gameObject.layer) & triggerMask)) != 0) {
			MPCharacterParams characterParams = collision.gameObject.transform.root.GetComponent<MPCharacterParams>();
			if (characterParams != null && characterParams.isDeath) {
				return;
			}
				PhotonView player = collision.transform.root.GetComponent<PhotonView>();
			// Only the master hands out weapons; WeaponSelected then informs the other clients.
			if (PhotonNetwork.isMasterClient) {
				weapon.WeaponSelected(player);
			}
		}
	}
}
