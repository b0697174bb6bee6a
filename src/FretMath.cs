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
		return GameManager.IsSixFret(instrument) && lane < 5 ? lane % 3 : lane;
	}
}
