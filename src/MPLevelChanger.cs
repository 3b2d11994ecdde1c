/*
 * Swaps the active level prefab and cross-fades the background. ChangeLevel(id, viewID) looks up
 * levels[id], records idLevel and calls the LevelInfo overload. That overload clones the prefab
 * inactive, gives the clone's PhotonView the supplied view ID, requests ownership and resets the
 * local player's character. It then starts two coroutines: one shows the new level and destroys
 * the old one a second later, and one fades the background out, swaps its sprite and fades it back
 * in.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Photon;

public class MPLevelChanger : UnityEngine.MonoBehaviour {
	[SerializeField]
	private LevelInfo mainMenuLevel;

	[SerializeField]
	public List<LevelInfo> levels = new List<LevelInfo>();

	public LevelInfo currentLevel;

	public static MPLevelChanger instance;

	public int idLevel;

	private Vector3 movePos;

	[SerializeField]
	private SpriteRenderer backgroundSprite;



    public void Awake()
    {
		instance = this;
    }

    public void ChangeLevel(int id, int viewID)
    {
		idLevel = id;
		LevelInfo current = this.levels[id];
		ChangeLevel(current, viewID);
	}

    /// <summary>
    /// Returns the next index, wrapping round without changing idLevel: with three levels, index 2
    /// gives 0.
    /// </summary>
    public int GetNextLevel()
    {
		int idLevel = this.idLevel;
		idLevel++;
		if(idLevel >= levels.Count)
        {
			idLevel = 0;
		}
		return idLevel;
    }

    public void MainMenu()
    {
    }

	public void ChangeLevel(LevelInfo level, int viewID) {
		GameObject populateLevel = GameObject.Instantiate(level.gameObject);
		populateLevel.gameObject.SetActive(false);
		LevelInfo populateLevelInfo = populateLevel.GetComponent<LevelInfo>();
		// The clone uses the view ID supplied by the caller rather than one of its own.
		populateLevelInfo.GetComponent<PhotonView>().viewID = viewID;
		populateLevelInfo.RequestOwnerShip();

		GameObject player = MPGame.instance.player;
		player.GetComponent<CharacterParts>().Reset();

		StartCoroutine(IChangeLevel(populateLevelInfo));
		StartCoroutine(IChangeBackground(populateLevelInfo));
	}

	IEnumerator IChangeLevel(LevelInfo level) {
		// Activation waits one frame after the clone is created.
		yield return null;
		if (currentLevel == null) {
			level.gameObject.SetActive(true);
			level.anim.Play("ShowLevel");
			currentLevel = level;
		} else {
			currentLevel.anim.Play("HideLevel");
			level.gameObject.SetActive(true);
			level.anim.Play("ShowLevel");
			// Both animations play for one second before the old level is destroyed.
			yield return new WaitForSeconds(1);
			GameObject.Destroy(currentLevel.gameObject);
			currentLevel = level;
		}
	}

	IEnumerator IChangeBackground(LevelInfo level) {
		Color color = Color.white;
		float alpha = 1;
		while (alpha > 0) {
			color.a = alpha;
			backgroundSprite.color = color;
			yield return new WaitForFixedUpdate();
			// With steps of 0.03 each fade takes 34 fixed steps, about 0.68 s at 0.02 s per step.
			// Float drift is why the alpha is set exactly to 0 and to 1 after each loop.
			alpha -= 0.03f;
		}
		color.a = 0;
		backgroundSprite.color = color;
		backgroundSprite.sprite = level.backgroundSprite;

		alpha = 0;
		while (alpha < 1) {
			color.a = alpha;
			backgroundSprite.color = color;
			yield return new WaitForFixedUpdate();
			alpha += 0.03f;
		}
		color.a = 1;
		backgroundSprite.color = color;
	}
}
