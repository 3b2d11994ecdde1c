/*
 * Paints every SpriteRenderer under this object one colour and stores it in characterColor for
 * other scripts to read. Awake uses the inspector colour, or a random hue at full saturation and
 * brightness when randomColor is set. SetColor(int) picks from colors, whose index must be in
 * range.
 */
using UnityEngine;

public class CharacterColor : MonoBehaviour {

	[SerializeField]
	private Color[] colors;
	public Color characterColor;
	[SerializeField]
	private bool randomColor = false;
	
	void Awake() {
		SetColor();
	}

	public void SetColor() {
		if(randomColor) {
			characterColor = Random.ColorHSV(0, 1, 1, 1, 1, 1);
		}
		var sprites = GetComponentsInChildren<SpriteRenderer>();
		foreach(var sprite in sprites) {
			sprite.color = characterColor;
		}
	}

	public void SetColor(int id) {
		var sprites = GetComponentsInChildren<SpriteRenderer>();
		characterColor = colors[id];
		foreach(var sprite in sprites) {
			sprite.color = colors[id];
		}
	}
}
