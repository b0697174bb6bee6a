/// <summary>
/// The settings screen's Video tab: scales, effects, highways and song videos.
/// </summary>
public class VideoSettingsMenu : SettingsTabMenu
{
	/// <summary>
	/// The constructor pairs each label with a setting from GameSettings in fifteen AddRow calls,
	/// so a new Video setting gets its row by adding another call here.
	/// </summary>
	public VideoSettingsMenu()
	{
		AddRow("Resolution Scale", GameSettings.ResolutionScale);
		AddRow("Note Scale", GameSettings.ElementScale);
		AddRow("Hit Effects", GameSettings.HitEffects);
		AddRow("Particles", GameSettings.EnableParticles);
		AddRow("Accurate Sustain Particles", GameSettings.AccurateSustainParticles);
		AddRow("Reduced Effects", GameSettings.ReducedEffects);
		AddRow("Screen Shake", GameSettings.ScreenShake);
		AddRow("Song Highways", GameSettings.SongHighways);
		AddRow("Star Power Combo Color", GameSettings.ˁʿʼʴʾʷʽʼʵʼʷ);
		AddRow("Star Power Neck", GameSettings.ˁʳʺʹʴʳʻʶʼʼʻ);
		AddRow("Note Animation FPS", GameSettings.ʼʶʽʵʴˀʲʸʷʼʶ);
		AddRow("Sustain Animation FPS", GameSettings.ʴʵʾʶʼʷʻʵʷʿˀ);
		AddRow("Song Videos", GameSettings.ʾʶʺˀʹʶʲʻʳʳʺ);
		AddRow("Song Video Override", GameSettings.ʳʷʴʺʳʹʷʾʲʷʾ);
		AddRow("Background Video", GameSettings.ʷʹʿʽʹʵˀʺʼʽʾ);
	}

	/// <summary>
	/// Shows the video settings' values afresh.
	/// </summary>
	public void ʴʿʶʳʷʺʹʹʽʽʴ()
	{
		// This only forwards to the inherited RefreshItems, so what is redrawn, and when, is
		// decided by SettingsTabMenu rather than here.
		RefreshItems();
	}
}
