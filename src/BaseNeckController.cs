using System.Collections;
using UnityEngine;

/// <summary>
/// The strike line of a highway: per lane a hit flame, a particle burst and a bounce, which the
/// subclass plays as the player holds frets and hits notes.
/// </summary>
public abstract class BaseNeckController : MonoBehaviour
{
	public HitAnimator[] hitAnimators;

	public Animator[] particleAnimators;

	public Animator[] bounceParticleAnimators;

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
	/// A note is hit.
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
