using UnityEngine;

/// <summary>
/// The flash across the strike line of an open note or a kick: flashColor, or highlightColor in
/// star power.
/// </summary>
public class OpenHitAnimator : Animator
{
	public Color flashColor
	{
		get { return normalColor; }
		set { normalColor = value; }
	}
}
