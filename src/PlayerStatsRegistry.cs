using StrikeCore;

/// <summary>
/// The results of each of the four seats, indexed as GlobalVariables' player slots are.
/// </summary>
public static class PlayerStatsRegistry
{
	public static readonly PlayerStats[] AllStats = { new PlayerStats(), new PlayerStats(), new PlayerStats(), new PlayerStats() };

	/// <summary>
	/// Another player's final results, from the room's server.
	/// </summary>
	public static void ApplyRemoteStats(SongDataPacket packet)
	{
		if (packet.PlayerIndex >= 0 && packet.PlayerIndex < AllStats.Length && packet.PlayerStats != null)
		{
			AllStats[packet.PlayerIndex] = packet.PlayerStats;
		}
	}
}
