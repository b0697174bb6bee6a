using System;
using System.IO;
using Rewired;
using StrikeCore;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// Local versus, played as the gameplay tests play a song (their data folder, clock and keys).
public partial class GameplayTests
{
	// A versus song of three notes (at 1, 1.5 and 2 seconds) on guitar and drums: the first seat
	// plays guitar on the keyboard, the others join with a drum kit each (the second one's is frets).
	private void StartVersus(int seats)
	{
		string folder = Path.Combine(dataFolder, "song");
		WriteSong(folder, "", "[ExpertSingle]\n{\n  384 = N 0 0\n  576 = N 0 0\n  768 = N 0 0\n}\n[ExpertDrums]\n{\n  384 = N 1 0\n  576 = N 1 0\n  768 = N 1 0\n}\n", 3f);
		StartRun();
		GlobalVariables.Instance.CurrentGameMode = GameMode.VS;
		for (int i = 1; i < seats; i++)
		{
			PlayerSlot seat = GlobalVariables.Instance.PlayerSlots[i];
			seat.RewiredPlayer = ReInput.players.GetPlayer(i);
			seat.Peer = new NetworkPlayer { instrument = Chart.InstrumentType.ProDrums };
			seat.Peer.playerName.CurrentValue = "Drummer " + i;
			CustomController pads = ReInput.controllers.CreateCustomController(1);
			seat.RewiredPlayer.controllers.AddController(pads, false);
			frets = frets ?? pads;
		}
		GlobalVariables.Instance.PlayerSlots[0].Peer.playerName.CurrentValue = "Guitarist";
		GlobalVariables.Instance.CurrentSong = new SongEntry { folderPath = folder };
		SceneManager.LoadScene("Gameplay");
		StandIn.Engine.Step(1f / 60f);
		game = GameObject.Find("Game Manager").GetComponent<GameManager>();
	}

	// The needle's angle, from -180 to 180 degrees: positive leans to the first player.
	private float Needle => (float)(2.0 * 180.0 / Math.PI * Math.Asin(GameObject.Find("Versus HUD").GetComponent<VersusHUD>().NeedleImage.transform.rotation.z));

	// Both hit the first note; the guitarist then hits the other two while the drummer misses them:
	// the needle leans to the guitarist, all the more as the gap grows, and the results name them.
	[Fact]
	public void TwoPlayersOnOneSongAndTheNeedleLeansToTheOneAhead()
	{
		StartVersus(2);
		PlayAt(1.0, "Alpha1+UpArrow");
		Strike(1.0, "Snare", 1f);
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
	// drummer ahead turns it the other way.
	[Fact]
	public void WithMorePlayersThanItShowsTheNeedleWeighsTheFirstTwo()
	{
		StartVersus(3);
		Strike(1.0, "Snare", 1f);
		PlayAt(1.2);
		Assert.Equal(3, game.SpawnCount);
		Assert.True(Needle < 0f);
	}
}
