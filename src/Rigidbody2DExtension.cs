/*
 * Pushes a 2D body away from a point with force falling off linearly to zero at the given radius.
 */
using UnityEngine;

public static class Rigidbody2DExtension
{
	public static void AddExplosionForce(this Rigidbody2D body, float explosionForce, Vector3 explosionPosition, float explosionRadius)
	{
		Vector3 offset = body.transform.position - explosionPosition;
		// Beyond explosionRadius, falloff stays at 0, so no force applies.
		float falloff = Mathf.Clamp01(1f - offset.magnitude / explosionRadius);
		// At radius 10 and distance 4, falloff is 0.6; a body exactly at the center gets no push,
		// since the zero offset normalizes to zero.
		body.AddForce(offset.normalized * explosionForce * falloff);
	}

	public static void AddExplosionForce(this Rigidbody2D body, float explosionForce, Vector3 explosionPosition, float explosionRadius, float upliftModifier)
	{
		Vector3 offset = body.transform.position - explosionPosition;
		float falloff = Mathf.Clamp01(1f - offset.magnitude / explosionRadius);
		body.AddForce(offset.normalized * explosionForce * falloff);
		// The extra upward push ignores distance: upliftModifier 2 with radius 10 gives 0.8 of the
		// full force.
		float uplift = 1f - upliftModifier / explosionRadius;
		body.AddForce(Vector2.up * explosionForce * uplift);
	}
}
