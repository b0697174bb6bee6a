/// <summary>
/// Lane arithmetic of the fretted highways.
/// </summary>
public static class FretMath
{
	/// <summary>
	/// The sustain shader's lane of a note lane (5 is the open note): a six-fret guitar's frets
	/// share three columns, a black and a white fret each.
	/// </summary>
	public static int GetLane(int lane, Chart.InstrumentType instrument)
	{
		bool sixFret = instrument == Chart.InstrumentType.GHLGuitar || instrument == Chart.InstrumentType.GHLBass
			|| instrument == Chart.InstrumentType.GHLRhythm || instrument == Chart.InstrumentType.GHLGuitarCoop;
		return sixFret && lane < 5 ? lane % 3 : lane;
	}
}
