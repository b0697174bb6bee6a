/*
 * Holds one player seat: a network peer, an optional Rewired player, a profile menu, an index and
 * activity and keyboard flags. The static keyboard helpers turn the Rewired keyboard on or off.
 * When turning it on, each one scans GlobalVariables.Instance.PlayerSlots for the first slot that
 * passes its filter and whose Rewired player is player 0. It then sets or clears that slot's
 * KeyboardAssigned and stops. The seat queries treat a slot that has a Rewired player as held, and
 * otherwise fall back to the peer's remote flag.
 */
using Rewired;

public class PlayerSlot
{
    public NetworkPlayer Peer;
    public Player RewiredPlayer;
    public PlayerProfileMenu ProfileMenu;
    public int PlayerIndex;
    public bool IsActive;
    public bool KeyboardAssigned;

    public PlayerSlot()
    {
    }

    /// <summary>
    /// Does nothing unless ReInput is ready. Only the first matching slot is flagged, and disabling
    /// the keyboard leaves every flag unchanged.
    /// </summary>
    public static void SetKeyboardAssignedToLocalPlayer(bool enabled)
    {
        if (!ReInput.isReady)
        {
            return;
        }
        ReInput.controllers.Keyboard.enabled = enabled;
        if (enabled)
        {
            Player keyboardPlayer = ReInput.players.GetPlayer(0);
            for (int i = 0; i < GlobalVariables.Instance.PlayerSlots.Count; i++)
            {
                PlayerSlot slot = GlobalVariables.Instance.PlayerSlots[i];
                if (slot != null && slot.HasPlayer && slot.RewiredPlayer == keyboardPlayer)
                {
                    slot.KeyboardAssigned = true;
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Runs the same scan as the local variant but filters with IsAssignedOrRemote, and clears the
    /// flag instead of setting it.
    /// </summary>
    public static void SetKeyboardAssignedToConnectedPlayer(bool enabled)
    {
        if (!ReInput.isReady)
        {
            return;
        }
        ReInput.controllers.Keyboard.enabled = enabled;
        if (enabled)
        {
            Player keyboardPlayer = ReInput.players.GetPlayer(0);
            for (int i = 0; i < GlobalVariables.Instance.PlayerSlots.Count; i++)
            {
                PlayerSlot slot = GlobalVariables.Instance.PlayerSlots[i];
                if (slot != null && slot.IsAssignedOrRemote() && slot.RewiredPlayer == keyboardPlayer)
                {
                    slot.KeyboardAssigned = false;
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Runs the same scan with IsUnassignedOrLocal as the filter and clears KeyboardAssigned on the
    /// first match.
    /// </summary>
    public static void SetKeyboardAssignedToOfflinePlayer(bool enabled)
    {
        if (!ReInput.isReady)
        {
            return;
        }
        ReInput.controllers.Keyboard.enabled = enabled;
        if (enabled)
        {
            Player keyboardPlayer = ReInput.players.GetPlayer(0);
            for (int i = 0; i < GlobalVariables.Instance.PlayerSlots.Count; i++)
            {
                PlayerSlot slot = GlobalVariables.Instance.PlayerSlots[i];
                if (slot != null && slot.IsUnassignedOrLocal() && slot.RewiredPlayer == keyboardPlayer)
                {
                    slot.KeyboardAssigned = false;
                    return;
                }
            }
        }
    }

    public StrikeCore.PlayerStats Stats
    {
        get
        {
            // PlayerIndex must be a valid index into PlayerStatsRegistry.AllStats, or the lookup
            // throws.
            return PlayerStatsRegistry.AllStats[PlayerIndex];
        }
    }

    public StrikeCore.ControllerType ControllerKind
    {
        get
        {
            // Peer is dereferenced with no null check.
            return Peer.controllerType.GetControllerType;
        }
    }

    /// <summary>
    /// A slot with a Rewired player counts as occupied. Without one, the result is true only for a
    /// non-null remote peer, so a null Peer gives false.
    /// </summary>
    public bool HasPlayer
    {
        get
        {
            if (RewiredPlayer == null)
            {
                return Peer?.isRemotePlayer ?? false;
            }
            return true;
        }
    }

    public bool IsRemote
    {
        get
        {
            return Peer.isRemotePlayer;
        }
    }

    public bool IsRemoteConnection()
    {
        return Peer.isRemotePlayer;
    }

    public bool IsAssignedOrRemote()
    {
        if (RewiredPlayer == null)
        {
            return Peer?.isRemotePlayer ?? false;
        }
        return true;
    }

    public bool IsRemoteSession()
    {
        return Peer.isRemotePlayer;
    }

    public bool IsUnassignedOrLocal()
    {
        if (RewiredPlayer == null)
        {
            // Unlike IsAssignedOrRemote, a null Peer falls through to true here. A non-null peer
            // returns its own remote flag, and any Rewired player makes the result false.
            return Peer?.isRemotePlayer ?? true;
        }
        return false;
    }

    public void ReleasePlayer()
    {
        // isPlaying is cleared while the reference still exists, so this throws if RewiredPlayer
        // is already null.
        RewiredPlayer.isPlaying = false;
        RewiredPlayer = null;
    }

    public bool AllButtonMapsBound()
    {
        // The remote check comes first, so a remote slot returns before RewiredPlayer is
        // dereferenced.
        if (IsRemote)
        {
            return false;
        }
        ActionElementMap first = RewiredPlayer.controllers.maps.GetFirstButtonMapWithAction(ControllerType.Joystick, 40, true);
        ActionElementMap second = RewiredPlayer.controllers.maps.GetFirstButtonMapWithAction(ControllerType.Joystick, 41, true);
        ActionElementMap third = RewiredPlayer.controllers.maps.GetFirstButtonMapWithAction(ControllerType.Joystick, 42, true);
        ActionElementMap fourth = RewiredPlayer.controllers.maps.GetFirstButtonMapWithAction(ControllerType.Joystick, 43, true);
        // True only when each of action ids 40 to 43 has a joystick button map and the peer's
        // InputProfile casts to -1.
        return first != null && second != null && third != null && fourth != null && (int)Peer.InputProfile == -1;
    }
}

public static class PlayerSlotExtensions
{
    public static bool IsBot(this PlayerSlot slot)
    {
        // Peer must be non-null, and isBot is cast to bool.
        return (bool)slot.Peer.isBot;
    }
}
