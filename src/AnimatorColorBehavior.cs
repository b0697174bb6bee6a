/*
 * Each frame, edit mode included, tints the sprite with color times colorizeColor, brightened
 * toward white, while ApplyColorization is set.
 */
using System;
using UnityEngine;

[ExecuteAlways]
public class AnimatorColorBehavior : MonoBehaviour
{
	public Color color;

	[Range(0f, 1f)]
	public float brightness;

	public Color colorizeColor;

	public bool ApplyColorization;

	public SpriteRenderer spriteRenderer;

	private void Update()
	{
		if (ApplyColorization)
		{
			Color color = this.color * this.colorizeColor;
			// Moves each channel toward 1 by brightness: 0.4 at brightness 0.5 becomes 0.7.
			color.r = Mathf.Clamp01((1f - color.r) * this.brightness + color.r);
			color.g = Mathf.Clamp01((1f - color.g) * this.brightness + color.g);
			color.b = Mathf.Clamp01((1f - color.b) * this.brightness + color.b);
			color.a = this.color.a;
			this.spriteRenderer.color = color;
		}
	}
}
