/*
 * Each test writes a theme file into the Colors folder and a settings.ini naming that theme. It
 * then starts a fresh GlobalVariables for one 1/60 s frame and compares the ColorProfile it loads
 * with colours built by Hex. Together the tests cover where a theme file may sit, bad values,
 * unknown theme names and the rewriting of theme files.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class ColorThemeTests : DataFolderTests
{
	private string ColorsFolder => Path.Combine(dataFolder, "Colors");

	public ColorThemeTests()
	{
		Directory.CreateDirectory(ColorsFolder);
	}

	// A start of the game with the theme chosen in the settings file.
	private ColorProfile StartGame(string theme)
	{
		File.WriteAllText(Path.Combine(dataFolder, "settings.ini"), "[video]\ncolor_theme = " + theme + "\n");
		StandIn.Engine.Reset();
		new GameObject("GlobalVariables").AddComponent<GlobalVariables>();
		StandIn.Engine.Step(1f / 60f);
		return GlobalVariables.Instance.colorProfile;
	}

	/// <summary>
	/// For example, 0xFF4664 gives red 1, green 70/255, blue 100/255 and alpha 1.
	/// </summary>
	private static Color Hex(int rgb) => new Color(((rgb >> 16) & 0xFF) / 255f, ((rgb >> 8) & 0xFF) / 255f, (rgb & 0xFF) / 255f, 1f);

	[Fact]
	public void ThemeColoursReachTheTables()
	{
		string file = Path.Combine(ColorsFolder, "Mine", "Mine.ini");
		Directory.CreateDirectory(Path.GetDirectoryName(file));
		// Values work with or without a leading #; guitarNoteGreen feeds Fret1Color and
		// GuitarNoteColors[0], and guitarStrikerHeadLightOpen feeds ActiveColor.
		File.WriteAllText(file, "[colors]\nguitarNoteGreen = #123456\ndrumNoteKick = 00FF80\nguitarStrikerHeadLightOpen = ABCDEF\n");

		ColorProfile profile = StartGame("Mine");

		Assert.Equal(Hex(0x123456), profile.Fret1Color);
		Assert.Equal(Hex(0x123456), profile.GuitarNoteColors[0]);
		Assert.Equal(Hex(0x00FF80), profile.DrumNoteKick);
		Assert.Equal(Hex(0xABCDEF), profile.ActiveColor);
		// The rest keeps the default theme, and the file is completed with it.
		Assert.Equal(Hex(0xFF0000), profile.Fret2Color);
		Assert.Equal(Hex(0xFF4664), profile.DrumNoteTomColors[0]);
		Assert.Contains("guitarNoteRed = FF0000", File.ReadAllText(file));
	}

	[Fact]
	public void BadColourValueTakesTheDefault()
	{
		// Here the file sits directly in Colors; "green" and the five-digit 12345 fall back to the
		// defaults, while 123456 is taken.
		File.WriteAllText(Path.Combine(ColorsFolder, "Mine.ini"), "[colors]\nguitarNoteGreen = green\nguitarNoteRed = 12345\nguitarNoteYellow = 123456\n");

		ColorProfile profile = StartGame("Mine");

		Assert.Equal(Hex(0x00FF00), profile.Fret1Color);
		Assert.Equal(Hex(0xFF0000), profile.Fret2Color);
		Assert.Equal(Hex(0x123456), profile.Fret3Color);
	}

	[Fact]
	public void DefaultThemeIsRebuiltAndServesUnknownNames()
	{
		string file = Path.Combine(ColorsFolder, "DefaultColors.ini");
		File.WriteAllText(file, "[colors]\nguitarNoteGreen = 123456\n");

		// With no theme of this name the default theme serves, and its edited file is rewritten
		// with 00FF00.
		ColorProfile profile = StartGame("NoSuchTheme");

		Assert.Equal(Hex(0x00FF00), profile.Fret1Color);
		Assert.Contains("guitarNoteGreen = 00FF00", File.ReadAllText(file));
	}
}
