using System.IO;
using Rewired;
using Rewired.UI.ControlMapper;
using UnityEngine;
using Xunit;

public class ProfileTests : DataFolderTests
{
	public ProfileTests()
	{
		StartRun();
	}

	// A second player's controller (the keyboard, handed to the second input player) joins the
	// free seat with green; the player types a name, picks drums and Hard and leaves with red,
	// and after a restart the seat's profile comes back when the player joins again.
	[Fact]
	public void SecondPlayerJoinsPicksDrumsAndTheProfileIsThereAfterARestart()
	{
		ReInput.players.GetPlayer(1).controllers.AddController(ReInput.controllers.Keyboard, true);
		MenuTests.Press("Return");
		PlayerSlot seat = GlobalVariables.Instance.PlayerSlots[1];
		Assert.Same(ReInput.players.GetPlayer(1), seat.RewiredPlayer);
		Assert.True(seat.ProfileMenu.gameObject.activeSelf);

		MenuTests.Press("Return", "LeftShift+B", "O", "B");
		MenuTests.Press("Return");
		MenuTests.Press("DownArrow", "RightArrow", "RightArrow", "RightArrow", "RightArrow", "DownArrow", "RightArrow");
		Assert.Equal("Instrument: Drums", seat.ProfileMenu.menuStrings[1]);
		Assert.True(seat.Peer.IsAnyDrumsController);
		MenuTests.Press("UpArrow", "UpArrow", "UpArrow", "Return");
		MIDISetupMenu midiSetup = UnityEngine.Object.FindObjectOfType<MIDISetupMenu>();
		Assert.True(midiSetup.enabled);
		Assert.Equal(new[] { "Input Device" }, midiSetup.menuStrings);
		MenuTests.Press("Backspace");
		Assert.False(midiSetup.enabled);
		Assert.True(seat.ProfileMenu.gameObject.activeSelf);
		MenuTests.Press("Backspace");
		Assert.False(seat.ProfileMenu.gameObject.activeSelf);

		StartRun();
		ReInput.players.GetPlayer(1).controllers.AddController(ReInput.controllers.Keyboard, true);
		MenuTests.Press("Return");
		NetworkPlayer profile = GlobalVariables.Instance.PlayerSlots[1].Peer;
		Assert.Equal("Bob", profile.playerName.CurrentValue);
		Assert.Equal(Chart.InstrumentType.Drums, profile.instrument);
		Assert.Equal(Chart.Difficulty2.Hard, profile.difficulty);
	}

	// Space on the main menu saves the first seat's profile and opens the control mapper, which
	// binds the green fret to G: G then plays the green fret on the first seat's input player,
	// and the old key no longer does.
	[Fact]
	public void KeyChangedInTheControlMapperPlaysAFret()
	{
		MenuTests.Press("Space");
		ControlMapper mapper = UnityEngine.Object.FindObjectOfType<ControlMapper>();
		Assert.True(mapper.isOpen);
		Assert.True(File.Exists(ProfileManager.FilePath));
		MenuTests.Press("Return", "G", "Escape");
		Assert.False(mapper.isOpen);
		Player player = GlobalVariables.Instance.PlayerSlots[0].RewiredPlayer;
		StandIn.Engine.Feed("G");
		StandIn.Engine.Step(1f / 60f);
		Assert.True(player.GetButtonDown(0));
		StandIn.Engine.Step(1f / 60f);
		StandIn.Engine.Feed("Alpha1");
		StandIn.Engine.Step(1f / 60f);
		Assert.False(player.GetButton(0));
	}
}
