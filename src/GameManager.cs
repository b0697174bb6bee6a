using System.Collections;
using StrikeCore;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The gameplay scene's controller, on the object named "Game Manager": it loads the current
/// song's chart and audio, makes one player a joined seat through the player prefab of the seat's
/// instrument, and runs the song clock: the audio's position less the song's delay and the audio
/// offset setting. The song ends when its audio does, or fails when a player's rock meter empties.
/// </summary>
public class GameManager : MonoBehaviour
{
	/// <summary>
	/// The player prefab of the fretted instruments (guitar, bass, rhythm, keys).
	/// </summary>
	public GameObject GuitarPlayerPrefab;

	/// <summary>
	/// One player a seat, null for a seat nobody has joined.
	/// </summary>
	public BasePlayer[] Players;

	public Chart Chart;

	public bool isLoadingSong;

	public bool IsSetupDone;

	public bool IsPaused;

	public bool IsSongFailed;

	public bool IsSongEnded;

	public double CurrentTime;

	/// <summary>
	/// The song's delay and the audio offset setting, in seconds.
	/// </summary>
	public float AudioOffsetSeconds;

	public double SongLength;

	private bool isEnding;

	public BeatTimeline PlaybackInfo => Chart.BeatTimeline;

	private void Start()
	{
		StartCoroutine(LoadSong());
	}

	private IEnumerator LoadSong()
	{
		isLoadingSong = true;
		SongEntry song = GlobalVariables.Instance.CurrentSong;
		Chart = new Chart(song.folderPath);
		BassAudioManager audio = BassAudioManager.Instance;
		audio.LoadSongStems(song, !GameSettings.SongSpeed.IsPresetValue);
		// Online, the song waits paused for the room's start signal (NetworkGameplayController).
		IsPaused = GlobalVariables.Instance.IsOnline;
		SongLength = audio.SongLength;
		AudioOffsetSeconds = (GlobalVariables.Instance.CurrentSongOptions.Delay + GameSettings.audioOffset.CurrentValue) / 1000f;
		SpawnPlayers();
		yield return null;
		audio.SeekTo(0f);
		if (!IsPaused)
		{
			audio.Resume();
		}
		CurrentTime = -AudioOffsetSeconds;
		GameplayState.Begin(CurrentTime);
		foreach (BasePlayer player in Players)
		{
			if (player != null)
			{
				player.isSongPlaying = true;
			}
		}
		isLoadingSong = false;
		IsSetupDone = true;
	}

	private void SpawnPlayers()
	{
		Players = new BasePlayer[GlobalVariables.Instance.PlayerSlots.Count];
		// The prefab stays out of play; its copies are set up before they wake.
		GuitarPlayerPrefab.SetActive(false);
		for (int i = 0; i < Players.Length; i++)
		{
			PlayerSlot slot = GlobalVariables.Instance.PlayerSlots[i];
			if (!slot.HasPlayer || slot.Peer == null)
			{
				continue;
			}
			GameObject playerObject = Instantiate(GuitarPlayerPrefab, transform);
			BasePlayer player = playerObject.GetComponent<GuitarPlayer>();
			player.inputHub = slot;
			player.profile = slot.Peer;
			player.playerIndex = i;
			player.gameManager = this;
			player.Notes = ChartNoteBuilder.Build(Chart, GlobalVariables.Instance.CurrentSongOptions, slot.Peer.instrument, slot.Peer.difficulty);
			Players[i] = player;
			playerObject.SetActive(true);
		}
	}

	private void Update()
	{
		if (!IsSetupDone || IsPaused || isEnding)
		{
			return;
		}
		BassAudioManager audio = BassAudioManager.Instance;
		CurrentTime = audio.GetPlaybackPosition() - AudioOffsetSeconds;
		GameplayState.SongTime = CurrentTime;
		if (audio.GetPlaybackPosition() >= SongLength || !audio.IsPlaying)
		{
			EndSongAndFade();
		}
	}

	public void Pause()
	{
		if (IsPaused || !IsSetupDone)
		{
			return;
		}
		IsPaused = true;
		BassAudioManager.Instance.Pause();
	}

	/// <summary>
	/// Starts the song again after a pause.
	/// </summary>
	public void StartResumeCoroutine()
	{
		if (!IsPaused)
		{
			return;
		}
		IsPaused = false;
		BassAudioManager.Instance.Resume();
	}

	public void RestartSong()
	{
		SceneManager.LoadScene("Gameplay");
	}

	/// <summary>
	/// A player's rock meter is empty: the song stops there.
	/// </summary>
	public void FailSong()
	{
		if (isEnding)
		{
			return;
		}
		IsSongFailed = true;
		BassAudioManager.Instance.PlayStem(DrumSoundId.SongFail);
		EndSongAndFade();
	}

	/// <summary>
	/// The players stop, the audio fades out, and the song is over.
	/// </summary>
	public void EndSongAndFade()
	{
		if (isEnding)
		{
			return;
		}
		isEnding = true;
		foreach (BasePlayer player in Players)
		{
			if (player != null)
			{
				player.FinishSong();
			}
		}
		StartCoroutine(FadeOut());
	}

	private IEnumerator FadeOut()
	{
		BassAudioManager audio = BassAudioManager.Instance;
		audio.RegisterEndSync();
		while (audio.IsPlaying)
		{
			yield return null;
		}
		// The results screen follows from here.
		IsSongEnded = true;
	}
}
