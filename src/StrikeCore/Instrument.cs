namespace StrikeCore
{
	/// <summary>
	/// The instrument a player plays or a chart is for, named as the chart's instrument types are.
	/// Skip (-1) is no instrument: no chart, or none chosen.
	/// </summary>
	public enum Instrument
	{
		Skip = -1,
		Guitar,
		GuitarCoop,
		Bass,
		Rhythm,
		Keys,
		Drums,
		ProDrums,
		GHLGuitar,
		GHLBass,
		GHLRhythm,
		GHLGuitarCoop
	}
}
