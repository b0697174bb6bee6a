using System.Collections;
using System.Collections.Generic;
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
	/// The player prefab of the six-fret instruments.
	/// </summary>
	public GameObject GHLPlayerPrefab;

	/// <summary>
	/// The player prefab of the drums (and pro drums).
	/// </summary>
	public GameObject DrumsPlayerPrefab;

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
	/// The audio offset setting, in seconds.
	/// </summary>
	public float AudioOffsetSeconds;

	public double SongLength;

	/// <summary>
	/// The song's delay, in seconds: where in its audio the song's time starts.
	/// </summary>
	public float SongStartTime;

	/// <summary>
	/// The audio's position at a song time of 0.
	/// </summary>
	private float AudioLead => AudioOffsetSeconds + SongStartTime;

	public bool IsAtStart => CurrentTime <= PlayTimeOffset;

	public bool IsPlayersSpawned;

	public int SpawnCount;

	/// <summary>
	/// The whammy's bend of the sustain tails, which the note renderers share.
	/// </summary>
	public SustainProperties sustainProperties = new SustainProperties();

	/// <summary>
	/// Practice without limits: no star progress, and no best score to beat.
	/// </summary>
	public bool UNLIMITED;

	public PlayMode CURRENT_PLAY_MODE = PlayMode.MATCH;

	private bool isEnding;

	/// <summary>
	/// The player whose counters the practice panel shows: the first seat's.
	/// </summary>
	public BasePlayer FocusPlayer;

	/// <summary>
	/// Practice: the stats panel, the section name overlay, the section chosen from the chart's
	/// (Chart.Sections), the speed in percent, and the song times where the practised section
	/// starts (PlayTimeOffset) and ends.
	/// </summary>
	public PracticeUI practiceUI;

	public PracticeSectionDisplay practiceSectionDisplay;

	public int PracticeSectionIndex;

	public int PracticeSpeed = 100;

	public double PlayTimeOffset;

	public double PracticeEndTime;

	public const int PracticeSpeedStep = 5;

	/// <summary>
	/// True while the practice section and speed are being chosen.
	/// </summary>
	public bool IsChoosingPractice;

	public BeatTimeline BeatTimeline => Chart.BeatTimeline;

	/// <summary>
	/// Steps the shared animation frames of the notes and sustains.
	/// </summary>
	public NoteAnimator noteAnimator;

	/// <summary>
	/// The song's video, or a background video, behind the highway.
	/// </summary>
	public MusicVideo musicVideo;

	private void Awake()
	{
		GlobalVariables.GAME_MANAGER = this;
	}

	private void Start()
	{
		StartCoroutine(LoadSong());
	}

	private IEnumerator LoadSong()
	{
		isLoadingSong = true;
		UNLIMITED = GlobalVariables.Instance.isPracticeMode;
		SongEntry song = GlobalVariables.Instance.CurrentSong;
		Chart = new Chart(song.folderPath);
		BassAudioManager audio = BassAudioManager.Instance;
		bool practice = GlobalVariables.Instance.isPracticeMode;
		// Practice plays through the tempo stream, whose tempo is the practice speed.
		audio.LoadSongStems(song, practice || !GameSettings.SongSpeed.IsPresetValue);
		// Online, the song waits paused for the room's start signal (NetworkGameplayController).
		IsPaused = GlobalVariables.Instance.IsOnline;
		SongLength = audio.SongLength;
		// Options an online room handed on are kept; otherwise they are the song's own (song.ini).
		if (!GlobalVariables.Instance.CurrentSongOptions.IsLoaded)
		{
			GlobalVariables.Instance.CurrentSongOptions.LoadFromIni(song);
		}
		AudioOffsetSeconds = GameSettings.audioOffset.CurrentValue / 1000f;
		SongStartTime = GlobalVariables.Instance.CurrentSongOptions.Delay / 1000f;
		SpawnPlayers();
		musicVideo.GetComponent<UnityEngine.Video.VideoPlayer>().prepareCompleted += musicVideo.MarkPrepared;
		musicVideo.PrepareLoadingVideo();
		// The audio starts at once, while the players' views build their pools (practice first waits
		// for the section to be chosen); the players' first frame still sees the song loading.
		if (practice)
		{
			yield return null;
			yield return ChoosePracticeSection();
		}
		audio.SeekTo((float)PlayTimeOffset + AudioLead);
		if (!IsPaused)
		{
			audio.Resume();
			musicVideo.PlayNow();
		}
		CurrentTime = PlayTimeOffset;
		yield return null;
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
		DrumsPlayerPrefab.SetActive(false);
		GHLPlayerPrefab.SetActive(false);
		for (int i = 0; i < Players.Length; i++)
		{
			PlayerSlot slot = GlobalVariables.Instance.PlayerSlots[i];
			if (!slot.HasPlayer || slot.Peer == null)
			{
				continue;
			}
			bool drums = slot.Peer.instrument == Chart.InstrumentType.Drums || slot.Peer.instrument == Chart.InstrumentType.ProDrums;
			BasePlayer player;
			if (IsSixFret(slot.Peer.instrument))
			{
				player = Instantiate(GHLPlayerPrefab, transform).GetComponent<GHLPlayer>();
			}
			else if (drums)
			{
				player = Instantiate(DrumsPlayerPrefab, transform).GetComponent<DrumsPlayer>();
			}
			else
			{
				player = Instantiate(GuitarPlayerPrefab, transform).GetComponent<GuitarPlayer>();
			}
			GameObject playerObject = player.gameObject;
			player.inputHub = slot;
			slot.IsActive = true;
			player.profile = slot.Peer;
			player.playerIndex = i;
			player.gameManager = this;
			player.Notes = ChartNoteBuilder.Build(Chart, GlobalVariables.Instance.CurrentSongOptions, slot.Peer.instrument, slot.Peer.difficulty);
			// The player's views get the colour theme and the seat before they wake.
			List<IColorCombo> views = new List<IColorCombo>();
			playerObject.GetComponentsInChildren(true, views);
			foreach (IColorCombo view in views)
			{
				view.Palette = GlobalVariables.Instance.colorProfile;
			}
			List<TrackFadeManager> fades = new List<TrackFadeManager>();
			playerObject.GetComponentsInChildren(true, fades);
			foreach (TrackFadeManager fade in fades)
			{
				fade.Context = slot;
			}
			if (drums)
			{
				player.drumFills = ChartNoteBuilder.BuildFills(Chart, slot.Peer.difficulty, player.Notes);
				player.laneEvents = ChartNoteBuilder.BuildLanes(Chart, slot.Peer.difficulty, player.Notes);
			}
			Players[i] = player;
			SpawnCount++;
			if (FocusPlayer == null)
			{
				FocusPlayer = player;
			}
			playerObject.SetActive(true);
		}
		IsPlayersSpawned = true;
	}

	/// <summary>
	/// The focus player picks the section with up and down and the speed with left and right, and
	/// starts with green (confirm). Only the section's notes are played then, at that speed.
	/// </summary>
	private IEnumerator ChoosePracticeSection()
	{
		IsChoosingPractice = true;
		List<PracticeSection> sections = Chart.Sections;
		Rewired.Player input = FocusPlayer.inputHub.RewiredPlayer;
		practiceSectionDisplay.LoadSectionsPaused(sections);
		ShowPracticeChoice();
		practiceUI.SetSpeedPercent(PracticeSpeed);
		while (!input.GetButtonDown(0))
		{
			int section = PracticeSectionIndex + (input.GetButtonDown(14) ? 1 : 0) - (input.GetButtonDown(5) ? 1 : 0);
			int speed = PracticeSpeed + PracticeSpeedStep * ((input.GetButtonDown(16) ? 1 : 0) - (input.GetButtonDown(15) ? 1 : 0));
			if (section != PracticeSectionIndex && section >= 0 && section < sections.Count)
			{
				PracticeSectionIndex = section;
				ShowPracticeChoice();
			}
			if (speed != PracticeSpeed && speed >= PracticeSpeedStep && speed <= GameSettings.SongSpeed.MaxValue)
			{
				PracticeSpeed = speed;
				practiceUI.SetSpeedPercent(PracticeSpeed);
			}
			yield return null;
		}
		IsChoosingPractice = false;
		PracticeEndTime = PracticeSectionIndex + 1 < sections.Count ? sections[PracticeSectionIndex + 1].songTime : SongLength;
		foreach (BasePlayer player in Players)
		{
			if (player != null)
			{
				player.Notes = player.Notes.FindAll(note => note.Time >= PlayTimeOffset && note.Time < PracticeEndTime);
			}
		}
		BassAudioManager.Instance.SetTempo(PracticeSpeed - 100);
		practiceUI.LoadSongTracks(sections, FocusPlayer.TotalNoteCount, (float)(PracticeEndTime - PlayTimeOffset));
	}

	private void ShowPracticeChoice()
	{
		PlayTimeOffset = CurrentTime = Chart.Sections[PracticeSectionIndex].songTime;
		practiceSectionDisplay.ShowFirstSection();
	}

	/// <summary>
	/// The practised section is over: it starts again, its notes to be played again; the panel
	/// keeps the best run.
	/// </summary>
	private void RestartPracticeSection()
	{
		foreach (BasePlayer player in Players)
		{
			if (player != null)
			{
				player.ResetSongState();
			}
		}
		BassAudioManager.Instance.SeekTo((float)PlayTimeOffset + AudioLead);
		BassAudioManager.Instance.Resume();
		CurrentTime = GameplayState.SongTime = PlayTimeOffset;
		practiceUI.SetProgressTotals(FocusPlayer.TotalNoteCount, (float)(PracticeEndTime - PlayTimeOffset));
		practiceUI.ResetProgress();
	}

	public static bool IsSixFret(Chart.InstrumentType instrument)
	{
		return instrument == Chart.InstrumentType.GHLGuitar || instrument == Chart.InstrumentType.GHLBass
			|| instrument == Chart.InstrumentType.GHLRhythm || instrument == Chart.InstrumentType.GHLGuitarCoop;
	}

	private void Update()
	{
		// The notes' animation frames run with the song and stand while it is paused.
		if (IsPaused)
		{
			noteAnimator.AdvanceFramesStill();
		}
		else
		{
			noteAnimator.AdvanceFrames();
		}
		if (!IsSetupDone || IsPaused || isEnding)
		{
			return;
		}
		BassAudioManager audio = BassAudioManager.Instance;
		CurrentTime = audio.GetPlaybackPosition() - AudioLead;
		GameplayState.SongTime = CurrentTime;
		bool audioEnded = audio.GetPlaybackPosition() >= SongLength || !audio.IsPlaying;
		// In practice the section starts again at its end, the last one at the song's.
		if (GlobalVariables.Instance.isPracticeMode && (CurrentTime >= PracticeEndTime || audioEnded))
		{
			RestartPracticeSection();
			return;
		}
		if (audioEnded)
		{
			EndSongAndFade();
		}
	}

	/// <summary>
	/// Where the HUD goes for the players' layout: the saved HUD layout.
	/// </summary>
	public Vector3 GetPlayerLayoutPosition()
	{
		return GameSettings.HudLayout.Value;
	}

	/// <summary>
	/// The best score of the song's chart as the first player plays it: its checksum, instrument and
	/// difficulty.
	/// </summary>
	public (SongHash song, Instrument instrument, Difficulty difficulty) GetFirstPlayerChart()
	{
		BasePlayer player = System.Array.Find(Players, p => p != null);
		return (GlobalVariables.Instance.CurrentSong.checksum, EnumConverter.ToInstrument(player.profile.instrument), EnumConverter.ToDifficulty(player.profile.difficulty));
	}

	/// <summary>
	/// A score played by the bot, or in practice, is not a high score.
	/// </summary>
	public bool IsHighScoreDisabled()
	{
		return UNLIMITED || System.Array.Exists(Players, p => p != null && p.isBotActive);
	}

	public void Pause()
	{
		if (IsPaused || !IsSetupDone || isEnding)
		{
			return;
		}
		IsPaused = true;
		BassAudioManager.Instance.Pause();
		musicVideo.PauseVideo();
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
		musicVideo.PlayNow(false);
	}

	public void RestartSong()
	{
		SceneManager.LoadScene("Gameplay");
	}

	/// <summary>
	/// A player's rock meter is empty: the song stops there (not in practice, which plays on).
	/// </summary>
	public void FailSong()
	{
		if (isEnding || UNLIMITED)
		{
			return;
		}
		IsSongFailed = true;
		BassAudioManager.Instance.PlaySound(SoundEffect.SongFail);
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
