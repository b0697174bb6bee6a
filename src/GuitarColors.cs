/*
 * Supplies the colours of the strike line's effects. Six are fixed constants; the rest are
 * properties that look up the current theme's profile on every read, so a theme change shows on
 * the next access.
 */
using UnityEngine;

/// <summary>
/// The colours of the strike line's effects; the fretted strike line's flames and particles come
/// from the chosen colour theme.
/// </summary>
public static class GuitarColors
{
	public static readonly Color HitNormal = new Color(1f, 0.85f, 0.45f);

	public static readonly Color HitHighlight = new Color(0.45f, 0.9f, 1f);

	public static readonly Color OpenHit = new Color(1f, 0.55f, 0.1f);

	/// <summary>
	/// The only constant with partial alpha, 0.6; the other constructors use three components,
	/// which gives full alpha.
	/// </summary>
	public static readonly Color Release = new Color(1f, 1f, 1f, 0.6f);

	public static readonly Color NoteParticle = new Color(1f, 0.8f, 0.3f);

	public static readonly Color SpecialParticle = new Color(0.4f, 0.85f, 1f);

	/// <summary>
	/// Not cached. Each property reads GlobalVariables.Instance.colorProfile again, so that profile
	/// must be set before any theme colour is read.
	/// </summary>
	private static ColorProfile Profile => GlobalVariables.Instance.colorProfile;

	public static Color FlameColor => Profile.StrikerHitFlame;

	public static Color FlameHighlightColor => Profile.StrikerHitFlameSpActive;

	public static Color OpenNoteColor => Profile.StrikerHitFlameOpen;

	public static Color HoldColor => Profile.StrikerHoldSpark;

	public static Color HoldHighlightColor => Profile.StrikerHoldSparkSpActive;

	/// <summary>
	/// Returns the same profile colour as FlameColor.
	/// </summary>
	public static Color TapGlowColor => Profile.StrikerHitFlame;

	public static Color SustainColor => Profile.StrikerHitParticle;

	public static Color SustainHighlightColor => Profile.StrikerHitParticleSpActive;
}
