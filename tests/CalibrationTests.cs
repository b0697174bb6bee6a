using System;
using System.Collections.Generic;
using System.IO;
using StandIn;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// The calibration scene's audio and video passes turn taps along the click track into
/// the offsets, and the statistics behind them.
/// </summary>
public class CalibrationTests : DataFolderTests
{
	public CalibrationTests()
	{
		StartRun();
		GameSettings.audioOffset.CurrentValue = 17;
		GameSettings.videoOffset.CurrentValue = 17;
		SceneManager.LoadScene("Calibration");
		Engine.Advance(0.1f);
		// Any button starts the audio pass.
		Engine.Feed("Alpha3");
		Engine.Advance(0.1f);
	}

	public override void Dispose()
	{
		base.Dispose();
		GameSettings.audioOffset.RestoreDefault();
		GameSettings.videoOffset.RestoreDefault();
	}

	private static Calibrator Calibrator => UnityEngine.Object.FindObjectOfType<Calibrator>();

	// Taps every click of the pass, late seconds after each on the calibrator's clock, then lets
	// the pass end (past one second after its last click).
	private static void TapPass(double late)
	{
		Calibrator calibrator = Calibrator;
		List<Beat> clicks = calibrator.Beats;
		for (int i = 0; i < clicks.Count; i++)
		{
			double due = clicks[i].Time + late;
			for (int frames = 0; due - calibrator.Elapsed > 1f / 60f; frames++)
			{
				Assert.True(frames < 2000, "the calibrator's clock does not run");
				Engine.Step(1f / 60f);
			}
			Engine.Feed("Alpha3");
			Engine.Step((float)(due - calibrator.Elapsed));
		}
		for (int frames = 0; calibrator.Elapsed <= clicks[clicks.Count - 1].Time + 1; frames++)
		{
			Assert.True(frames < 2000, "the calibrator's clock does not run");
			Engine.Step(1f / 60f);
		}
	}

	private static string StartText => Calibrator.transform.Find("startText").GetComponent<TextMeshProUGUI>().text;

	[Fact]
	public void TapsAfterTheClicksAndFlashesGiveTheAudioAndVideoOffsets()
	{
		TapPass(0.040);
		int audioOffset = GameSettings.audioOffset.CurrentValue;
		Assert.InRange(audioOffset, 40, 41);
		Assert.StartsWith("Audio Cal: " + audioOffset + " ms", StartText);
		// The spread display holds a marker of each tap beside its marker prefab.
		Assert.Equal(48 + 1, Calibrator.transform.Find("latencyGraph").childCount);

		// Green goes on to the video pass.
		Engine.Feed("Return");
		Engine.Advance(0.1f);
		TapPass(0.025);
		Assert.InRange(GameSettings.videoOffset.CurrentValue, 25, 26);
		Assert.Equal(audioOffset, GameSettings.audioOffset.CurrentValue);

		// Green again ends the calibration in the main menu.
		Engine.Feed("Return");
		Engine.Advance(0.1f);
		Assert.Null(Calibrator);
		Assert.True(GlobalVariables.Instance.calibrated);
		string settings = File.ReadAllText(Path.Combine(dataFolder, "settings.ini"));
		Assert.Contains("audio_offset = " + audioOffset, settings);
		Assert.Contains("video_offset = " + GameSettings.videoOffset.CurrentValue, settings);
	}

	// No hit gives 0; one far tap is dropped by the one-deviation filter (the code's own example).
	[Fact]
	public void TheFilteredMeanDropsTapsBeyondOneDeviation()
	{
		List<Beat> clicks = new List<Beat>();
		foreach (double offset in new[] { 0.02, 0.03, 0.04, 0.30 })
		{
			clicks.Add(new Beat { Time = 2 + clicks.Count * 0.5, HitTime = 2 + clicks.Count * 0.5 + offset, IsHit = true });
		}
		clicks.Add(new Beat { Time = 4 });
		Assert.Equal(0.0975, clicks.MeanOffset(), 6);
		Assert.Equal(0.03, clicks.FilteredMeanOffset(), 6);
		List<Beat> missed = new List<Beat> { new Beat { Time = 2 }, new Beat { Time = 2.5 } };
		Assert.Equal(0, missed.MeanOffset());
		Assert.Equal(0, missed.FilteredMeanOffset());
	}

	// Each click tone sounds at its own frequency from phase 0, wherever it starts in the track.
	[Fact]
	public void AClickToneSoundsAtItsFrequency()
	{
		float[] buffer = new float[2 * 6000];
		BeatSynthesizer.FillBeatBuffer(buffer, 1000, 4410, 880f);
		for (int k = 0; k < 3000; k += 7)
		{
			Assert.Equal(Math.Sin(2 * Math.PI * k * 880 / 44100) * 0.15, buffer[(1000 + k) * 2], 4);
		}
	}
}
