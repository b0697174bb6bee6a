using System.Collections.Generic;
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
