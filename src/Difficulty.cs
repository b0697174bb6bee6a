/// <summary>
/// The difficulty of a chart or a player, in the order of the chart's difficulties.
/// </summary>
public enum Difficulty
{
	Expert,
	Hard,
	Medium,
	Easy
}
