/*
 * Four menu-phase controllers built on GameplayControllerBase: player selection, online menu, song
 * select and end of song. Each one finds scene components with FindObjectOfType or
 * FindObjectsOfType and forwards menu commands to them. HandleMenuAction returns true when it
 * consumes a command and false otherwise. The network-facing handlers register callbacks with
 * MessageRouter, and each handler reuses one message object per message type, which
 * Client.ReadMessage fills in place. Player and peer updates reach a screen element by matching
 * its playerID.
 */
using System;
using Unity.Services.Analytics;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

internal class PlayerSelectionHandler : GameplayControllerBase
{
	private PlayerSelectionMenu[] playerSelectionMenus;

	/// <summary>
	/// One reusable buffer: each incoming ready-state message overwrites it before the menus are
	/// scanned.
	/// </summary>
	private PlayerReadyState roleData = new PlayerReadyState();

	public PlayerSelectionHandler() { }

	public override void Enter() { }

	public override void Initialize()
	{
		// Initialize must run before any ready-state or peer update arrives, since both loops
		// iterate this array and it is assigned nowhere else.
		playerSelectionMenus = UnityEngine.Object.FindObjectsOfType<PlayerSelectionMenu>();
		// Song select closes, back to the lobby.
		UnityEngine.Object.FindObjectOfType<SongSelect>()?.gameObject.SetActive(false);
	}

	protected override void RegisterHandlers()
	{
		MessageRouter.Register(HandlerId.PlayerReadyState, OnPlayerReadyState);
	}

	public override void Cleanup() { }

	private void OnPlayerReadyState()
	{
		Client.ReadMessage(roleData);

		// Every menu with a matching playerID is updated, not just the first; if none match,
		// nothing changes.
		foreach (PlayerSelectionMenu playerSelection in playerSelectionMenus)
		{
			if (playerSelection.playerID == roleData.userID)
			{
				playerSelection.UpdateRole(roleData.playerRole);
			}
		}
	}

	public override void ShowPlayerProfile(int playerID)
	{
		PlayerProfileMenu.ShowPlayerName(playerID, string.Empty);
	}

	public override void HandlePeerUpdate(PeerInfo peer)
	{
		foreach (PlayerSelectionMenu playerSelection in playerSelectionMenus)
		{
			if (playerSelection.playerID == peer.playerID)
			{
				playerSelection.UpdateLobbyData();
			}
		}
	}

	public override bool HandleMenuAction(ComponentKind command)
	{
		// Start opens the setlist and Action toggles the local ready state; any other command
		// returns false.
		if (command == ComponentKind.Start)
		{
			UnityEngine.Object.FindObjectOfType<PlayerSelectionCanvas>().OnStartSetlistClicked();

			return true;
		}

		if (command == ComponentKind.Action)
		{
			UnityEngine.Object.FindObjectOfType<PlayerSelectionCanvas>().LocalReadyStateChange();

			return true;
		}

		return false;
	}
}

public class OnlineMenuHandler : GameplayControllerBase
{
	public OnlineMenuHandler() { }

	public override void Initialize() { }

	public override void Enter()
	{
		NetworkLobbyController.Instance.Room.Tick();
	}

	public override void Cleanup()
	{
		UnityEngine.Object.FindObjectOfType<OnlineMenu>().ShowHostControls();
	}

	public override bool HandleMenuAction(ComponentKind command)
	{
		// Only Action is consumed here; every other command returns false.
		if (command != ComponentKind.Action)
		{
			return false;
		}
		UnityEngine.Object.FindObjectOfType<OnlineMenu>().PlayClicked();
		return true;
	}

	public override void ShowPlayerProfile(int playerID)
	{
		PlayerProfileMenu.ShowPlayerName(playerID, string.Empty);
	}

	protected override void RegisterHandlers() { }

	public override void HandlePeerUpdate(PeerInfo peer) { }
}

public class SongSelectHandler : GameplayControllerBase
{
	private void OnSetlistRequest()
	{
		// Fills the shared setlistRequest in place; canStartSong true clears the waiting state,
		// false shows waiting-for-host.
		Client.ReadMessage(setlistRequest);
		SetlistMenu setlistMenu = UnityEngine.Object.FindObjectOfType<SetlistMenu>();
		if (setlistRequest.canStartSong)
		{
			setlistMenu.SetWaitingForHost(false);
			return;
		}
		setlistMenu.ShowWaitingForHost();
	}

	private void OnSongRequest()
	{
		Client.ReadMessage(songRequest);
		// SongExists compares against songRequest, so ReadMessage must fill it before Find runs;
		// the first song with an equal checksum wins.
		SongEntry song = SongLibrary.AllSongs.Find(SongExists);
		string requester = "";
		// playerID indexes PlayerSlots directly; any ID at or past Count (for example 4 with 4
		// slots) is labelled "Host".
		if (songRequest.playerID < GlobalVariables.Instance.PlayerSlots.Count)
		{
			requester = GlobalVariables.Instance.PlayerSlots[(int)songRequest.playerID].Peer.playerName.CurrentValueDisplay;
		}
		else
		{
			requester = "Host";
		}

		// The requester name is resolved before this check, so an unknown checksum still reads the
		// slot but adds nothing to the setlist.
		if (song == null)
		{
			Debug.LogError("Server tried adding a song that doesn't exist!");
			return;
		}

		UnityEngine.Object.FindObjectOfType<SetlistMenu>().AddSongToSetlist(song, songRequest.difficulty, requester);
	}

	public override void Enter()
	{
		NetworkLobbyController.Instance.Room.Tick();
	}

	public override void ShowPlayerProfile(int playerID)
	{
		PlayerProfileMenu.ShowPlayerName(playerID, string.Empty);
	}

	public void SetReadyState(bool on)
	{
		// This writes into the same setlistRequest that OnSetlistRequest reads into, so a later
		// incoming message replaces this local value.
		setlistRequest.canStartSong = on;
		NetworkLobbyController.Instance.Send(setlistRequest, DeliveryMode.ReliableOrdered, 0);
	}

	/// <summary>
	/// Song select opens beside the lobby.
	/// </summary>
	public override void Initialize()
	{
		UnityEngine.Object.FindObjectOfType<OnlineMenu>().songSelect.gameObject.SetActive(true);
	}

	public override bool HandleMenuAction(ComponentKind command)
	{
		if (command == ComponentKind.Confirm)
		{
			UnityEngine.Object.FindObjectOfType<SongSelect>().OnPlayClicked();
			return true;
		}
		if (command == ComponentKind.Back)
		{
			UnityEngine.Object.FindObjectOfType<SongSelect>().BackClicked();
			return true;
		}
		return false;
	}

	public override void Cleanup() { }

	private SetlistRequest setlistRequest = new SetlistRequest();

	private SongRequest songRequest = new SongRequest();

	/// <summary>
	/// A separate outgoing buffer, so SendSong never overwrites songRequest, which SongExists
	/// matches against.
	/// </summary>
	private SongRequest songMessage = new SongRequest();

	public SongSelectHandler() { }

	public void SendSong(SongEntry updatedSong)
	{
		// Sends the song's checksum plus the current difficulty setting narrowed to ushort, in
		// reliable ordered delivery.
		songMessage.checksum = SongLibrary.GetChecksum(updatedSong);
		songMessage.difficulty = (ushort)GameSettings.difficulty.CurrentValue;
		NetworkLobbyController.Instance.Send(songMessage, DeliveryMode.ReliableOrdered, 0);
	}

	private bool SongExists(SongEntry se)
	{
		return se.checksum.Equals(songRequest.checksum);
	}

	public override void HandlePeerUpdate(PeerInfo peer) { }

	protected override void RegisterHandlers()
	{
		MessageRouter.Register(HandlerId.SongRequest, OnSongRequest);
		MessageRouter.Register(HandlerId.SetlistRequest, OnSetlistRequest);
	}
}

internal class EndOfSongHandler : GameplayControllerBase
{
	/// <summary>
	/// Holds the stats boxes collected by Enter; null means they have not been collected yet or
	/// were cleared by Action or Start.
	/// </summary>
	private PlayerStatsBox[] panel;

	private bool notifiedNetGame;

	private PlayerReadyState roleData = new PlayerReadyState();

	public EndOfSongHandler() { }

	public override void Initialize()
	{
		notifiedNetGame = false;
	}

	public override bool HandleMenuAction(ComponentKind command)
	{
		if (command == ComponentKind.Confirm)
		{
			// Confirm restarts and sets the transition flags; Action restarts and clears the
			// setlist; Start moves to the next song; both Action and Start drop the cached boxes.
			UnityEngine.Object.FindObjectOfType<EndOfSong>().RestartSong();

			GlobalVariables.Instance.transitApproved = false;
			GlobalVariables.Instance.onSongTransition = true;

			return true;
		}

		if (command == ComponentKind.Action)
		{
			UnityEngine.Object.FindObjectOfType<EndOfSong>().RestartSong();

			SongLibrary.ClearSetlist();
			panel = null;

			return true;
		}

		if (command == ComponentKind.Start)
		{
			UnityEngine.Object.FindObjectOfType<EndOfSong>().GoToNextSong();

			panel = null;

			return true;
		}
		return false;
	}

	/// <summary>
	/// panel is filled by Enter; after Action or Start nulls it, a quit, ready-state or peer update
	/// arriving before the next Enter finds no boxes to mark.
	/// </summary>
	public override void ShowPlayerProfile(int playerID)
	{
		if (panel == null) return;
		foreach (PlayerStatsBox playerStatsBox in panel)
		{
			if (playerStatsBox.playerID == playerID)
			{
				playerStatsBox.SetState("netQuit");
			}
		}
	}

	protected override void RegisterHandlers()
	{
		MessageRouter.Register(HandlerId.PlayerReadyState, OnPlayerReadyState);
	}

	public override void Enter()
	{
		// An Enter that finds no cached boxes only collects them and returns, so the spectator
		// room-ready step runs on a later Enter. For example, null then collect, and the next
		// Enter sends. If the scene has no boxes, the array stays empty and each Enter collects
		// again.
		if (panel == null || panel.Length == 0)
		{
			panel = UnityEngine.Object.FindObjectsOfType<PlayerStatsBox>();
			return;
		}
		// notifiedNetGame is reset only by Initialize, so a spectator sends room-ready at most once
		// per initialization.
		if (NetworkLobbyController.Instance.IsSpectating && !notifiedNetGame)
		{
			notifiedNetGame = true;
			NetworkLobbyController.Instance.SendRoomReady();
		}
	}

	private void OnPlayerReadyState()
	{
		// The message is read before the null check, so it is consumed even when there are no
		// boxes to update.
		Client.ReadMessage(roleData);
		if (panel == null) return;

		foreach (PlayerStatsBox playerStatsBox in panel)
		{
			if (playerStatsBox.playerID == roleData.userID)
			{
				playerStatsBox.UpdateRole(roleData.playerRole);
			}
		}
	}

	public override void Cleanup() { }

	public override void HandlePeerUpdate(PeerInfo peer)
	{
		if (panel == null) return;
		foreach (PlayerStatsBox playerStatsBox in panel)
		{
			if (playerStatsBox.playerID == peer.playerID)
			{
				// Every box whose playerID matches the peer is set to "Ready".
				playerStatsBox.SetState("Ready");
			}
		}
	}
}
