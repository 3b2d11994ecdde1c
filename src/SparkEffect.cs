/*
 * Colours its particle trails with the current level's colour at start and ignores any exception.
 */
using UnityEngine;

public class SparkEffect : MonoBehaviour {

	[SerializeField] private ParticleSystem particle;

	void Start()
	{
		try
		{
			var trail = particle.trails;
			trail.colorOverLifetime = LevelChanger.instance.currentLevel.levelColor;
		}
		catch(System.Exception)
		{

		}
	}
}
