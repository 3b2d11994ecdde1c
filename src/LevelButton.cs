/*
 * Subscribes its own OnClick method to the sibling Button's click event during Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelButton : MonoBehaviour
{
	private Button button;

	public LevelButton()
	{
	}

	private void Awake()
	{
		this.button = base.GetComponent<Button>();
		this.button.onClick.AddListener(new UnityEngine.Events.UnityAction(this.OnClick));
	}

	private void OnClick()
	{
	}
}
