/*
 * Makes every collider on this object and its children ignore collisions with each other, for the
 * colliders present at Start.
 */
using UnityEngine;

public class SelfCollision : MonoBehaviour
{
	public SelfCollision()
	{
	}

	private void Start()
	{
		Collider2D[] colliders = base.GetComponentsInChildren<Collider2D>();
		for (int i = 0; i < colliders.Length; i++)
		{
			Collider2D col = colliders[i];
			for (int j = 0; j < colliders.Length; j++)
			{
				Collider2D col2 = colliders[j];
				UnityEngine.Physics2D.IgnoreCollision(col, col2);
			}
		}
	}
}
