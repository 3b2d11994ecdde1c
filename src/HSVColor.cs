/*
 * Cycles the sprite's hue from 0 to 1 and back every two seconds at full saturation and
 * brightness.
 */
using UnityEngine;

public class HSVColor : MonoBehaviour
{
	private SpriteRenderer sprite;

	public HSVColor()
	{
	}

	private void Awake()
	{
		this.sprite = base.GetComponent<SpriteRenderer>();
	}

	private void Update()
	{
		this.sprite.color = Color.HSVToRGB(Mathf.PingPong(Time.time, 1f), 1f, 1f);
	}
}
