namespace StrikeCore
{
	/// <summary>
	/// The rules a session is played by.
	/// </summary>
	public enum GameMode
	{
		Default,
		TRAINING
	}
}
