/// <summary>
/// The settings screen's General tab: language, colour theme, menu background and the library's
/// display. Green on the colour theme after choosing it opens the theme's editor; green on Song Paths opens
/// the song folders panel.
/// </summary>
public class GeneralSettingsMenu : SettingsTabMenu
{
	[UnityEngine.SerializeField]
	private ColorProfileEditor colorProfileEditor;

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
		// The song folders panel, opened over the tab.
		AddSceneRow("Song Paths", null);
	}

	public override void HandleChoice()
	{
		if (selectedOption == null && selectedEntry == "Song Paths")
		{
			SongPathsManager.ShowPathsPanel();
			return;
		}
		base.HandleChoice();
	}

	/// <summary>
	/// The tab takes no keys while the song folders panel is open over it.
	/// </summary>
	protected override void Update()
	{
		if (!SongPathsManager.IsPanelOpen())
		{
			base.Update();
		}
	}

	protected override void OnChosen(string entry)
	{
		if (entry == "Color Theme")
		{
			enabled = false;
			colorProfileEditor.Open(this);
		}
	}

	public override void ʾʲʹʿʳˀʲʴʵʷʺ()
	{
		// The editor opens only from the theme's row.
		colorProfileEditor.gameObject.SetActive(false);
		base.ʾʲʹʿʳˀʲʴʵʷʺ();
	}
}
