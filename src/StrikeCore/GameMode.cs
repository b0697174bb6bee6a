namespace StrikeCore
{
	/// <summary>
	/// How a song is played: quickplay (Challenge, Strike and Default are its names in the menus, the
	/// server list and the online game) or versus (QuickPlayOnline, VS); TRAINING is never chosen.
	/// </summary>
	public enum GameMode
	{
		Default,
		Challenge = Default,
		Strike = Default,
		VS,
		QuickPlayOnline = VS,
		TRAINING
	}
}
