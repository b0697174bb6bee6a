using UnityEngine;

/// <summary>
/// The whammy's bend of the sustain tails, which the note renderers hand to the tail shader: per
/// lane how far its tail is bent (1 is straight), and the wave that runs along bent tails.
/// </summary>
public class SustainProperties
{
	public readonly float[] SustainPropertiesArray = { 1f, 1f, 1f, 1f, 1f, 1f };

	/// <summary>
	/// The wave's phase, which runs on while a tail is bent.
	/// </summary>
	public float SustainOscillations;

	/// <summary>
	/// The wave's height.
	/// </summary>
	public float Magnitude;

	public void SetSustainProperties(int lane, float whammy)
	{
		float bend = Mathf.Clamp01(Mathf.Abs(whammy));
		SustainPropertiesArray[lane] = Mathf.Min(SustainPropertiesArray[lane], 1f - bend);
		Magnitude = bend * 512f;
		SustainOscillations = (SustainOscillations + Time.deltaTime * 512f * bend) % 512f;
	}
}
