// Stands in for the BASSmix add-on of the BASS audio library (ManagedBass `BassMix`): mixer streams that pull their decoding sources along as they play.
using System;

public static class BassMix
{
	public static Version GetVersion()
	{
		return new Version(2, 4, 12, 0);
	}

	/// <summary>A mixer stream; it has no end of its own and its position counts what it has played.</summary>
	public static int CreateMixerStream(int Frequency, int Channels, StreamFlags Flags)
	{
		if (!Bass.IsInitialized)
		{
			return Bass.Fail(Errors.Init, 0);
		}
		if (Frequency <= 0 || Channels <= 0)
		{
			return Bass.Fail(Errors.IllegalParameter, 0);
		}
		return Bass.AddChannel(BassChannelKind.Mixer, Flags, Frequency, Channels, -1).Handle;
	}

	/// <summary>Plugs a decoding channel into a mixer; a channel feeds one mixer at a time.</summary>
	public static bool MixerAddChannel(int Handle, int Channel, StreamFlags Flags)
	{
		BassChannel mixer = Bass.Lookup(Handle);
		BassChannel source = Bass.Lookup(Channel);
		if (mixer == null || mixer.Kind != BassChannelKind.Mixer || source == null)
		{
			return Bass.Fail(Errors.Handle);
		}
		if (!source.IsDecode)
		{
			return Bass.Fail(Errors.Decode);
		}
		if (source.Mixer != null)
		{
			return Bass.Fail(Errors.Already);
		}
		Bass.Tick(false);
		source.Mixer = mixer;
		mixer.Sources.Add(source);
		return Bass.Succeed();
	}

	/// <summary>Moves a mixer's source to a position.</summary>
	public static bool ChannelSetPosition(int Handle, long Position, PositionMode Mode = PositionMode.Bytes)
	{
		BassChannel source = Bass.Lookup(Handle);
		if (source == null || source.Mixer == null)
		{
			return Bass.Fail(Errors.Handle);
		}
		return Bass.ChannelSetPosition(Handle, Position, Mode);
	}
}
