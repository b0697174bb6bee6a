/*
 * Checks that GameSettings survive a restart within one process. StartGame resets the engine and
 * creates GlobalVariables, which loads settings.ini from the test data folder. In between,
 * ForgetValues returns the static settings to their defaults, so a value seen after the second
 * start can only come from the file. Other tests call Settings directly: Load and Commit on a
 * registered file, the bounds of a numeric setting, and core log output reaching the console.
 */
using System;
using System.IO;
using StrikeCore;
using UnityEngine;
using Xunit;

public class SettingsTests : DataFolderTests
{
	// A run of the game as far as settings go: the first scene's GlobalVariables loads them.
	private static void StartGame()
	{
		StandIn.Engine.Reset();
		new GameObject("GlobalVariables").AddComponent<GlobalVariables>();
	}

	// What a new process would hold before loading: every value at its default.
	private static void ForgetValues()
	{
		// The settings are static and outlive StartGame, so without this the reload could not be
		// told apart from values still held in memory.
		GameSettings.MasterVolume.RestoreDefault();
		GameSettings.ScreenShake.RestoreDefault();
		GameSettings.SongPaths.RestoreDefault();
		GameSettings.HudLayout.RestoreDefault();
	}

	[Fact]
	public void ChangedSettingIsKeptAfterRestart()
	{
		StartGame();
		Assert.True(GameSettings.SettingsLoaded);
		Assert.Same(GlobalVariables.Instance, GlobalVariables.ʷʲʺʷʻʳʾʶˁˀʷ);

		GameSettings.MasterVolume.CurrentValue = 40;
		GameSettings.ScreenShake.CurrentValue = false;
		// Appended after the default single blank entry, giving { "", "/music/songs" }, as checked
		// after the restart.
		GameSettings.SongPaths.AddValue("/music/songs");
		GameSettings.HudLayout.Value = new Vector3(1f, 2.5f, 0f);
		Settings.Commit(false);
		Assert.True(File.Exists(Path.Combine(dataFolder, "settings.ini")));

		ForgetValues();
		StartGame();

		Assert.Equal(40, GameSettings.MasterVolume.CurrentValue);
		Assert.Equal(0.4f, GameSettings.MasterVolume.GetFloatPercent);
		Assert.False((bool)GameSettings.ScreenShake);
		Assert.Equal(new[] { "", "/music/songs" }, GameSettings.SongPaths.CurrentValue);
		Assert.Equal(new Vector3(1f, 2.5f, 0f), GameSettings.HudLayout.Value);
		Assert.False(GameSettings.HudLayout.HasChanged);
	}

	[Fact]
	public void MissingFileGivesDefaultsAndIsWritten()
	{
		// The value is set before the first start and no settings.ini exists yet, so the load must
		// bring back the default 100 and write the file.
		GameSettings.MasterVolume.CurrentValue = 10;
		StartGame();

		Assert.Equal(100, GameSettings.MasterVolume.CurrentValue);
		Assert.True(GameSettings.MasterVolume.IsPresetValue);
		Assert.Contains("master_volume = 100", File.ReadAllText(Path.Combine(dataFolder, "settings.ini")));
	}

	[Fact]
	public void DamagedFileGivesDefaults()
	{
		Directory.CreateDirectory(dataFolder);
		File.WriteAllBytes(Path.Combine(dataFolder, "settings.ini"), new byte[] { 0x5b, 0x61, 0x75, 0x64, 0x0a, 0xff, 0x00, 0x13, 0x0a, 0x6d, 0x61, 0x73, 0x74, 0x65, 0x72, 0x5f, 0x76, 0x6f, 0x6c, 0x75, 0x6d, 0x65, 0x3d, 0x0a });
		GameSettings.MasterVolume.CurrentValue = 10;

		StartGame();

		Assert.Equal(100, GameSettings.MasterVolume.CurrentValue);
	}

	[Fact]
	public void CoreWarningReachesTheEngineLog()
	{
		StrikeCore.Logging.Log.AddProvider(new UnityLogProvider());
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		// Console is restored in finally, so a throwing Load does not leave later output going to
		// the StringWriter.
		try
		{
			Settings.Load("SettingsTests_unregistered");
		}
		finally
		{
			Console.SetOut(console);
		}
		Assert.Contains("[warning] No config file registered as SettingsTests_unregistered", output.ToString());
	}

	[Fact]
	public void StepsStopAtTheBounds()
	{
		// The steps below show the bounds as -1 to 3.
		NumericGameSetting<int> device = new IntGameSetting(new SectionKey("SettingsTests", "midi"), "device", -1, -1, 3);

		device.Decrement();
		Assert.Equal(-1, device.CurrentValue);
		device.CurrentValue = 3;
		device.Increment();
		Assert.Equal(3, device.CurrentValue);

		// With no device connected the maximum is -1, so stepping up reaches only -1.
		device.MaxValue = -1;
		device.Increment();
		Assert.Equal(-1, device.CurrentValue);
	}

	[Fact]
	public void ArrayEditedInPlaceOrShortenedIsSaved()
	{
		string path = Path.Combine(dataFolder, "lists.ini");
		Settings.RegisterConfigFileName("SettingsTests_lists", path);
		ArrayGameSetting<string> paths = new ArrayGameSetting<string>(new SectionKey("SettingsTests_lists", "game"), "path", new[] { "" });
		Settings.Load("SettingsTests_lists");

		paths.AddValue("b");
		paths.AddValue("c");
		// Editing the returned array in place, with no setter call, still marks the setting as
		// changed.
		paths.CurrentValue[0] = "a";
		Assert.True(paths.HasChanged);
		Settings.Commit(false);
		paths.CurrentValue = new[] { "a" };
		Settings.Commit(false);

		// The second commit wrote a shorter list, so after clearing, the load gives only "a";
		// entries b and c left in the file would make Count 3.
		paths.CurrentValue = new string[0];
		Settings.Load("SettingsTests_lists");
		Assert.Equal(new[] { "a" }, paths.CurrentValue);
		Assert.Equal(1, paths.Count);
	}
}
