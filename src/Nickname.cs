/*
 * Shows a character's name 3 units above its head. AI characters get a random line from the
 * Nicknames text resource in red. The player gets the saved Nickname preference in white, or
 * Player when that is empty. Dead swaps in a black dead label.
 */
using UnityEngine;

public class Nickname : MonoBehaviour {

	private CharacterController charController;
	private CharacterParts charParts;

	[SerializeField] private TextMesh textMesh;
	

	public string nickName;
	public int kills;
	private GameObject crown;


	private void Awake()
	{
		charController = GetComponent<CharacterController>();
		charParts = GetComponent<CharacterParts>();

		if(charController.isAI)
		{
			var names = (TextAsset)Resources.Load("Nicknames");
			var nicks = names.text.Split('\n');
			nickName = nicks[Random.Range(0, nicks.Length)];

			textMesh.color = Color.red;
		}else {
			nickName = PlayerPrefs.GetString("Nickname");
			textMesh.color = Color.white;

			if(string.IsNullOrEmpty(nickName))
			{
				nickName = "Player";
			}
		}

		textMesh.text = nickName;
	}

	public void Update()
	{
		// Runs every frame so the label keeps following the moving head.
		textMesh.transform.position = charParts.head.transform.position + Vector3.up * 3f;
	}

	public void Dead()
	{
		textMesh.text = "dead";
		textMesh.color = Color.black;
	}

	public void UpdateNickname()
	{
		// Unlike Awake, this stores the preference as it is, with no Player fallback for an empty
		// value.
		var newNick = PlayerPrefs.GetString("Nickname");
		nickName = newNick;
		Debug.Log("Update nickname " + newNick);
		textMesh.text = newNick;
	}

	/// <summary>
	/// Undoes Dead(), restoring the name and the colour for AI or player; the round's kills start at 0.
	/// </summary>
	public void Reset()
	{
		textMesh.text = nickName;
		kills = 0;
		

		if (charController.isAI)
		{
			textMesh.color = Color.red;
		}
		else
		{
			textMesh.color = Color.white;
		}
	}
}
