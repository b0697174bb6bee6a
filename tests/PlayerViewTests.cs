using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;
using Xunit;

public partial class GameplayTests
{
	// The views of the player that are shown now.
	private List<T> Shown<T>() where T : Component
	{
		return new List<T>(Player.GetComponentsInChildren<T>());
	}

	private static Color BodyColor(Component note) => note.transform.Find("Body").GetComponent<SpriteRenderer>().color;

	// The five-fret player comes with its views: the notes ahead are placed down the highway in
	// their lanes and the theme's colours; a hit note goes and lights its lane, a missed one passes
	// the strike line; a held fret opens its lane; the multiplier and rock meter follow.
	[Fact]
	public void TheGuitarPlayersViewsFollowItsNotes()
	{
		StartSong("  384 = N 0 0\n  576 = N 1 0\n", 3f);
		ColorProfile theme = GlobalVariables.Instance.colorProfile;
		PlayAt(0.5);
		List<NoteContainer> notes = Shown<NoteContainer>();
		Assert.Equal(2, notes.Count);
		Assert.Equal(-1f, notes[0].transform.localPosition.x);
		Assert.Equal(3.5f, notes[0].transform.localPosition.z, 1);
		Assert.Equal(-0.5f, notes[1].transform.localPosition.x);
		Assert.Same(theme, notes[1].ColorSet);
		Assert.Equal(theme.GuitarNoteColors[1], BodyColor(notes[1]));
		float needle = Player.GetComponentInChildren<HealthContainer>().Needle.localPosition.x;
		Assert.True(UnityEngine.Object.FindObjectOfType<StarProgress>().transform.Find("starParticles").GetComponent<ParticleSystem>().emission.enabled);

		PlayAt(1.0, "Alpha1+UpArrow");
		PlayAt(1.05);
		notes = Shown<NoteContainer>();
		Assert.Single(notes);
		Assert.Equal(-0.5f, notes[0].transform.localPosition.x);
		Assert.True(Player.GetComponentInChildren<HealthContainer>().Needle.localPosition.x > needle);
		frets.SetAxisValue("Tom3", 1f);
		PlayAt(1.1);
		Assert.True(((NeckController)Player.neckController).hitAnimators[0].IsOpen);
		frets.SetAxisValue("Tom3", 0f);

		PlayAt(1.62);
		Assert.True(Shown<NoteContainer>()[0].transform.localPosition.z < 0f);
		PlayAt(2.0);
		Assert.Empty(Shown<NoteContainer>());
	}

	// A held open sustain's tail is drawn when the open notes ahead have taken every open tail of the
	// pool, without an error.
	[Fact]
	public void AHeldOpenSustainWithTheOpenTailsAllTaken()
	{
		var track = new StringBuilder("  384 = N 7 96\n");
		for (int i = 0; i < 60; i++)
		{
			track.Append("  " + (500 + 6 * i) + " = N 7 3\n");
		}
		StartSong(track.ToString(), 3f);
		PlayAt(1.0, "UpArrow");
		TextWriter console = Console.Out;
		var log = new StringWriter();
		Console.SetOut(log);
		PlayAt(1.15);
		Console.SetOut(console);
		Assert.Equal(1, Player.combo);
		Assert.DoesNotContain("[exception]", log.ToString());
	}

	// The rock meter shows the icon of one band: a fall from the top band to the bottom one in one
	// frame (a slow frame past a run of notes) leaves only the bottom band's.
	[Fact]
	public void TheRockMeterShowsOneBandsIcon()
	{
		StartSong(Notes(10, 1600, 4, Notes(12, 384, 96)), 5f);
		for (int i = 0; i < 12; i++)
		{
			PlayAt(1.0 + 0.25 * i, i % 2 == 0 ? "Alpha1+UpArrow" : "Alpha2+UpArrow");
		}
		PlayAt(3.8);
		HealthContainer rockMeter = Player.GetComponentInChildren<HealthContainer>();
		Assert.True(rockMeter.HighIcon.activeSelf);
		PlayAt(4.1);
		StandIn.Engine.Step(1f / 3f);
		Assert.Equal(10, Player.Stats.notesMissed);
		Assert.True(rockMeter.MidIcon.activeSelf);
		Assert.False(rockMeter.HighIcon.activeSelf);
	}

	// Star power deployed again while the glow of the last one still fades out keeps its glow.
	[Fact]
	public void StarPowerDeployedAgainWhileItsGlowFadesKeepsIt()
	{
		StartSong("  384 = N 0 0\n  384 = S 2 1\n  576 = N 1 0\n  576 = S 2 1\n  3776 = N 0 0\n  3776 = S 2 1\n  3808 = N 1 0\n"
			+ "  3808 = S 2 1\n", 11f);
		PlayAt(1.0, "Alpha1+UpArrow");
		PlayAt(1.5, "Alpha2+UpArrow");
		PlayAt(1.7, "Q");
		GameObject glow = Player.GetComponentInChildren<StarPowerController>().gameObject;
		Assert.True(glow.activeSelf);
		PlayAt(9.83, "Alpha1+UpArrow");
		Assert.False(Player.isStarPowerActive);
		PlayAt(9.917, "Alpha2+UpArrow");
		PlayAt(9.95, "Q");
		PlayAt(9.98);
		Assert.True(Player.isStarPowerActive);
		PlayAt(10.5);
		Assert.True(glow.activeSelf);
	}

	// The drums player's views: the kick lies across the pads; a struck pad's note goes and its
	// fret jumps.
	[Fact]
	public void TheDrumsPlayersViewsFollowItsNotes()
	{
		StartSong("  384 = N 1 0\n  576 = N 0 0\n", 3f, false, Chart.InstrumentType.Drums);
		PlayAt(0.5);
		List<DrumsNoteContainer> notes = Shown<DrumsNoteContainer>();
		Assert.Equal(2, notes.Count);
		Assert.Equal(-0.75f, notes[0].transform.localPosition.x);
		Assert.Equal(0f, notes[1].transform.localPosition.x);
		Assert.Same(GlobalVariables.Instance.colorProfile, notes[0].Palette);

		PlayAt(1.0, "Alpha2");
		PlayAt(1.05);
		Assert.Single(Shown<DrumsNoteContainer>());
		Assert.True(((Fret_Animator)Player.neckController.FretAnimators[0]).RootRenderer.transform.localPosition.y > 0f);
	}

	// With square tom notes, a tom on a star power phrase takes the phrase's colour until star power
	// is on; then a tom off a phrase takes the active colour and a cymbal on one the phrase's active
	// colour.
	[Fact]
	public void TheDrumsNotesTakeTheStarPowerColours()
	{
		StartSong("  384 = N 1 0\n  384 = S 2 1\n  480 = N 1 0\n  480 = S 2 1\n  960 = S 64 96\n  1056 = N 4 0\n"
			+ "  1152 = N 2 0\n  1248 = N 3 0\n  1248 = N 67 0\n  1248 = S 2 1\n", 4f, false, Chart.InstrumentType.ProDrums, squareToms: true);
		ColorProfile theme = GlobalVariables.Instance.colorProfile;
		PlayAt(0.5);
		Assert.Equal(theme.DrumNoteAnimTomSpPhrase, BodyColor(Shown<DrumsNoteContainer>()[0]));
		PlayAt(1.0, "Alpha2");
		PlayAt(1.25, "Alpha2");
		PlayAt(2.75, "Alpha1");
		Assert.True(Player.isStarPowerActive);
		PlayAt(2.8);
		List<DrumsNoteContainer> notes = Shown<DrumsNoteContainer>();
		Assert.Equal(theme.DrumNoteTomSpActive, BodyColor(notes[0]));
		Assert.Equal(theme.DrumNoteCymSpPhraseActive, BodyColor(notes[1]));
	}

	// A roll's lane is drawn as long as the roll lasts, past a shorter roll inside it that has ended;
	// seventeen rolls at once, all but one over two pads, fill the lanes' pool without an error.
	[Fact]
	public void TheDrumsRollLanesAreDrawnWhileTheyLast()
	{
		StartSong("  384 = S 65 768\n  384 = N 1 0\n  480 = S 65 48\n  480 = N 1 0\n  1152 = N 1 0\n", 3.5f, false, Chart.InstrumentType.Drums);
		PlayAt(2.5);
		Assert.Single(Shown<SpriteRenderer>().FindAll(lane => lane.sortingOrder == -1000));

		var rolls = new StringBuilder("  384 = S 65 200\n");
		for (int i = 0; i < 34; i++)
		{
			rolls.Append("  " + (384 + 4 * i) + " = N " + (1 + i % 2) + " 0\n" + (i % 2 == 0 ? "  " + (384 + 4 * i) + " = S 66 200\n" : ""));
		}
		StandIn.Engine.Reset();
		StartSong(rolls.ToString(), 2f, false, Chart.InstrumentType.Drums);
		TextWriter console = Console.Out;
		var log = new StringWriter();
		Console.SetOut(log);
		PlayAt(0.9);
		Console.SetOut(console);
		Assert.DoesNotContain("[exception]", log.ToString());
		Assert.Equal(32, Shown<SpriteRenderer>().FindAll(lane => lane.sortingOrder == -1000).Count);
	}

	// The six-fret player's views: a note takes its fret's column; the solo counter shows the share
	// of the solo hit, then its verdict.
	[Fact]
	public void TheSixFretPlayersViewsFollowItsNotesAndSolo()
	{
		StartSong("  384 = E solo\n  384 = N 3 0\n  576 = N 0 0\n  600 = E soloend\n", 3f, false, Chart.InstrumentType.GHLGuitar);
		PlayAt(0.5);
		List<GHLNoteContainer> notes = Shown<GHLNoteContainer>();
		Assert.Equal(2, notes.Count);
		Assert.Equal(-0.5f, notes[0].transform.localPosition.x);
		Assert.Same(GlobalVariables.Instance.colorProfile, notes[1].Colors);
		UnityEngine.UI.Text solo = Player.GetComponentInChildren<SoloCounter>().transform.Find("textObject").GetComponent<UnityEngine.UI.Text>();

		PlayAt(1.0, "Alpha1+UpArrow");
		Assert.Equal("50%", solo.text);
		PlayAt(2.0);
		Assert.Equal("Awesome Choke!", solo.text);
	}
}
