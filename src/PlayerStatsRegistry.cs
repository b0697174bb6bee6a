using StrikeCore;

/// <summary>
/// The results of each of the four seats, indexed as GlobalVariables' player slots are.
/// </summary>
public static class PlayerStatsRegistry
{
	public static readonly PlayerStats[] AllStats = { new PlayerStats(), new PlayerStats(), new PlayerStats(), new PlayerStats() };
}
