using UnityEngine;

/// <summary>
/// Single-player twin of MPPickupTrigger: a living fighter entering the weapon's pickup zone picks the
/// weapon up.
/// </summary>
public class PickupTrigger : MonoBehaviour {

	[SerializeField]
	private LayerMask triggerMask;

	[SerializeField]
	private Weapon weapon;

	private void OnTriggerEnter2D(Collider2D collision) {
		if ((((1 << collision.gameObject.layer) & triggerMask)) != 0) {
			CharacterParams characterParams = collision.gameObject.transform.root.GetComponent<CharacterParams>();
			if (characterParams == null || characterParams.isDeath) {
				return;
			}
			weapon.OnTrigger(collision.transform.root.gameObject);
		}
	}
}
