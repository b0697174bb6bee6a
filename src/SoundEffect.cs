/// <summary>
/// The game's sound effects, each loaded as a sample by ChannelRegistry from a file named after
/// it. Ids 5 to 8 are the drum hits that the paddle game picks from at random.
/// </summary>
public enum SoundEffect
{
	StarPowerDeployed,
	StarPowerRelease,
	OverStrum1,
	OverStrum2,
	SongFail,
	FreestyleTom1,
	FreestyleTom2,
	FreestyleTom3,
	FreestyleSnare,
	FreestyleCymbal1,
	FreestyleCymbal2,
	FreestyleCymbal3,
	FreestyleKick,
	Beginning,
}
