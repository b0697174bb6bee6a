using System.Collections.Generic;
using System.IO;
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

	/// <summary>
	/// The four seats. A seat is joined when it holds an input player and a profile; the first is
	/// joined from the start to input player 0, which holds the keyboard.
	/// </summary>
	public List<PlayerSlot> PlayerSlots = new List<PlayerSlot>();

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
		PlayerSlots[0].Peer = new NetworkPlayer();
		PlayerSlots[0].RewiredPlayer = Rewired.ReInput.players.GetPlayer(0);
		scores = ScoreStore.Load(Path.Combine(ChartLookup.WorkingDirectory(), ScoreStore.FileName));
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

	private void Start()
	{
		colorManager.LoadIniColors();
		// "Random" has no file of its own: it picks one of the themes.
		colorProfile.ApplySettings(colorManager.FindColorSettings(GameSettings.ColorTheme.CurrentValue) ?? colorManager.ColorSettingsList[Random.Range(0, colorManager.ColorSettingsList.Count)]);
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
