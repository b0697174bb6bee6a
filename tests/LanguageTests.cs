/*
 * The constructor points PROGRAM_DATA at the Data folder beside the test binary, writes fr.yaml
 * into the languages folder and creates GlobalVariables. Each test then sets GameSettings.Language
 * and reads texts back through Tip and Credits. Tip lets a TipLanguage translate a Text that holds
 * a key, and Credits returns the text LocalizeCredits builds.
 */
using System;
using System.IO;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LanguageTests : DataFolderTests
{
	public LanguageTests()
	{
		// The game's own data, shipped beside the program: the credits text.
		Environment.SetEnvironmentVariable("PROGRAM_DATA", Path.Combine(AppContext.BaseDirectory, "Data"));
		Directory.CreateDirectory(Path.Combine(dataFolder, "languages"));
		// LANGUAGE gives the name the setting selects (Français), and CREDITS is a nested map
		// whose TITLE and THANKS entries appear in the credits text.
		File.WriteAllText(Path.Combine(dataFolder, "languages", "fr.yaml"),
			"LANGUAGE: Français\nQuickplay: Partie rapide\nnoserversfound: Aucun serveur.\nCREDITS:\n  TITLE: Générique\n  THANKS: Remerciements\n");
		new GameObject("GlobalVariables").AddComponent<GlobalVariables>();
	}

	public override void Dispose()
	{
		base.Dispose();
		// Cleared after the base cleanup so the variable does not outlive this test class.
		Environment.SetEnvironmentVariable("PROGRAM_DATA", null);
	}

	private static string Tip(string key)
	{
		GameObject tip = new GameObject("Tip");
		Text text = tip.AddComponent<Text>();
		text.text = key;
		tip.AddComponent<TipLanguage>().UpdateTextFromInstance();
		return text.text;
	}

	private static string Credits()
	{
		GameObject credits = new GameObject("Credits");
		credits.AddComponent<LocalizeCredits>();
		// The text is read right after AddComponent, with no frame stepped, so it must already be
		// filled in.
		return credits.GetComponentInChildren<TextMeshProUGUI>().text;
	}

	[Fact]
	public void LanguageChosenThroughTheSetting()
	{
		Assert.Equal("No servers found.", Tip("noserversfound"));
		Assert.StartsWith("Credits" + Environment.NewLine + Environment.NewLine + "Development" + Environment.NewLine + "The development team", Credits());

		GameSettings.Language.CurrentValue = "Français";

		Assert.Equal("Français", LanguageManager.Instance.CurrentLanguage);
		Assert.Equal("Partie rapide", Tip("Quickplay"));
		Assert.Equal("Aucun serveur.", LanguageManager.Localizer.Translate("noserversfound"));
		// A key the file lacks shows the key itself, in the texts and in the credits.
		Assert.Equal("Versus", Tip("Versus"));
		string credits = Credits();
		Assert.StartsWith("Générique" + Environment.NewLine + Environment.NewLine + "DEVELOPMENT" + Environment.NewLine, credits);
		Assert.Contains("Remerciements", credits);
	}

	[Fact]
	public void UnknownLanguageLoadsEnglish()
	{
		GameSettings.Language.CurrentValue = "Klingon";

		// The unknown name is kept as given, yet the English texts are served.
		Assert.Equal("Klingon", LanguageManager.Instance.CurrentLanguage);
		Assert.Equal("No servers found.", Tip("noserversfound"));
	}

	[Fact]
	public void UnreadableFileShowsTheKeys()
	{
		File.WriteAllText(Path.Combine(dataFolder, "languages", "de.yaml"), "Quickplay: [Schnell\n");

		// Here the language is chosen by file name, and the unclosed bracket makes the YAML
		// unreadable, so each key, even inside the credits, shows as itself.
		GameSettings.Language.CurrentValue = "de";

		Assert.Equal("noserversfound", Tip("noserversfound"));
		Assert.StartsWith("TITLE" + Environment.NewLine, Credits());
	}
}
