using System.Collections.Generic;
using System.IO;
using StrikeCore;
using UnityEngine;

/// <summary>
/// The game-wide state: one instance, created by the first scene and kept across scenes.
/// </summary>
public class GlobalVariables : MonoBehaviour
{
	public static GlobalVariables Instance { get; private set; }

	public static GlobalVariables ʷʲʺʷʻʳʾʶˁˀʷ => Instance;

	/// <summary>
	/// The data folder (colour themes live under it).
	/// </summary>
	public string ʵʳʵʷʽʶʵʻʿʳʸ => ChartLookup.WorkingDirectory();

	/// <summary>
	/// The song folders the song scan walks: the default one in the data folder first, then the
	/// player's GameSettings.SongPaths.
	/// </summary>
	public List<string> OtherCharts = new List<string>();

	/// <summary>
	/// True once a song scan has finished.
	/// </summary>
	public bool songScanDoneOnce;

	public SongEntry CurrentSong;

	public SongOptions CurrentSongOptions = new SongOptions();

	public StrikeCore.GameMode CurrentGameMode;

	/// <summary>
	/// The versus HUD's look: the needle shows with popup type 2 and no transceiver popup over it.
	/// </summary>
	public int PopupType = 2;

	public bool transceiverForPopup;

	/// <summary>
	/// The controller of the song being played.
	/// </summary>
	public static GameManager GAME_MANAGER;

	/// <summary>
	/// The local user's extras: random score digits, and star thresholds that stay put.
	/// </summary>
	public static LocalUser localUser = new LocalUser();

	public static LocalUser UserStatsAndSettings => localUser;

	/// <summary>
	/// The four seats. A seat is joined when it holds an input player and a profile; the first is
	/// joined from the start to input player 0, which holds the keyboard.
	/// </summary>
	public List<PlayerSlot> PlayerSlots = new List<PlayerSlot>();

	/// <summary>
	/// True while a song is practised (the views read it as ʽʹʷʵʿʼʿʺʾʶʴ).
	/// </summary>
	public bool isPracticeMode;

	public bool ʽʹʷʵʿʼʿʺʾʶʴ => isPracticeMode;

	public SongEntry ʺʹʽʺʴʴʿʽʸʳˁ => CurrentSong;

	public SongOptions ʸʲʹʴʲʷʴʳʹʶʿ => CurrentSongOptions;

	/// <summary>
	/// The extensions of video files, for ChartLookup's file search.
	/// </summary>
	public string ʴʶˁʽʺʾˁʹʲʽʹ = ".mp4|.webm|.mov|.avi|.m4v";

	/// <summary>
	/// The background images: the image files of Backgrounds in the data folder.
	/// </summary>
	public string[] ʹʻʲʸʳʷʳʲʽʹʿ => FilesOfDataFolder("Backgrounds", ".png|.jpg|.jpeg");

	/// <summary>
	/// The background videos: the video files of Videos in the data folder.
	/// </summary>
	public string[] ʷʹʽʼʷʶʲʲʼʻʻ => FilesOfDataFolder("Videos", ʴʶˁʽʺʾˁʹʲʽʹ);

	/// <summary>
	/// The files of that extension pattern (".png|.jpg") in a folder of the data folder, which is
	/// made when it is missing.
	/// </summary>
	private static string[] FilesOfDataFolder(string name, string extensions)
	{
		string folder = Path.Combine(ChartLookup.WorkingDirectory(), name);
		Directory.CreateDirectory(folder);
		return ChartLookup.ʻʹʳˀˁʲʹʲʷʸʲ(folder, extensions, SearchOption.TopDirectoryOnly);
	}

	/// <summary>
	/// Where the main menu goes on its next start, and the prompts it shows then.
	/// </summary>
	public bool isPlayMode;

	public bool isPreviouslyOnlineMenu;

	public bool goToSongSelect;

	public bool showSongscanPopup;

	public bool needsRescan;

	public bool forceUpdatePopups;

	public string localVersion => Application.version;

	public string[] colors;

	/// <summary>
	/// The main menu's tips: the essential ones first, mixed with the extra ones on later passes,
	/// and the plugs after ten minutes in the menu.
	/// </summary>
	public string[] essentialTips = new string[]
	{
		"Press Space in the main menu to change your controls.",
		"Settings > Gameplay changes the song speed and the audio offset.",
		"Press start during a song to pause it.",
	};

	public string[] extraTips = new string[]
	{
		"Practice plays one section of a song over and over, at the speed you choose.",
		"Welcome back, {0}!",
	};

	public string[] plug = new string[]
	{
		"Still here? Pick a song and play!",
	};

	/// <summary>
	/// True while a menu is open over the main menu, which then takes no choice.
	/// </summary>
	public static bool someMenuOpen;

	public void SetMenuState(bool enabled)
	{
		someMenuOpen = enabled;
	}

	public void ʹʻʾʶʾˀʵʹʹʸʸ(bool enabled)
	{
		SetMenuState(enabled);
	}

	/// <summary>
	/// When on, the audio's pitch-shift effects are taken off while the song plays at another
	/// speed, and put back at normal speed.
	/// </summary>
	public bool SuspendEffectsOnSpeed;

	private void Awake()
	{
		// The first scene is loaded again on the way back to the menu; the instance kept from the
		// first load stays and the new one goes.
		if (Instance != null && Instance != this)
		{
			Destroy(gameObject);
			return;
		}
		Instance = this;
		DontDestroyOnLoad(gameObject);
		GameSettings.Load();
		for (int i = 0; i < 4; i++)
		{
			PlayerSlots.Add(new PlayerSlot { PlayerIndex = i });
		}
		PlayerSlots[0].Peer = ProfileManager.LoadProfile(0);
		PlayerSlots[0].RewiredPlayer = Rewired.ReInput.players.GetPlayer(0);
		scores = ScoreStore.Load(Path.Combine(ChartLookup.WorkingDirectory(), ScoreStore.FileName));
		// The consent check ends before the main menu asks whether a consent is needed.
		AnalyticsWrapper.Initialize().Wait();
	}

	/// <summary>
	/// Where the results screenshots go.
	/// </summary>
	public string ScreenshotsPath => Path.Combine(ChartLookup.WorkingDirectory(), "Screenshots");

	/// <summary>
	/// The build's version, as the score record names it.
	/// </summary>
	public string GameVersion => localVersion;

	/// <summary>
	/// The difficulty chosen for songs (GameSettings.difficulty, 0 Easy to 3 Expert).
	/// </summary>
	public Difficulty CurrentDifficulty => EnumConverter.ToDifficulty(EnumConverter.Convert(GameSettings.difficulty.CurrentValue));

	/// <summary>
	/// The calibration's state: calibrated is set when a calibration is completed and cleared when
	/// one starts.
	/// </summary>
	public static GlobalVariables theCalibrator => Instance;

	public bool calibrated;

	public void setCalibration(bool done)
	{
		calibrated = done;
	}

	/// <summary>
	/// The best scores played on this machine.
	/// </summary>
	public ScoreStore scores;

	/// <summary>
	/// The colour themes of the data folder, and the chosen one (GameSettings.ColorTheme) as the
	/// renderers and animators read it, both loaded when the game starts.
	/// </summary>
	public ColorManager colorManager;

	public ColorProfile colorProfile = new ColorProfile();

	/// <summary>
	/// The master server list ("host:port") that the server list asks, and that a join names to the
	/// room's server. PROGRAM_SERVER_URL sets it, so that runs and tests point it at this machine.
	/// </summary>
	public string ServerUrl = System.Environment.GetEnvironmentVariable("PROGRAM_SERVER_URL") ?? "localhost:9050";

	/// <summary>
	/// The built-in rooms' addresses ("host:port") that the server list asks besides the master
	/// list; PROGRAM_SERVERS sets them, separated by ';'.
	/// </summary>
	public string[] ʶʸʹˁʻʾʲʿʽʴʻ = (System.Environment.GetEnvironmentVariable("PROGRAM_SERVERS") ?? "").Split(';');

	/// <summary>
	/// Online state: connected to a room, in its lobby, whether local seats may join, the number
	/// of seats taken, and a spectator's own seat, kept aside while it watches.
	/// </summary>
	public bool IsOnline;

	public bool IsInLobby;

	public bool AllowLocalPlayers = true;

	public int PlayerCount = 1;

	public PlayerSlot StoredLocalSlot;

	public ProfileManager ProfileManager = new ProfileManager();

	/// <summary>
	/// The setlist being played and the index of its song in hand.
	/// </summary>
	public bool IsPlayingSetlist;

	public int SetlistIndex;

	/// <summary>
	/// Song transitions: leaving a song for the menu, and a restart that waits for the room.
	/// </summary>
	public bool ReturningToMenu;

	public bool onSongTransition;

	public bool transitApproved;

	/// <summary>
	/// The state of the song being played (such as a pause).
	/// </summary>
	public SessionFlags SessionFlags = new SessionFlags();

	/// <summary>
	/// A new song session; a full reset also clears each seat's results.
	/// </summary>
	public void ResetSession(bool full)
	{
		SessionFlags = new SessionFlags();
		if (full)
		{
			foreach (PlayerStats stats in PlayerStatsRegistry.AllStats)
			{
				stats.Reset();
			}
		}
	}

	/// <summary>
	/// Counts the seats taken again; with keepLocal the first seat keeps a profile (a fresh one if
	/// it had none).
	/// </summary>
	public void ResetProfiles(bool keepLocal)
	{
		if (keepLocal && PlayerSlots[0].Peer == null)
		{
			PlayerSlots[0].Peer = ProfileManager.CreateProfile(true, false);
		}
		PlayerCount = PlayerSlots.FindAll(s => s.HasPlayer).Count;
	}

	private void Start()
	{
		colorManager.LoadIniColors();
		ApplyColorTheme();
	}

	/// <summary>
	/// Hands the chosen theme (GameSettings.ColorTheme) to the views.
	/// </summary>
	public void ApplyColorTheme()
	{
		// "Random" has no file of its own: it picks one of the themes.
		colorProfile.ApplySettings(colorManager.FindColorSettings(GameSettings.ColorTheme.CurrentValue) ?? colorManager.ColorSettingsList[Random.Range(0, colorManager.ColorSettingsList.Count)]);
		LoadCustomBalls();
	}

	/// <summary>
	/// Set once the player has typed a cheat.
	/// </summary>
	public bool JustCheating;

	/// <summary>
	/// The player's own looks for the hidden game's ball: the PNG and JPEG images of the data
	/// folder's "Custom Balls" folder, by file name; null when there is no such folder.
	/// </summary>
	public Dictionary<string, Sprite> _customBallSchemes;

	private void LoadCustomBalls()
	{
		string folder = Path.Combine(ChartLookup.WorkingDirectory(), "Custom Balls");
		if (!Directory.Exists(folder))
		{
			return;
		}
		_customBallSchemes = new Dictionary<string, Sprite>();
		foreach (string file in ChartLookup.GetFilesWithExtensions(folder, ".png|.jpg|.jpeg", SearchOption.TopDirectoryOnly))
		{
			Texture2D texture = CreateTexture(File.ReadAllBytes(file), true);
			_customBallSchemes[Path.GetFileNameWithoutExtension(file)] = Sprite.Create(texture, new Rect(0f, 0f, texture.width, texture.height), new Vector2(0.5f, 0.5f));
		}
	}

	/// <summary>
	/// The highway styles: the built-in one, then each folder of Highways in the data folder.
	/// </summary>
	public List<HighwayData> Highways
	{
		get
		{
			if (highways == null)
			{
				highways = new List<HighwayData> { new HighwayData("Default", "Highways/Default", true) };
				string folder = Path.Combine(ChartLookup.WorkingDirectory(), "Highways");
				Directory.CreateDirectory(folder);
				foreach (string path in Directory.GetDirectories(folder))
				{
					highways.Add(new HighwayData(Path.GetFileName(path), path, false));
				}
			}
			return highways;
		}
	}

	private List<HighwayData> highways;

	/// <summary>
	/// The index of the highway style of that name, -1 when there is none.
	/// </summary>
	public int FindHighwayIndex(string name)
	{
		return Highways.FindIndex(highway => highway.name == name);
	}

	/// <summary>
	/// The image of a highway style, null for a video highway or a folder without one.
	/// </summary>
	public Texture2D GetHighwayTexture(int index, bool markNonReadable)
	{
		HighwayData highway = Highways[index];
		if (highway.isResource)
		{
			return Resources.Load<Texture2D>(highway.path + "/highway");
		}
		string file = ChartLookup.FindFileWithExtension(Path.Combine(highway.path, "highway"), new[] { ".png", ".jpg", ".jpeg" }, -1);
		return file == null ? null : CreateTexture(File.ReadAllBytes(file), markNonReadable);
	}

	public static Texture2D LoadTexture(string file)
	{
		return CreateTexture(File.ReadAllBytes(file), false);
	}

	/// <summary>
	/// Rebuilds OtherCharts from the settings (creating the default folder); with save, changed
	/// settings are written to the settings file too.
	/// </summary>
	public void RefreshSavedPaths(bool save)
	{
		string defaultFolder = Path.Combine(ChartLookup.WorkingDirectory(), "Songs");
		Directory.CreateDirectory(defaultFolder);
		List<string> folders = new List<string> { defaultFolder };
		foreach (string path in GameSettings.SongPaths.CurrentValue)
		{
			if (!string.IsNullOrEmpty(path))
			{
				folders.Add(path);
			}
		}
		OtherCharts = folders;
		if (save)
		{
			StrikeCore.Settings.Commit(false);
		}
	}

	/// <summary>
	/// Brings the song library and its cache in line with the song folders: a running scan is
	/// stopped and a new one started, which reads only the songs not in the cache.
	/// </summary>
	public void RefreshCache()
	{
		SongScan.Abort();
		SongScan.Begin(false);
	}

	/// <summary>
	/// A texture made from PNG or JPEG data.
	/// </summary>
	public static Texture2D CreateTexture(byte[] data, bool markNonReadable)
	{
		Texture2D texture = new Texture2D(2, 2);
		texture.LoadImage(data, markNonReadable);
		return texture;
	}
}
