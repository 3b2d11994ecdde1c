/*
 * Lets the player step through mask, body and pants variants, showing only the selected GameObject
 * of each list. Selections load from PlayerPrefs in Awake, and every change goes through UpdateUI,
 * which toggles the objects, saves the three indices back and asks the player's CharacterGarderobe
 * to refresh.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GarderobeUI : MonoBehaviour
{
	private int currentMask;

	private int currentBody;

	private int currentPants;

	[SerializeField]
	private Text nickName;

	[SerializeField]
	private List<GameObject> masks;

	[SerializeField]
	private List<GameObject> bodys;

	[SerializeField]
	private List<GameObject> pants;

	public GarderobeUI()
	{
		this.masks = new List<GameObject>();
		this.bodys = new List<GameObject>();
		this.pants = new List<GameObject>();
	}

	private void Awake()
	{
		// Missing keys read as 0; stored indices are used unchecked, so they must fit the current
		// list sizes.
		this.currentMask = PlayerPrefs.GetInt("G_Mask");
		this.currentBody = PlayerPrefs.GetInt("G_Body");
		this.currentPants = PlayerPrefs.GetInt("G_Pant");
		this.nickName.text = PlayerPrefs.GetString("Nickname");
		this.UpdateUI();
	}

	public void NextMask()
	{
		this.currentMask++;
		// Stepping clamps at the ends rather than wrapping: with 3 masks, Next at index 2 stays at
		// 2, and Prev at 0 stays at 0.
		if (this.currentMask >= this.masks.Count)
		{
			this.currentMask = this.masks.Count - 1;
		}
		this.UpdateUI();
	}

	public void PrevMask()
	{
		this.currentMask--;
		if (this.currentMask < 0)
		{
			this.currentMask = 0;
		}
		this.UpdateUI();
	}

	public void NextBody()
	{
		this.currentBody++;
		if (this.currentBody >= this.bodys.Count)
		{
			this.currentBody = this.bodys.Count - 1;
		}
		this.UpdateUI();
	}

	public void PrevBody()
	{
		this.currentBody--;
		if (this.currentBody < 0)
		{
			this.currentBody = 0;
		}
		this.UpdateUI();
	}

	public void NextPants()
	{
		this.currentPants++;
		if (this.currentPants >= this.pants.Count)
		{
			this.currentPants = this.pants.Count - 1;
		}
		this.UpdateUI();
	}

	public void PrevPants()
	{
		this.currentPants--;
		if (this.currentPants < 0)
		{
			this.currentPants = 0;
		}
		this.UpdateUI();
	}

	private void UpdateUI()
	{
		foreach (GameObject mask in this.masks)
		{
			mask.SetActive(false);
		}
		foreach (GameObject body in this.bodys)
		{
			body.SetActive(false);
		}
		foreach (GameObject pant in this.pants)
		{
			pant.SetActive(false);
		}
		// All entries are hidden first so exactly one per list stays visible; each list needs at
		// least one element here.
		this.masks[this.currentMask].SetActive(true);
		this.bodys[this.currentBody].SetActive(true);
		this.pants[this.currentPants].SetActive(true);
		this.SaveGarderobe();
		GameController.instance.player.GetComponent<CharacterGarderobe>().UpdateCharacter();
	}

	public void SaveGarderobe()
	{
		PlayerPrefs.SetInt("G_Mask", this.currentMask);
		PlayerPrefs.SetInt("G_Body", this.currentBody);
		PlayerPrefs.SetInt("G_Pant", this.currentPants);
	}

	public void Randomize()
	{
		// Random.Range with ints excludes the upper bound, so results fall in 0..Count-1.
		this.currentMask = UnityEngine.Random.Range(0, this.masks.Count);
		this.currentBody = UnityEngine.Random.Range(0, this.bodys.Count);
		this.currentPants = UnityEngine.Random.Range(0, this.pants.Count);
		this.UpdateUI();
	}
}
