/*
 * Abstract base for fret animators: it holds mute, lock and string-number values plus a
 * ColorProfile, which IColorCombo sees as Palette, and leaves fret setup, state and release to
 * subclasses.
 */
using UnityEngine;

public abstract class BaseFretAnimator : MonoBehaviour, IColorCombo
{
	public bool IsMuted;

	public bool IsLocked;

	private ColorProfile config;

	public int StringNumber;

	public ColorProfile Config
	{
		get
		{
			return this.config;
		}
		set
		{
			this.config = value;
		}
	}

	ColorProfile IColorCombo.Palette { get => Config; set => Config = value; }

	public abstract void PrepareFrets();

	public abstract void ApplyState(bool active, bool highlighted);

	public abstract void Release();
}
