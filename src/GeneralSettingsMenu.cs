/// <summary>
/// The settings screen's General tab: language, colour theme, menu background and the library's
/// display.
/// </summary>
public class GeneralSettingsMenu : SettingsTabMenu
{
	public GeneralSettingsMenu()
	{
		AddRow("Language", GameSettings.Language, Languages);
		AddRow("Color Theme", GameSettings.ColorTheme, ColorThemes, () => GlobalVariables.Instance.ApplyColorTheme());
		AddRow("Menu Background", GameSettings.MenuBackground);
		AddRow("Show Full Folder Path", GameSettings.showFullFolderPath);
		AddRow("Difficulty Displayer", GameSettings.difficultyDisplayer);
		AddRow("Reveal All Charts", GameSettings.RevealAllCharts);
		AddRow("Use Remote Profiles", GameSettings.UseRemoteProfiles);
		AddRow("Show Cursor", GameSettings.showCursorInGameplay);
	}
}
