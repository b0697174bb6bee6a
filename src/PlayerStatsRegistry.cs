/// <summary>
/// The stats of each seat, by the seat's PlayerIndex.
/// </summary>
public static class PlayerStatsRegistry
{
	public static readonly StrikeCore.PlayerStats[] AllStats = { new StrikeCore.PlayerStats(), new StrikeCore.PlayerStats(), new StrikeCore.PlayerStats(), new StrikeCore.PlayerStats() };
}
