/*
 * Pushes the local song library to the server and takes back which songs are available online.
 * BeginSync starts a run in which each Tick sends the next batch of at most 50 songs until all are
 * out. Incoming availability messages fill the songs' flags in order from songOffset, which
 * ResetSync returns to zero. The static counters expose the results to other code.
 */
using System;
using StrikeCore;
using UnityEngine;

public class SongSyncManager
{
    public static SongHash CurrentSongHash;

    private NetworkClient client;

    private OnlineAvailabilityMessage availabilityMessage = new OnlineAvailabilityMessage();

    private int sentSongCount;

    private SongBatchPacket batchPacket = new SongBatchPacket();

    private int songOffset;

    private bool isSyncing;

    public static int OnlineSongCount;

    public static int SongOffsetSnapshot;

    public void BeginSync()
    {
        isSyncing = true;
        CHNetChatBox.PostMessage("beginsongsync", "8EDC4F", true);
    }

    /// <summary>
    /// Each message holds availability flags for the next run of songs, so songOffset carries
    /// across calls; an empty message sets none.
    /// </summary>
    public void UpdateOnlineAvailability()
    {
        client.ReadMessage<OnlineAvailabilityMessage>(availabilityMessage);
        int num = 0;
        availabilityMessage.ResetReader();
        // Stops once as many flags as the message holds have been read, or at the end of the
        // library if the message is longer.
        for (int i = songOffset; i < SongLibrary.SongCount && num < availabilityMessage.Count; i++)
        {
            SongLibrary.AllSongs[i].isAvailableOnline =
                availabilityMessage.ReadNextBool();
            num++;
        }
        // After a 100-flag message from offset 0, the next message starts at song 100.
        songOffset += num;
        SongOffsetSnapshot = songOffset;
        // Counts over the whole library, so flags set by earlier messages are included.
        OnlineSongCount = 0;
        foreach (SongEntry songEntry in SongLibrary.AllSongs)
        {
            if (songEntry.isAvailableOnline)
            {
                OnlineSongCount++;
            }
        }
    }

    public void SendSongHash()
    {
        SongHashPacket hashPacket = new SongHashPacket();
        hashPacket.Hash = CurrentSongHash;
        hashPacket.SongCount = SongLibrary.SongCount;
        NetworkLobbyController.Instance.Send(hashPacket, DeliveryMode.ReliableOrdered,
            0);
    }

    public void SendNextSongBatch()
    {
        if (sentSongCount < SongLibrary.SongCount)
        {
            // With 120 songs and 100 sent, 20 go out; with none sent, 50 do.
            int num = ((SongLibrary.SongCount - sentSongCount <= 50)
                ? (SongLibrary.SongCount - sentSongCount)
                : 50);
            // Never above 50, so the byte cast keeps the value.
            batchPacket.Count = (byte)num;
            batchPacket.Songs =
                SongLibrary.GetSongRange(sentSongCount, num);
            sentSongCount += num;
            NetworkLobbyController.Instance.Send(
                batchPacket, DeliveryMode.ReliableOrdered,
                1);
        }
        // With an empty library this ends the sync on the first tick without sending anything.
        if (sentSongCount == SongLibrary.SongCount)
        {
            isSyncing = false;
        }
    }

    public void Tick()
    {
        if (!isSyncing)
        {
            return;
        }
        SendNextSongBatch();
    }

    public SongSyncManager(NetworkClient client)
    {
        this.client = client;
    }

    public void ResetSync()
    {
        songOffset = 0;
        // The next availability message fills from the first song again.
        SongLibrary.SetOnlineAvailability(false);
    }
}
