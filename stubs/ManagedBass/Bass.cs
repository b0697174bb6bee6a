// Stands in for the BASS audio library's managed wrapper (ManagedBass `Bass`, with its older BASS_* names): no sound reaches a device, but devices, streams read from their files, channels that play on the engine's clock, attributes and slides, syncs, effects, samples and plugins keep their real state.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

public static class Bass
{
	/// <summary>The devices the stand-in offers: 0 plays nothing, 1 is the default output.</summary>
	private const int DeviceCount = 2;

	/// <summary>Plugins the stand-in carries built in, by the file name they are loaded under.</summary>
	private static readonly string[] KnownPlugins = { "bassopus" };

	private static readonly Dictionary<int, BassChannel> channels = new Dictionary<int, BassChannel>();

	private static readonly Dictionary<int, BassSample> samples = new Dictionary<int, BassSample>();

	private static readonly Dictionary<int, BassSync> syncs = new Dictionary<int, BassSync>();

	private static readonly Dictionary<int, BassEffect> effects = new Dictionary<int, BassEffect>();

	private static readonly Dictionary<int, string> plugins = new Dictionary<int, string>();

	private static readonly List<BassPendingSync> pending = new List<BassPendingSync>();

	private static bool initialized;

	private static int device = -1;

	private static Errors lastError;

	private static int nextHandle = 0x10000;

	private static double lastClock = double.NaN;

	private static bool delivering;

	private static UnityEngine.GameObject updater;

	// ---- library, device and configuration

	public static Version GetVersion()
	{
		return new Version(2, 4, 17, 0);
	}

	public static Errors LastError()
	{
		return lastError;
	}

	public static bool GetErrorInfo(int code, ref ErrorInfo info)
	{
		info.Message = Describe((Errors)code);
		return Succeed();
	}

	public static bool Init(int Device = -1, int Frequency = 44100, DeviceInitFlags Flags = DeviceInitFlags.Default, IntPtr Win = default, IntPtr ClsID = default)
	{
		// -1 is the default device.
		int index = Device == -1 ? 1 : Device;
		if (index < 0 || index >= DeviceCount)
		{
			return Fail(Errors.Device);
		}
		if (initialized)
		{
			return Fail(Errors.Already);
		}
		if (Frequency <= 0)
		{
			return Fail(Errors.IllegalParameter);
		}
		initialized = true;
		device = index;
		lastClock = UnityEngine.Time.realtimeSinceStartup;
		EnsureUpdater();
		return Succeed();
	}

	public static bool Free()
	{
		if (!initialized)
		{
			return Fail(Errors.Init);
		}
		foreach (int sample in samples.Keys.ToArray())
		{
			SampleFree(sample);
		}
		foreach (BassChannel channel in channels.Values.ToArray())
		{
			Remove(channel);
		}
		pending.Clear();
		initialized = false;
		device = -1;
		UnityEngine.GameObject hook = updater;
		updater = null;
		if (hook != null)
		{
			UnityEngine.Object.Destroy(hook);
		}
		return Succeed();
	}

	/// <summary>
	/// The engine's objects have all gone (the game quit, or a test reset the engine): the library
	/// is as a new process finds it, uninitialised and with no plugins.
	/// </summary>
	internal static void EngineEnded(UnityEngine.GameObject hook)
	{
		if (!ReferenceEquals(hook, updater))
		{
			return;
		}
		updater = null;
		if (initialized)
		{
			Free();
		}
		plugins.Clear();
	}

	/// <summary>Fills in the device in use; its index is -1 while none is initialised.</summary>
	public static bool GetDeviceInfo(ref DeviceInfo info)
	{
		info.Index = device;
		return initialized ? Succeed() : Fail(Errors.Init);
	}

	public static bool Configure(Configuration option, bool value)
	{
		return Configure(option, value ? 1 : 0);
	}

	/// <summary>No sound is made, so a setting only has to be valid.</summary>
	public static bool Configure(Configuration option, int value)
	{
		if ((option == Configuration.GlobalStreamVolume || option == Configuration.GlobalSampleVolume) && (value < 0 || value > 10000))
		{
			return Fail(Errors.IllegalParameter);
		}
		return Succeed();
	}

	/// <summary>The output device's buffer, in milliseconds.</summary>
	public static bool SetDeviceBufferLength(int milliseconds)
	{
		return Configure(Configuration.DeviceBufferLength, milliseconds);
	}

	/// <summary>The playback buffer of each stream, in milliseconds.</summary>
	public static bool SetPlaybackBufferLength(int milliseconds)
	{
		return Configure(Configuration.PlaybackBufferLength, milliseconds);
	}

	/// <summary>How often the playback buffers are refilled, in milliseconds.</summary>
	public static bool SetUpdatePeriod(int milliseconds)
	{
		return Configure(Configuration.UpdatePeriod, milliseconds);
	}

	public static int PluginLoad(string file)
	{
		string name = Path.GetFileNameWithoutExtension(file ?? "");
		if (name.StartsWith("lib", StringComparison.Ordinal))
		{
			name = name.Substring(3);
		}
		if (!KnownPlugins.Contains(name))
		{
			return Fail(Errors.FileOpen, 0);
		}
		if (plugins.ContainsValue(name))
		{
			return Fail(Errors.Already, 0);
		}
		int handle = NewHandle();
		plugins[handle] = name;
		Succeed();
		return handle;
	}

	/// <summary>Unloads a plugin; 0 unloads them all.</summary>
	public static bool PluginFree(int handle)
	{
		if (handle == 0)
		{
			plugins.Clear();
			return Succeed();
		}
		return plugins.Remove(handle) ? Succeed() : Fail(Errors.Handle);
	}

	// ---- streams

	public static int CreateStream(string File, long Offset = 0, long Length = 0, StreamFlags Flags = StreamFlags.Default)
	{
		if (!initialized)
		{
			return Fail(Errors.Init, 0);
		}
		if (string.IsNullOrEmpty(File) || !System.IO.File.Exists(File))
		{
			return Fail(Errors.FileOpen, 0);
		}
		using (var stream = new FileStream(File, FileMode.Open, FileAccess.Read, FileShare.Read))
		{
			if (Offset == 0 && Length == 0)
			{
				return OpenStream(stream, Flags);
			}
			stream.Position = Offset;
			byte[] data = new byte[Length > 0 ? Length : stream.Length - Offset];
			int read = stream.Read(data, 0, data.Length);
			return OpenStream(new MemoryStream(data, 0, read), Flags);
		}
	}

	/// <summary>A stream over audio file data in memory, which must stay there while the stream lives.</summary>
	public static unsafe int CreateStream(IntPtr Memory, long Offset, long Length, StreamFlags Flags)
	{
		if (!initialized)
		{
			return Fail(Errors.Init, 0);
		}
		if (Memory == IntPtr.Zero || Length <= 0)
		{
			return Fail(Errors.IllegalParameter, 0);
		}
		using (var stream = new UnmanagedMemoryStream((byte*)Memory + Offset, Length))
		{
			return OpenStream(stream, Flags);
		}
	}

	/// <summary>A user stream: its procedure is asked for the sample data as the stream plays.</summary>
	public static int BASS_StreamCreate(int freq, int chans, StreamFlags flags, PcmReadHandler proc, IntPtr user)
	{
		if (!initialized)
		{
			return Fail(Errors.Init, 0);
		}
		if (freq <= 0 || chans <= 0 || proc == null)
		{
			return Fail(Errors.IllegalParameter, 0);
		}
		BassChannel channel = AddChannel(BassChannelKind.User, flags, freq, chans, -1);
		channel.Procedure = proc;
		channel.User = user;
		return channel.Handle;
	}

	public static bool StreamFree(int Handle)
	{
		BassChannel channel = Lookup(Handle);
		if (channel == null || channel.Kind == BassChannelKind.Sample)
		{
			return Fail(Errors.Handle);
		}
		Remove(channel);
		return Succeed();
	}

	public static bool BASS_StreamFree(int handle)
	{
		return StreamFree(handle);
	}

	// ---- playback

	public static bool ChannelPlay(int Handle, bool Restart = false)
	{
		BassChannel channel = PlayableChannel(Handle);
		if (channel == null)
		{
			return false;
		}
		// A channel that has reached its end plays again from the start.
		bool ended = channel.Duration >= 0 && channel.PositionSeconds >= channel.Duration;
		if (Restart || ended)
		{
			SetPositionSeconds(channel, 0);
		}
		if (channel.State != PlaybackState.Playing)
		{
			channel.StartedAt = UnityEngine.Time.realtimeSinceStartup;
		}
		channel.State = PlaybackState.Playing;
		EnsureUpdater();
		return Succeed();
	}

	public static bool BASS_ChannelPlay(int handle, bool restart)
	{
		return ChannelPlay(handle, restart);
	}

	public static bool ChannelPause(int Handle)
	{
		BassChannel channel = PlayableChannel(Handle);
		if (channel == null)
		{
			return false;
		}
		if (channel.State != PlaybackState.Playing)
		{
			return Fail(Errors.NotPlaying);
		}
		channel.State = PlaybackState.Paused;
		return Succeed();
	}

	/// <summary>Stops a channel. A decoding channel then has no more data until it is repositioned.</summary>
	public static bool ChannelStop(int Handle)
	{
		BassChannel channel = Lookup(Handle);
		if (channel == null)
		{
			return Fail(Errors.Handle);
		}
		Tick(false);
		channel.State = PlaybackState.Stopped;
		return Succeed();
	}

	public static bool BASS_ChannelStop(int handle)
	{
		return ChannelStop(handle);
	}

	public static PlaybackState ChannelIsActive(int Handle)
	{
		BassChannel channel = Lookup(Handle);
		if (channel == null)
		{
			return Fail(Errors.Handle, PlaybackState.Stopped);
		}
		Tick(false);
		Succeed();
		return channel.State;
	}

	// ---- position and length

	public static long ChannelGetLength(int Handle, PositionMode Mode = PositionMode.Bytes)
	{
		BassChannel channel = Lookup(Handle);
		if (channel == null)
		{
			return Fail(Errors.Handle, -1L);
		}
		long frames = channel.Kind == BassChannelKind.Tempo ? channel.Source.Frames : channel.Frames;
		if (frames < 0)
		{
			return Fail(Errors.NotAvailable, -1L);
		}
		Succeed();
		return frames * channel.BlockAlign;
	}

	public static long ChannelGetPosition(int Handle, PositionMode Mode = PositionMode.Bytes)
	{
		BassChannel channel = Lookup(Handle);
		if (channel == null)
		{
			return Fail(Errors.Handle, -1L);
		}
		Tick(false);
		Succeed();
		return channel.SecondsToBytes(channel.PositionSeconds);
	}

	public static long BASS_ChannelGetPosition(int handle, PositionMode mode)
	{
		return ChannelGetPosition(handle, mode);
	}

	public static bool ChannelSetPosition(int Handle, long Position, PositionMode Mode = PositionMode.Bytes)
	{
		BassChannel channel = Lookup(Handle);
		if (channel == null)
		{
			return Fail(Errors.Handle);
		}
		if (channel.Kind == BassChannelKind.User)
		{
			return Fail(Errors.NotAvailable);
		}
		Tick(false);
		long length = ChannelGetLength(Handle, Mode);
		if (Position < 0 || (length >= 0 && Position > length))
		{
			return Fail(Errors.Position);
		}
		SetPositionSeconds(channel, channel.BytesToSeconds(Position));
		return Succeed();
	}

	public static long ChannelSeconds2Bytes(int Handle, double Position)
	{
		BassChannel channel = Lookup(Handle);
		if (channel == null)
		{
			return Fail(Errors.Handle, -1L);
		}
		Succeed();
		return channel.SecondsToBytes(Position);
	}

	public static double ChannelBytes2Seconds(int Handle, long Position)
	{
		BassChannel channel = Lookup(Handle);
		if (channel == null || Position < 0)
		{
			return Fail(channel == null ? Errors.Handle : Errors.IllegalParameter, -1d);
		}
		Succeed();
		return channel.BytesToSeconds(Position);
	}

	public static double BASS_ChannelBytes2Seconds(int handle, long pos)
	{
		return ChannelBytes2Seconds(handle, pos);
	}

	public static BASS_CHANNELINFO ChannelGetInfo(int Handle)
	{
		BassChannel channel = Lookup(Handle);
		if (channel == null)
		{
			return Fail(Errors.Handle, default(BASS_CHANNELINFO));
		}
		Succeed();
		return new BASS_CHANNELINFO { Frequency = channel.Frequency };
	}

	// ---- attributes

	public static bool ChannelSetAttribute(int Handle, ChannelAttribute Attribute, float Value)
	{
		BassChannel channel = AttributeChannel(Handle, Attribute);
		if (channel == null)
		{
			return false;
		}
		// Tempo is a percentage change, from -95 to +5000.
		if (Attribute == ChannelAttribute.Tempo && (Value < -95f || Value > 5000f))
		{
			return Fail(Errors.IllegalParameter);
		}
		channel.Slides.RemoveAll(slide => slide.Attribute == Attribute);
		channel.Attributes[Attribute] = Value;
		return Succeed();
	}

	public static bool BASS_ChannelSetAttribute(int handle, ChannelAttribute attrib, float value)
	{
		return ChannelSetAttribute(handle, attrib, value);
	}

	public static bool ChannelGetAttribute(int Handle, ChannelAttribute Attribute, out float Value)
	{
		Value = 0f;
		BassChannel channel = AttributeChannel(Handle, Attribute);
		if (channel == null)
		{
			return false;
		}
		Value = channel.GetAttribute(Attribute);
		return Succeed();
	}

	/// <summary>
	/// Slides an attribute to a value over the time in milliseconds; a Slide sync fires when it
	/// is done.
	/// </summary>
	public static bool ChannelSlideAttribute(int Handle, ChannelAttribute Attribute, float Value, int Time, bool Logarithmic = false)
	{
		BassChannel channel = AttributeChannel(Handle, Attribute);
		if (channel == null)
		{
			return false;
		}
		channel.Slides.RemoveAll(slide => slide.Attribute == Attribute);
		channel.Slides.Add(new BassSlide
		{
			Attribute = Attribute,
			From = channel.GetAttribute(Attribute),
			To = Value,
			Duration = Math.Max(0, Time) / 1000.0,
		});
		EnsureUpdater();
		return Succeed();
	}

	// ---- syncs

	/// <summary>
	/// A sync on a channel: Slide fires when an attribute slide ends (its data is the attribute; a
	/// nonzero Parameter picks one attribute). Syncs are delivered on the next frame, as the
	/// library's sync thread would.
	/// </summary>
	public static int ChannelSetSync(int Handle, SyncFlags Type, long Parameter, PcmReadCallback Procedure, IntPtr User = default)
	{
		BassChannel channel = Lookup(Handle);
		if (channel == null)
		{
			return Fail(Errors.Handle, 0);
		}
		if (Type != SyncFlags.Slide)
		{
			return Fail(Errors.IllegalType, 0);
		}
		var sync = new BassSync { Handle = NewHandle(), Channel = channel, Parameter = Parameter, Procedure = Procedure, User = User };
		channel.Syncs.Add(sync);
		syncs[sync.Handle] = sync;
		EnsureUpdater();
		Succeed();
		return sync.Handle;
	}

	public static bool ChannelRemoveSync(int Handle, int Sync)
	{
		if (!syncs.TryGetValue(Sync, out BassSync sync) || sync.Channel.Handle != Handle)
		{
			return Fail(Errors.Handle);
		}
		RemoveSync(sync);
		return Succeed();
	}

	// ---- effects

	public static int ChannelSetFX(int Handle, EffectType Type, int Priority)
	{
		BassChannel channel = Lookup(Handle);
		if (channel == null)
		{
			return Fail(Errors.Handle, 0);
		}
		if (Type != EffectType.PitchShift)
		{
			return Fail(Errors.IllegalType, 0);
		}
		var effect = new BassEffect { Handle = NewHandle(), Channel = channel };
		effects[effect.Handle] = effect;
		channel.Effects.Add(effect.Handle);
		Succeed();
		return effect.Handle;
	}

	public static bool ChannelRemoveFX(int Handle, int FX)
	{
		if (!effects.TryGetValue(FX, out BassEffect effect) || effect.Channel.Handle != Handle)
		{
			return Fail(Errors.Handle);
		}
		effects.Remove(FX);
		effect.Channel.Effects.Remove(FX);
		return Succeed();
	}

	public static bool FXSetParameters(int Handle, PitchShiftParameters Parameters)
	{
		if (!effects.ContainsKey(Handle))
		{
			return Fail(Errors.Handle);
		}
		// No sound is made, so the parameters only have to be valid: the pitch factor must be
		// positive, the FFT size a power of two from 4 to 4096 and the oversampling at least 4.
		int fft = Parameters.lFFTsize;
		if (!(Parameters.fPitchShift > 0f) || fft < 4 || fft > 4096 || (fft & (fft - 1)) != 0 || Parameters.lOsamp < 4)
		{
			return Fail(Errors.IllegalParameter);
		}
		return Succeed();
	}

	// ---- samples

	public static int SampleLoad(string File, long Offset, int Length, int MaxNoOfPlaybacks, StreamFlags Flags)
	{
		if (!initialized)
		{
			return Fail(Errors.Init, 0);
		}
		if (MaxNoOfPlaybacks < 1 || MaxNoOfPlaybacks > 65535)
		{
			return Fail(Errors.IllegalParameter, 0);
		}
		if (string.IsNullOrEmpty(File) || !System.IO.File.Exists(File))
		{
			return Fail(Errors.FileOpen, 0);
		}
		byte[] data = System.IO.File.ReadAllBytes(File);
		long available = Math.Max(0, data.Length - Offset);
		int count = (int)(Length > 0 ? Math.Min(Length, available) : available);
		Errors error = BassAudioFile.Read(new MemoryStream(data, (int)Math.Min(Offset, data.Length), count), HasPlugin("bassopus"), out BassAudioFile file);
		if (error != Errors.OK)
		{
			return Fail(error, 0);
		}
		var sample = new BassSample { Handle = NewHandle(), File = file, Flags = Flags, Max = MaxNoOfPlaybacks };
		samples[sample.Handle] = sample;
		Succeed();
		return sample.Handle;
	}

	/// <summary>
	/// A channel to play the sample on. When all its playbacks are in use, the one that has been
	/// playing longest is taken over, or with OnlyNew the call fails.
	/// </summary>
	public static int SampleGetChannel(int Sample, bool OnlyNew = false)
	{
		if (!samples.TryGetValue(Sample, out BassSample sample))
		{
			return Fail(Errors.Handle, 0);
		}
		Tick(false);
		if (sample.Channels.Count >= sample.Max)
		{
			BassChannel free = sample.Channels.FirstOrDefault(c => c.State != PlaybackState.Playing);
			if (free == null && OnlyNew)
			{
				return Fail(Errors.NoChannel, 0);
			}
			Remove(free ?? sample.Channels.OrderBy(c => c.StartedAt).First());
		}
		BassChannel channel = AddChannel(BassChannelKind.Sample, sample.Flags & ~StreamFlags.Decode, sample.File.Frequency, sample.File.Channels, sample.File.Frames);
		channel.Sample = sample;
		sample.Channels.Add(channel);
		return channel.Handle;
	}

	public static int[] SampleGetChannels(int Handle)
	{
		if (!samples.TryGetValue(Handle, out BassSample sample))
		{
			return Fail(Errors.Handle, (int[])null);
		}
		Succeed();
		return sample.Channels.Select(c => c.Handle).ToArray();
	}

	public static bool SampleFree(int Handle)
	{
		if (!samples.TryGetValue(Handle, out BassSample sample))
		{
			return Fail(Errors.Handle);
		}
		foreach (BassChannel channel in sample.Channels.ToArray())
		{
			Remove(channel);
		}
		samples.Remove(Handle);
		return Succeed();
	}

	// ---- the stand-in's own workings, shared with BassMix and BassFx

	internal static bool IsInitialized => initialized;

	internal static BassChannel Lookup(int handle)
	{
		channels.TryGetValue(handle, out BassChannel channel);
		return channel;
	}

	internal static BassChannel AddChannel(BassChannelKind kind, StreamFlags flags, int frequency, int chans, long frames)
	{
		Tick(false);
		var channel = new BassChannel { Handle = NewHandle(), Kind = kind, Flags = flags, Frequency = frequency, Chans = chans, Frames = frames };
		// A decoding channel is active while it has data; any other waits to be played.
		channel.State = channel.IsDecode ? PlaybackState.Playing : PlaybackState.Stopped;
		channels[channel.Handle] = channel;
		Succeed();
		return channel;
	}

	internal static bool Succeed()
	{
		lastError = Errors.OK;
		return true;
	}

	internal static bool Fail(Errors error)
	{
		lastError = error;
		return false;
	}

	internal static T Fail<T>(Errors error, T result)
	{
		lastError = error;
		return result;
	}

	internal static void SetPositionSeconds(BassChannel channel, double seconds)
	{
		if (channel.Kind == BassChannelKind.Tempo)
		{
			SetPositionSeconds(channel.Source, seconds);
			if (channel.Source.State == PlaybackState.Playing && channel.State == PlaybackState.Stopped && channel.IsDecode)
			{
				channel.State = PlaybackState.Playing;
			}
			return;
		}
		channel.Time = seconds;
		// A decoding channel has data again once it is moved back from its end.
		if (channel.IsDecode)
		{
			channel.State = channel.Duration < 0 || seconds < channel.Duration ? PlaybackState.Playing : PlaybackState.Stopped;
		}
	}

	/// <summary>
	/// Moves every playing channel on by the engine time passed since the last call, and the
	/// slides with it. Called on each library call that reads or changes a channel, and once a
	/// frame, which also delivers the syncs that came due.
	/// </summary>
	internal static void Tick(bool deliver)
	{
		double now = UnityEngine.Time.realtimeSinceStartup;
		double passed = double.IsNaN(lastClock) ? 0 : now - lastClock;
		lastClock = now;
		if (passed > 0 && initialized)
		{
			foreach (BassChannel channel in channels.Values.ToArray())
			{
				if (!channel.IsDecode && channel.State == PlaybackState.Playing && channels.ContainsKey(channel.Handle))
				{
					channel.Advance(passed);
				}
			}
			foreach (BassChannel channel in channels.Values.ToArray())
			{
				channel.AdvanceSlides(passed, pending);
			}
		}
		if (deliver && !delivering)
		{
			delivering = true;
			try
			{
				BassPendingSync[] due = pending.ToArray();
				pending.Clear();
				foreach (BassPendingSync item in due)
				{
					if (!syncs.ContainsKey(item.Sync.Handle))
					{
						continue;
					}
					item.Sync.Procedure?.Invoke(item.Sync.Handle, item.Sync.Channel.Handle, item.Data, item.Sync.User);
				}
			}
			finally
			{
				delivering = false;
			}
		}
	}

	/// <summary>A channel that plays on the device, brought up to now; null, with the error set, for an unknown handle or a decoding channel.</summary>
	private static BassChannel PlayableChannel(int handle)
	{
		BassChannel channel = Lookup(handle);
		if (channel == null || channel.IsDecode)
		{
			return Fail(channel == null ? Errors.Handle : Errors.Decode, (BassChannel)null);
		}
		Tick(false);
		return channel;
	}

	/// <summary>A channel that has the attribute, brought up to now; null, with the error set, for an unknown handle or an attribute it lacks.</summary>
	private static BassChannel AttributeChannel(int handle, ChannelAttribute attribute)
	{
		BassChannel channel = Lookup(handle);
		if (channel == null || !channel.SupportsAttribute(attribute))
		{
			return Fail(channel == null ? Errors.Handle : Errors.IllegalType, (BassChannel)null);
		}
		Tick(false);
		return channel;
	}

	private static int NewHandle()
	{
		return nextHandle++;
	}

	private static bool HasPlugin(string name)
	{
		return plugins.ContainsValue(name);
	}

	private static int OpenStream(Stream stream, StreamFlags flags)
	{
		Errors error = BassAudioFile.Read(stream, HasPlugin("bassopus"), out BassAudioFile file);
		if (error != Errors.OK)
		{
			return Fail(error, 0);
		}
		return AddChannel(BassChannelKind.File, flags, file.Frequency, file.Channels, file.Frames).Handle;
	}

	private static void RemoveSync(BassSync sync)
	{
		syncs.Remove(sync.Handle);
		sync.Channel.Syncs.Remove(sync);
	}

	/// <summary>Frees a channel with its syncs and effects; a mixer lets go of its sources, a tempo stream made with FxFreeSource frees its source.</summary>
	private static void Remove(BassChannel channel)
	{
		if (!channels.Remove(channel.Handle))
		{
			return;
		}
		foreach (BassSync sync in channel.Syncs.ToArray())
		{
			RemoveSync(sync);
		}
		foreach (int effect in channel.Effects)
		{
			effects.Remove(effect);
		}
		channel.Effects.Clear();
		foreach (BassChannel source in channel.Sources)
		{
			source.Mixer = null;
		}
		channel.Sources.Clear();
		channel.Mixer?.Sources.Remove(channel);
		channel.Sample?.Channels.Remove(channel);
		if (channel.Kind == BassChannelKind.Tempo && (channel.Flags & StreamFlags.FxFreeSource) != 0)
		{
			Remove(channel.Source);
		}
		channel.Release();
	}

	/// <summary>The frame hook that stands in for the library's update and sync threads.</summary>
	private static void EnsureUpdater()
	{
		if (initialized && updater == null)
		{
			updater = new UnityEngine.GameObject("BASS");
			updater.AddComponent<BassUpdateThread>();
			UnityEngine.Object.DontDestroyOnLoad(updater);
		}
	}

	private static string Describe(Errors error)
	{
		switch (error)
		{
			case Errors.OK: return "All is OK";
			case Errors.FileOpen: return "Can't open the file";
			case Errors.Handle: return "Invalid handle";
			case Errors.Position: return "Invalid position";
			case Errors.Init: return "BASS_Init has not been successfully called";
			case Errors.Already: return "Already initialized/paused/whatever";
			case Errors.NoChannel: return "Can't get a free channel";
			case Errors.IllegalType: return "An illegal type was specified";
			case Errors.IllegalParameter: return "An illegal parameter was specified";
			case Errors.Device: return "Illegal device number";
			case Errors.NotPlaying: return "Not playing";
			case Errors.NotAvailable: return "Requested data/action is not available";
			case Errors.Decode: return "The channel is/isn't a decoding channel";
			case Errors.FileFormat: return "Unsupported file format";
		}
		return "Some other mystery problem";
	}
}

/// <summary>Runs the library's clock and delivers its syncs once a frame.</summary>
internal sealed class BassUpdateThread : UnityEngine.MonoBehaviour
{
	private void Update()
	{
		Bass.Tick(true);
	}

	private void OnDestroy()
	{
		Bass.EngineEnded(gameObject);
	}
}
