using System.Collections;
using UnityEngine;

/// <summary>
/// The strike line's effects of one player: a fret animator a lane, and the flashes of a hit and
/// of a miss. The player hands each hit note on through UpdateNeck (drums) or UpdateState
/// (frets), and the held frets through ApplyLaneMask.
/// </summary>
public abstract class BaseNeckController : MonoBehaviour
{
	public BaseFretAnimator[] FretAnimators;

	public Animator[] HitAnimators;

	public Animator[] MuteAnimators;

	/// <summary>
	/// The fretted strike line's per-lane hit flames, particles and bounces.
	/// </summary>
	public HitAnimator[] hitAnimators;

	public Animator[] particleAnimators;

	public Animator[] bounceParticleAnimators;

	/// <summary>
	/// A note is hit: the lanes it covers light, mirrored for a left-handed player, in their star
	/// power highlight while star power is on.
	/// </summary>
	public void UpdateNeck(ChartNote note, bool flipped, bool starPower)
	{
		if (flipped)
		{
			EnableFlipped();
		}
		ApplyFretState(note, false, starPower);
	}

	public virtual void ApplyFretState(ChartNote note, bool includeChord, bool starPower)
	{
	}

	public virtual void HideAllLanes()
	{
	}

	public virtual void EnableFlipped()
	{
	}

	protected virtual IEnumerator WaitForStrumRelease()
	{
		yield break;
	}

	public virtual void OnPlayStopped()
	{
	}

	public virtual void OnPauseChanged(bool paused)
	{
	}

	public virtual void OnFretLevel(ushort level)
	{
	}

	public virtual void SetFretMask(ushort mask)
	{
	}

	/// <summary>
	/// The lanes whose frets are held.
	/// </summary>
	public virtual void ApplyLaneMask(ushort lanes)
	{
	}

	public virtual void SetGlowEnabled(bool isActive)
	{
	}

	/// <summary>
	/// A fretted note is hit.
	/// </summary>
	public virtual void UpdateState(ChartNote note, bool playParticles, bool isBounce)
	{
	}

	public virtual void ResetAll()
	{
	}

	public virtual void ClearState()
	{
	}

	/// <summary>
	/// The lanes' sustains have ended.
	/// </summary>
	public virtual void ClearLanes(ushort lanes)
	{
	}

	public virtual void MirrorLanes()
	{
	}

	protected virtual IEnumerator PlayReleaseRoutine()
	{
		yield break;
	}
}
