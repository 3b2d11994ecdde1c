/*
 * Holds a level's background sprite, spawn points, animator, colour and ID for other components.
 */
using UnityEngine;

public class LevelInfo : Photon.MonoBehaviour {

	public Sprite backgroundSprite;
	public Transform[] spawnPoints;
	public Animator anim;

	public Color levelColor;

	public int levelID;


	public void RequestOwnerShip()
	{
	}

   
}
