/*
 * Drives the _Outline and _OutlineColor shader properties of the sibling SpriteRenderer, turning
 * the outline on while enabled, also in edit mode, and off when disabled.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SpriteOutline : MonoBehaviour
{
	public Color color;

	private SpriteRenderer spriteRenderer;

	public SpriteOutline()
	{
		this.color = Color.white;
	}

	private void OnEnable()
	{
		this.spriteRenderer = base.GetComponent<SpriteRenderer>();
		this.UpdateOutline(true);
	}

	private void OnDisable()
	{
		this.UpdateOutline(false);
	}

	private void Update()
	{
		this.UpdateOutline(true);
	}

	private void UpdateOutline(bool outline)
	{
		MaterialPropertyBlock materialPropertyBlock = new MaterialPropertyBlock();
		// Reading the current block first keeps other per-renderer overrides; a property block
		// avoids creating a material copy.
		this.spriteRenderer.GetPropertyBlock(materialPropertyBlock);
		materialPropertyBlock.SetFloat("_Outline", (!outline) ? 0f : 1f);
		materialPropertyBlock.SetColor("_OutlineColor", this.color);
		this.spriteRenderer.SetPropertyBlock(materialPropertyBlock);
	}
}
