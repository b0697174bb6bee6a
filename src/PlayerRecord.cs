using System.IO;
using StrikeCore;

/// <summary>
/// One player's part of the score record: the seat and its player's name, the chart it played and its results, taken as
/// they are when captured.
/// </summary>
internal class PlayerRecord
{
	private byte[] captured;

	public void CaptureFrom(PlayerSlot playerSlot, PlayerStats stats)
	{
		using (MemoryStream data = new MemoryStream())
		{
			using (BinaryWriter writer = new BinaryWriter(data))
			{
				writer.Write(playerSlot.PlayerIndex);
				writer.Write(playerSlot.Peer.playerName.CurrentValue);
				writer.Write((int)playerSlot.Peer.instrument);
				writer.Write((int)playerSlot.Peer.difficulty);
				writer.Write(stats.score);
				writer.Write(stats.stars);
				writer.Write(stats.notesHit);
				writer.Write(stats.notesMissed);
				writer.Write(stats.bestStreak);
				writer.Write(stats.starPowerPhrasesHit);
				writer.Write(stats.starPowerPhrasesTotal);
				writer.Write(stats.soloNotesHit.Count);
				for (int i = 0; i < stats.soloNotesHit.Count; i++)
				{
					writer.Write(stats.soloNotesHit[i]);
					writer.Write(stats.soloNotesTotal[i]);
				}
			}
			captured = data.ToArray();
		}
	}

	public void WriteTo(BinaryWriter writer)
	{
		writer.Write(captured);
	}
}
