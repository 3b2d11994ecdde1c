using UnityEngine;

/// <summary>
/// Caches its rigidbody and the root CharacterController; Update does nothing.
/// </summary>
public class LegsMover : MonoBehaviour {

	private Rigidbody2D rb;
	private CharacterController characterController;


	void Awake()
	{
		rb = GetComponent<Rigidbody2D>();
		characterController = transform.root.GetComponent<CharacterController>();
	}
 
	private float timera;
	private bool timerASwap;
	

	void Update()
	{
		
	}

}
