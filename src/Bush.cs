/*
 * Shows a randomly chosen bush sprite, and spawns a pooled leaves effect at any collider that
 * enters its trigger.
 */
using System.Collections.Generic;
using UnityEngine;

public class Bush : MonoBehaviour {

	[SerializeField] private SpriteRenderer spriteRenderer;
	[SerializeField] private List<Sprite> bushes  = new List<Sprite>();

	void Awake()
	{
		// The int overload excludes its upper bound, so indexes run from 0 to Count - 1.
		spriteRenderer.sprite = bushes[Random.Range(0, bushes.Count)];
	}

	

	public void OnTriggerEnter2D(Collider2D collision)
	{
		var obj = PoolManager.SpawnObject((GameObject)Resources.Load("Effects/Leaves"));
		obj.transform.position = collision.transform.position;
	}
       
}
