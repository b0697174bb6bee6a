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

	// The chat box of the lobby last opened.
	private CHNetChatBox chatBox;

	public OnlineTests()
	{
		Environment.SetEnvironmentVariable("PROGRAM_SERVER_URL", url);
		server = new ServerMain(url);
		GameplayTests.WriteSong(Path.Combine(dataFolder, "Songs", "One"), "", "[ExpertSingle]\n{\n  384 = N 0 0\n}\n", 0.6f);
		StartRun();
		StartTests.WaitForScan();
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

	// The lobby of the main menu scene, whose chat box the tests read.
	private OnlineMenu Lobby()
	{
		OnlineMenu lobby = GameObject.Find("Main Canvas").transform.Find("OnlineMenu").GetComponent<OnlineMenu>();
		chatBox = lobby.GetComponent<CHNetChatBox>();
		return lobby;
	}

	// The main menu's Online, once the rooms have answered; the first start's popup is closed first.
	private static void OpenServerList(bool firstStart = true)
	{
		if (firstStart)
		{
			MenuTests.Press("DownArrow", "Return");
		}
		MenuTests.Press("DownArrow", "DownArrow", "DownArrow", "Return");
		Assert.True(Until(() => Row(0).gameObject.activeSelf));
	}

	// A row of the server list: name, joinable and password icons, players, spectators, mode.
	private static Transform Row(int i)
	{
		return GameObject.Find("Server List").transform.Find("Server " + (i + 1));
	}

	private static string RowText(int row, int child)
	{
		return Row(row).GetChild(child).GetComponent<TextMeshProUGUI>().text;
	}

	// The main menu's Online lists the rooms from the master list with their players and
	// lock, sorts them by name (yellow), and the locked room refuses a wrong password, which is told
	// before the main menu comes back, and takes the right one.
	[Fact]
	public void ServerListFindsRoomsAndJoinsWithThePassword()
	{
		server.AddRoom("Open Room", ScriptedPeer.FreePort());
		server.AddRoom("Locked Room", ScriptedPeer.FreePort(), "pw");
		server.Start();
		OpenServerList();
		Assert.True(Until(() => Row(1).gameObject.activeSelf));
		Assert.False(Row(2).gameObject.activeSelf);
		MenuTests.Press("Alpha3");
		Assert.Equal("Locked Room", RowText(0, 0));
		Assert.Equal("0/4", RowText(0, 3));
		Assert.True(Row(0).GetChild(2).gameObject.activeSelf);
		Assert.False(Row(1).GetChild(2).gameObject.activeSelf);

		MenuTests.Press("Return");
		Lobby();
		MenuTests.Press("X", "Return");
		Assert.True(Until(() => ChatShows("wrongserverpassword")));
		Assert.False(GlobalVariables.Instance.IsOnline);
		Assert.True(Until(() => GameObject.Find("Main Menu") != null && !FadeBehaviour.Instance.IsFading));

		OpenServerList(false);
		MenuTests.Press("Alpha3");
		MenuTests.Press("Return");
		Lobby();
		MenuTests.Press("P", "W", "Return");
		Assert.True(Until(() => CHNetManager.Instance.IsConnected));
		Assert.True(NetworkLobbyController.Instance.IsHost);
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
	private void Join(int port, bool spectate = false)
	{
		ConnectRequest request = new ConnectRequest();
		request.SetAddress("localhost");
		request.SetPort((ushort)port);
		request.SetSpectator(spectate);
		Lobby().ʳʵʹʿʸʷʻʼʿʸʻ(request);
	}

	// A second player's profile reaches the game (and renames the seat's panel when sent again) and
	// the game's reaches the player, the song lists are compared so each song knows whether the
	// other has it, and the game hears when the player leaves.
	[Fact]
	public void TwoPlayersShareProfilesAndSongListsAndTheLeavingOneIsCleared()
	{
		int port = OpenRoom();
		SongEntry shared = Song(1);
		SongEntry own = Song(2);
		SongLibrary.SetSongs(new List<SongEntry> { shared, own }, new List<string>());
		Join(port);
		Assert.True(Until(() => CHNetManager.Instance.IsConnected));

		ScriptedPeer peer = new ScriptedPeer();
		peer.Join(url, port, "Bob");
		Assert.True(Until(() => GlobalVariables.Instance.PlayerSlots[1].HasPlayer, peer));
		Assert.Equal("Bob", GlobalVariables.Instance.PlayerSlots[1].Peer.playerName.CurrentValue);
		Assert.Equal(2, GlobalVariables.Instance.PlayerCount);
		Assert.True(Until(() => peer.All<ProfileMessage>().Count > 0, peer));
		Assert.Equal(0, peer.All<ProfileMessage>()[0].PlayerIndex);
		// A full profile sent again renames the seat's panel, without the name's tags.
		ProfileMessage renamed = new ProfileMessage();
		NetworkPlayer bob = new NetworkPlayer();
		bob.playerName.CurrentValue = "<color=#FF0000>Bobby</color>";
		renamed.SetProfile(bob);
		peer.Send(renamed);
		Assert.True(Until(() => GlobalVariables.Instance.PlayerSlots[1].Peer.playerName.CurrentValue != "Bob", peer));
		Assert.Equal("Bobby", GlobalVariables.Instance.PlayerSlots[1].ProfileMenu.nameText.text);

		peer.Send(new SongHashPacket { SongCount = 1 });
		peer.Send(new SongBatchPacket { Count = 1, Songs = new[] { shared.checksum } }, 1);
		Assert.True(Until(() => shared.isAvailableOnline, peer));
		Assert.False(own.isAvailableOnline);
		Assert.Equal(1, SongSyncManager.OnlineSongCount);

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

	// The game joins a room as a spectator: it gives up its seat while it watches, is
	// counted, and sees a player's part and readiness; leaving gives its seat back.
	[Fact]
	public void SpectatorIsCountedAndSeesThePlayers()
	{
		int port = OpenRoom();
		ScriptedPeer peer = BobJoinsFirst(port);
		PlayerSlot ownSeat = GlobalVariables.Instance.PlayerSlots[0];
		PlayerSelectionMenu seat = GameObject.Find("Seat 1").GetComponent<PlayerSelectionMenu>();

		Join(port, true);
		Assert.True(Until(() => CHNetManager.Instance.IsConnected && NetworkLobbyController.Instance.Spectators == 1, peer));
		Assert.Equal("Bob", GlobalVariables.Instance.PlayerSlots[0].Peer.playerName.CurrentValue);
		Assert.Same(ownSeat, GlobalVariables.Instance.StoredLocalSlot);
		Assert.Equal(-1, PlayerProfileMenu.LocalIndex);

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

	// The game, host of the room, and Bob play the setlist they asked for. Each sees the
	// other's live score and results; the host's start goes on to Bob's song, its red back to the
	// lobby, and its Escape leaves, which Bob is told.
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

		// Bob's final results come after this game's have gone: his box shows them, not this
		// machine's record.
		Assert.True(Until(() => peer.All<SongDataPacket>().Exists(p => p.PlayerIndex == 0), peer));
		peer.Send(new SongDataPacket { PlayerStats = new StrikeCore.PlayerStats { score = 500, notesHit = 3, notesMissed = 1 } });
		Assert.True(Until(() => UnityEngine.Object.FindObjectOfType<EndOfSong>().enabled, peer));
		Transform bob = Array.Find(UnityEngine.Object.FindObjectsOfType<PlayerStatsBox>(), box => box.playerID == 1).transform;
		Assert.Equal("Notes Hit: 3  Notes Missed: 1", bob.Find("notesText").GetComponent<TextMeshProUGUI>().text);
		Assert.Equal("Personal Best: -", bob.Find("personalBestText").GetComponent<TextMeshProUGUI>().text);

		MenuTests.Press("Escape");
		Assert.True(Until(() => GameObject.Find("Game Manager")?.GetComponent<GameManager>() is GameManager next && next != game && next.IsPaused, peer));
		Assert.Equal(1, GlobalVariables.Instance.SetlistIndex);
		peer.Send(new PeerInfo());
		peer.Send(new SongDataPacket { PlayerStats = new StrikeCore.PlayerStats() });
		Assert.True(Until(() => UnityEngine.Object.FindObjectOfType<EndOfSong>()?.enabled == true, peer));
		MenuTests.Press("Backspace");
		Assert.True(Until(() => GameObject.Find("Main Canvas") != null && Lobby().isActiveAndEnabled, peer));
		MenuTests.Press("Escape");
		Assert.True(Until(() => peer.All<DisconnectMessage>().Count > 0, peer));
		Assert.False(GlobalVariables.Instance.IsOnline);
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

	// From the server list the game joins the room, where Bob joins it. The chat passes both ways;
	// the host's green opens song select, where each asks for a song; the host's red goes on to
	// player selection, its green makes everyone ready and Tab starts the setlist, whose song
	// waits for Bob to be ready and then plays.
	private GameManager StartSongWithBob(ScriptedPeer peer)
	{
		int port = OpenRoom();
		OpenServerList();
		MenuTests.Press("Return");
		OnlineMenu lobby = Lobby();
		Assert.True(Until(() => CHNetManager.Instance.IsConnected));
		peer.Join(url, port, "Bob");
		Assert.True(Until(() => GlobalVariables.Instance.PlayerSlots[1].HasPlayer, peer));
		Assert.Equal("Bob", GlobalVariables.Instance.PlayerSlots[1].ProfileMenu.nameText.text);
		SongEntry song = SongLibrary.AllSongs[0];
		peer.Send(new SongHashPacket { SongCount = 1 });
		peer.Send(new SongBatchPacket { Count = 1, Songs = new[] { song.checksum } }, 1);
		MenuTests.Press("H", "I", "Return");
		peer.Send(new ChatMessage { Text = "yo" });
		Assert.True(Until(() => chatBox.chatText.text.Contains("Bob: yo") && peer.All<ChatMessage>().Exists(m => m.Text == "hi" && m.PlayerIndex == 0) && song.isAvailableOnline, peer));

		MenuTests.Press("Return");
		Assert.True(Until(() => lobby.songSelect.isActiveAndEnabled, peer));
		MenuTests.Press("DownArrow", "Return");
		Assert.True(Until(() => SongLibrary.Setlist.Count == 1, peer));
		peer.Send(new SongRequest { checksum = song.checksum, difficulty = 3 });
		SetlistMenu setlist = UnityEngine.Object.FindObjectOfType<SetlistMenu>();
		Assert.True(Until(() => SongLibrary.Setlist.Count == 2, peer));
		Assert.Equal("One (Easy) - Player\nOne (Easy) - Bob", setlist.setlistText.text);

		MenuTests.Press("Backspace");
		Assert.True(Until(() => !lobby.songSelect.isActiveAndEnabled, peer));
		MenuTests.Press("Return");
		Assert.True(Until(() => peer.All<PeerInfo>().Count > 0, peer));
		peer.Send(new PeerInfo());
		Assert.True(Until(() => GameObject.Find("Seat 2").GetComponent<PlayerSelectionMenu>().statusText.text == LanguageManager.Instance.Translate("Ready"), peer));
		MenuTests.Press("Tab");
		Assert.True(Until(() => GameObject.Find("Game Manager") != null && peer.All<PeerInfo>().Count > 1, peer));
		GameManager game = GameObject.Find("Game Manager").GetComponent<GameManager>();
		Assert.True(game.IsPaused);

		peer.Send(new PeerInfo());
		Assert.True(Until(() => !game.IsPaused, peer));
		return game;
	}
}
