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

	// A second player's controller (the second input player's joystick) joins the free seat with
	// green; an empty name shows the default, the player types a name (backspace takes a letter back), picks drums and Hard and leaves with red, and after a restart
	// the seat's profile comes back when the player joins again.
	[Fact]
	public void SecondPlayerJoinsPicksDrumsAndTheProfileIsThereAfterARestart()
	{
		MenuTests.Press("F2");
		PlayerSlot seat = GlobalVariables.Instance.PlayerSlots[1];
		Assert.Same(ReInput.players.GetPlayer(1), seat.RewiredPlayer);
		Assert.True(seat.ProfileMenu.gameObject.activeSelf);

		MenuTests.Press("F2", "F2");
		Assert.Equal("", seat.Peer.playerName.CurrentValue);
		Assert.Equal("Name: Player", seat.ProfileMenu.menuStrings[0]);
		MenuTests.Press("F2", "LeftShift+B", "O", "X", "Backspace", "B");
		MenuTests.Press("F2");
		MenuTests.Press("PageDown", "End", "End", "End", "End", "PageDown", "End");
		Assert.Equal("Instrument: Drums", seat.ProfileMenu.menuStrings[1]);
		Assert.True(seat.Peer.IsAnyDrumsController);
		MenuTests.Press("PageUp", "PageUp", "PageUp", "F2");
		MIDISetupMenu midiSetup = UnityEngine.Object.FindObjectOfType<MIDISetupMenu>();
		Assert.True(midiSetup.enabled);
		Assert.Equal(new[] { "Input Device" }, midiSetup.menuStrings);
		MenuTests.Press("F3");
		Assert.False(midiSetup.enabled);
		Assert.True(seat.ProfileMenu.gameObject.activeSelf);
		MenuTests.Press("F3");
		Assert.False(seat.ProfileMenu.gameObject.activeSelf);

		StartRun();
		MenuTests.Press("F2");
		NetworkPlayer profile = GlobalVariables.Instance.PlayerSlots[1].Peer;
		Assert.Equal("Bob", profile.playerName.CurrentValue);
		Assert.Equal(Chart.InstrumentType.Drums, profile.instrument);
		Assert.Equal(Chart.Difficulty2.Hard, profile.difficulty);
	}

	// Select on the main menu (the first start's popup closed) opens the first seat's panel, and the main menu takes no input while
	// it is open: the note speed goes up and the lefty flip on, and red saves them and closes it.
	[Fact]
	public void SelectOpensTheFirstSeatsPanelOverTheMainMenu()
	{
		PlayerSlot seat = GlobalVariables.Instance.PlayerSlots[0];
		MainMenu menu = UnityEngine.Object.FindObjectOfType<MainMenu>();
		MenuTests.Press("DownArrow", "Return", "Q");
		Assert.True(seat.ProfileMenu.gameObject.activeSelf);
		MenuTests.Press("DownArrow", "DownArrow", "DownArrow", "RightArrow", "DownArrow", "DownArrow", "RightArrow");
		Assert.Equal("Quickplay", menu.selectedEntry);
		Assert.Equal(8, seat.Peer.noteSpeed.CurrentValue);
		Assert.True(seat.Peer.leftyFlip);
		MenuTests.Press("Backspace");
		Assert.False(seat.ProfileMenu.gameObject.activeSelf);
		Assert.Contains("lefty_flip = 1", File.ReadAllText(ProfileManager.FilePath));
		MenuTests.Press("DownArrow");
		Assert.Equal("Practice", menu.selectedEntry);
	}

	// The first seat's panel makes it a drummer and picks the test kit in the MIDI setup; after a
	// restart the kit saved in the profile still plays the seat's pads.
	[Fact]
	public void AKitPickedFromThePanelPlaysAfterARestart()
	{
		MenuTests.Press("DownArrow", "Return", "Q", "DownArrow", "RightArrow", "RightArrow", "RightArrow", "RightArrow");
		MenuTests.Press("UpArrow", "UpArrow", "Return", "Return", "RightArrow", "Return");
		Assert.Equal(0, GlobalVariables.Instance.PlayerSlots[0].Peer.MIDIDevice.CurrentValue);
		MenuTests.Press("Backspace", "Backspace");
		Assert.False(GlobalVariables.Instance.PlayerSlots[0].ProfileMenu.gameObject.activeSelf);

		StartRun();
		StandIn.Engine.Feed("midi 38 100");
		StandIn.Engine.Step(1f / 60f);
		Assert.True(GlobalVariables.Instance.PlayerSlots[0].RewiredPlayer.GetButtonDown(1));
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
