/*
 * Swaps the sibling Image's material between a blurred copy and a plain sprite material according
 * to the global blur setting, re-applying it on enable and whenever the settings event fires.
 */
using UnityEngine;
using UnityEngine.UI;

public class BlurSprite : MonoBehaviour
{
	private Image spriteImage;

	private Material blurMat;

	private Material simpleMat;

	public BlurSprite()
	{
	}

	private void UpdateSettings()
	{
		// The first call runs setup, which also subscribes to settings changes.
		if (this.simpleMat == null || this.blurMat == null)
		{
			this.PreStart();
		}
		if (GameSettings.Instance.blur)
		{
			this.spriteImage.material = this.blurMat;
		}
		else
		{
			this.spriteImage.material = this.simpleMat;
		}
	}

	private void OnEnable()
	{
		this.UpdateSettings();
	}

	private void PreStart()
	{
		this.spriteImage = base.GetComponent<Image>();
		GameSettings.Instance.updateSettings.AddListener(new UnityEngine.Events.UnityAction(this.UpdateSettings));
		this.blurMat = new Material(this.spriteImage.material);
		this.simpleMat = new Material(Shader.Find("Sprites/Default"));
	}
}
