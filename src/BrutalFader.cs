/*
 * Fades notes on a TrackFadeManager by a stepped index: the step methods move FadeIndex, FadeLevel
 * is FadeIndex / 14, and Update eases currentFade toward that level's fadeLevels entry.
 */
using System;
using UnityEngine;

public class BrutalFader : MonoBehaviour
{
	private void Start()
	{
		if (this.FadeEnabled)
		{
			this.ResetFadeDefault();
			return;
		}
		// FadeEnabled is read only here, so with it off the component stays disabled and
		// EnableFade alone does not restart it.
		base.enabled = false;
	}

	private void Update()
	{
		if (!base.enabled)
		{
			return;
		}
		float num = this.fadeLevels[this.FadeLevel];
		float num2 = (this.FadeLevel == 4) ? 0f : 1.75f;
		if (Mathf.Abs(this.currentFade - num) > float.Epsilon)
		{
			// Moving at 0.5 per second, going from 0.705 to 0 takes about 1.4 seconds; near
			// becomes that fraction of far.
			this.currentFade = Mathf.MoveTowards(this.currentFade, num, Time.deltaTime * 0.5f);
			this.TrackFader.near = Mathf.Lerp(0f, this.TrackFader.far, this.currentFade);
			this.TrackFader.ActiveFadeTarget = FadeTarget.Notes;
			this.TrackFader.ResetFade(num2);
		}
	}

	public void EnableFade()
	{
		this.FadeEnabled = true;
	}

	public void DisableFade()
	{
		this.FadeEnabled = false;
	}

	public void StepDown()
	{
		this.FadeIndex--;
		if (this.FadeIndex < 0)
		{
			this.FadeIndex = 0;
		}
		// Integer division: indices 0–13 give level 0 and 56–69 give level 4, so one step often
		// leaves the level unchanged.
		this.FadeLevel = this.FadeIndex / StepsPerLevel;
	}

	public void StepUpClamped()
	{
		this.FadeIndex += 3;
		if (this.FadeIndex > MaxFadeIndex)
		{
			this.FadeIndex = MaxFadeIndex;
		}
		this.FadeLevel = this.FadeIndex / StepsPerLevel;
	}

	public void ResetFadeDefault()
	{
		// 63 / 14 = 4, the last entry, so the default fade of 0 is applied at once.
		this.FadeIndex = 63;
		this.FadeLevel = this.FadeIndex / StepsPerLevel;
		this.currentFade = this.fadeLevels[this.FadeLevel];
		this.TrackFader.ActiveFadeTarget = FadeTarget.Notes;
		this.TrackFader.near = this.currentFade;
		this.TrackFader.ResetFade(0f);
	}

	public const int StepsPerLevel = 14;

	public const int MaxFadeIndex = 69;

	public const int MinFadeIndex = 1;

	public const int FadeStepCount = 3;

	public TrackFadeManager TrackFader;

	public BasePlayer Player;

	public bool FadeEnabled;

	[Range(0f, 69f)]
	public int FadeIndex = 63;

	public int FadeLevel = 4;

	private readonly float[] fadeLevels = new float[]
	{
		0.705f,
		0.625f,
		0.4f,
		0.2f,
		0f
	};

	private float currentFade;
}
