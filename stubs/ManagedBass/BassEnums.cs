// Stands in for the enums and delegates of the BASS audio library's managed wrapper (ManagedBass), with the older BASS_* names beside the newer ones.
using System;

public enum Errors
{
	OK = 0,
	FileOpen = 2,
	Handle = 5,
	Position = 7,
	Init = 8,
	Already = 14,
	NoChannel = 18,
	IllegalType = 19,
	IllegalParameter = 20,
	Device = 23,
	NotPlaying = 24,
	NotAvailable = 37,
	Decode = 38,
	FileFormat = 41,
}

public enum Configuration
{
	PlaybackBufferLength = 0,
	UpdatePeriod = 1,
	GlobalSampleVolume = 4,
	GlobalStreamVolume = 5,
	FloatDSP = 9,
	UpdateThreads = 24,
	DeviceBufferLength = 27,
	IncludeDefaultDevice = 36,
	AsyncFileBufferLength = 45,
	DevicePeriod = 53,
}

[Flags]
public enum DeviceInitFlags
{
	Default = 0,
	Latency = 0x100,
}

[Flags]
public enum StreamFlags
{
	Default = 0,
	Float = 0x100,
	FxFreeSource = 0x10000,
	Decode = 0x200000,
	BASS_SAMPLE_FLOAT = Float,
}

public enum ChannelAttribute
{
	Volume = 2,
	Tempo = 0x10000,
	TempoPreventClick = 0x10017,
	MixerThreads = 0x15001,
	BASS_ATTRIB_VOL = Volume,
}

public enum PositionMode
{
	Bytes = 0,
	BASS_POS_BYTE = Bytes,
}

public enum PlaybackState
{
	Stopped = 0,
	Playing = 1,
	Paused = 3,
}

public enum SyncFlags
{
	Slide = 5,
}

public enum EffectType
{
	PitchShift = 0x10013,
}

[Flags]
public enum FXChannelFlags
{
	All = -1,
}

/// <summary>A sync callback (SYNCPROC): the sync, its channel, the sync's data and the user value.</summary>
public delegate void PcmReadCallback(int handle, int channel, int data, IntPtr user);

/// <summary>A user stream's sample source (STREAMPROC): writes up to length bytes to buffer and returns how many, with the end flag (0x80000000) when the stream has ended.</summary>
public delegate int PcmReadHandler(int handle, IntPtr buffer, int length, IntPtr user);
