/*
 * Runs the client side of an online lobby session. TryJoinRoom sets up the network hub and the
 * song-sync room, then ConnectToServer writes a join payload and connects. Incoming messages reach
 * the handlers bound by handler id in RegisterMessageHandlers; each handler reads into a reused
 * message object and updates the shared GlobalVariables player slots, the chat box or the profile
 * menus. The Send methods fill those same reused objects and send them reliable-ordered on channel
 * 0. ResetToHostMode undoes the online state and returns to the main menu when a connection fails
 * or a session component cannot be activated.
 */
using CHNet.Core;
using LiteNetLib;
using LiteNetLib.Utils;
using StrikeCore;
using System.Net;
using UnityEngine;
using UnityEngine.Events;
using Random = UnityEngine.Random;
using UnityEngine.UI;
using TMPro;
using UnityEngine.SceneManagement;


public class NetworkLobbyController : ISession
{
    //Main Init
    public static NetworkLobbyController Instance;
    /// <summary>
    /// Kept from the constructor; ConnectToServer reads the address, port, endpoint, password and
    /// spectator flag from it, and may overwrite the address.
    /// </summary>
    private ConnectRequest connectRequest;
    /// <summary>
    /// Each new controller replaces the static Instance, so only the most recently built one is
    /// reachable through it.
    /// </summary>
    public NetworkLobbyController(ConnectRequest request)
    {
        Instance = this;
        connectRequest = request;
    }
    /// <summary>
    /// ConnectToServer first sets this to the first occupied local slot, and OnWelcome later
    /// replaces it with the index the server assigns.
    /// </summary>
    public int OwnSlotIndex { get; private set; }
    /// <summary>
    /// Both indexes start at 0, so IsHost reads true until a welcome or host-change message sets
    /// HostIndex.
    /// </summary>
    public bool IsHost => OwnSlotIndex == HostIndex;
    public bool TryJoinRoom()
    {
        // If the hub fails to start, the method returns before changing any state.
        if (!NetworkHub.Initialize()) return false;
        // Room is assigned before base.Initialize, because RegisterMessageHandlers binds two of
        // Room's methods.
        SelectedSlot = 0;
        //networkvars
        Room = new SongSyncManager(GetClient());

        SongLibrary.SetOfflineMode(false);
        ConnectToServer();
        base.Initialize();
        return true;
    }
    public void SendSlotRequest(byte slot)
    {
        // The same readyState object is reused for every request; only its Slot changes before
        // each send.
        readyState.Slot = slot;
        base.Send(readyState, DeliveryMode.ReliableOrdered, 0);
    }
    //Messages
    void OnServerInfo()
    {
        // The message is read before the UI checks, so serverInfo (which also backs
        // AvailablePorts) is refreshed even when no menu is shown.
        var main = GameObject.Find("Main Canvas");
        GetClient().ReadMessage(serverInfo);
        if (!main) return;
        var canvas = main.transform.Find("OnlineMenu");
        if (!canvas) return;

        //Update Ping Texts
        var pingText = "";
        // Walks four fixed slots and writes one name per occupied slot; with slots 0 and 2 filled,
        // the text is two lines ending in a newline.
        for (var i = 0; i < 4; i++)
        {
            if (!GlobalVariables.Instance.PlayerSlots[i].HasPlayer)
            {
                continue;
            }
            pingText += GlobalVariables.Instance.PlayerSlots[i].Peer.playerName.CurrentValueNoTags + "\n";
        }
        canvas.GetComponent<OnlineMenu>().latencyText.text = pingText;
    }
    void ConnectToServer()
    {
        //Find Slot
        for(var i = 0; i < GlobalVariables.Instance.PlayerSlots.Count; i++)
        {
            // The first occupied slot is taken as the local one; if none is occupied, OwnSlotIndex
            // keeps its previous value.
            if (!GlobalVariables.Instance.PlayerSlots[i].HasPlayer) continue;
            OwnSlotIndex = i;
            break;
        }
        //Send profile
        GetWriter().Reset();
        // The payload order is fixed: server URL, password, a spectator bool, then either a name
        // string or the profile bytes. The receiving side must read it in that order.
        GetWriter().Write(CHNetManager.Instance.ServerUrl);
        GetWriter().Write(connectRequest.GetPassword());
        CHNetChatBox.Refresh();

        //Join teams
        if (IsSpectating)
        {
            // The local slot is parked in StoredLocalSlot and replaced by an empty PlayerSlot, so
            // a spectator holds no seat. ResetToHostMode puts it back.
            GlobalVariables.Instance.StoredLocalSlot = GlobalVariables.Instance.PlayerSlots[OwnSlotIndex];
            GlobalVariables.Instance.PlayerSlots[OwnSlotIndex] = new PlayerSlot();
            CHNetChatBox.PostMessage("joinasspectator", "8EDC4F", true);

            GetWriter().Write(true);
            GetWriter().Write(GlobalVariables.Instance.StoredLocalSlot.Peer.playerName.CurrentValueNoTags);
        }
        else
        {
            GetWriter().Write(false);
            profileMessage.SetProfile(GlobalVariables.Instance.PlayerSlots[OwnSlotIndex].Peer); //Update own profile
            GetWriter().WriteBytes(profileMessage.ProfileData);
            CHNetChatBox.PostMessage("joinasplayer", "8EDC4F", true);
        }

        if (connectRequest.GetAddress() == IPAddress.Any.ToString())
        {
            //No remote address set yet, use loopback
            connectRequest.SetAddress("127.0.0.1");
        }

        // An explicit endpoint takes precedence over the address and port pair.
        if (connectRequest.EndPoint != null)
        {
            NetworkHub.Connect(connectRequest.EndPoint, GetWriter());
        }
        else
        {
            NetworkHub.Connect(connectRequest.GetAddress(), (int)connectRequest.GetPort(), GetWriter());
        }

        // Marks the song options as not loaded, so they are picked up again from the room.
        GlobalVariables.Instance.CurrentSongOptions.IsLoaded = false;
    }
    protected override void RegisterMessageHandlers()
    {
        // Each handler id gets one callback. Two of them go straight to Room, so song availability
        // and sync are handled there.
        MessageRouter.Register(HandlerId.Welcome, OnWelcome);
        MessageRouter.Register(HandlerId.SessionStart, OnSessionStart);
        MessageRouter.Register(HandlerId.Profile, HandleProfileUpdate);
        MessageRouter.Register(HandlerId.OnlineAvailability, Room.UpdateOnlineAvailability);
        MessageRouter.Register(HandlerId.SongSync, Room.BeginSync);
        MessageRouter.Register(HandlerId.PeerUpdate, OnPeerUpdate);
        MessageRouter.Register(HandlerId.PeerDisconnect, OnPeerDisconnected);
        MessageRouter.Register(HandlerId.GameMode, OnGameModeChanged);
        MessageRouter.Register(HandlerId.Chat, OnChatReceived);
        MessageRouter.Register(HandlerId.ServerInfo, OnServerInfo);
        MessageRouter.Register(HandlerId.SlotSelection, OnSlotSelected);
        MessageRouter.Register(HandlerId.RoomInfo, OnRoomInfo);
        MessageRouter.Register(HandlerId.HostChange, OnHostChanged);
    }

    //Network Messages
    //Handshake
    public bool IsSpectating => connectRequest.IsSpectator();

    public int HostIndex { get; private set; }
    public override void ShowSystemMessage(string message)
    {
        CHNetChatBox.PostMessage(message, "8EDC4F", true);
    }
    public void SetLocalProfile(NetworkPlayer player)
    {
        // Sends the full profile, while UpdateProfile below sends an update that receivers apply
        // through the IsUpdate path.
        profileMessage.SetProfile(player);
        base.Send(profileMessage, DeliveryMode.ReliableOrdered, 0);
    }
    //Serverside Message
    public void HandleProfileUpdate()
    {
        GetClient().ReadMessage(profileMessage);
        // Indexes outside the slot list are dropped before they can index PlayerSlots.
        if (!IsValidSlotIndex(profileMessage.PlayerIndex))
        {
            return;
        }
        if (profileMessage.PlayerIndex == OwnSlotIndex)
        {
            Debug.Log("Received profile update for own peer");
            return; //Ignore message
        }

        var profile = GlobalVariables.Instance.PlayerSlots[profileMessage.PlayerIndex];

        // An update changes the existing Peer in place and does not replace the slot's profile.
        if (profileMessage.IsUpdate)
        {
            profileMessage.ApplyUpdate(profile.Peer);
            return;
        }

        // Captured before Peer is overwritten, so it tells whether the seat was empty before this
        // message.
        bool newPlayer = !profile.HasPlayer;

        profile.Peer = GlobalVariables.Instance.ProfileManager.CreateProfile(false, true);
        // A fresh remote profile is filled from the message; GameSettings.UseRemoteProfiles is
        // passed through to the read.
        profileMessage.ReadInto(profile.Peer, (bool)GameSettings.UseRemoteProfiles);
        profile.PlayerIndex = profileMessage.PlayerIndex;
        // A missing profile is only logged; the method goes on to the join or rename handling.
        if (profile.Peer == null)
        {
            Debug.LogError("Profile update contains no profile!");
            Debug.LogError(profileMessage.ProfileData.Length + " profile size");
        }

        // A new seat raises PlayerCount, is announced and restarts song sync; a known seat only
        // gets its menu name refreshed.
        if (newPlayer)
        {
            GlobalVariables.Instance.PlayerCount++;
            ShowPeerJoined(profile);
            Room.ResetSync();
        }
        else
        {
            // Only the first menu whose PlayerIndex matches is renamed.
            var profiles = UnityEngine.Object.FindObjectsOfType<PlayerProfileMenu>();
            if (profiles == null)
            {
                return;
            }

            for (var g = 0; g < profiles.Length; g++)
            {
                if (profiles[g].PlayerIndex != profile.PlayerIndex)
                {
                    continue;
                }
                profiles[g].nameText.text = profile.Peer.playerName.CurrentValueNoTags;
                break;
            }
        }
    }
    public override void OnJoinRequest(ConnectionRequest request)
    {
        // Every incoming connection request is accepted without checks.
        request.Accept();
    }
    public void RequestRoomInfo()
    {
        base.Send(new RoomInfoRequest(), DeliveryMode.ReliableOrdered, 0);
    }
    public SongSyncManager Room { get; private set; }
    public void UpdateProfile(NetworkPlayer player)
    {
        profileMessage.SetProfileUpdate(player);
        base.Send(profileMessage, DeliveryMode.ReliableOrdered, 0);
    }
    public override void OnConnected(ProfileStatusMessage status)
    {
        // The success message is posted only when the manager reports no relay connection.
        if (!CHNetManager.Instance.IsRelayConnected)
        {
            CHNetChatBox.PostMessage("connectsuccess", "8EDC4F", true);
        }
    }
    void OnRoomInfo()
    {
        GetClient().ReadMessage(roomInfo);
        // Received room settings overwrite the current song options; SendRoomSettings fills this
        // same roomInfo object for outgoing settings.
        GlobalVariables.Instance.CurrentSongOptions.CopyFrom(roomInfo);
    }
    /// <summary>
    /// Each disconnect lowers PlayerCount by one and clears the slot.
    /// </summary>
    void OnPeerDisconnected()
    {
        GetClient().ReadMessage(disconnectMessage);
        // A disconnect that arrives after the session was left finds the seat already empty.
        if (!IsValidSlotIndex(disconnectMessage.PlayerIndex) || !GlobalVariables.Instance.PlayerSlots[disconnectMessage.PlayerIndex].HasPlayer)
        {
            return;
        }
        var username = GlobalVariables.Instance.PlayerSlots[disconnectMessage.PlayerIndex].Peer.playerName.CurrentValueNoTags;
        CHNetChatBox.PostMessage(LanguageManager.Instance.Translate("peerdisconnect") + " " + username, "8EDC4F", false);

        GlobalVariables.Instance.PlayerCount--;
        GlobalVariables.Instance.PlayerSlots[disconnectMessage.PlayerIndex].Peer = null;
        // Peer is now null, so the active component redraws that seat's profile as empty, and song
        // sync starts over.
        base.GetActiveComponent().ShowPlayerProfile(disconnectMessage.PlayerIndex);
        Room.ResetSync();
    }
    void OnWelcome()
    {
        GetClient().ReadMessage(sessionInfo);
        if (!IsValidSlotIndex(sessionInfo.PlayerIndex))
        {
            return;
        }
        // The previous index is kept so the slot contents and menus can be swapped below.
        var oldSlotIndex = OwnSlotIndex;
        OwnSlotIndex = sessionInfo.PlayerIndex;
        HostIndex = sessionInfo.HostIndex;
        GlobalVariables.Instance.CurrentGameMode = sessionInfo.GameMode;

        //Update chatbox names
        CHNetChatBox.Refresh();
        CHNetManager.Instance.OnSessionEstablished(sessionInfo);
        // Guards the division; 20 packets per second gives a 50 ms interval, and 30 gives 33
        // because the division is integer.
        if (sessionInfo.PacketsPerSecond > 0)
        {
            NetworkHub.SendInterval = 1000 / sessionInfo.PacketsPerSecond;
        }
        // The song hash is sent once the session details have been applied.
        Room.SendSongHash();

        //Update Player Profile UI
        if (oldSlotIndex != OwnSlotIndex && !IsSpectating)
        {
            // Swaps the two slots so the local player's data sits at the server's index; for
            // example, local at 0 and assigned 2 moves slot 2's contents to 0 and the local slot
            // to 2.
            var other = GlobalVariables.Instance.PlayerSlots[OwnSlotIndex];
            GlobalVariables.Instance.PlayerSlots[OwnSlotIndex] = GlobalVariables.Instance.PlayerSlots[oldSlotIndex];
            GlobalVariables.Instance.PlayerSlots[oldSlotIndex] = other;
            GlobalVariables.Instance.PlayerSlots[OwnSlotIndex].PlayerIndex = OwnSlotIndex;
            PlayerProfileMenu oldSlotMenu = null, ownSlotMenu = null;
            var profiles = UnityEngine.Object.FindObjectsOfType<PlayerProfileMenu>();
            foreach (var p in profiles)
            {
                if (p.PlayerIndex == oldSlotIndex)
                {
                    oldSlotMenu = p;
                    continue;
                }
                if (p.PlayerIndex == OwnSlotIndex)
                {
                    ownSlotMenu = p;
                }
                //Clear the other name tags for now
                p.nameText.text = "";
                // The old seat's menu is skipped by the continue above, so it keeps its name;
                // every other menu, including the new seat's, is blanked and reset to white.
                p.nameText.color = Color.white;
            }
            // The two seats' menus trade places; without a menu for either seat there is nothing to
            // move.
            if (oldSlotMenu == null || ownSlotMenu == null) return;
            var oldSlotMenuPosition = oldSlotMenu.GetComponent<RectTransform>().anchoredPosition;
            oldSlotMenu.GetComponent<RectTransform>().anchoredPosition = ownSlotMenu.GetComponent<RectTransform>().anchoredPosition;
            ownSlotMenu.GetComponent<RectTransform>().anchoredPosition = oldSlotMenuPosition;
            // The menus swap PlayerIndex as well as position, so each menu still matches the seat
            // it now shows.
            oldSlotMenu.PlayerIndex = OwnSlotIndex;
            ownSlotMenu.PlayerIndex = oldSlotIndex;
            // Returning here, and at the null check above, skips SetLocalIndex, so it runs only
            // when the index did not change or the player is spectating.
            return;
        }
        PlayerProfileMenu.SetLocalIndex(IsSpectating ? -1 : OwnSlotIndex); //-1 for spectator
    }
    private static bool IsValidSlotIndex(int index)
    {
        // Valid range is 0 up to but not including the current slot count; negative indexes from
        // the wire are rejected.
        return index >= 0 && index < GlobalVariables.Instance.PlayerSlots.Count;
    }
    void OnSlotSelected()
    {
        GetClient().ReadMessage(slotMessage);
        // Stores the server's selection; TryJoinRoom resets it to 0 on each join.
        SelectedSlot = slotMessage.SelectedSlot;
    }
    public int SelectedSlot { get; private set; }
    protected override void RegisterComponents()
    {
        // Components are keyed by kind; OnSessionStart activates the one named in
        // statusMessage.Component.
        components.Add(ComponentKind.OnlineMenu, new OnlineMenuHandler());
        components.Add(ComponentKind.SongSelect, new SongSelectHandler());
        components.Add(ComponentKind.PlayerSelection, new PlayerSelectionHandler());
        components.Add(ComponentKind.Gameplay, new NetworkGameplayController());
        components.Add(ComponentKind.EndOfSong, new EndOfSongHandler());
    }
    public void SendRoomReady()
    {
        // Sends the shared peerInfo object, which OnPeerUpdate also reads incoming data into.
        base.Send(peerInfo, DeliveryMode.ReliableOrdered, 0);
    }
    public void SendChatMessage(string message)
    {
        chatMessage.Text = message;
        base.Send(chatMessage, DeliveryMode.ReliableOrdered, 0);
    }
    public override void OnIncomingConnection(IPEndPoint remoteEndPoint, NetPacketReader reader, UnconnectedMessageType messageType)
    {
    }
    public override void ShowColoredMessage(string message, string color)
    {
        CHNetChatBox.PostMessage(message, color, true);
    }
    public void ResetToHostMode() //Disconnect
    {
        // Only remote players are removed, each lowering PlayerCount; local players in the first
        // four slots stay.
        for (var i = 0; i < 4; i++)
        {
            if (!GlobalVariables.Instance.PlayerSlots[i].HasPlayer || !GlobalVariables.Instance.PlayerSlots[i].Peer.isRemotePlayer)
            {
                continue;
            }
            GlobalVariables.Instance.PlayerCount--;
            GlobalVariables.Instance.PlayerSlots[i].Peer = null;
        }
        //restore the local slot that was stored while spectating
        if (IsSpectating)
        {
            // The parked local slot is restored into slot 0, and the stored reference is cleared.
            GlobalVariables.Instance.PlayerSlots[0] = GlobalVariables.Instance.StoredLocalSlot;
            GlobalVariables.Instance.StoredLocalSlot = null;
        }

        GlobalVariables.Instance.IsOnline = false;
        GlobalVariables.Instance.IsInLobby = false;
        GlobalVariables.Instance.AllowLocalPlayers = true;

        SongLibrary.ClearSelection();
        SongLibrary.SetOfflineMode(true);
        BassAudioManager.Instance.ResetPlayback();
        // The network manager is shut down before profiles are reset, and the scene fade comes
        // last.
        CHNetManager.Instance.Shutdown();
        GlobalVariables.Instance.ResetProfiles(true);

        CHNetChatBox.PostMessage("netwelcome", "8EDC4F", true);
        SongLibrary.Refresh();
        FadeBehaviour.Instance.FadeToScene("Main Menu", 1f);
    }
    public void SetGameMode(GameMode gameMode)
    {
        gameModeMessage.GameMode = gameMode;
        base.Send(gameModeMessage, DeliveryMode.ReliableOrdered, 0);
    }
    public short[] AvailablePorts => serverInfo.AvailablePorts;
    public void SendSyncRequest()
    {
        base.Send(new SyncRequest(), DeliveryMode.ReliableOrdered, 0);
    }
    void OnHostChanged()
    {
        GetClient().ReadMessage(hostMessage);
        HostIndex = hostMessage.HostIndex;
        // Only the peer that becomes host cleans up its active component and posts the host
        // notice.
        if (IsHost)
        {
            base.GetActiveComponent().Cleanup();
            CHNetChatBox.PostMessage("onbecomehost", "8EDC4F", true);
        }
    }
    void OnGameModeChanged()
    {
        GetClient().ReadMessage(gameModeMessage);
        GlobalVariables.Instance.CurrentGameMode = gameModeMessage.GameMode;
        // The menu is looked up by object name each time a game-mode message arrives.
        GameObject.Find("OnlineMenu").GetComponent<OnlineMenu>().RefreshGameMode();
    }
    /// <summary>
    /// A single instance is reused by SendSlotRequest for every slot request.
    /// </summary>
    PlayerReadyState readyState = new PlayerReadyState();
    protected void ShowPeerJoined(PlayerSlot slot)
    {
        // Colours the joining seat's name green and posts the join notice; if no menu matches the
        // seat, no chat message is posted.
        var profiles = UnityEngine.Object.FindObjectsOfType<PlayerProfileMenu>();
        foreach (var profile in profiles)
        {
            if (profile.PlayerIndex != slot.PlayerIndex)
            {
                continue;
            }

            profile.nameText.text = slot.Peer.playerName.CurrentValueNoTags;
            profile.nameText.color = Color.green;
            CHNetChatBox.PostMessage(LanguageManager.Instance.Translate("peerjoined") + " " + profile.nameText.text, "8EDC4F", false);
            break;
        }
    }
    public void SendRoomSettings(SongOptions options)
    {
        // Frequency and multiplier values are narrowed to ushort and byte for the message.
        roomInfo.HopoFrequency = (ushort)options.HopoFrequency;
        roomInfo.PlaybackSpeed = options.PlaybackSpeed;
        roomInfo.EighthNoteHopo = options.EighthNoteHopo;
        roomInfo.MultiplierNote = (byte)options.MultiplierNote;
        roomInfo.Delay = options.Delay;
        roomInfo.VideoStartTime = options.VideoStartTime;
        roomInfo.EndEvents = options.EndEvents;
        base.Send(roomInfo, DeliveryMode.ReliableOrdered, 0);
    }
    public void SendStatusUpdate(ComponentKind component)
    {
        // The same statusMessage is later read by OnSessionStart to choose which component to
        // activate.
        statusMessage.Component = component;
        base.Send(statusMessage, DeliveryMode.ReliableOrdered, 0);
    }
    //Chatbox
    void OnChatReceived()
    {
        GetClient().ReadMessage(chatMessage);
        CHNetChatBox.ReceiveChat(chatMessage.PlayerIndex, chatMessage.Text);
    }
    protected override void OnSessionStart()
    {
        // The base start runs first; if the requested component cannot be activated, the session
        // is torn down through ResetToHostMode.
        base.OnSessionStart();
        if (!ActivateComponent(statusMessage.Component))
        {
            ResetToHostMode();
        }
    }
    void OnPeerUpdate()
    {
        GetClient().ReadMessage(peerInfo);
        // Peer updates are passed on to whichever component is active.
        base.GetActiveComponent().HandlePeerUpdate(peerInfo);
    }
    public override void OnConnectionFailed(ProfileStatusMessage status, DisconnectInfo info)
    {
        // Reasons not listed below leave the key empty, but it is still posted and the session is
        // still reset.
        var messageKey = string.Empty;
        switch (info.Reason)
        {
            case DisconnectReason.ConnectionFailed:
                messageKey = "connectionfailed";
                break;
            case DisconnectReason.ConnectionRejected:
                // The rejection reason is the first byte of the additional data that comes with
                // the disconnect.
                switch ((RejectReason)((NetDataReader)info.AdditionalData).GetByte())
                {
                    case RejectReason.fullPlayers:
                    case RejectReason.fullSpectators:
                        messageKey = "fullserver";
                        break;
                    case RejectReason.nobodyToSpectate:
                        messageKey = "noplayerstospectate";
                        break;
                    case RejectReason.outdatedVersion:
                        messageKey = "wrongserverversion";
                        break;
                    case RejectReason.mismatchedMod:
                        messageKey = "serverunjoinable";
                        break;
                    case RejectReason.wrongPassword:
                        messageKey = "wrongserverpassword";
                        break;
                }
                break;
            case DisconnectReason.HostUnreachable:
                messageKey = "serverunreachable";
                break;
            case DisconnectReason.RemoteConnectionClose:
                messageKey = "connectionclosed";
                break;
            case DisconnectReason.Timeout:
                messageKey = "connectiontimeout";
                break;
        }
        CHNetChatBox.PostMessage(messageKey, "FF0000", true);
        // Every failure path ends by leaving online mode and returning to the main menu.
        ResetToHostMode();
    }
}
