/*
 * Starts a UI element hidden with its Button disabled, then, if autoStart is set, plays the named
 * animation after startDelay and makes sure the button is enabled again one second later.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayAnim : MonoBehaviour
{
	private Animator anim;

	[SerializeField]
	private float startDelay;

	[SerializeField]
	private bool autoStart;

	[SerializeField]
	private string animName;

	private Button button;

	public PlayAnim()
	{
	}

	private void Awake()
	{
		this.anim = base.GetComponent<Animator>();
		this.button = base.GetComponent<Button>();
		this.anim.Play("Hide");
		if (this.button != null)
		{
			this.button.interactable = false;
		}
		if (this.autoStart)
		{
			// Invoke looks methods up by name, so renaming them breaks these calls.
			base.Invoke("PlayAnimation", this.startDelay);
			base.Invoke("BubbleEnd", this.startDelay + 1f);
		}
	}

	private void PlayAnimation()
	{
		this.anim.Play(this.animName);
		if (this.button != null)
		{
			this.button.interactable = true;
		}
	}

	private void BubbleEnd()
	{
		if (this.button != null)
		{
			this.button.interactable = true;
		}
	}
}
