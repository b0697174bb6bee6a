// Stands in for the structures of the BASS audio library's managed wrapper (ManagedBass): effect parameters, error, device and channel information.

/// <summary>Parameters of the BASS_FX pitch-shift effect.</summary>
public class PitchShiftParameters
{
	/// <summary>Pitch factor: 0.5 is an octave down, 1 no change, 2 an octave up.</summary>
	public float fPitchShift = 1f;

	/// <summary>FFT frame size, a power of two from 4 to 4096.</summary>
	public int lFFTsize = 2048;

	/// <summary>Oversampling factor, at least 4.</summary>
	public int lOsamp = 8;

	public FXChannelFlags lChannel = FXChannelFlags.All;
}

/// <summary>An error code with its description.</summary>
public struct ErrorInfo
{
	public string Message;

	public string GetMessage()
	{
		return Message;
	}
}

/// <summary>An output device: its index in the device list.</summary>
public struct DeviceInfo
{
	public int Index;

	public int GetIndex()
	{
		return Index;
	}
}

/// <summary>The sample format of a channel.</summary>
public struct BASS_CHANNELINFO
{
	public int Frequency;

	public int GetFrequency()
	{
		return Frequency;
	}
}
