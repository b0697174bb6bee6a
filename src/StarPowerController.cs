/*
 * Drives the star-power visuals. Both animators always receive the same trigger together. Start
 * tints the colorizers and sprite renderers from Palette, so Palette must be assigned before Start
 * runs.
 */
using UnityEngine;

public class StarPowerController : MonoBehaviour, IColorCombo
{
	public UnityEngine.Animator MainAnimator;
	public UnityEngine.Animator BackgroundAnimator;
	public AnimatorColorBehavior[] PrimaryColorizers;
	public AnimatorColorBehavior[] SecondaryColorizers;
	public SpriteRenderer MainRenderer;
	public SpriteRenderer[] DimmedRenderers;
	public SpriteRenderer[] ExtraRenderers;
	public ColorProfile Palette { get; set; }

	public void TriggerVideoAnimation()
	{
		MainAnimator.SetTrigger("Background Video");
		BackgroundAnimator.SetTrigger("Background Video");
	}

	private void Start()
	{
		Color c = Palette.SpActivationAnimationFlash;
		// Alpha is cleared to 0 before the colour is handed to the colorizers. The main renderer
		// below also gets this zero-alpha secondary colour.
		c.a = 0f;
		AnimatorColorBehavior[] primaryColorizers = PrimaryColorizers;
		for (int i = 0; i < primaryColorizers.Length; i++)
		{
			primaryColorizers[i].colorizeColor = c;
		}
		Color c2 = Palette.SpActivationAnimation;
		c2.a = 0f;
		AnimatorColorBehavior[] secondaryColorizers = SecondaryColorizers;
		for (int j = 0; j < secondaryColorizers.Length; j++)
		{
			secondaryColorizers[j].colorizeColor = c2;
		}
		MainRenderer.color = c2;
		SpriteRenderer[] dimmedRenderers = DimmedRenderers;
		foreach (SpriteRenderer r in dimmedRenderers)
		{
			// Multiplying a Color scales all four components, alpha included. For example, (1,
			// 0.8, 0.2, 0) becomes (0.5, 0.4, 0.1, 0).
			r.color = c2 * 0.5f;
		}
	}

	public void EnableStarPower()
	{
		MainAnimator.SetTrigger("StarPowerEnabled");
		BackgroundAnimator.SetTrigger("StarPowerEnabled");
	}
}
