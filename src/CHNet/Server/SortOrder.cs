namespace CHNet.Server
{
	/// <summary>
	/// The server list's columns in the order a sort press steps through them; None sorts nothing
	/// and has no icon, so the columns index the icons from 0.
	/// </summary>
	public enum SortOrder
	{
		None = -1,
		Name,
		Joinable,
		Password,
		Players,
		Spectators,
		GameMode
	}
}
