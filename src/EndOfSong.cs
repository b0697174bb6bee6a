using System;
using System.Collections;
using System.IO;
using System.Linq;
using StrikeCore;
using TMPro;
using UnityEngine;

/// <summary>
/// The results screen, shown when the song has ended: a box of each player's results. The new best
/// scores of this machine's players are kept unless high scores are off (bot or practice); with
/// ScoreScreenshots on, the screen is saved as a PNG with the score record hidden in it. Then green
/// plays the song again, start goes on to the next song of the setlist (back to the menu after the
/// last one) and red goes back to the menu.
/// </summary>
public class EndOfSong : MonoBehaviour
{
	[SerializeField]
	private PlayerStatsBox statsBoxPrefab;

	/// <summary>
	/// In versus: the player furthest ahead wins, or it is a draw.
	/// </summary>
	[SerializeField]
	private TextMeshProUGUI winnerText;

	private IEnumerator Start()
	{
		enabled = false;
		GameManager manager = GameObject.Find("Game Manager").GetComponent<GameManager>();
		yield return new WaitUntil(() => manager.IsSongEnded);
		GlobalVariables globals = GlobalVariables.Instance;
		SongEntry song = globals.CurrentSong;
		BasePlayer[] players = Array.FindAll(manager.Players, player => player != null);
		ScoreRecord record = new ScoreRecord(players.Length);
		int score = 0;
		int stars = 0;
		// A remote member's box shows the final results its own game sends once its song has ended
		// (in the seat's entry of the registry), unless the member has left.
		yield return new WaitUntil(() => players.All(player => !player.profile.isRemotePlayer || player.inputHub.Stats != player.Stats || !player.inputHub.HasPlayer));
		foreach (BasePlayer player in players)
		{
			PlayerStats stats = player.inputHub.Stats;
			stats.stars = Stars(player);
			// The song list shows a chart's best percentage and, as its solo flag, a full combo.
			InstrumentChart result = new InstrumentChart(EnumConverter.ToInstrument(player.profile.instrument), EnumConverter.ToDifficulty(player.profile.difficulty), (byte)stats.Accuracy, player.IsFullCombo, (byte)stats.stars, (Modifier)0, stats.score, 0);
			PlayerStatsBox box = Instantiate(statsBoxPrefab, transform);
			box.playerID = player.playerIndex;
			bool personalBest = !manager.IsHighScoreDisabled() && !player.profile.isRemotePlayer && globals.scores.Submit(song.checksum, result);
			// This machine's record is its own players'; a remote member's is not known here.
			box.Show(stats, personalBest, player.profile.isRemotePlayer ? "-" : globals.scores.GetScore((song.checksum, result.Instrument, result.Difficulty)).score.ToString());
			record.AddPlayer(player.inputHub, stats);
			score += stats.score;
			stars = Math.Max(stars, stats.stars);
		}
		if (globals.CurrentGameMode == GameMode.VS)
		{
			BasePlayer[] ranked = players.OrderByDescending(player => player.Distance).ToArray();
			winnerText.text = ranked.Length > 1 && ranked[0].Distance == ranked[1].Distance ? LanguageManager.Instance.Translate("Draw!") : ranked[0].profile.playerName.CurrentValue + " " + LanguageManager.Instance.Translate("Wins!");
		}
		if (GameSettings.ScoreScreenshots)
		{
			record.LoadFromSong(song, score, stars, GameSettings.SongSpeed.CurrentValue);
			try
			{
				Directory.CreateDirectory(globals.ScreenshotsPath);
				record.CaptureScreenshot();
				Debug.Log("Screenshot saved: " + record.SavedFilePath);
			}
			catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
			{
				Debug.LogWarning("The screenshot could not be saved: " + e.Message);
			}
		}
		enabled = true;
	}

	/// <summary>
	/// The stars of a player's score as the star meter counts them (StarProgress): one for each of
	/// its thresholds reached, up to seven, over the points the player's notes are worth (none when
	/// they are worth nothing).
	/// </summary>
	private static int Stars(BasePlayer player)
	{
		int points = player.BaseScore;
		int stars = 0;
		while (stars < 7 && points > 0 && player.Stats.score >= Mathf.CeilToInt(points * StarProgress.stageMultipliers[stars]))
		{
			stars++;
		}
		return stars;
	}

	private void Update()
	{
		// Online, the host's keys are the room's commands, which lead every member on (the song's
		// NetworkGameplayController).
		if (GlobalVariables.Instance.IsOnline && !NetworkLobbyController.Instance.IsHost)
		{
			return;
		}
		foreach (PlayerSlot slot in GlobalVariables.Instance.PlayerSlots)
		{
			if (slot.RewiredPlayer == null)
			{
				continue;
			}
			if (slot.RewiredPlayer.GetButtonDown(0))
			{
				Command(ComponentKind.RestartSong, RestartSong);
			}
			else if (slot.RewiredPlayer.GetButtonDown(6))
			{
				Command(ComponentKind.NextSong, GoToNextSong);
			}
			else if (slot.RewiredPlayer.GetButtonDown(1))
			{
				Command(ComponentKind.ExitToMenu, BackToMenu);
			}
			else
			{
				continue;
			}
			enabled = false;
			return;
		}
	}

	private static void Command(ComponentKind command, Action local)
	{
		if (GlobalVariables.Instance.IsOnline)
		{
			NetworkLobbyController.Instance.SendStatusUpdate(command);
		}
		else
		{
			local();
		}
	}

	public void RestartSong()
	{
		FadeBehaviour.Instance.FadeToScene("Gameplay", 0f);
	}

	public void GoToNextSong()
	{
		GlobalVariables variables = GlobalVariables.Instance;
		if (variables.IsPlayingSetlist && variables.SetlistIndex + 1 < SongLibrary.Setlist.Count)
		{
			variables.CurrentSong = SongLibrary.Setlist[++variables.SetlistIndex];
			FadeBehaviour.Instance.FadeToScene("Gameplay", 0f);
			return;
		}
		BackToMenu();
	}

	private void BackToMenu()
	{
		GlobalVariables.Instance.IsPlayingSetlist = false;
		GlobalVariables.Instance.SetlistIndex = 0;
		SongLibrary.ClearSetlist();
		FadeBehaviour.Instance.FadeToScene("Main Menu", 0f);
	}
}
