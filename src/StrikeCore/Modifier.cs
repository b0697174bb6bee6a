using System;

namespace StrikeCore
{
	/// <summary>
	/// Gameplay modifiers a player has on, as bits; kept with a score as its flags.
	/// </summary>
	[Flags]
	public enum Modifier : uint
	{
		/// <summary>
		/// The chart is played as written, with no modifier that changes its notes.
		/// </summary>
		NoModChart = 1
	}
}
