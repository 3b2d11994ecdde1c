/*
 * Handles one physics piece of a character. Start caches components from this object and from its
 * root, and the collision and physics-step code rely on them. Hits on world layers re-enable
 * jumping on the root CharacterController and may spawn a smoke puff. Fast hits from damaging
 * layers report one point of damage to the root CharacterParams, flash the sprite red and may
 * spawn a tinted hit effect. While downForce is set, a constant force is also added every physics
 * step.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class BodyPart : MonoBehaviour {

	private CharacterParams charParams;
	private CharacterController charController;
	public int damage = 1;
	public bool allowDamage;
	public bool allowBulletTime = true;
	private bool allowGetDamage = true;
	private SpriteRenderer spriteRenderer;
	private Color spriteColor;
	private PartRounder partRounder;
	public bool activedPart = true;
	private Rigidbody2D rb;
	[SerializeField]
	private bool makeSmoke;
	[SerializeField]
	private float downForcePower = 200;
	public bool downForce;
	[SerializeField]
	private Vector3 forceOffset = Vector3.down;

	void Start () {
		charParams = transform.root.GetComponent<CharacterParams>();
		charController = transform.root.GetComponent<CharacterController>();
		spriteRenderer = GetComponent<SpriteRenderer>();
		partRounder = GetComponent<PartRounder>();
		spriteColor = spriteRenderer.color;
		rb = GetComponent<Rigidbody2D>();
	}

	void FixedUpdate() {
		if(downForce) {
			// forceOffset defaults to straight down, so with default settings this adds a downward
			// force of 200 every physics step.
			rb.AddForce(forceOffset * downForcePower);
		}
	}

	void OnCollisionEnter2D(Collision2D collision) {
		if(!activedPart) {
			return;
		}
		// Shifting 1 by the layer index gives that layer's bit; for layer 8 that is 256, and the
		// test passes only if bit 8 is set in the mask.
		if(((1 << collision.gameObject.layer) & charParams.worldLayers) != 0) {
			charController.allowJump = true;
			if(!charParams.isDeath && makeSmoke) {
				GameObject touchSmoke = PoolManager.SpawnObject(Resources.Load("Effects/TouchSmoke") as GameObject);
				touchSmoke.transform.position = collision.contacts[0].point;
				touchSmoke.transform.eulerAngles = new Vector3(-90, 0, 0);
			}
		}
		if(((1 << collision.gameObject.layer) & charParams.damagedLayers) != 0) {
			Vector2 vel = collision.rigidbody.velocity;
			// collision.rigidbody is the other body, so a hit from something moving slower than 20
			// units per second causes neither damage nor effects.
			if(vel.magnitude < 20) {
				return;
			}
			// No damage is taken again until the flash and the second after it have passed.
			if(allowDamage && allowGetDamage) {
				// Stops any fade left over, so two fades never fight over the colour.
				StopAllCoroutines();
				var damager = collision.transform.root.GetComponent<Nickname>();
				StartCoroutine(Damage(damager));
			}
			Vector2 relVel = collision.relativeVelocity;
			// The hit effect needs a relative speed above 150, well past the 20 damage threshold,
			// and is aimed along the relative velocity and tinted with the character's colour.
			if (relVel.magnitude > 150) {
				GameObject playerHit = PoolManager.SpawnObject(Resources.Load("Effects/PlayerHit") as GameObject);
				playerHit.transform.position = collision.contacts[0].point;
				playerHit.transform.rotation = Quaternion.LookRotation(collision.relativeVelocity.normalized, Vector3.forward);
				var mainModule = playerHit.GetComponent<ParticleSystem>().main;
				mainModule.startColor = charParams.GetComponent<CharacterColor>().characterColor;
			}
		}
	}

	private IEnumerator Damage(Nickname damager) {
		// With allowDamage off, the coroutine ends at once and allowGetDamage stays true.
		if(allowDamage) {
			charParams.Damage(1, damager);
			allowGetDamage = false;
			var gradient = new Gradient();
			// Key time 1 is red and key time 0 is the stored original colour, so evaluating from 1
			// down to 0 fades red back to normal.
			gradient.colorKeys = new GradientColorKey[] { new GradientColorKey(Color.red, 1.0f), 
				new GradientColorKey(spriteColor, 0.0f) };
			// time drops by 0.01 per physics step, so the fade lasts about 100 fixed steps,
			// roughly two seconds at Unity's default 0.02 s step.
			float time = 1;
			while(time > 0) {
				spriteRenderer.color = gradient.Evaluate(time);
				if(partRounder != null) {
					if(partRounder.upperSprite != null) {
						partRounder.upperSprite.color = gradient.Evaluate(time);
					}
					if(partRounder.lowerSprite != null) {
						partRounder.lowerSprite.color = gradient.Evaluate(time);
					}
				}
				yield return new WaitForFixedUpdate();
				time -= 0.01f;
			}
			yield return new WaitForSeconds(1);
			allowGetDamage = true;
		}
	}
}
