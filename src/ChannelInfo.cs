/// <summary>
/// A sound effect ready to play: its sample handle (0 when the sound is not loaded) and the
/// volume it plays at before the volume settings are applied.
/// </summary>
public struct ChannelInfo
{
	public int Handle;

	public float Volume;
}
