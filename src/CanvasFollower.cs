/*
 * Eases this object toward target plus offset every frame, closing a fraction of the gap set by
 * smooth times the fixed timestep.
 */
using UnityEngine;

public class CanvasFollower : MonoBehaviour {

	[SerializeField]
	private Transform target;
	[SerializeField]
	private float smooth;
	[SerializeField]
	private Vector3 offset;

	public void LateUpdate () {
		transform.position = Vector3.Lerp(transform.position,
			this.target.position + this.offset, Time.fixedDeltaTime * smooth);
	}
}
