// Stands in for a channel of the BASS audio library (a file or user stream, a mixer, a tempo stream or a sample's channel): its clock, state, attributes, slides, syncs and effects.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

internal enum BassChannelKind
{
	File,
	User,
	Mixer,
	Tempo,
	Sample,
}

internal sealed class BassChannel
{
	public int Handle;

	public BassChannelKind Kind;

	public StreamFlags Flags;

	public int Frequency;

	public int Chans;

	/// <summary>Sample frames of the channel's data; -1 for one without an end (mixers, user streams).</summary>
	public long Frames = -1;

	/// <summary>Seconds played (or decoded) from the start. A tempo stream reports its source's.</summary>
	public double Time;

	/// <summary>Playing, paused or stopped. A decoding channel is Playing while it has data left.</summary>
	public PlaybackState State;

	/// <summary>The mixer this channel feeds, if any.</summary>
	public BassChannel Mixer;

	public readonly List<BassChannel> Sources = new List<BassChannel>();

	/// <summary>A tempo stream's source.</summary>
	public BassChannel Source;

	public BassSample Sample;

	/// <summary>When a sample channel started, to find the one playing longest.</summary>
	public double StartedAt;

	public PcmReadHandler Procedure;

	public IntPtr User;

	private IntPtr buffer;

	private int bufferLength;

	public readonly Dictionary<ChannelAttribute, float> Attributes = new Dictionary<ChannelAttribute, float>();

	public readonly List<BassSlide> Slides = new List<BassSlide>();

	public readonly List<BassSync> Syncs = new List<BassSync>();

	public readonly List<int> Effects = new List<int>();

	public bool IsDecode => (Flags & StreamFlags.Decode) != 0;

	public int BytesPerSample => (Flags & StreamFlags.Float) != 0 ? 4 : 2;

	public int BlockAlign => Chans * BytesPerSample;

	public double Duration => Frames < 0 ? -1 : (double)Frames / Frequency;

	/// <summary>The playback position in seconds: a tempo stream's is its source's.</summary>
	public double PositionSeconds => Kind == BassChannelKind.Tempo ? Source.Time : Time;

	public long SecondsToBytes(double seconds)
	{
		return (long)Math.Floor(seconds * Frequency + 1e-6) * BlockAlign;
	}

	public double BytesToSeconds(long bytes)
	{
		return (double)(bytes / BlockAlign) / Frequency;
	}

	public bool SupportsAttribute(ChannelAttribute attribute)
	{
		switch (attribute)
		{
			case ChannelAttribute.Volume:
				return true;
			case ChannelAttribute.Tempo:
			case ChannelAttribute.TempoPreventClick:
				return Kind == BassChannelKind.Tempo;
			case ChannelAttribute.MixerThreads:
				return Kind == BassChannelKind.Mixer;
		}
		return false;
	}

	public float GetAttribute(ChannelAttribute attribute)
	{
		if (Attributes.TryGetValue(attribute, out float value))
		{
			return value;
		}
		return attribute == ChannelAttribute.Volume || attribute == ChannelAttribute.MixerThreads ? 1f : 0f;
	}

	/// <summary>
	/// Moves the channel on by the given seconds of its own playback: a mixer pulls its sources
	/// along, a tempo stream pulls its source at its tempo, a user stream asks its procedure for
	/// the data.
	/// </summary>
	public void Advance(double seconds)
	{
		double before = PositionSeconds;
		switch (Kind)
		{
			case BassChannelKind.Mixer:
				Time += seconds;
				foreach (BassChannel source in Sources.ToArray())
				{
					if (source.State == PlaybackState.Playing)
					{
						source.Advance(seconds);
					}
				}
				break;

			case BassChannelKind.Tempo:
				// A tempo of +50 (percent) plays the source 1.5 times as fast.
				if (Source.State == PlaybackState.Playing)
				{
					Source.Advance(seconds * (1.0 + GetAttribute(ChannelAttribute.Tempo) / 100.0));
				}
				if (Source.State != PlaybackState.Playing)
				{
					State = PlaybackState.Stopped;
				}
				break;

			case BassChannelKind.User:
				Time += seconds;
				Feed(SecondsToBytes(Time) - SecondsToBytes(before));
				break;

			default:
				Time += seconds;
				if (Frames >= 0 && Time * Frequency + 1e-6 >= Frames)
				{
					Time = Duration;
					State = PlaybackState.Stopped;
				}
				break;
		}
	}

	private void Feed(long bytes)
	{
		while (bytes > 0 && State == PlaybackState.Playing)
		{
			int chunk = (int)Math.Min(bytes, 1 << 16);
			if (bufferLength < chunk)
			{
				if (buffer != IntPtr.Zero)
				{
					Marshal.FreeHGlobal(buffer);
				}
				buffer = Marshal.AllocHGlobal(chunk);
				bufferLength = chunk;
			}
			int written = Procedure(Handle, buffer, chunk, User);
			// The end flag of a STREAMPROC's return value: the stream has no more data.
			if ((written & int.MinValue) != 0)
			{
				State = PlaybackState.Stopped;
			}
			bytes -= chunk;
		}
	}

	/// <summary>The Slide syncs that wait for the attribute (a nonzero parameter picks one) come due, with the attribute as their data.</summary>
	private void AddDue(int attribute, List<BassPendingSync> due)
	{
		foreach (BassSync sync in Syncs)
		{
			if (sync.Parameter == 0 || sync.Parameter == attribute)
			{
				due.Add(new BassPendingSync { Sync = sync, Data = attribute });
			}
		}
	}

	/// <summary>Moves the attribute slides on by real seconds; a finished slide raises the Slide syncs.</summary>
	public void AdvanceSlides(double seconds, List<BassPendingSync> due)
	{
		foreach (BassSlide slide in Slides.ToArray())
		{
			slide.Elapsed += seconds;
			double t = slide.Duration <= 0 ? 1 : Math.Min(1, slide.Elapsed / slide.Duration);
			Attributes[slide.Attribute] = (float)(slide.From + (slide.To - slide.From) * t);
			if (t >= 1)
			{
				Slides.Remove(slide);
				Attributes[slide.Attribute] = slide.To;
				AddDue((int)slide.Attribute, due);
			}
		}
	}

	public void Release()
	{
		if (buffer != IntPtr.Zero)
		{
			Marshal.FreeHGlobal(buffer);
			buffer = IntPtr.Zero;
		}
	}
}

internal sealed class BassSlide
{
	public ChannelAttribute Attribute;

	public float From;

	public float To;

	public double Duration;

	public double Elapsed;
}

internal sealed class BassSync
{
	public int Handle;

	public BassChannel Channel;

	public long Parameter;

	public PcmReadCallback Procedure;

	public IntPtr User;
}

internal struct BassPendingSync
{
	public BassSync Sync;

	public int Data;
}

internal sealed class BassSample
{
	public int Handle;

	public BassAudioFile File;

	public StreamFlags Flags;

	public int Max;

	public readonly List<BassChannel> Channels = new List<BassChannel>();
}

internal sealed class BassEffect
{
	public int Handle;

	public BassChannel Channel;
}
