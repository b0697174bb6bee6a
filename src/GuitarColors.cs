using UnityEngine;

/// <summary>
/// The strike line's flame and particle colours, from the chosen colour theme.
/// </summary>
public static class GuitarColors
{
	private static ColorProfile Profile => GlobalVariables.Instance.colorProfile;

	public static Color FlameColor => Profile.StrikerHitFlame;

	public static Color FlameHighlightColor => Profile.StrikerHitFlameSpActive;

	public static Color OpenNoteColor => Profile.StrikerHitFlameOpen;

	public static Color HoldColor => Profile.StrikerHoldSpark;

	public static Color HoldHighlightColor => Profile.StrikerHoldSparkSpActive;

	public static Color TapGlowColor => Profile.StrikerHitFlame;

	public static Color SustainColor => Profile.StrikerHitParticle;

	public static Color SustainHighlightColor => Profile.StrikerHitParticleSpActive;
}
