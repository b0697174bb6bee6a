// Stands in for the BASS_FX add-on of the BASS audio library (ManagedBass `BassFx`): tempo streams that play a decoding source faster or slower.
using System;

public static class BassFx
{
	public static Version GetVersion()
	{
		return new Version(2, 4, 12, 6);
	}

	/// <summary>
	/// A tempo stream over a decoding source, in the source's format. Its Tempo attribute is the
	/// change in percent; its position and length are the source's. With FxFreeSource, freeing it
	/// frees the source.
	/// </summary>
	public static int TempoCreate(int Channel, StreamFlags Flags)
	{
		BassChannel source = Bass.Lookup(Channel);
		if (source == null)
		{
			return Bass.Fail(Errors.Handle, 0);
		}
		if (!source.IsDecode)
		{
			return Bass.Fail(Errors.Decode, 0);
		}
		BassChannel tempo = Bass.AddChannel(BassChannelKind.Tempo, Flags | (source.Flags & StreamFlags.Float), source.Frequency, source.Chans, -1);
		tempo.Source = source;
		return tempo.Handle;
	}

	public static int TempoGetSource(int Channel)
	{
		BassChannel tempo = Bass.Lookup(Channel);
		if (tempo == null || tempo.Kind != BassChannelKind.Tempo)
		{
			return Bass.Fail(Errors.Handle, 0);
		}
		Bass.Succeed();
		return tempo.Source.Handle;
	}
}
