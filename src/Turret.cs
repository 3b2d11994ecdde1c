/*
 * Aims at and shoots the nearest living character. Each physics step it turns toward the target
 * and fires a pooled bullet every shootSpeed seconds. It searches again when the target's health
 * runs out or no target is set. FindTarget scans Player-tagged objects, skips dead ones and picks
 * the closest head.
 */
using System.Collections.Generic;
using UnityEngine;

public class Turret : MonoBehaviour {

	[SerializeField] private ParticleSystem shootEffect;
	[SerializeField] private Transform shootingPos;
	private float timerToShoot;
	[SerializeField] private float shootSpeed = 1;
	[SerializeField] private float bulletSpeed = 1;
	[SerializeField] private Transform target;
	[SerializeField] private CharacterParams targetParams;

	public void FixedUpdate()
	{ 


		if(target != null)
		{
			Vector3 vectorToTarget = target.position - transform.position;
			vectorToTarget.Normalize();

			float angle = Mathf.Atan2(vectorToTarget.y, vectorToTarget.x) * Mathf.Rad2Deg;

			// Atan2 measures from +x. Subtracting 90 and adding 180 leaves local -y facing the
			// target; a target due right gives rotation 90.
			transform.rotation = Quaternion.Euler(0, 0, angle - 90);
			transform.rotation *= Quaternion.Euler(0, 0, 180f);

			// Unscaled time keeps the fire rate independent of Time.timeScale.
			timerToShoot += Time.fixedUnscaledDeltaTime;
			if (timerToShoot >= shootSpeed)
			{
				timerToShoot = 0;
				Shoot();
			}

			if(targetParams.health<=0)
			{
				FindTarget();
			}
		}else {
			FindTarget();
		}
	}

	public void Shoot()
	{
		if(shootEffect != null)
		{
			shootEffect.Play();
		}

		var bullet = PoolManager.SpawnObject((GameObject)Resources.Load("Weapons/Bullet"));
		bullet.transform.position = shootingPos.position;
		var rigid = bullet.GetComponent<Rigidbody2D>();
		// Stops the bullet from colliding with the turret's own collider as it leaves.
		Physics2D.IgnoreCollision(rigid.GetComponent<Collider2D>(), GetComponent<Collider2D>());

		if(transform.localScale.x > 0)
		{
			// A turret mirrored by negative x scale pushes along +up instead.
			rigid.AddForce(-shootingPos.up * bulletSpeed);
		}else {
			rigid.AddForce(shootingPos.up * bulletSpeed);

		}

		Vector3 vectorToTarget = bullet.transform.position -(shootingPos.right * bulletSpeed);
		
		float angle = Mathf.Atan2(vectorToTarget.y, vectorToTarget.x) * Mathf.Rad2Deg;
		rigid.transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
	}

	public void FindTarget()
	{
		var goes = new List<GameObject>();
		goes.AddRange(GameObject.FindGameObjectsWithTag("Player"));

		// Starts far above any expected distance, so the first living head becomes the candidate.
		float nearestDistance = 100000000;
		Transform newTarget = null;

		foreach(var go in goes)
		{
			var charParts = go.GetComponent<CharacterParts>();
			var charParams = go.GetComponent<CharacterParams>();


			if(charParams.health<=0)
			{
				continue;
			}

			var head = charParts.head;

			float distance = Vector3.Distance(transform.position, head.transform.position);

		

				if(distance < nearestDistance)
				{
					nearestDistance = distance;
					newTarget = head.transform;

				}
				
			}

		// With no living tagged object, target stays null and FixedUpdate searches again every
		// step.
		target = newTarget;

		if(target != null)
		{
			targetParams = target.transform.root.GetComponent<CharacterParams>();

		}
	}
	
}
