/*
 * Runs an online song for the local client. It finds the scene's game manager and local player,
 * tells the room it is ready, and starts play when the start packet arrives. During the song it
 * streams the local player's live state, and once the song ends it sends final stats. Incoming
 * packets reach it through four handlers registered with the message router; each reads into a
 * reused packet field and applies the result to the player at the packet's slot. Enter does one
 * step per call and branches on songStarted and the game manager's song-ended flag. Initialize
 * must run before a new song so these flags and the update timer start fresh.
 */
using StrikeCore;
using UnityEngine;

public class NetworkGameplayController : GameplayControllerBase
{
    /// <summary>
    /// Found by object name in Enter and cleared on end, exit or restart; handlers that index
    /// players check it through IsPlayerIndexInRange first.
    /// </summary>
    private GameManager gameManager;

    /// <summary>
    /// Stays null for spectators; for players it writes its state into songStartPacket on each live
    /// update.
    /// </summary>
    private BasePlayer localPlayer;

    /// <summary>
    /// Shared by the three send methods and OnGameplayUpdate, so each send overwrites every field
    /// before sending.
    /// </summary>
    private GameplayUpdatePacket updatePacket = new GameplayUpdatePacket();

    /// <summary>
    /// Carries both the incoming start or remote-state packets and the outgoing local state written
    /// by WriteState.
    /// </summary>
    private SongStartPacket songStartPacket = new SongStartPacket();

    /// <summary>
    /// Set only by a start packet and cleared by Initialize, EndSong and ExitToMenu; it picks which
    /// branch Enter takes.
    /// </summary>
    private bool songStarted;

    /// <summary>
    /// Keeps Enter from sending room ready more than once before the start.
    /// </summary>
    private bool readySent;

    /// <summary>
    /// Makes the post-song branch of Enter run only once.
    /// </summary>
    private bool songEndHandled;

    private SongDataPacket songDataPacket = new SongDataPacket();

    /// <summary>
    /// Blocks live-state sends; raised by menu commands and at song end, lowered when a start
    /// packet arrives or no command matched.
    /// </summary>
    private bool suppressUpdates;

    /// <summary>
    /// Song time after which an unchanged state is sent again.
    /// </summary>
    private double nextUpdateTime;

    private SongEndPacket songEndPacket = new SongEndPacket();

    /// <summary>
    /// Song time in seconds between two sends of an unchanged live state.
    /// </summary>
    private const double UpdateInterval = 2.0;

    /// <summary>
    /// The three senders differ only in delivery mode; this one is reliable and ordered.
    /// </summary>
    public void SendGameplayUpdate(int eventType, bool isActive = false, int value = 0,
        int secondaryValue = 0, float floatValue = 0f)
    {
        // The cast keeps only the low byte, so event type 256 would arrive as 0.
        updatePacket.EventType = (byte)eventType;
        updatePacket.IsActive = isActive;
        updatePacket.Value = value;
        updatePacket.SecondaryValue = secondaryValue;
        updatePacket.FloatValue = floatValue;
        NetworkLobbyController.Instance.Send(
            updatePacket,
            DeliveryMode.ReliableOrdered,
            0);
    }

    /// <summary>
    /// Sequenced delivery, the same mode Enter uses for live state.
    /// </summary>
    public void SendLocalUpdate(int eventType, bool isActive = false,
        int value = 0, int secondaryValue = 0, float floatValue = 0f)
    {
        updatePacket.EventType = (byte)eventType;
        updatePacket.IsActive = isActive;
        updatePacket.Value = value;
        updatePacket.SecondaryValue = secondaryValue;
        updatePacket.FloatValue = floatValue;
        NetworkLobbyController.Instance.Send(
            updatePacket,
            DeliveryMode.Sequenced,
            0);
    }

    public void SendReady()
    {
        NetworkLobbyController.Instance.Send(
            songEndPacket,
            DeliveryMode.ReliableOrdered,
            0);
    }

    /// <summary>
    /// Reliable but unordered delivery.
    /// </summary>
    public void SendScoreUpdate(int eventType, bool isActive = false,
        int value = 0, int secondaryValue = 0, float floatValue = 0f)
    {
        updatePacket.EventType = (byte)eventType;
        updatePacket.IsActive = isActive;
        updatePacket.Value = value;
        updatePacket.SecondaryValue = secondaryValue;
        updatePacket.FloatValue = floatValue;
        NetworkLobbyController.Instance.Send(
            updatePacket,
            DeliveryMode.ReliableUnordered,
            0);
    }

    private void OnSongStart()
    {
        Client.ReadMessage<SongStartPacket>(songStartPacket);
        // A start packet with player index 5 starts the song; any other index carries a remote
        // player's live state, applied only once the song has started.
        if (songStartPacket.PlayerIndex == 5)
        {
            if (!songStarted)
            {
                gameManager.StartResumeCoroutine();
                songStarted = true;
                // Reopens live-state sends that a menu command may have suppressed.
                suppressUpdates = false;
            }
            else
            {
                Debug.LogError("Received too many song start packets!");
            }
        }
        else if (songStarted)
        {
            // The local player's own state coming back is only logged, never applied.
            if (songStartPacket.PlayerIndex == NetworkLobbyController.Instance.OwnSlotIndex)
            {
                Debug.Log("Received gameplay update for local player!");
            }
            else if (IsPlayerIndexInRange(songStartPacket.PlayerIndex))
            {
                gameManager.Players[songStartPacket.PlayerIndex].ApplyRemoteState(songStartPacket);
            }
        }
    }

    private bool IsPlayerIndexInRange(int playerIndex)
    {
        // Unity's bool conversion treats a missing or destroyed game manager as false, so packets
        // are dropped instead of indexing players; with four players, index 4 is rejected.
        return gameManager && gameManager.Players != null && playerIndex >= 0 &&
               playerIndex < gameManager.Players.Length;
    }

    private void OnSongData()
    {
        Client.ReadMessage<SongDataPacket>(songDataPacket);
        // Only the registry is touched, so no game manager check is needed here.
        PlayerStatsRegistry.ApplyRemoteStats(songDataPacket);
    }

    private void OnGameplayUpdate()
    {
        Client.ReadMessage<GameplayUpdatePacket>(updatePacket);
        if (!IsPlayerIndexInRange(updatePacket.PlayerIndex))
        {
            return;
        }
        gameManager.Players[updatePacket.PlayerIndex].Stats.ApplyUpdate(updatePacket);
    }

    private void OnSongEnd()
    {
        Client.ReadMessage<SongEndPacket>(songEndPacket);
        if (!IsPlayerIndexInRange(songEndPacket.PlayerIndex))
        {
            return;
        }
        gameManager.Players[songEndPacket.PlayerIndex].FinishSong();
    }

    public override void PauseGame()
    {
        // Does nothing if the scene has no pause menu.
        global::PauseMenu pauseMenu = Object.FindObjectOfType<global::PauseMenu>();
        if (pauseMenu)
        {
            pauseMenu.ShowHostStrings();
        }
    }

    public override void Initialize()
    {
        songStarted = false;
        readySent = false;
        gameManager = null;
        localPlayer = null;
        songEndHandled = false;
        // The first unchanged state goes out once the song clock reaches UpdateInterval.
        nextUpdateTime = UpdateInterval;
        GlobalVariables.Instance.SessionFlags.IsPaused = false;
    }

    protected override void RegisterHandlers()
    {
        MessageRouter.Register(HandlerId.SongStart, OnSongStart);
        MessageRouter.Register(HandlerId.SongData, OnSongData);
        MessageRouter.Register(HandlerId.GameplayUpdate, OnGameplayUpdate);
        MessageRouter.Register(HandlerId.SongEnd, OnSongEnd);
    }

    public override void OnPlayerDisconnected(PeerInfo peer)
    {
    }

    public override void ShowPlayerProfile(int playerIndex)
    {
        if (!gameManager)
        {
            return;
        }
        if (gameManager.Players != null && playerIndex < gameManager.Players.Length)
        {
            // Hides the player's object, then penalizes that slot in the default mode or removes
            // it from versus scoring in any other mode.
            gameManager.Players[playerIndex].gameObject.SetActive(value: false);
            if (GlobalVariables.Instance.CurrentGameMode == global::StrikeCore.GameMode.Default)
            {
                gameManager.GetComponent<ScoreManager>().ApplyPlayerPenalty(playerIndex);
            }
            else
            {
                gameManager.GetComponent<ScoreManager_Versus>().RemovePlayer(playerIndex);
            }
        }
    }

    public override bool HandleMenuAction(ComponentKind kind)
    {
        // Raised before the checks so no live state is sent during the scene change.
        suppressUpdates = true;
        // Each command leaves the song in hand, so the song is no longer started; a song played
        // anew starts from a fresh state and sends its ready again.
        if (kind == ComponentKind.EndSong)
        {
            gameManager = null;
            localPlayer = null;
            songStarted = false;
            // Looked up afresh because gameManager was just cleared.
            Object.FindObjectOfType<GameManager>().EndSongAndFade();
            return true;
        }
        if (kind == ComponentKind.RestartSong)
        {
            // Initialize also forgets the game manager and player, which Enter finds again in the
            // reloaded Gameplay scene.
            Initialize();
            FadeBehaviour.Instance.FadeToScene("Gameplay", 0f);
            return true;
        }
        if (kind == ComponentKind.NextSong)
        {
            // After the setlist's last song the room goes back to the menu, as the results do.
            if (GlobalVariables.Instance.SetlistIndex + 1 >= SongLibrary.Setlist.Count)
            {
                // With a three-song setlist at index 2, 2 + 1 >= 3, so this exits to the menu.
                return HandleMenuAction(ComponentKind.ExitToMenu);
            }
            Initialize();
            // The index is raised before it is used, so from index 0 the second song is loaded.
            GlobalVariables.Instance.CurrentSong = SongLibrary.Setlist[++GlobalVariables.Instance
                .SetlistIndex];
            FadeBehaviour.Instance.FadeToScene("Gameplay", 0f);
            return true;
        }
        if (kind == ComponentKind.ExitToMenu)
        {
            gameManager = null;
            localPlayer = null;
            songStarted = false;
            GlobalVariables.Instance.ReturningToMenu = true;
            GlobalVariables.Instance.ResetSession(true);
            GlobalVariables.Instance.IsPlayingSetlist = false;
            GlobalVariables.Instance.SetlistIndex = 0;
            SongLibrary.ClearSetlist();
            BassAudioManager.Instance.ResetPlayback();
            FadeBehaviour.Instance.FadeToScene("Main Menu", 0f);
            return true;
        }
        // No known command: live updates resume and the caller gets false.
        suppressUpdates = false;
        return false;
    }

    public override void Enter()
    {
        if (!songStarted)
        {
            // Waits out any scene fade before searching the scene.
            if (FadeBehaviour.Instance.IsFading)
            {
                return;
            }
            if (!gameManager)
            {
                // Found by object name, so each call tries again until that object exists.
                GameObject gameObject = GameObject.Find("Game Manager");
                if (gameObject)
                {
                    gameManager = gameObject.GetComponent<GameManager>();
                }
            }
            // Spectators have no local player; anyone else takes the player at its own slot.
            if (!localPlayer && !NetworkLobbyController.Instance.IsSpectating &&
                gameManager != null && gameManager.Players != null &&
                gameManager.Players.Length != 0)
            {
                localPlayer = gameManager.Players[NetworkLobbyController.Instance.OwnSlotIndex];
            }
            // Ready needs a game manager and either a local player or spectator status.
            if (gameManager && (localPlayer ||
                                          NetworkLobbyController.Instance.IsSpectating) && !readySent)
            {
                readySent = true;
                NetworkLobbyController.Instance.SendRoomReady();
            }
        }
        else if (gameManager.IsSongEnded)
        {
            // Runs once after the song has ended: spectators send room ready, players send their own
            // final stats.
            if (!songEndHandled)
            {
                songEndHandled = true;
                suppressUpdates = true;
                if (NetworkLobbyController.Instance.IsSpectating)
                {
                    NetworkLobbyController.Instance.SendRoomReady();
                    return;
                }
                // Takes this client's own stats from the registry by its slot index.
                songDataPacket.PlayerStats =
                    PlayerStatsRegistry.AllStats[NetworkLobbyController.Instance.OwnSlotIndex];
                NetworkLobbyController.Instance.Send(
                    songDataPacket, DeliveryMode.ReliableOrdered,
                    0);
            }
        }
        else if (!suppressUpdates && !NetworkLobbyController.Instance.IsSpectating)
        {
            // The player writes its state every call, but it is sent only when changed or when the
            // interval lapses; at CurrentTime 3.1 with nextUpdateTime 2.0 it sends, and the next
            // unchanged send waits until 5.1.
            localPlayer.WriteState(songStartPacket);
            if (gameManager.CurrentTime >= nextUpdateTime || songStartPacket.HasChanged())
            {
                nextUpdateTime = gameManager.CurrentTime + UpdateInterval;
                NetworkLobbyController.Instance.Send(
                    songStartPacket, DeliveryMode.Sequenced,
                    0);
            }
        }
    }
}
