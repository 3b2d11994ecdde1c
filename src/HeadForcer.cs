/*
 * Pushes a body upward every physics step. The push is strongest when the ground is right below
 * and falls to zero at the ray length, height. The downward raycast hits only the world layers
 * taken from CharacterParams on the root, which Awake has to cache first.
 */
using UnityEngine;

public class HeadForcer : MonoBehaviour {

	[SerializeField] private Gradient gradient = new Gradient();
	private RaycastHit2D hit;
	[SerializeField] private float headForce = 3000;
	[SerializeField] private float height = 4;
	private CharacterParams characterParams;
	private Rigidbody2D rb;
	
	private void Awake()
	{
		rb = GetComponent<Rigidbody2D>();
		characterParams = transform.root.GetComponent<CharacterParams>();
	}

	void FixedUpdate()
	{
		hit = Physics2D.Raycast(transform.position, Vector2.down, height, characterParams.worldLayers);

		if(hit.collider)
		{
			// Example: height 4 and ground 1 below give normalPercent = 0.25, so the force is
			// 0.75 * headForce = 2250.
			var distanceFromGround = Vector3.Distance(transform.position, hit.point);
			var normalPercent = distanceFromGround / height;
			// The line colour is sampled from the gradient at that same 0 to 1 fraction.
			Debug.DrawLine(transform.position, hit.point, gradient.Evaluate(normalPercent));

			
			
			rb.AddForce(Vector3.up * (1 - normalPercent) * headForce);
		}else {
			// A miss draws a white 10-unit debug line and adds no force.
			Debug.DrawLine(transform.position, transform.position + Vector3.down * 10, Color.white);

		}
	}
}
