using System.IO;
using UnityEngine;
using Xunit;

public class SettingsMenuTests : DataFolderTests
{
	private readonly SettingsMenu settings;

	public SettingsMenuTests()
	{
		StartRun();
		settings = MenuTests.Closed<SettingsMenu>("Settings");
		settings.menuStrings = new[] { "General", "Audio", "Video", "Gameplay", "Credits", "Back" };
		settings.gameObject.SetActive(true);
		StandIn.Engine.Advance(0.05f);
	}

	public override void Dispose()
	{
		base.Dispose();
		GameSettings.SongSpeed.RestoreDefault();
		GameSettings.Language.RestoreDefault();
		GameSettings.ColorTheme.RestoreDefault();
	}

	// Settings → Gameplay → the song speed up by ten, back twice: the settings file holds the new
	// value, which a restart reads back, and the settings screen has handed back to the menu.
	[Fact]
	public void ChangedGameplaySettingIsWrittenOnLeavingAndReadAfterRestart()
	{
		MenuTests.Press("DownArrow", "DownArrow", "DownArrow", "Return");
		GameplaySettingsMenu gameplay = settings.GetComponentInChildren<GameplaySettingsMenu>();
		Assert.True(gameplay.enabled);
		Assert.False(settings.enabled);
		Assert.Equal("Song Speed: 100", gameplay.textObjects[0].text);

		MenuTests.Press("Return", "Alpha4", "RightArrow", "Return");
		Assert.Equal("Song Speed: 111", gameplay.textObjects[0].text);
		Assert.DoesNotContain("song_speed = 111", File.ReadAllText(GameSettings.FilePath));
		MenuTests.Press("Backspace");
		Assert.Contains("song_speed = 111", File.ReadAllText(GameSettings.FilePath));
		Assert.True(settings.enabled);

		MenuTests.Press("Backspace");
		Assert.False(settings.gameObject.activeSelf);
		GameSettings.SongSpeed.RestoreDefault();
		GameSettings.Load();
		Assert.Equal(111, GameSettings.SongSpeed.CurrentValue);
	}

	// The General tab's language choice switches the menus' texts to the next language file.
	[Fact]
	public void LanguageChoiceSwitchesTheMenuTexts()
	{
		Directory.CreateDirectory(Path.Combine(dataFolder, "languages"));
		File.WriteAllText(Path.Combine(dataFolder, "languages", "fr.yaml"), "LANGUAGE: Français\nLanguage: Langue\nColor Theme: Thème\n");
		MenuTests.Press("Return", "Return", "RightArrow");
		GeneralSettingsMenu general = settings.GetComponentInChildren<GeneralSettingsMenu>();
		Assert.Equal("Français", GameSettings.Language.CurrentValue);
		Assert.Equal("Langue: <noparse><Français></noparse>", general.textObjects[0].text);
		Assert.Equal("Thème: DefaultColors", general.textObjects[1].text);
	}

	// Settings → Credits loads the credits scene, its text translated from the language file, and
	// its prompt's "Back" goes back to the main menu.
	[Fact]
	public void CreditsEntryShowsTheTranslatedCreditsAndGoesBack()
	{
		MenuTests.Press("UpArrow", "UpArrow", "Return");
		StandIn.Engine.Advance(0.1f);
		Assert.Null(GameObject.Find("Settings"));
		string credits = GameObject.Find("creditsText").GetComponent<TMPro.TextMeshProUGUI>().text;
		Assert.StartsWith("Credits", credits);
		Assert.Contains("The development team", credits);

		MenuTests.Press("Return");
		StandIn.Engine.Advance(0.1f);
		Assert.Null(GameObject.Find("creditsText"));
		Assert.True(UnityEngine.Object.FindObjectOfType<MainMenu>().isActiveAndEnabled);
	}

	// Settings → Audio → Calibrate leaves for the calibration scene.
	[Fact]
	public void AudioTabOpensTheCalibration()
	{
		MenuTests.Press("DownArrow", "Return", "UpArrow", "Return");
		StandIn.Engine.Advance(0.1f);
		Assert.Null(GameObject.Find("Settings"));
		Assert.NotNull(UnityEngine.Object.FindObjectOfType<Calibrator>());
	}

	// The theme chosen on the General tab reaches the colours handed to the highway; green on it
	// opens its editor, where a colour typed in hex (a letter that is not a hex digit refused) is
	// written to the theme's file on leaving.
	[Fact]
	public void ThemeChoiceReachesTheViewsAndItsEditorWritesTheTheme()
	{
		string theme = Path.Combine(dataFolder, "Colors", "Mine.ini");
		File.WriteAllText(theme, "[colors]\nguitarNoteGreen = 123456\n");
		GlobalVariables.Instance.colorManager.LoadIniColors();
		MenuTests.Press("Return", "DownArrow", "Return");
		while (GameSettings.ColorTheme.CurrentValue != "Mine")
		{
			MenuTests.Press("RightArrow");
		}
		Assert.Equal(new Color(0x12 / 255f, 0x34 / 255f, 0x56 / 255f, 1f), GlobalVariables.Instance.colorProfile.Fret1Color);

		MenuTests.Press("Return");
		Assert.True(ColorProfileEditor.IsPanelOpen());
		MenuTests.Press("Return", "G", "A", "B", "C", "Alpha1", "Alpha2", "Alpha3", "Return", "Backspace");
		Assert.False(ColorProfileEditor.IsPanelOpen());
		Assert.Contains("sixFretGuitarNoteBlackLeft = abc123", File.ReadAllText(theme));
		Assert.True(settings.GetComponentInChildren<GeneralSettingsMenu>().enabled);
	}
}
