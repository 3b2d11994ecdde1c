/*
 * Damages characters on triggerMask layers when they enter. Killer mode deals a huge hit;
 * otherwise it deals 40 damage and pushes the body upward.
 */
using UnityEngine;

public class KillerTrigger : MonoBehaviour {

	[SerializeField] private LayerMask triggerMask;
	[SerializeField] private bool killer = true;

	private void OnTriggerEnter2D(Collider2D collision)
	{
		if ((1 << collision.gameObject.layer & triggerMask) != 0)
		{
			if(killer)
			{
				// Needs CharacterParams on the entering collider's root object.
				collision.transform.root.gameObject.GetComponent<CharacterParams>().Damage(999999999);
			}else {
				collision.transform.root.gameObject.GetComponent<CharacterParams>().Damage(40);
				var rb = collision.gameObject.GetComponent<Rigidbody2D>();
				if(rb != null)
				{
					rb.AddForce(Vector2.up * 1500);
				}
			}
		
		}
	}
}
