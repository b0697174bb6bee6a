/*
 * Watches local players' controller input for registered button sequences and calls each
 * sequence's handler once it is entered in full. Cheats live in a list whose positions serve as
 * handles: removing a cheat empties its slot, and registering fills the first empty slot. Each
 * frame, Update checks every local player against every enabled cheat that is not already being
 * watched. When a sequence's first key is pressed, Update starts WatchSequence, which follows the
 * remaining keys and gives up on any wrong button.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Rewired;
using UnityEngine;

public class CheatManager : MonoBehaviour {

    public static CheatManager Instance;
    [SerializeField]
    private List<CheatEntry> cheats;

    /// <summary>
    /// If a second instance awakes, only its component is destroyed, so the first instance stays in
    /// Instance.
    /// </summary>
    void Awake() {
        if (Instance != null) {
            Destroy(this);
            return;
        }
        // Any serialized entries are discarded, and all cheats come from RegisterCheat.
        cheats = new List<CheatEntry>();
        Instance = this;
        DontDestroyOnLoad(this);
    }

    public delegate void CheatActivatedHandler(int playerIndex);

    /// <summary>
    /// Player set to null lets any local player trigger the cheat. IsRunning is kept per cheat
    /// rather than per player, so while one player enters a sequence, no other player can start it.
    /// </summary>
    private class CheatEntry {
        public String                 Name;
        public CheatActivatedHandler  OnActivated;
        public int[]                  Keys;
        public bool                   IsEnabled;
        public PlayerSlot             Player;
        public List<Coroutine>        Coroutines = new List<Coroutine>();
        public bool                   IsRunning;
        public int Index;

        public void ClearCoroutine(int coIndex) {
            Coroutines[coIndex] = null;
            IsRunning = false;
        }
    }

    public int RegisterCheat(String name, int[] keys, CheatActivatedHandler onActivated, PlayerSlot player = null, bool isEnabled = true) {
        // For slots [A, null, C], the new entry takes index 1; with no empty slot it is appended
        // at index Count.
        int index = cheats.IndexOf(null);
        CheatEntry entry = new CheatEntry {
            Name = name,
            OnActivated = onActivated,
            Keys = keys,
            IsEnabled = isEnabled,
            Player = player
        };

        if (index == -1) {
            index = cheats.Count;
            entry.Index = index;
            cheats.Add(entry);
        } else {
            entry.Index = index;
            cheats[index] = entry;
        }

        return index;
    }

    public void RemoveCheatSlot(int index) {
        if (cheats == null || index >= cheats.Count || cheats[index] == null) return;
        foreach (Coroutine coroutine in cheats[index].Coroutines) {
            if (coroutine != null) StopCoroutine(coroutine);
        }
        // The slot is emptied, not removed, so indices returned for later entries stay valid and
        // RegisterCheat reuses it.
        cheats[index] = null;
    }

    public void RemoveCheatEntry(int index) {
        if (cheats == null || index >= cheats.Count || cheats[index] == null) return;
        foreach (Coroutine coroutine in cheats[index].Coroutines) {
            if (coroutine != null) StopCoroutine(coroutine);
        }
        cheats[index] = null;
    }

    void Update() {
        foreach (PlayerSlot slot in GlobalVariables.Instance.PlayerSlots) {
            if (!slot.HasPlayer) continue;
            // Remote peers are skipped, so only local players' Rewired input is read.
            if (slot.Peer != null && slot.Peer.isRemotePlayer) continue;
            foreach (CheatEntry cheat in cheats) {
                if (cheat == null) continue;
                if (cheat.Player != null && slot.PlayerIndex != cheat.Player.PlayerIndex) continue;
                if (!cheat.IsEnabled || cheat.IsRunning || !slot.RewiredPlayer.GetButtonDown(cheat.Keys[0])) continue;
                cheat.IsRunning = true;
                // The coroutine's slot is added before it starts, because a one-key sequence ends
                // (and clears its slot) within StartCoroutine. The list keeps growing, with
                // finished slots set to null.
                cheat.Coroutines.Add(null);
                cheat.Coroutines[cheat.Coroutines.Count - 1] = StartCoroutine(WatchSequence(slot, cheat, cheat.Coroutines.Count - 1));
            }
        }
    }

    public void DeleteCheat(int index) {
        if (cheats == null || index > cheats.Count - 1 || cheats[index] == null) return;
        foreach (Coroutine coroutine in cheats[index].Coroutines) {
            if (coroutine != null) StopCoroutine(coroutine);
        }
        cheats[index] = null;
    }

    IEnumerator WatchSequence(PlayerSlot player, CheatEntry cheat, int coIndex) {
        int step = 0;
        while (true) {
            // The first pass runs in the same frame as the press in Update, so Keys[0] matches
            // again and step becomes 1. For keys {3,5}, pressing 5 next activates the cheat, while
            // pressing 4 or 3 aborts it.
            if (player.RewiredPlayer.GetButtonDown(cheat.Keys[step])) {
                ++step;
                if (step == cheat.Keys.Length) {
                    cheat.OnActivated(player.PlayerIndex);
                    // This also resets IsRunning, so Update can start a fresh watch on a later
                    // frame.
                    cheat.ClearCoroutine(coIndex);
                    yield break;
                }
            } else if (player.RewiredPlayer.GetAnyButtonDown()) {
                cheat.ClearCoroutine(coIndex);
                yield break;
            }
            yield return null;
        }
    }

    public void SetCheatEnabled(int index, bool enabled) {
        // The index must refer to a registered cheat whose slot has not been emptied.
        cheats[index].IsEnabled = enabled;
    }
}
