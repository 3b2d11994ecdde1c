/*
 * Spins the object speed degrees per frame around z, stopping when Time.timeScale is 0.
 */
using UnityEngine;

public class RotateObject : MonoBehaviour
{
	[SerializeField]
	private float speed;

	public RotateObject()
	{
		this.speed = 5f;
	}

	private void Update()
	{
		base.transform.Rotate(new Vector3(0f, 0f, this.speed * Time.timeScale));
	}
}
