using System;
using System.Reflection;
using CHNet.Server;
using StandIn;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// The game's start on the engine stand-in: names the root components of each scene that the code loads,
// loads the first scene and runs the frame loop until the game quits or standard input ends.
public static class GameStart
{
	private static void Main()
	{
		// The core library logs through the engine's Debug.
		StrikeCore.Logging.Log.AddProvider(new UnityLogProvider());
		DefineScenes();
		SceneManager.LoadScene("Main Menu");
		Engine.Run();
	}

	// The scenes the code loads, each with its root objects (what the scene files would hold).
	public static void DefineScenes()
	{
		// The MIDI input manager is on the game-wide state's object, and outlives scene changes with it;
		// the state has the remote settings' update prompt shown.
		Engine.DefineScene("Main Menu");
		Engine.DefineRoot("Main Menu", "GlobalVariables", gameObject => gameObject.GetComponent<GlobalVariables>().forceUpdatePopups = true, typeof(GlobalVariables), typeof(MIDIInputManager));
		// The audio manager keeps itself across scenes once the first scene has made it.
		Engine.DefineRoot("Main Menu", "Audio Manager", typeof(BassAudioManager));
		// So do the scene fader and the network manager.
		Engine.DefineRoot("Main Menu", "Fader", typeof(FadeBehaviour));
		Engine.DefineRoot("Main Menu", "Network Manager", typeof(CHNetManager));
		// The setlist beside song select, with player selection, which starts it.
		Engine.DefineRoot("Main Menu", "Setlist", typeof(SetlistMenu), typeof(PlayerSelectionCanvas));
		Engine.DefineRoot("Main Menu", "Discord Controller", typeof(DiscordController));
		// The update check asks PROGRAM_VERSION_URL and the news come from PROGRAM_NEWS_URL; the
		// update notice stays hidden until an update is found. The build's version (major.minor.patch)
		// is the one the main menu shows.
		Engine.DefineRoot("Main Menu", "Build Check", gameObject =>
		{
			BuildCheck check = gameObject.GetComponent<BuildCheck>();
			check.VersionUrl = Environment.GetEnvironmentVariable("PROGRAM_VERSION_URL");
			Version version = new Version(Application.version);
			check.CurrentMajor = version.Major;
			check.CurrentMinor = version.Minor;
			check.CurrentRevision = version.Build;
			gameObject.GetComponent<Text>().enabled = false;
		}, typeof(BuildCheck), typeof(Text), typeof(BuildHyperlink));
		// The cheat sequences are typed on the main menu; the hidden panel shows when one is typed.
		Engine.DefineRoot("Main Menu", "Cheat Manager", typeof(CheatManager));
		Engine.DefineRoot("Main Menu", "Note Bomber", gameObject => gameObject.GetComponent<NoteBomber>().MenuPanel.SetActive(false), typeof(NoteBomber));
		// The news frame shows when "News" is chosen.
		Engine.DefineRoot("Main Menu", "News", gameObject =>
		{
			News news = gameObject.GetComponent<News>();
			news.NewsUrl = Environment.GetEnvironmentVariable("PROGRAM_NEWS_URL");
			news.ShowFrame(false, 0);
		}, typeof(News));
		// Song select and its sort, filter and folder lists, hidden until a menu entry opens them.
		Engine.DefineRoot("Main Menu", "Song Select", typeof(SongSelect));
		DefineSongList();
		Engine.DefineRoot("Main Menu", "Section Browser", gameObject => gameObject.SetActive(false), typeof(SectionBrowser));
		// The MIDI setup, closed until a profile panel opens it; then each seat's place in player
		// selection, where a new player joins, with its profile panel, hidden until it is opened.
		Engine.DefineRoot("Main Menu", "MIDI Setup", gameObject => gameObject.GetComponent<MIDISetupMenu>().enabled = false, typeof(MIDISetupMenu));
		for (int i = 0; i < 4; i++)
		{
			int seat = i;
			Engine.DefineRoot("Main Menu", "Seat " + (seat + 1), gameObject =>
			{
				PlayerSelectionMenu selection = gameObject.GetComponent<PlayerSelectionMenu>();
				selection.playerID = seat;
				selection.profileMenu.PlayerIndex = seat;
				selection.profileMenu.gameObject.SetActive(false);
			}, typeof(PlayerSelectionMenu));
		}
		// The settings and the online server list; the main menu hides them (and the prompts) until one is opened.
		Engine.DefineRoot("Main Menu", "Settings", gameObject => gameObject.GetComponent<SettingsMenu>().menuStrings = new[] { "General", "Audio", "Video", "Gameplay", "Credits", "Back" }, typeof(SettingsMenu));
		// The main menu with its song scan, first library update and menu music, linked to the menus it opens.
		Engine.DefineRoot("Main Menu", "Main Menu", gameObject =>
		{
			MainMenu menu = gameObject.GetComponent<MainMenu>();
			menu.menuStrings = new[] { "Quickplay", "Practice", "Versus", "Online", "Settings", "News", "Quit" };
			GameObject songSelect = Hide("Song Select");
			SetField(menu, "songSelect", songSelect);
			SetField(songSelect.GetComponent<SongSelect>(), "mainMenu", gameObject);
			GameObject settings = Hide("Settings");
			SetField(menu, "settingsMenu", settings);
			SetField(settings.GetComponent<SettingsMenu>(), "mainMenu", gameObject);
			GameObject serverList = Hide("Server List");
			SetField(menu, "onlineMenu", serverList);
			SetField(serverList.GetComponent<ServerListMenu>(), "mainMenu", gameObject);
			Hide("Prompt");
			SetField(menu, "v1popup", Hide("V1 Popup").GetComponent<v1Popup>());
		}, typeof(MainMenu), typeof(SongScan), typeof(RemoteIconAndSourceUpdater), typeof(MenuMusic));
		// The prompts come after the main menu: the frame whose press closes one is not the main menu's too.
		Engine.DefineRoot("Main Menu", "Prompt", typeof(ConfirmationMenu));
		Engine.DefineRoot("Main Menu", "V1 Popup", typeof(v1Popup));
		DefineAnalyticsDialog();
		DefineOnline();
		DefineSongPathsPanel();
		DefineMenuViews();
		// The credits, with a one-entry prompt whose green or red goes back to the main menu.
		Engine.DefineScene("Credits", typeof(LocalizeCredits));
		Engine.DefineRoot("Credits", "Prompt", gameObject => gameObject.GetComponent<ConfirmationMenu>().ShowDirectPrompt("Credits", "Back", null, BackToMainMenu, BackToMainMenu), typeof(ConfirmationMenu));
		DefinePongers();
		Engine.DefineScene("Gameplay");
		Engine.DefineRoot("Gameplay", "Game Manager", DefinePlayerPrefabs, typeof(GameManager), typeof(ScoreManager), typeof(ScoreManager_Versus));
		// The pause menu and the menus it opens, which the scene holds hidden.
		Engine.DefineRoot("Gameplay", "Pause Menu", gameObject => gameObject.GetComponent<PauseMenu>().menuStrings = new[] { "Resume", "Restart", "Options", "Song Settings", "Quit" }, typeof(PauseMenu));
		DefineHiddenMenu<InGameSettingsMenu>("Options", "Volume", "Calibration");
		DefineHiddenMenu<VolumeMenu>("Volume");
		DefineHiddenMenu<CalibrationMenu>("Calibration");
		DefineHiddenMenu<SongSettingsMenu>("Song Settings", "Video Start Time", "Song Offset", "End Events");
		DefineHiddenMenu<ConfirmationMenu>("Prompt");
		// The practice panel, the section name and the progress bar (the first two remove themselves outside practice).
		Engine.DefineRoot("Gameplay", "Practice UI", typeof(PracticeUI));
		Engine.DefineRoot("Gameplay", "Practice Section Display", typeof(PracticeSectionDisplay));
		Engine.DefineRoot("Gameplay", "Song Progress", typeof(SongProgress));
		// The song's name, the handle that moves the HUD (the score is the game manager's), and the video behind the highway.
		Engine.DefineRoot("Gameplay", "HUD", typeof(SongDetails), typeof(HudDragController));
		Engine.DefineRoot("Gameplay", "Music Video", typeof(MusicVideo), typeof(UnityEngine.Video.VideoPlayer), typeof(UnityEngine.UI.Image));
		// The results, shown when the song has ended.
		Engine.DefineRoot("Gameplay", "End Of Song", typeof(EndOfSong));
		// The versus needle, which leans up to 90 degrees to the player ahead (it hides itself outside versus).
		Engine.DefineRoot("Gameplay", "Versus HUD", gameObject => gameObject.GetComponent<VersusHUD>().RotationScale = 90f, typeof(VersusHUD));
		DefineScoreHud();
		// The click track and the flashes of the latency calibration, which goes back to the main menu.
		Engine.DefineScene("Calibration");
		Engine.DefineRoot("Calibration", "Calibrator", typeof(CalVideoRenderer), typeof(Calibrator));
	}

	// The main menu's analytics consent dialog, hidden until the main menu opens it.
	private static void DefineAnalyticsDialog()
	{
		Engine.DefineRoot("Main Menu", "Analytics Dialog", gameObject =>
		{
			SetField(GameObject.Find("Main Menu").GetComponent<MainMenu>(), "analyticsDialog", gameObject);
			gameObject.SetActive(false);
		}, typeof(AnalyticsDialog));
	}

	// The song folders panel over the menus: its canvas, hidden until opened, holds the Add and Close buttons, the
	// list of folders and the row template (a folder's name with its delete button).
	private static void DefineSongPathsPanel()
	{
		Engine.DefineRoot("Main Menu", "Song Paths", gameObject =>
		{
			SongPathsManager panel = gameObject.GetComponent<SongPathsManager>();
			Transform canvas = panel.PathsCanvas.transform;
			panel.AddPathButton.transform.SetParent(canvas, false);
			panel.CloseButton.transform.SetParent(canvas, false);
			panel.ListContainer.SetParent(canvas, false);
			panel.SongItemTemplate.transform.SetParent(canvas, false);
			panel.SongItemTemplate.name = "Song Path";
			panel.SongItemTemplate.AddComponent<TMPro.TextMeshProUGUI>();
			new GameObject("Delete", typeof(Button)).transform.SetParent(panel.SongItemTemplate.transform, false);
			canvas.gameObject.SetActive(false);
		}, typeof(SongPathsManager));
	}

	// Song select's list, as its scene's events would make it: SongListAdder makes the panels from their prefab
	// (header, name, info and artist texts, each with its scroller, nine images, the best-score badge) and hands
	// their parts to song select (the Medium layout's order).
	private static void DefineSongList()
	{
		Engine.DefineRoot("Main Menu", "Song List", gameObject =>
		{
			SongListAdder adder = gameObject.GetComponent<SongListAdder>();
			adder.ItemPrefab = Engine.DefinePrefab("Song Panel", typeof(RectTransform), typeof(LayoutElement));
			string[] texts = { "Panel Header", "Panel Name", "Panel Text", "Panel Info", "Panel Artist" };
			for (int i = 0; i < 9; i++)
			{
				GameObject part = i < texts.Length ? Engine.DefinePrefab(texts[i], typeof(RectTransform), typeof(Image), typeof(TMPro.TextMeshProUGUI), typeof(ScrollingText))
					: Engine.DefinePrefab("Panel Image", typeof(RectTransform), typeof(Image));
				part.transform.SetParent(adder.ItemPrefab.transform, false);
			}
			Engine.DefinePrefab("Panel Badge", typeof(SongSelectPanel)).transform.SetParent(adder.ItemPrefab.transform, false);
			// Song select's scroll handle shrinks by a hundredth of the track an entry, down to a tenth.
			ScrollBar scrollBar = adder.SongSelectScreen.GetComponentInChildren<ScrollBar>();
			scrollBar.itemSize = 0.01f;
			scrollBar.minScale = 0.1f;
			adder.InitialPanelCount = 10;
			adder.InitializePanels();
			adder.RebuildPanelLayoutMedium();
			// Each panel's name text is a row of song select.
			TMPro.TextMeshProUGUI[] rows = new TMPro.TextMeshProUGUI[adder.InitialPanelCount];
			for (int i = 0; i < rows.Length; i++)
			{
				rows[i] = adder.PanelContainer.transform.GetChild(i).Find("Panel Name").GetComponent<TMPro.TextMeshProUGUI>();
				rows[i].name = "Song Select " + (i + 1);
			}
			adder.SongSelectScreen.textObjects = rows;
		}, typeof(SongListAdder));
	}

	// The main menu's own views: the background that the Menu Background setting picks, the frame rate counter
	// and the wiggling exclamation mark.
	private static void DefineMenuViews()
	{
		Engine.DefineRoot("Main Menu", "Menu Background", typeof(BlackMenu));
		// The counter's text is its own (a root's text would stand for every text field of the scene).
		Engine.DefineRoot("Main Menu", "Frame Rate", gameObject => new GameObject("FPS", typeof(TMPro.TextMeshProUGUI), typeof(FrameRate)).transform.SetParent(gameObject.transform, false));
		Engine.DefineRoot("Main Menu", "Exclamation", typeof(RectTransform), typeof(ExclamationWiggle));
	}

	private static void BackToMainMenu()
	{
		SceneManager.LoadScene("Main Menu");
	}

	// A root of the scene being built, hidden until a menu opens it.
	private static GameObject Hide(string name)
	{
		GameObject gameObject = GameObject.Find(name);
		gameObject.SetActive(false);
		return gameObject;
	}

	// A value that the scene file gives a component's serialized field.
	private static void SetField(Component component, string name, object value)
	{
		component.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(component, value);
	}

	// A menu of the gameplay scene that starts hidden, with its entries.
	private static void DefineHiddenMenu<T>(string name, params string[] entries) where T : BaseMenu
	{
		Engine.DefineRoot("Gameplay", name, gameObject =>
		{
			if (entries.Length != 0)
			{
				gameObject.GetComponent<T>().menuStrings = entries;
			}
			gameObject.SetActive(false);
		}, typeof(T));
	}

	// Online play: the server list, with its rows (name, joinable and password icons, players,
	// spectators, mode) and an icon for each column it sorts by, the join prompt and the lobby.
	private static void DefineOnline()
	{
		Engine.DefineRoot("Main Menu", "Server List", gameObject =>
		{
			GameObject[] rows = new GameObject[8];
			for (int i = 0; i < rows.Length; i++)
			{
				rows[i] = Child(gameObject, "Server " + (i + 1));
				Child(rows[i], "Name", typeof(ScrollingText));
				Child(rows[i], "Joinable", typeof(Image));
				Child(rows[i], "Password", typeof(Image));
				Child(rows[i], "Players", typeof(TMPro.TextMeshProUGUI));
				Child(rows[i], "Spectators", typeof(TMPro.TextMeshProUGUI));
				Child(rows[i], "Mode", typeof(TMPro.TextMeshProUGUI));
			}
			ServerListMenu list = gameObject.GetComponent<ServerListMenu>();
			SetField(list, "itemObjects", rows);
			GameObject[] icons = new GameObject[6];
			for (int i = 0; i < icons.Length; i++)
			{
				icons[i] = Child(gameObject, "Sort Icon " + (i + 1));
				icons[i].SetActive(false);
			}
			SetField(list, "sortOrderIcons", icons);
		}, typeof(ServerListMenu));
		// The join prompt and the lobby with its chat (the lobby code finds it under the main canvas),
		// hidden until a join opens them.
		Engine.DefineRoot("Main Menu", "Server Details", gameObject => gameObject.SetActive(false), typeof(ServerDetails));
		Engine.DefineRoot("Main Menu", "Main Canvas");
		Engine.DefineRoot("Main Menu", "OnlineMenu", gameObject =>
		{
			gameObject.transform.SetParent(GameObject.Find("Main Canvas").transform, false);
			// A room's member back from its songs is sent back to the lobby by the main menu.
			if (CHNetManager.Instance && CHNetManager.Instance.IsConnected)
			{
				SetField(GameObject.Find("Main Menu").GetComponent<MainMenu>(), "onlineMenu", gameObject);
			}
			gameObject.SetActive(false);
		}, typeof(OnlineMenu), typeof(CHNetChatBox));
	}

	private static GameObject Child(GameObject parent, string name, params Type[] components)
	{
		GameObject child = new GameObject(name, components);
		child.transform.SetParent(parent.transform, false);
		return child;
	}

	// The star meter beside the score of the HUD (both the game manager's), with blank art of the sizes the code
	// indexes: a sprite for each stage the meter reaches, and the score's eight digits with a sprite for each digit.
	private static void DefineScoreHud()
	{
		Engine.DefineRoot("Gameplay", "Star Progress", gameObject =>
		{
			gameObject.GetComponent<StarProgress>().StageSprites = Blanks(8);
			SpriteFont score = GameObject.Find("Game Manager").GetComponent<ScoreManager>().scoreLabel;
			score.MaxValue = 99999999;
			score.DigitSprites = Blanks(11);
			score.DigitRenderers = new SpriteRenderer[8];
			for (int i = 0; i < score.DigitRenderers.Length; i++)
			{
				score.DigitRenderers[i] = new GameObject("Digit " + (i + 1)).AddComponent<SpriteRenderer>();
				score.DigitRenderers[i].transform.SetParent(score.transform, false);
			}
		}, typeof(StarProgress));
	}

	private static Sprite[] Blanks(int count)
	{
		Sprite[] sprites = new Sprite[count];
		for (int i = 0; i < count; i++)
		{
			sprites[i] = new Sprite();
		}
		return sprites;
	}

	// The hidden game's field: a wall above and below, a goal behind each paddle, and the ball that
	// the game serves.
	private static void DefinePongers()
	{
		Engine.DefineScene("Pongers");
		Engine.DefineRoot("Pongers", "Pongers Game", gameObject =>
		{
			PongersGame game = gameObject.GetComponent<PongersGame>();
			game.WinScore = 5;
			game.MaxBalls = 3;
			game.GoalMarker.SetActive(false);
			game.GameOverPanel.SetActive(false);
			game.BallPrefab = Engine.DefinePrefab("Ball", typeof(Rigidbody2D), typeof(SpriteRenderer), typeof(CircleCollider2D), typeof(Ball));
			game.BallPrefab.GetComponent<CircleCollider2D>().radius = 0.25f;
			Ball ball = game.BallPrefab.GetComponent<Ball>();
			ball.HorizontalSpeed = 6f;
			ball.MaxVelocityX = 12f;
			ball.MaxVelocityY = 6f;
			ball.BounceSpread = 10f;
			ball.MaxSpawnAttempts = 3;
		}, typeof(PongersGame));
		DefineWall("Top Wall", "Untagged", new Vector2(0f, 5.5f), new Vector2(20f, 1f));
		DefineWall("Bottom Wall", "Untagged", new Vector2(0f, -5.5f), new Vector2(20f, 1f));
		DefineWall("Left Goal", "Respawn", new Vector2(-10f, 0f), new Vector2(1f, 12f));
		DefineWall("Right Goal", "Respawn", new Vector2(10f, 0f), new Vector2(1f, 12f));
		DefinePaddle("Left Paddle", true, -8f);
		DefinePaddle("Right Paddle", false, 8f);
	}

	private static void DefineWall(string name, string tag, Vector2 position, Vector2 size)
	{
		Engine.DefineRoot("Pongers", name, gameObject =>
		{
			gameObject.tag = tag;
			gameObject.transform.position = position;
			gameObject.GetComponent<BoxCollider2D>().size = size;
		}, typeof(BoxCollider2D));
	}

	// The right paddle follows the ball by itself while there is no second player; a paddle finds
	// the ball when it is served.
	private static void DefinePaddle(string name, bool isLeftSide, float x)
	{
		Engine.DefineRoot("Pongers", name, gameObject =>
		{
			gameObject.tag = "Player";
			gameObject.transform.position = new Vector2(x, 0f);
			gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.3f, 2f);
			Paddle paddle = gameObject.GetComponent<Paddle>();
			paddle.IsLeftSide = isLeftSide;
			paddle.MoveSpeed = 8f;
			paddle.AutoFollowSpeed = 5f;
			paddle.MaxY = 4f;
			paddle.MinY = -4f;
			paddle.BallTransform = null;
		}, typeof(BoxCollider2D), typeof(Paddle));
	}

	// The game manager's player prefabs: the player on its highway with the note, beat and highway
	// views, the strike line, the hit window, the star power glow and the HUD that the player finds
	// among its children. The art is blank, in the numbers the views index.
	private static void DefinePlayerPrefabs(GameObject gameObject)
	{
		GameManager manager = gameObject.GetComponent<GameManager>();
		// The pooled notes, sustain tails (a body and a cap) and beat lines wait inactive until shown.
		foreach (string tail in new[] { "Sustain", "Open_Sustain" })
		{
			GameObject sustain = Resources.Load<GameObject>("Prefabs/Gameplay/Notes/" + tail);
			PrefabChild(sustain, "Body", typeof(SpriteRenderer));
			PrefabChild(sustain, "Cap", typeof(SpriteRenderer));
			sustain.SetActive(false);
		}
		GameObject beatLine = Resources.Load<GameObject>("Prefabs/Gameplay/Notes/Beatline");
		beatLine.AddComponent<SpriteRenderer>();
		beatLine.SetActive(false);
		manager.GuitarPlayerPrefab = DefinePlayer("Guitar Player", typeof(GuitarPlayer), typeof(GuitarNoteRenderer), typeof(NoteContainer), 5);
		DefineNeck(manager.GuitarPlayerPrefab, typeof(NeckController), typeof(Fret_Animator), 5, 5);
		// The drums: four pads and the kick across them.
		manager.DrumsPlayerPrefab = DefinePlayer("Drums Player", typeof(DrumsPlayer), typeof(DrumsNoteRenderer), typeof(DrumsNoteContainer), 4);
		DefineNeck(manager.DrumsPlayerPrefab, typeof(DrumsNeckController), typeof(DrumsFretAnimator), 4, 5);
		// Six frets in three columns, a black and a white fret each.
		manager.GHLPlayerPrefab = DefinePlayer("GHL Player", typeof(GHLPlayer), typeof(GuitarNoteRenderer), typeof(GHLNoteContainer), 3);
		DefineNeck(manager.GHLPlayerPrefab, typeof(NeckController), typeof(GHLFret_Animator), 3, 6);
	}

	// A player prefab: the player and its note renderer, whose note view has the type, on a highway
	// of the lanes, with the beat lines and the fader of the highway's views and materials.
	private static GameObject DefinePlayer(string name, Type playerType, Type rendererType, Type noteType, int lanes)
	{
		GameObject note = Engine.DefinePrefab("Note", noteType);
		note.SetActive(false);
		GameObject prefab = Engine.DefinePrefab(name, playerType, rendererType, typeof(BeatRenderer), typeof(TrackFadeManager), typeof(TrackFadeMaterials), typeof(NoteFadeMaterial));
		BasePlayer player = (BasePlayer)prefab.GetComponent(playerType);
		BaseNoteRenderer renderer = (BaseNoteRenderer)prefab.GetComponent(rendererType);
		SetField(renderer, "basePlayer", player);
		renderer.NotePrefab = note;
		SetField(renderer, "laneCount", (float)lanes);
		SetField(renderer, "firstNoteXPos", (1 - lanes) / 4f);
		renderer.NoteWidth = renderer.NoteHeight = 1f;
		FillArrays(renderer, 6);
		FillArrays(note.GetComponent(noteType), 16);
		// The highway from just behind the strike line to 10 units ahead of it.
		prefab.GetComponent<TrackFadeManager>().near = -1f;
		prefab.GetComponent<TrackFadeManager>().far = 10f;
		HighwayScroll highway = PrefabChild(prefab, "Highway", typeof(HighwayScroll), typeof(SpriteRenderer), typeof(UnityEngine.Video.VideoPlayer)).GetComponent<HighwayScroll>();
		highway.GetComponent<SpriteRenderer>().sprite = new Sprite();
		SetField(highway, "player", player);
		SetField(highway, "fadeManager", prefab.GetComponent<TrackFadeManager>());
		PrefabChild(prefab, "Hit Window", typeof(VisibleHitWindow), typeof(SpriteRenderer));
		// The star power glow of the neck, whose animation shows while star power is on.
		GameObject starPower = PrefabChild(PrefabChild(prefab, "Star Power", typeof(SpNeckRenderer)), "Star Power Animation", typeof(StarPowerController));
		FillArrays(starPower.GetComponent<StarPowerController>(), 1);
		starPower.SetActive(false);
		// The HUD beside the highway: multiplier, rock meter, solo counter (which takes the place of
		// "Solo Move" on a longer highway).
		FillArrays(PrefabChild(prefab, "Multiplier", typeof(ComboColor)).GetComponent<ComboColor>(), 11);
		HealthContainer rockMeter = PrefabChild(prefab, "Rock Meter", typeof(HealthContainer)).GetComponent<HealthContainer>();
		rockMeter.EmptyPosition = new Vector3(-1f, 0f, 0f);
		rockMeter.FullPosition = Vector3.right;
		PrefabChild(prefab, "Solo Move", typeof(RectTransform));
		SoloCounter solo = PrefabChild(prefab, "Solo Counter", typeof(RectTransform), typeof(SoloCounter)).GetComponent<SoloCounter>();
		solo.Player = player;
		return prefab;
	}

	// The strike line of a player: its frets, animated by the type, and an animator, particles and
	// the like a lane for each of its arrays.
	private static void DefineNeck(GameObject prefab, Type neckType, Type fretType, int frets, int lanes)
	{
		BaseNeckController neck = (BaseNeckController)PrefabChild(prefab, "Neck", neckType).GetComponent(neckType);
		neck.FretAnimators = new BaseFretAnimator[frets];
		for (int i = 0; i < frets; i++)
		{
			neck.FretAnimators[i] = (BaseFretAnimator)PrefabChild(neck.gameObject, "Fret " + (i + 1), fretType).GetComponent(fretType);
			neck.FretAnimators[i].StringNumber = i;
		}
		FillArrays(neck, lanes);
		prefab.GetComponent<BasePlayer>().neckController = neck;
	}

	// A child of a prefab, carrying the components.
	private static GameObject PrefabChild(GameObject parent, string name, params Type[] components)
	{
		GameObject child = Engine.DefinePrefab(name, components);
		child.transform.SetParent(parent.transform, false);
		return child;
	}

	// Each empty array of the view filled in the number that the view indexes: blank sprites, or
	// children carrying the component (an animator with its sprite renderer).
	private static void FillArrays(Component view, int count)
	{
		foreach (FieldInfo field in view.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
		{
			Type type = field.FieldType.GetElementType();
			if (!(field.GetValue(view) is Array array) || array.Length != 0 || type.IsAbstract || (type != typeof(Sprite) && !typeof(Component).IsAssignableFrom(type)))
			{
				continue;
			}
			Array items = Array.CreateInstance(type, count);
			for (int i = 0; i < count; i++)
			{
				items.SetValue(type == typeof(Sprite) ? new Sprite() : PrefabChild(view.gameObject, field.Name + " " + (i + 1), typeof(Animator).IsAssignableFrom(type) ? new[] { type, typeof(SpriteRenderer) } : new[] { type }).GetComponent(type), i);
			}
			field.SetValue(view, items);
		}
	}
}
