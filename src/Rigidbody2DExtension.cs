using UnityEngine;

public static class Rigidbody2DExtension
{
	public static void AddExplosionForce(this Rigidbody2D body, float explosionForce, Vector3 explosionPosition, float explosionRadius)
	{
		// The falloff is linear: at distance 0 the full force applies, and at half the radius half
		// of it applies.
		Vector3 a = body.transform.position - explosionPosition;
		// Beyond explosionRadius, d stays at 0, so no force applies.
		float d = Mathf.Clamp01(1f - a.magnitude / explosionRadius);
		body.AddForce((a.normalized * explosionForce * d));
	}

	public static void AddExplosionForce(this Rigidbody2D body, float explosionForce, Vector3 explosionPosition, float explosionRadius, float upliftModifier)
	{
		Vector3 vector = body.transform.position - explosionPosition;
		float d = Mathf.Clamp01(1f - vector.magnitude / explosionRadius);
		Vector3 v = vector.normalized * explosionForce * d;
		body.AddForce(v);
		// Uplift does not depend on distance; for example, with upliftModifier 1 and radius 4 the
		// upward push is 0.75 times the force.
		float d2 = 1f - upliftModifier / explosionRadius;
		Vector3 vector2 = Vector2.up * explosionForce * d2;
		body.AddForce(vector2);
	}
}
