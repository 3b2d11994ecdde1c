/*
 * Switches levels and publishes itself through a static instance set in Awake. A switch creates
 * the new level hidden and drops the first four characters' weapons. It moves those characters to
 * the level's spawn points with physics off and resets their parts. Coroutines then swap the level
 * objects with animations and cross-fade the background sprite.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LevelChanger : MonoBehaviour {

	[SerializeField] private LevelInfo mainMenuLevel;
	public LevelInfo currentLevel;
	[SerializeField] private List<LevelInfo> levels = new List<LevelInfo>();
	[SerializeField] private SpriteRenderer backgroundSprite;
	public static LevelChanger instance;
	public int idLevel;

	public void Awake()
	{
		instance = this;
	}

	public void ChangeLevel(int id)
	{
		LevelInfo level = levels[id];
		ChangeLevel(level);
	}

	public int GetNextLevel()
	{

		// Returns the index after idLevel, wrapping to 0, and leaves idLevel unchanged; with 5
		// levels, idLevel 4 gives 0.
		int nextLevel = idLevel;
		nextLevel++;

		if(nextLevel >= levels.Count)
		{
			nextLevel = 0;
		}
		return nextLevel;
	}

	public void ChangeLevel()
	{
		// Reads the level before advancing, so afterwards idLevel names the level the next call
		// loads.
		var level = levels[idLevel];
		
		idLevel++;
		if(idLevel>=levels.Count)
		{
			idLevel = 0;
		}

		ChangeLevel(level);

	}

	public void MainMenu()
	{
		ChangeLevel(mainMenuLevel);
	}

	public void ChangeLevel(LevelInfo level)
	{
		var newLevel = GameObject.Instantiate(level.gameObject);
		newLevel.gameObject.SetActive(false);
		var levelInfo = newLevel.GetComponent<LevelInfo>();

		var chars = GameController.instance.characters;
		// Requires at least four characters and four spawn points on the level.
		for(int i = 0; i < 4; i++)
		{
			var phys = chars[i].GetComponent<PhysicsController>();
			var charWeapon = chars[i].GetComponent<CharacterWeapons>();
			if(charWeapon != null)
			{
				if(charWeapon.weapon != null)
				{
					charWeapon.weapon.DropWeapon();
				}
			}
			phys.DisablePhysics();
			phys.Move(level.spawnPoints[i].position);
			chars[i].GetComponent<CharacterParts>().Reset();
 		}

		StartCoroutine(IChangeLevel(levelInfo));
		StartCoroutine(IChangeBackground(levelInfo));
	}

	private IEnumerator IChangeLevel(LevelInfo level)
	{
		
		if (this.currentLevel == null)
		{
			level.gameObject.SetActive(true);
			level.anim.Play("ShowLevel");

			this.currentLevel = level;
		}else {
			this.currentLevel.anim.Play("HideLevel");
			level.gameObject.SetActive(true);
			level.anim.Play("ShowLevel");
			// Destroys the old level one second later, giving its hide animation time to play.
			yield return new WaitForSeconds(1);
			Destroy(this.currentLevel.gameObject);
			this.currentLevel = level;
		}
	}

	private IEnumerator IChangeBackground(LevelInfo level)
	{
		Color backgroundColor = Color.white;

		float targetValue = 1;

		while (targetValue > 0)
		{
			backgroundColor.a = targetValue;
			backgroundSprite.color = backgroundColor;
			yield return new WaitForFixedUpdate();
			// At 0.03 per fixed step, each half of the fade takes about 34 steps.
			targetValue -= 0.03f;
		}

		backgroundColor.a = 0;
		backgroundSprite.color = backgroundColor;
		backgroundSprite.sprite = level.backgroundSprite;
		float a = 0;

		while(a<1)
		{
			backgroundColor.a = a;
			backgroundSprite.color = backgroundColor;
			yield return new WaitForFixedUpdate();
			a += 0.03f;
		}

		backgroundColor.a = 1;
		backgroundSprite.color = backgroundColor;
	}
}
