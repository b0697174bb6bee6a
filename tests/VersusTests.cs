using System;
using System.IO;
using UnityEngine;
using Xunit;

// Local versus from the main menu, played as the gameplay tests play a song (their data folder, clock and keys).
public partial class GameplayTests
{
	// The joysticks of the second and third seats: their keys alone, then with LeftControl held.
	private static readonly string[] Joysticks = { "", "LeftControl+" };

	// A versus song of three notes (at 1, 1.5 and 2 seconds) on guitar, from the main menu: the others
	// join with their joysticks, Versus opens song select, and each seat picks Guitar and Expert.
	private void StartVersus(int seats)
	{
		WriteSong(Path.Combine(dataFolder, "persistent", "Songs", "song"), "", "[ExpertSingle]\n{\n  384 = N 0 0\n  576 = N 0 0\n  768 = N 0 0\n}\n", 3f);
		StartRun();
		StartTests.WaitForScan();
		MenuTests.Press("DownArrow", "Return");
		for (int i = 1; i < seats; i++)
		{
			MenuTests.Press(Joysticks[i - 1] + "F2", Joysticks[i - 1] + "F3");
		}
		GlobalVariables.Instance.PlayerSlots[0].Peer.playerName.CurrentValue = "Guitarist";
		MenuTests.Press("DownArrow", "DownArrow", "Return", "DownArrow", "Return", "Return", "Return");
		for (int i = 1; i < seats; i++)
		{
			MenuTests.Press(Joysticks[i - 1] + "F2", Joysticks[i - 1] + "F2");
		}
		StandIn.Engine.Advance(0.1f);
		game = GameObject.Find("Game Manager").GetComponent<GameManager>();
	}

	// The needle's angle, from -180 to 180 degrees: positive leans to the first player.
	private float Needle => (float)(2.0 * 180.0 / Math.PI * Math.Asin(GameObject.Find("Versus HUD").GetComponent<VersusHUD>().NeedleImage.transform.rotation.z));

	// Both hit the first note; the keyboard's player then hits the other two while the second seat
	// misses them: the needle leans to the first, all the more as the gap grows, and the results name
	// them.
	[Fact]
	public void TwoPlayersOnOneSongAndTheNeedleLeansToTheOneAhead()
	{
		StartVersus(2);
		PlayAt(1.0, "Alpha1+UpArrow+F2+PageUp");
		PlayAt(1.1);
		Assert.Equal(game.Players[0].Distance, game.Players[1].Distance);
		Assert.Equal(0f, Needle, 3);
		PlayAt(1.5, "Alpha1+UpArrow");
		PlayAt(1.6);
		float lead = Needle;
		Assert.True(lead > 0f);
		PlayAt(2.0, "Alpha1+UpArrow");
		PlayAt(2.3);
		Assert.True(Needle > lead);
		Assert.Equal(90f * (game.Players[0].Distance - game.Players[1].Distance) / 20000f, Needle, 3);
		RunToEnd();
		StandIn.Engine.Step(1f / 60f);
		Assert.Equal("Guitarist Wins!", UnityEngine.Object.FindObjectOfType<EndOfSong>().transform.Find("winnerText").GetComponent<TMPro.TextMeshProUGUI>().text);
	}

	// A third seat joined: the needle weighs the first two seats and the HUD does not fail; the
	// second seat ahead turns it the other way.
	[Fact]
	public void WithMorePlayersThanItShowsTheNeedleWeighsTheFirstTwo()
	{
		StartVersus(3);
		PlayAt(1.0, "F2+PageUp");
		PlayAt(1.2);
		Assert.Equal(3, game.SpawnCount);
		Assert.True(Needle < 0f);
	}
}
