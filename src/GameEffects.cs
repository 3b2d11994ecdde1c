/*
 * Pre-fills the object pool with effect and bullet prefabs at start and keeps this object alive
 * across scene loads.
 */
using UnityEngine;

public class GameEffects : MonoBehaviour {

	[SerializeField] private GameObject jumpEffect;
	[SerializeField] private GameObject bloodEffect;
	[SerializeField] private GameObject sparkEffect;
	[SerializeField] private GameObject bullet;
	[SerializeField] private GameObject touchEffect;
	[SerializeField] private GameObject hitEffect;

	void Start()
	{
		PoolManager.WarmPool(sparkEffect, 10);
		PoolManager.WarmPool(jumpEffect, 10);
		PoolManager.WarmPool(bloodEffect, 10);
		PoolManager.WarmPool(bullet, 10);
		// Touch effects get 50 instances and the other five prefabs 10 each.
		PoolManager.WarmPool(touchEffect, 50);
		PoolManager.WarmPool(hitEffect, 10);

		DontDestroyOnLoad(this.gameObject);
	}
}
