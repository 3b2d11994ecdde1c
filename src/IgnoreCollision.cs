/*
 * Turns off collisions between this object's collider and the assigned one on wake.
 */
using UnityEngine;

public class IgnoreCollision : MonoBehaviour {

	public Collider2D col;

	void Awake()
	{
		Physics2D.IgnoreCollision(GetComponent<Collider2D>(), col);
	}
	
	
}
