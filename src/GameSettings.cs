using System.IO;
using StrikeCore;
using UnityEngine;

/// <summary>
/// The game's settings, kept in settings.ini in the data folder. Load reads them at start; a
/// missing or damaged file gives the defaults. Changed values are saved by Settings.Commit.
/// </summary>
public static class GameSettings
{
	public const string ConfigName = "GameSettings";

	private static readonly SectionKey Game = new SectionKey(ConfigName, "game");

	private static readonly SectionKey Audio = new SectionKey(ConfigName, "audio");

	private static readonly SectionKey Video = new SectionKey(ConfigName, "video");

	/// <summary>
	/// True once the file has been read, so values are the saved ones.
	/// </summary>
	public static bool SettingsLoaded;

	// Makes the settings below exist (and register) before Load reads the file, not at the first
	// read of one of them.
	static GameSettings()
	{
	}

	// Audio. Volumes are percentages; 100 plays at full level.
	public static readonly IntGameSetting MasterVolume = new IntGameSetting(Audio, "master_volume", 100, 0, 100);

	public static readonly IntGameSetting SfxVolume = new IntGameSetting(Audio, "sfx_volume", 100, 0, 100);

	public static readonly IntGameSetting DrumSfxVolume = new IntGameSetting(Audio, "drum_sfx_volume", 100, 0, 100);

	public static readonly IntGameSetting PreviewVolume = new IntGameSetting(Audio, "preview_volume", 100, 0, 100);

	/// <summary>
	/// The level a stem drops to on a miss while MuteOnMiss is on.
	/// </summary>
	public static readonly IntGameSetting MissVolume = new IntGameSetting(Audio, "miss_volume", 0, 0, 100);

	/// <summary>
	/// One volume for each stem, in the order of BassAudioManager.StemFileNames.
	/// </summary>
	public static readonly IntGameSetting[] StemVolumes = new IntGameSetting[]
	{
		new IntGameSetting(Audio, "guitar_volume", 100, 0, 100),
		new IntGameSetting(Audio, "bass_volume", 100, 0, 100),
		new IntGameSetting(Audio, "rhythm_volume", 100, 0, 100),
		new IntGameSetting(Audio, "vocals_volume", 100, 0, 100),
		new IntGameSetting(Audio, "vocals_1_volume", 100, 0, 100),
		new IntGameSetting(Audio, "vocals_2_volume", 100, 0, 100),
		new IntGameSetting(Audio, "drums_volume", 100, 0, 100),
		new IntGameSetting(Audio, "drums_1_volume", 100, 0, 100),
		new IntGameSetting(Audio, "drums_2_volume", 100, 0, 100),
		new IntGameSetting(Audio, "drums_3_volume", 100, 0, 100),
		new IntGameSetting(Audio, "drums_4_volume", 100, 0, 100),
		new IntGameSetting(Audio, "keys_volume", 100, 0, 100),
		new IntGameSetting(Audio, "song_volume", 100, 0, 100),
		new IntGameSetting(Audio, "crowd_volume", 100, 0, 100)
	};

	public static readonly BoolGameSetting MuteOnMiss = new BoolGameSetting(Audio, "mute_on_miss", true);

	public static readonly BoolGameSetting PauseOnFocusLoss = new BoolGameSetting(Audio, "pause_on_focus_loss", true);

	/// <summary>
	/// Output device index; -1 is the system default device.
	/// </summary>
	public static readonly IntGameSetting AudioDevice = new IntGameSetting(Audio, "audio_device", -1, -1, 99);

	/// <summary>
	/// 0 WASAPI, 1 DirectSound.
	/// </summary>
	public static readonly IntGameSetting AudioDriver = new IntGameSetting(Audio, "audio_driver", 0, 0, 1);

	/// <summary>
	/// Buffer sizes: 0 low, 1 medium, 2 high; 3 leaves the audio library's own.
	/// </summary>
	public static readonly IntGameSetting AudioLatency = new IntGameSetting(Audio, "audio_latency", 1, 0, 3);

	/// <summary>
	/// Song speed in percent; 100 is normal speed.
	/// </summary>
	public static readonly IntGameSetting SongSpeed = new IntGameSetting(Game, "song_speed", 100, 5, 1000);

	/// <summary>
	/// Calibrated offsets in milliseconds.
	/// </summary>
	public static readonly IntGameSetting audioOffset = new IntGameSetting(Game, "audio_offset", 0, -5000, 5000);

	public static readonly IntGameSetting videoOffset = new IntGameSetting(Game, "video_offset", 0, -5000, 5000);

	/// <summary>
	/// 0 Easy to 3 Expert.
	/// </summary>
	public static readonly IntGameSetting difficulty = new IntGameSetting(Game, "difficulty", 3, 0, 3);

	/// <summary>
	/// Scales the chart resolution, in percent.
	/// </summary>
	public static readonly IntGameSetting ResolutionScale = new IntGameSetting(Game, "resolution_scale", 100, 10, 1000);

	public static readonly ArrayGameSetting<string> SongPaths = new ArrayGameSetting<string>(Game, "song_path", new string[] { "" });

	public static readonly ArrayGameSetting<string> ʴʳʳʷˁʾʼʹʴʼʻ = new ArrayGameSetting<string>(Game, "server", new string[0]);

	/// <summary>
	/// Saves a screenshot of the results screen, with its score record, at the end of each song.
	/// </summary>
	public static readonly BoolGameSetting ScoreScreenshots = new BoolGameSetting(Game, "score_screenshots", false);

	public static readonly BoolGameSetting showFullFolderPath = new BoolGameSetting(Game, "show_full_folder_path", false);

	public static readonly BoolGameSetting difficultyDisplayer = new BoolGameSetting(Game, "difficulty_displayer", true);

	public static readonly BoolGameSetting UseRemoteProfiles = new BoolGameSetting(Game, "use_remote_profiles", true);

	public static readonly BoolGameSetting HideRemoteSolos = new BoolGameSetting(Game, "hide_remote_solos", false);

	public static readonly BoolGameSetting ShowHitWindow = new BoolGameSetting(Game, "show_hit_window", false);

	public static readonly BoolGameSetting RevealAllCharts = new BoolGameSetting(Game, "reveal_all_charts", false);

	/// <summary>
	/// The language of the game's texts: the name or code of a language file (LanguageManager).
	/// </summary>
	public static readonly StringGameSetting Language = new LanguageSetting(Game, "language", "English");

	// Video.
	public static readonly BoolGameSetting showCursorInGameplay = new BoolGameSetting(Video, "show_cursor", false);

	/// <summary>
	/// Menu background: 0 to 13 a picture, 14 black.
	/// </summary>
	public static readonly IntGameSetting MenuBackground = new IntGameSetting(Video, "menu_background", 0, 0, 14);

	/// <summary>
	/// Index into GlobalVariables.colors; 4 and 5 are special choices.
	/// </summary>
	public static readonly IntGameSetting gunColorSetting = new IntGameSetting(Video, "gun_color", 0, 0, 5);

	/// <summary>
	/// Note size, in percent.
	/// </summary>
	public static readonly IntGameSetting ElementScale = new IntGameSetting(Video, "note_scale", 100, 50, 200);

	public static readonly IntGameSetting ʳʸʶˁʲʲʵˁʶʵˀ = ElementScale;

	public static readonly VectorIniSetting HudLayout = new VectorIniSetting(Video, "hud_layout", Vector3.zero);

	public static readonly BoolGameSetting HitEffects = new BoolGameSetting(Video, "hit_effects", true);

	public static readonly BoolGameSetting EnableParticles = new BoolGameSetting(Video, "particles", true);

	public static readonly BoolGameSetting AccurateSustainParticles = new BoolGameSetting(Video, "accurate_sustain_particles", false);

	public static readonly BoolGameSetting ReducedEffects = new BoolGameSetting(Video, "reduced_effects", false);

	public static readonly BoolGameSetting ScreenShake = new BoolGameSetting(Video, "screen_shake", true);

	public static readonly BoolGameSetting SongHighways = new BoolGameSetting(Video, "song_highways", true);

	public static readonly BoolGameSetting ˁʿʼʴʾʷʽʼʵʼʷ = new BoolGameSetting(Video, "combo_star_power_color", true);

	public static readonly BoolGameSetting ˁʳʺʹʴʳʻʶʼʼʻ = new BoolGameSetting(Video, "star_power_neck", true);

	/// <summary>
	/// Note and sustain animation frames per second.
	/// </summary>
	public static readonly IntGameSetting ʼʶʽʵʴˀʲʸʷʼʶ = new IntGameSetting(Video, "note_animation_fps", 20, 0, 60);

	public static readonly IntGameSetting ʴʵʾʶʼʷʻʵʷʿˀ = new IntGameSetting(Video, "sustain_animation_fps", 20, 0, 60);

	public static readonly BoolGameSetting ʾʶʺˀʹʶʲʻʳʳʺ = new BoolGameSetting(Video, "song_videos", true);

	public static readonly BoolGameSetting ʳʷʴʺʳʹʷʾʲʷʾ = new BoolGameSetting(Video, "song_video_override", false);

	/// <summary>
	/// Background video: -2 none, -1 a random one, else its index.
	/// </summary>
	public static readonly IntGameSetting ʷʹʿʽʹʵˀʺʼʽʾ = new IntGameSetting(Video, "background_video", -2, -2, 99);

	/// <summary>
	/// The colour theme: the name of an ini file in the data folder's Colors folder, or Random.
	/// </summary>
	public static readonly StringGameSetting ColorTheme = new StringGameSetting(Video, "color_theme", "DefaultColors");

	public static string FilePath => Path.Combine(Application.persistentDataPath, "settings.ini");

	/// <summary>
	/// Reads the settings file of the data folder.
	/// </summary>
	public static void Load()
	{
		Settings.RegisterConfigFileName(ConfigName, FilePath);
		Settings.Load(ConfigName);
		SettingsLoaded = true;
	}
}
