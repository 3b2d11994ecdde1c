/*
 * Fades a CanvasGroup in or out over several frames with a coroutine, stopping any running fade
 * first so two fades never fight over alpha.
 */
using System.Collections;
using UnityEngine;

public class FadeGroup : MonoBehaviour
{
	public CanvasGroup canvasGroup;

	public FadeGroup()
	{
	}

	private void Awake()
	{
		this.canvasGroup = base.GetComponent<CanvasGroup>();
	}

	public void UnFade(float speed = 0.02f)
	{
		base.StopAllCoroutines();
		base.StartCoroutine(this.IUnFade(speed));
	}

	public void Fade(float speed = 0.02f)
	{
		base.StopAllCoroutines();
		base.StartCoroutine(this.IFade(speed));
	}

	private IEnumerator IUnFade(float speed)
	{
		this.canvasGroup.blocksRaycasts = true;
		// speed is the alpha step per frame; at the default 0.02 a fade takes about 50 frames.
		for (float alpha = 0f; alpha < 1f; alpha += speed)
		{
			this.canvasGroup.alpha = alpha;
			yield return null;
		}
		this.canvasGroup.alpha = 1f;
		this.canvasGroup.interactable = true;
	}

	private IEnumerator IFade(float speed)
	{
		// Input is cut at the start of a fade-out, but raycasts stay blocked until alpha reaches
		// 0.
		this.canvasGroup.interactable = false;
		for (float alpha = 1f; alpha > 0f; alpha -= speed)
		{
			this.canvasGroup.alpha = alpha;
			yield return null;
		}
		this.canvasGroup.alpha = 0f;
		this.canvasGroup.blocksRaycasts = false;
	}
}
