/*
 * Hands a pooled effect back to the pool two seconds after each activation.
 */
using UnityEngine;

public class GameEffect : MonoBehaviour {

	private const float returnTime = 2;

	void OnEnable( )
	{
		Invoke(nameof(Return), returnTime);
	}

	public void Return()
	{ 
		PoolManager.ReleaseObject(this.gameObject);
	}
		
	

}
