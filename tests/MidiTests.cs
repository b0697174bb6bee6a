using System.Collections.Generic;
using System.IO;
using Xunit;

public class MidiTests : DataFolderTests
{
	public MidiTests()
	{
		StartRun();
	}

	// A run of the game up to the main menu, with the first seat playing drums on the test kit.
	private static new PlayerSlot StartRun()
	{
		DataFolderTests.StartRun();
		PlayerSlot seat = GlobalVariables.Instance.PlayerSlots[0];
		seat.Peer.controllerType.CurrentValue = (int)StrikeCore.ControllerType.Drums;
		seat.Peer.MIDIDevice.CurrentValue = 0;
		MIDIInputManager.Instance.AssignPlayerDevice(seat, 0);
		return seat;
	}

	// The MIDI setup menu, opened for the seat.
	private static MIDISetupMenu OpenSetup(PlayerSlot seat)
	{
		MIDISetupMenu menu = MenuTests.Closed<MIDISetupMenu>("MIDI Setup");
		menu.gameObject.SetActive(true);
		menu.Show(seat);
		StandIn.Engine.Advance(0.05f);
		return menu;
	}

	// A pad hit on the kit reaches the seat's input player as the pad's action, with its velocity
	// on the action's axis; the default yellow pad does not also play the kick.
	[Fact]
	public void PadHitsReachTheSeatsPlayerAsThePadsActions()
	{
		Rewired.Player player = GlobalVariables.Instance.PlayerSlots[0].RewiredPlayer;
		StandIn.Engine.Feed("midi 38 127");
		StandIn.Engine.Step(1f / 60f);
		Assert.True(player.GetButtonDown(1));
		Assert.Equal(1f, player.GetAxis(1));
		StandIn.Engine.Step(1f / 60f);
		Assert.True(player.GetButtonUp(1));

		StandIn.Engine.Feed("midi 48 127");
		StandIn.Engine.Step(1f / 60f);
		Assert.True(player.GetButtonDown(2));
		Assert.False(player.GetButton(4));
		StandIn.Engine.Feed("midi 36 90");
		StandIn.Engine.Step(1f / 60f);
		Assert.True(player.GetButtonDown(4));
	}

	// A pad's mappings are saved in the kit's profile and read back by the next run.
	[Fact]
	public void AKitsProfileIsSavedAndReadBackInTheNextRun()
	{
		PlayerSlot seat = GlobalVariables.Instance.PlayerSlots[0];
		Assert.True(File.Exists(Path.Combine(dataFolder, "MIDI Profiles", "Test Drum Kit.yaml")));
		MIDIInputManager.Instance.SetNoteMappings(seat, "Red Pad", new List<MIDIInputManager.NoteMapping>
		{
			new MIDIInputManager.NoteMapping { NoteNumber = 40, Velocity = 30, OverHitThreshold = 0.02f }
		});

		seat = StartRun();
		MIDIInputManager.NoteMapping mapping = Assert.Single(MIDIInputManager.Instance.GetNoteMappings(seat, "Red Pad"));
		Assert.Equal(40, mapping.NoteNumber);
		Assert.Equal(30, mapping.Velocity);
		Assert.Equal(0.02f, mapping.OverHitThreshold);
		// The old note is no longer the red pad's; a hit under the velocity floor is not played,
		// and it still opens the over-hit window that drops the next hit 17 ms later.
		StandIn.Engine.Feed("midi 38 127");
		StandIn.Engine.Feed("midi 40 29");
		StandIn.Engine.Step(1f / 60f);
		Assert.False(seat.RewiredPlayer.GetButton(1));
		StandIn.Engine.Feed("midi 40 30");
		StandIn.Engine.Step(1f / 60f);
		Assert.False(seat.RewiredPlayer.GetButton(1));
		StandIn.Engine.Advance(0.05f);
		StandIn.Engine.Feed("midi 40 30");
		StandIn.Engine.Step(1f / 60f);
		Assert.True(seat.RewiredPlayer.GetButton(1));
	}

	// The setup menu picks the kit, and quick setup maps each pad to the note hit twice on it; a
	// pad not hit before its time runs out is left with none.
	[Fact]
	public void QuickSetupMapsEachPadToTheNoteItReceives()
	{
		PlayerSlot seat = GlobalVariables.Instance.PlayerSlots[0];
		MIDIInputManager.Instance.AssignPlayerDevice(seat, -1);
		seat.Peer.MIDIDevice.Reset();
		MIDISetupMenu menu = OpenSetup(seat);
		MenuTests.Press("Return", "RightArrow", "Return");
		Assert.Equal(0, seat.Peer.MIDIDevice.CurrentValue);
		Assert.Equal(5, menu.menuStrings.Length);

		MenuTests.Press("DownArrow", "Return", "Return");
		foreach (string note in new[] { "40", "40", "47", "47" })
		{
			StandIn.Engine.Feed("midi " + note + " 100");
			StandIn.Engine.Feed("wait 0.05");
		}
		StandIn.Engine.Advance(0.3f);
		Assert.Equal(40, Assert.Single(MIDIInputManager.Instance.GetNoteMappings(seat, "Red Pad")).NoteNumber);
		Assert.Equal(47, Assert.Single(MIDIInputManager.Instance.GetNoteMappings(seat, "Yellow Pad")).NoteNumber);
		StandIn.Engine.Advance(31f);
		Assert.Empty(MIDIInputManager.Instance.GetNoteMappings(seat, "Blue Pad"));
		Assert.Empty(MIDIInputManager.Instance.GetNoteMappings(seat, "Green Cymbal"));

		StandIn.Engine.Feed("midi 47 100");
		StandIn.Engine.Step(1f / 60f);
		Assert.True(seat.RewiredPlayer.GetButtonDown(2));
	}

	// A pad's mapping edited in the setup menu: its velocity floor and over-hit window go to the
	// kit's profile; the velocity test shows a hit's velocity.
	[Fact]
	public void TheSetupMenuEditsAMappingAndTestsVelocity()
	{
		PlayerSlot seat = GlobalVariables.Instance.PlayerSlots[0];
		MIDISetupMenu menu = OpenSetup(seat);
		MenuTests.Press("DownArrow", "DownArrow", "Return", "Return", "Return");
		Assert.Equal("Velocity Threshold: 10", menu.menuStrings[1]);
		MenuTests.Press("DownArrow", "Return", "RightArrow", "RightArrow", "RightArrow", "RightArrow", "RightArrow", "Return");
		MenuTests.Press("DownArrow", "Return", "RightArrow", "RightArrow", "Return");
		Assert.Equal("OverHit Threshold: 10 ms", menu.menuStrings[2]);
		MenuTests.Press("Backspace", "Backspace", "Backspace");
		Assert.Equal(5, menu.menuStrings.Length);
		MIDIInputManager.NoteMapping mapping = Assert.Single(MIDIInputManager.Instance.GetNoteMappings(seat, "Red Pad"));
		Assert.Equal(15, mapping.Velocity);
		Assert.Equal(0.01f, mapping.OverHitThreshold, 4);
		MenuTests.Press("UpArrow", "Return");
		StandIn.Engine.Feed("midi 45 100");
		StandIn.Engine.Advance(0.1f);
		Assert.Equal("Velocity: 100", menu.menuStrings[1]);
	}
}
