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
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class OnlineTests : IDisposable
{
	private readonly string dataFolder = Path.Combine(Path.GetTempPath(), "online-tests-" + Guid.NewGuid().ToString("N"));

	private readonly string url = "localhost:" + ScriptedPeer.FreePort();

	private readonly ServerMain server;

	private readonly CHNetChatBox chatBox;

	public OnlineTests()
	{
		Environment.SetEnvironmentVariable("PROGRAM_PERSISTENT_DATA", dataFolder);
		Environment.SetEnvironmentVariable("PROGRAM_SERVER_URL", url);
		server = new ServerMain(url);
		StandIn.Engine.Reset();
		GameStart.DefineScenes();
		SceneManager.LoadScene("Main Menu");
		StandIn.Engine.Advance(0.1f);
		chatBox = new GameObject("Chat").AddComponent<CHNetChatBox>();
		UnityEngine.Object.DontDestroyOnLoad(chatBox.gameObject);
	}

	public void Dispose()
	{
		CHNetManager.Instance.Shutdown();
		server.Stop();
		StandIn.Engine.Reset();
		Environment.SetEnvironmentVariable("PROGRAM_PERSISTENT_DATA", null);
		Environment.SetEnvironmentVariable("PROGRAM_SERVER_URL", null);
		if (Directory.Exists(dataFolder))
		{
			Directory.Delete(dataFolder, true);
		}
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
		typeof(ServerDetails).GetField("onlineMenu", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(details, online);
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

	// The game joins the room at the port as the online menu does.
	private static void Join(int port)
	{
		ConnectRequest request = new ConnectRequest();
		request.SetAddress("localhost");
		request.SetPort((ushort)port);
		new GameObject("OnlineMenu").AddComponent<OnlineMenu>().ʳʵʹʿʸʷʻʼʿʸʻ(request);
	}

	// Job 2: a second player's profile and chat reach the game and the game's chat reaches the
	// player, the song lists are compared so each song knows whether the other has it, the host's
	// song request reaches both setlists, and the game hears when the player leaves.
	[Fact]
	public void TwoPlayersShareProfilesChatSongListsAndTheSetlist()
	{
		int port = ScriptedPeer.FreePort();
		server.AddRoom("Room", port);
		server.Start();
		SongEntry shared = Song(1);
		SongEntry own = Song(2);
		SongLibrary.SetSongs(new List<SongEntry> { shared, own }, new List<string>());
		SetlistMenu setlist = new GameObject("Setlist").AddComponent<SetlistMenu>();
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

	// A join refused by the server: a full room, and a game that names another server URL (an
	// older version); each refusal tells why and leaves the game offline.
	[Fact]
	public void RefusedJoinsTellWhy()
	{
		int port = ScriptedPeer.FreePort();
		server.AddRoom("Small", port, "", 1);
		server.Start();
		ScriptedPeer peer = new ScriptedPeer();
		peer.Join(url, port, "Bob");
		Until(() => peer.Received.Count > 0, peer);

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
		int port = ScriptedPeer.FreePort();
		server.AddRoom("Room", port);
		server.Start();
		Join(port);
		Assert.True(Until(() => CHNetManager.Instance.IsConnected));

		server.Stop();
		Assert.True(Until(() => ChatShows("connectionclosed")));
		Assert.False(GlobalVariables.Instance.IsOnline);
		Assert.True(CHNetManager.Instance.IsDisconnected);
		Assert.True(Until(() => GameObject.Find("OnlineMenu") == null));
	}
}
