namespace StrikeCore
{
	/// <summary>
	/// The kind of controller a player's profile plays with.
	/// </summary>
	public enum ControllerType
	{
		Guitar,
		Drums,
		SixFretGuitar,
		Gamepad
	}
}
