/*
 * Caps a stretched sprite with two instances of the Rounded_Part resource, one at each vertical
 * end, tinted to the sprite's color and parented to it. Each cap ignores collisions with the
 * parent's collider, and its CircleCollider2D is switched off when the matching flag is false; the
 * flags are read only in Awake, so they must be set beforehand.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
public class PartRounder : MonoBehaviour
{
	internal GameObject upper;

	internal GameObject lower;

	internal SpriteRenderer upperSprite;

	internal SpriteRenderer lowerSprite;

	public bool upperCollision;

	public bool lowerCollision;

	public PartRounder()
	{
		upperCollision = true;
		lowerCollision = true;
	}

	private void Awake()
	{
		// Rotation is zeroed while placing the caps so world up matches the object's own vertical
		// axis; restoring it at the end turns the parented caps along with it.
		Vector3 savedAngles = base.transform.eulerAngles;
		base.transform.eulerAngles = Vector3.zero;
		Color color = base.GetComponent<SpriteRenderer>().color;
		this.upper = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Rounded_Part"));
		this.upper.transform.localScale = new Vector3(base.transform.localScale.x, base.transform.localScale.x, base.transform.localScale.x);
		// The offset is a quarter of the y scale: with y scale 2 the caps sit 0.5 above and below
		// the center.
		this.upper.transform.position = base.transform.position + Vector3.up * (base.transform.localScale.y / 4f);
		this.upper.transform.SetParent(base.transform);
		this.upperSprite = this.upper.GetComponent<SpriteRenderer>();
		this.upperSprite.color = color;
		UnityEngine.Physics2D.IgnoreCollision(this.upper.GetComponent<Collider2D>(), base.GetComponent<Collider2D>());
		if (!this.upperCollision)
		{
			this.upper.GetComponent<CircleCollider2D>().enabled = false;
		}
		this.lower = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Rounded_Part"));
		this.lower.transform.localScale = new Vector3(base.transform.localScale.x, base.transform.localScale.x, base.transform.localScale.x);
		this.lower.transform.position = base.transform.position - Vector3.up * (base.transform.localScale.y / 4f);
		this.lower.transform.SetParent(base.transform);
		this.lowerSprite = this.lower.GetComponent<SpriteRenderer>();
		this.lowerSprite.color = color;
		UnityEngine.Physics2D.IgnoreCollision(this.lower.GetComponent<Collider2D>(), base.GetComponent<Collider2D>());
		if (!this.lowerCollision)
		{
			this.lower.GetComponent<CircleCollider2D>().enabled = false;
		}
		base.transform.eulerAngles = savedAngles;
	}
}
