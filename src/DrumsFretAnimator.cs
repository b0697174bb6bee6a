/*
 * Drives a drum fret's vertical bounce and colors: Release and ApplyState start a decaying wobble,
 * which ApplyTargetPosition adds to TargetPosition each frame.
 */
using UnityEngine;

public class DrumsFretAnimator : Fret_Animator
{
	private float elapsed;

	private float direction;

	private float amplitude = 0.032f;

	public override void ApplyTargetPosition()
	{
		// Each call advances the wobble clock by Time.deltaTime.
		Vector3 vector = TargetPosition + new Vector3(0f, GetWobbleOffset(), 0f);
		if (float.IsNaN(vector.y))
		{
			vector.y = TargetPosition.y;
		}
		CachedTransform.localPosition = vector;
	}

	public override void PrepareFrets()
	{
		base.PrepareFrets();
	}

	public override void Release()
	{
		base.Release();
		if (TargetPosition.y <= GoalY)
		{
			StartWobble(-0.013f);
		}
	}

	private float GetWobbleOffset()
	{
		elapsed += Time.deltaTime;
		// Decay speeds up over time: at 60 fps after 0.5 s, each frame removes about 6.7% of the
		// amplitude.
		amplitude -= amplitude * (Time.deltaTime * elapsed * 8f);
		// Offset bounces between 0 and amplitude, signed by direction.
		return direction * Mathf.PingPong(elapsed * 0.9f, amplitude);
	}

	private void StartWobble(float strength)
	{
		direction = Mathf.Sign(strength);
		elapsed = 0f;
		// Multiplying by the sign keeps amplitude positive: -0.013 gives direction -1, amplitude
		// 0.013.
		amplitude = direction * strength;
	}

	protected override void SetInitialColors()
	{
		TopRenderer.color = Config.BaseColors[StringNumber];
		RootRenderer.color = Config.BaseColors[StringNumber];
		SecondRenderer.color = Config.BaseColors[StringNumber];
		ThirdRenderer.color = Config.ShadeColors[StringNumber];
		BottomRenderer.color = Config.ShadeColors[StringNumber];
		StateRenderer.color = Config.StateColors[StringNumber];
		HighlightRenderer.color = Config.HighlightColors[StringNumber];
	}

	public override void ApplyState(bool pressed, bool hit)
	{
		base.ApplyState(IsLocked, hit);
		// Each state change restarts a rising wobble.
		StartWobble(0.015f);
	}

	protected override void ShowFret()
	{
		// At rest, both renderers take RestColor.
		if (IsAtRest)
		{
			StateRenderer.enabled = true;
			StateRenderer.color = Config.RestColor;
			HighlightRenderer.color = Config.RestColor;
		}
		else
		{
			HighlightRenderer.enabled = true;
			StateRenderer.color = Config.StateColors[StringNumber];
			HighlightRenderer.color = Config.HighlightColors[StringNumber];
		}
	}
}
