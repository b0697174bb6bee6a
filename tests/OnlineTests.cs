using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using CHNet.Core;
using CHNet.Server;
using GameServer;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class OnlineTests : DataFolderTests
{
	private readonly string url = "localhost:" + ScriptedPeer.FreePort();

	private readonly ServerMain server;

	private readonly CHNetChatBox chatBox;

	public OnlineTests()
	{
		Environment.SetEnvironmentVariable("PROGRAM_SERVER_URL", url);
		server = new ServerMain(url);
		StartRun();
		chatBox = new GameObject("Chat").AddComponent<CHNetChatBox>();
		UnityEngine.Object.DontDestroyOnLoad(chatBox.gameObject);
	}

	public override void Dispose()
	{
		CHNetManager.Instance.Shutdown();
		server.Stop();
		// The library is static: back to offline, with no setlist, for the next tests.
		SongLibrary.SetOfflineMode(true);
		SongLibrary.ClearSetlist();
		base.Dispose();
		Environment.SetEnvironmentVariable("PROGRAM_SERVER_URL", null);
	}

	// Runs frames (and lets the network work in real time) until the condition holds.
	private static bool Until(Func<bool> condition, ScriptedPeer peer = null)
	{
		for (int i = 0; i < 300 && !condition(); i++)
		{
			StandIn.Engine.Advance(0.02f);
			peer?.Poll();
			Thread.Sleep(5);
		}
		return condition();
	}

	private bool ChatShows(string key)
	{
		return chatBox.chatText.text.Contains(LanguageManager.Instance.Translate(key));
	}

	// The server list with rows of the scene's shape: name, joinable and password icons, players,
	// spectators, mode.
	private static ServerListMenu OpenServerList()
	{
		GameObject[] rows = new GameObject[4];
		for (int i = 0; i < rows.Length; i++)
		{
			rows[i] = new GameObject("Row " + i);
			GameObject name = new GameObject("Name");
			name.AddComponent<RectTransform>();
			name.AddComponent<TextMeshProUGUI>();
			name.AddComponent<ScrollingText>();
			name.transform.SetParent(rows[i].transform);
			new GameObject("Joinable", typeof(Image)).transform.SetParent(rows[i].transform);
			new GameObject("Password", typeof(Image)).transform.SetParent(rows[i].transform);
			new GameObject("Players", typeof(TextMeshProUGUI)).transform.SetParent(rows[i].transform);
			new GameObject("Spectators", typeof(TextMeshProUGUI)).transform.SetParent(rows[i].transform);
			new GameObject("Mode", typeof(TextMeshProUGUI)).transform.SetParent(rows[i].transform);
		}
		GameObject menu = new GameObject("Server List");
		menu.SetActive(false);
		ServerListMenu list = menu.AddComponent<ServerListMenu>();
		Field("itemObjects").SetValue(list, rows);
		GameObject[] icons = new GameObject[6];
		for (int i = 0; i < icons.Length; i++)
		{
			icons[i] = new GameObject("Sort Icon " + i);
		}
		Field("sortOrderIcons").SetValue(list, icons);
		GameObject canvas = GameObject.Find("Main Canvas") ?? new GameObject("Main Canvas");
		OnlineMenu online = new GameObject("OnlineMenu").AddComponent<OnlineMenu>();
		online.transform.SetParent(canvas.transform);
		ServerDetails details = new GameObject("Server Details").AddComponent<ServerDetails>();
		details.gameObject.SetActive(false);
		typeof(ServerDetails).GetField("onlineMenu", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(details, online);
		// The scene's own menus take the place of the placeholders.
		UnityEngine.Object.Destroy(((Component)Field("onlineMenu").GetValue(list)).gameObject);
		UnityEngine.Object.Destroy(((Component)Field("serverDetails").GetValue(list)).gameObject);
		Field("onlineMenu").SetValue(list, online);
		Field("serverDetails").SetValue(list, details);
		menu.SetActive(true);
		return list;
	}

	private static FieldInfo Field(string name)
	{
		return typeof(ServerListMenu).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance);
	}

	private static string RowText(GameObject row, int child)
	{
		return row.transform.GetChild(child).GetComponent<TextMeshProUGUI>().text;
	}

	// Job 1: the list shows the rooms from the master list with their players and password flag,
	// sorts by a column, and a locked room refuses a wrong password and takes the right one.
	[Fact]
	public void ServerListFindsRoomsAndJoinsWithThePassword()
	{
		server.AddRoom("Open Room", ScriptedPeer.FreePort());
		server.AddRoom("Locked Room", ScriptedPeer.FreePort(), "pw");
		server.Start();
		ServerListMenu list = OpenServerList();
		GameObject[] rows = (GameObject[])Field("itemObjects").GetValue(list);
		Assert.True(Until(() => rows[1].activeSelf));
		Assert.False(rows[2].activeSelf);

		list.SortPassword();
		Assert.Equal("Open Room", RowText(rows[0], 0));
		Assert.Equal("0/4", RowText(rows[0], 3));
		Assert.False(rows[0].transform.GetChild(2).gameObject.activeSelf);
		list.SortPassword();
		Assert.Equal("Locked Room", RowText(rows[0], 0));
		Assert.True(rows[0].transform.GetChild(2).gameObject.activeSelf);

		list.JoinSelectedServer();
		StandIn.Engine.Feed("X");
		StandIn.Engine.Feed("Return");
		Assert.True(Until(() => ChatShows("wrongserverpassword")));
		Assert.False(GlobalVariables.Instance.IsOnline);

		Until(() => !FadeBehaviour.Instance.IsFading);
		list = OpenServerList();
		rows = (GameObject[])Field("itemObjects").GetValue(list);
		Assert.True(Until(() => rows[1].activeSelf));
		list.SortName();
		StandIn.Engine.Feed("Return");
		StandIn.Engine.Feed("P");
		StandIn.Engine.Feed("W");
		StandIn.Engine.Feed("Return");
		Assert.True(Until(() => CHNetManager.Instance.IsConnected));
		Assert.True(NetworkLobbyController.Instance.IsHost);
		Assert.True(GlobalVariables.Instance.IsOnline);
		Assert.True(ChatShows("connectsuccess"));
	}

	private static SongEntry Song(byte id)
	{
		SongEntry song = new SongEntry();
		song.checksum.SetData(new byte[] { id });
		return song;
	}

	// The server started with one room; the room's port.
	private int OpenRoom(string name = "Room", int maxPlayers = 4)
	{
		int port = ScriptedPeer.FreePort();
		server.AddRoom(name, port, "", maxPlayers);
		server.Start();
		return port;
	}

	// Bob, a scripted peer, takes the room's first seat before the game joins.
	private ScriptedPeer BobJoinsFirst(int port)
	{
		ScriptedPeer peer = new ScriptedPeer();
		peer.Join(url, port, "Bob");
		Until(() => peer.Received.Count > 0, peer);
		return peer;
	}

	// The game joins the room at the port as the online menu does, as a player or a spectator.
	private static void Join(int port, bool spectate = false)
	{
		ConnectRequest request = new ConnectRequest();
		request.SetAddress("localhost");
		request.SetPort((ushort)port);
		request.SetSettings(spectate);
		new GameObject("OnlineMenu").AddComponent<OnlineMenu>().ʳʵʹʿʸʷʻʼʿʸʻ(request);
	}

	// Job 2: a second player's profile and chat reach the game and the game's chat reaches the
	// player, the song lists are compared so each song knows whether the other has it, the host's
	// song request reaches both setlists, and the game hears when the player leaves.
	[Fact]
	public void TwoPlayersShareProfilesChatSongListsAndTheSetlist()
	{
		int port = OpenRoom();
		SongEntry shared = Song(1);
		SongEntry own = Song(2);
		SongLibrary.SetSongs(new List<SongEntry> { shared, own }, new List<string>());
		SetlistMenu setlist = UnityEngine.Object.FindObjectOfType<SetlistMenu>();
		Join(port);
		Assert.True(Until(() => CHNetManager.Instance.IsConnected));

		ScriptedPeer peer = new ScriptedPeer();
		peer.Join(url, port, "Bob");
		Assert.True(Until(() => GlobalVariables.Instance.PlayerSlots[1].HasPlayer, peer));
		Assert.Equal("Bob", GlobalVariables.Instance.PlayerSlots[1].Peer.playerName.CurrentValue);
		Assert.Equal(2, GlobalVariables.Instance.PlayerCount);
		Assert.True(Until(() => peer.All<ProfileMessage>().Count > 0, peer));
		Assert.Equal(0, peer.All<ProfileMessage>()[0].PlayerIndex);

		peer.Send(new ChatMessage { Text = "hi" });
		Assert.True(Until(() => chatBox.chatText.text.Contains("Bob: hi"), peer));
		NetworkLobbyController.Instance.SendChatMessage("yo");
		Assert.True(Until(() => peer.All<ChatMessage>().Exists(m => m.Text == "yo" && m.PlayerIndex == 0), peer));

		peer.Send(new SongHashPacket { SongCount = 1 });
		peer.Send(new SongBatchPacket { Count = 1, Songs = new[] { shared.checksum } }, 1);
		Assert.True(Until(() => shared.isAvailableOnline, peer));
		Assert.False(own.isAvailableOnline);
		Assert.Equal(1, SongSyncManager.OnlineSongCount);

		NetworkLobbyController.Instance.SendStatusUpdate(ComponentKind.SongSelect);
		Assert.True(Until(() => peer.All<ComponentMessage>().Exists(m => m.Component == ComponentKind.SongSelect), peer));
		((SongSelectHandler)NetworkLobbyController.Instance.GetController(ComponentKind.SongSelect)).SendSong(shared);
		Assert.True(Until(() => SongLibrary.Setlist.Contains(shared), peer));
		Assert.Contains("Player", setlist.setlistText.text);
		Assert.True(peer.All<SongRequest>().Exists(m => m.checksum.Equals(shared.checksum) && m.playerID == 0));

		peer.Stop();
		Assert.True(Until(() => !GlobalVariables.Instance.PlayerSlots[1].HasPlayer));
		Assert.Equal(1, GlobalVariables.Instance.PlayerCount);
		Assert.True(ChatShows("peerdisconnect"));
	}

	// The game joins a room whose first seat is taken: it moves its own player to the seat the
	// server gives it, and the other player takes the first.
	[Fact]
	public void JoiningSecondMovesTheLocalPlayerToItsSeat()
	{
		int port = OpenRoom();
		ScriptedPeer peer = BobJoinsFirst(port);
		PlayerSlot ownSeat = GlobalVariables.Instance.PlayerSlots[0];

		Join(port);
		Assert.True(Until(() => CHNetManager.Instance.IsConnected && GlobalVariables.Instance.PlayerSlots[0].HasPlayer, peer));
		Assert.Equal(1, NetworkLobbyController.Instance.OwnSlotIndex);
		Assert.False(NetworkLobbyController.Instance.IsHost);
		Assert.Same(ownSeat, GlobalVariables.Instance.PlayerSlots[1]);
		Assert.Equal(1, ownSeat.PlayerIndex);
		Assert.Equal("Bob", GlobalVariables.Instance.PlayerSlots[0].Peer.playerName.CurrentValue);
		peer.Stop();
	}

	// A join refused by the server: a full room, and a game that names another server URL (an
	// older version); each refusal tells why and leaves the game offline.
	[Fact]
	public void RefusedJoinsTellWhy()
	{
		int port = OpenRoom("Small", 1);
		ScriptedPeer peer = BobJoinsFirst(port);

		Join(port);
		Assert.True(Until(() => ChatShows("fullserver"), peer));
		Assert.False(GlobalVariables.Instance.IsOnline);

		peer.Stop();
		GlobalVariables.Instance.ServerUrl = "localhost:1";
		Join(port);
		Assert.True(Until(() => ChatShows("wrongserverversion")));
		Assert.False(CHNetManager.Instance.IsConnected);
	}

	// The server goes away during the session: the game says so, goes offline and returns to the
	// main menu.
	[Fact]
	public void LosingTheServerReturnsToTheMainMenu()
	{
		int port = OpenRoom();
		Join(port);
		Assert.True(Until(() => CHNetManager.Instance.IsConnected));

		server.Stop();
		Assert.True(Until(() => ChatShows("connectionclosed")));
		Assert.False(GlobalVariables.Instance.IsOnline);
		Assert.True(CHNetManager.Instance.IsDisconnected);
		Assert.True(Until(() => GameObject.Find("OnlineMenu") == null));
	}

	// Job 3: the game joins a room as a spectator: it gives up its seat while it watches, is
	// counted, and sees a player's part and readiness; leaving gives its seat back.
	[Fact]
	public void SpectatorIsCountedAndSeesThePlayers()
	{
		int port = OpenRoom();
		ScriptedPeer peer = BobJoinsFirst(port);
		PlayerSlot ownSeat = GlobalVariables.Instance.PlayerSlots[0];
		PlayerSelectionMenu seat = new GameObject("Seat").AddComponent<PlayerSelectionMenu>();
		TextMeshProUGUI count = new GameObject("Spectators").AddComponent<TextMeshProUGUI>();

		Join(port, true);
		Assert.True(Until(() => CHNetManager.Instance.IsConnected && NetworkLobbyController.Instance.Spectators == 1, peer));
		Assert.Equal("Bob", GlobalVariables.Instance.PlayerSlots[0].Peer.playerName.CurrentValue);
		Assert.Same(ownSeat, GlobalVariables.Instance.StoredLocalSlot);
		Assert.Equal(-1, PlayerProfileMenu.LocalIndex);
		count.gameObject.AddComponent<SpectatorCount>();
		Assert.True(Until(() => count.text == "1", peer));

		peer.Send(new ComponentMessage { Component = ComponentKind.PlayerSelection });
		Until(() => peer.All<ComponentMessage>().Count > 1, peer);
		peer.Send(new PlayerReadyState { Slot = 2 });
		peer.Send(new PeerInfo());
		Assert.True(Until(() => seat.statusText.text == LanguageManager.Instance.Translate("Ready"), peer));
		Assert.Equal(((StrikeCore.Instrument)2).ToString(), seat.roleText.text);

		NetworkLobbyController.Instance.ResetToHostMode();
		Assert.Same(ownSeat, GlobalVariables.Instance.PlayerSlots[0]);
		peer.Stop();
	}

	// A song folder with a one-note guitar chart and 0.6 s of silent audio.
	private SongEntry WriteSong()
	{
		string folder = Path.Combine(dataFolder, "song");
		GameplayTests.WriteSong(folder, "", "[ExpertSingle]\n{\n  384 = N 0 0\n}\n", 0.6f);
		SongEntry song = Song(1);
		song.folderPath = folder;
		return song;
	}

	// Job 2, the song: the host's start sends both players into the song, which starts once both
	// are ready; each sees the other's live score and solo results, the final results reach the
	// other, a restart starts it again for both; leaving returns to the main menu.
	[Fact]
	public void TwoPlayersPlayTheSetlistTogether()
	{
		ScriptedPeer peer = new ScriptedPeer();
		GameManager game = StartSongWithBob(peer);
		Assert.True(Until(() => peer.All<SongStartPacket>().Exists(p => p.PlayerIndex == 0), peer));
		peer.Send(new SongStartPacket { Score = 500, Streak = 5 });
		peer.Send(new GameplayUpdatePacket { EventType = 75, IsActive = true, Value = 3, SecondaryValue = 4 });
		Assert.True(Until(() => game.Players[1].score == 500 && game.Players[1].Stats.soloNotesHit.Count == 1, peer));
		Assert.Equal(4, game.Players[1].Stats.soloNotesTotal[0]);

		peer.Send(new SongDataPacket { PlayerStats = new StrikeCore.PlayerStats { score = 777 } });
		Assert.True(Until(() => peer.All<SongDataPacket>().Exists(p => p.PlayerIndex == 0) && PlayerStatsRegistry.AllStats[1].score == 777, peer));

		// The host's restart plays the song again, once both are ready again.
		peer.Send(new ComponentMessage { Component = ComponentKind.RestartSong });
		Assert.True(Until(() => peer.All<PeerInfo>().Count > 1, peer));
		peer.Send(new PeerInfo());
		Assert.True(Until(() => GameObject.Find("Game Manager")?.GetComponent<GameManager>() is GameManager again && again != game && !again.IsPaused, peer));

		NetworkLobbyController.Instance.ResetToHostMode();
		Assert.True(Until(() => GameObject.Find("Game Manager") == null, peer));
		Assert.False(GlobalVariables.Instance.PlayerSlots[1].HasPlayer);
		peer.Stop();
	}

	// A player who leaves a versus song goes from the highway and from the versus scores, and the
	// song plays on.
	[Fact]
	public void PlayerLeavingAVersusSongGoesFromTheHighwayAndTheScores()
	{
		ScriptedPeer peer = new ScriptedPeer();
		GameManager game = StartSongWithBob(peer);
		// What a versus room's session info sets, and the scene's score entries of the two seats.
		GlobalVariables.Instance.CurrentGameMode = StrikeCore.GameMode.VS;
		GameObject[] entries = { new GameObject("Score 1"), new GameObject("Score 2") };
		game.GetComponent<ScoreManager_Versus>().scoreEntries = entries;
		peer.Stop();
		Assert.True(Until(() => !game.Players[1].gameObject.activeSelf));
		Assert.False(entries[1].activeSelf);
		Assert.True(entries[0].activeSelf);
		Assert.False(game.IsPaused);
	}

	// Bob joins the room, player selection leads to the start of the setlist's song, which waits
	// for Bob to be ready and then plays.
	private GameManager StartSongWithBob(ScriptedPeer peer)
	{
		int port = OpenRoom();
		SongEntry song = WriteSong();
		SongLibrary.SetSongs(new List<SongEntry> { song }, new List<string>());
		SongLibrary.Setlist.Add(song);
		UnityEngine.Object.DontDestroyOnLoad(new GameObject("Player Selection").AddComponent<PlayerSelectionCanvas>().gameObject);
		Join(port);
		Assert.True(Until(() => CHNetManager.Instance.IsConnected));
		peer.Join(url, port, "Bob");
		Assert.True(Until(() => GlobalVariables.Instance.PlayerSlots[1].HasPlayer, peer));

		NetworkLobbyController.Instance.SendStatusUpdate(ComponentKind.PlayerSelection);
		Until(() => peer.All<ComponentMessage>().Count > 1, peer);
		NetworkLobbyController.Instance.SendStatusUpdate(ComponentKind.Start);
		Assert.True(Until(() => GameObject.Find("Game Manager") != null && peer.All<PeerInfo>().Count > 0, peer));
		GameManager game = GameObject.Find("Game Manager").GetComponent<GameManager>();
		Assert.True(game.IsPaused);

		peer.Send(new PeerInfo());
		Assert.True(Until(() => !game.IsPaused, peer));
		return game;
	}
}
