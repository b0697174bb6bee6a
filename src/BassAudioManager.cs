/*
 * Plays song audio through the BASS library by loading per-instrument stem streams into one mixer,
 * optionally wrapped in a tempo stream, and also plays short sound effects from registered
 * samples. Loading goes LoadPlugins, then InitializeBass once, then LoadSongStems or PlayPreview
 * for each song; Resume, Pause and SeekTo then drive the mixer. Playback time is the mixer's own
 * position plus positionOffset, since every seek rewinds the mixer to zero and repositions the
 * stems. Pitch-shift effects are tracked per stem in fxHandles and fxInstruments and are offset,
 * suspended and reattached as the tempo changes. Fade-outs end through a native slide sync that
 * carries a GCHandle back to this instance.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using AOT;
using StrikeCore;
using UnityEngine;

public class BassAudioManager : MonoBehaviour
{
	/// <summary>
	/// Indexed like StemFileNames; a null slot means that stem is not loaded.
	/// </summary>
	private ArchiveEntry[] stemEntries;
	/// <summary>
	/// Pitch-shift effect handle per stem, 0 when the stem has no effect attached.
	/// </summary>
	private int[] fxHandles;
	/// <summary>
	/// Instrument whose pitch shift a stem carries, stored as an int; -1 means none. The value
	/// survives suspension so the effect can be reattached.
	/// </summary>
	private int[] fxInstruments;
	[HideInInspector]
	public bool IsLoaded;
	/// <summary>
	/// Set when a seek goes beyond SongLength; it makes Resume do nothing until a later seek lands
	/// inside the song.
	/// </summary>
	private bool seekPastEnd;
	public bool InitFailed;
	[HideInInspector]
	public SongEntry CurrentSong;
	[HideInInspector]
	public bool IsPlaying;
	private bool isPaused;
	private bool isFadingOut;
	public bool WasPlayingOnFocus;
	[HideInInspector]
	public double MaxStemLength;
	[HideInInspector]
	public double SongLength;
	[HideInInspector]
	public float ResumeOffset;
	public static BassAudioManager Instance;
	/// <summary>
	/// Stream with the greatest length among the loaded stems.
	/// </summary>
	private int longestStreamHandle;
	private int mixerHandle;
	/// <summary>
	/// Stays 0 until UpdateTempoEffects first copies fftSize, so until then GetPitchShiftLatency
	/// yields no offset.
	/// </summary>
	private int currentFftSize;
	private int currentOversampling;
	private bool effectsSuspended;
	private bool isEncrypted;
	private bool endSyncRegistered;
	private bool useTempo;
	/// <summary>
	/// Seconds added to the mixer position, because Pause and SeekTo rewind the mixer to byte 0.
	/// </summary>
	private double positionOffset;
	private int fftSize = 2048;
	private int oversampling = 32;
	/// <summary>
	/// Keyed by channel handle; the value is a GCHandle pointer that has to be freed exactly once.
	/// </summary>
	private Dictionary<int, IntPtr> syncHandles = new Dictionary<int, IntPtr>();
	private List<int> pluginHandles = new List<int>();
	private PitchShiftParameters pitchShiftParameters = new PitchShiftParameters();

	/// <summary>
	/// Index order matters: GetStemRange and GetDrumStemIndex refer to these slots by number, such
	/// as 6 to 10 for the drum stems.
	/// </summary>
	public static string[] StemFileNames = new string[] { "guitar", "bass", "rhythm", "vocals", "vocals_1", "vocals_2", "drums", "drums_1", "drums_2", "drums_3", "drums_4", "keys", "song", "crowd" };
	public static string[] AudioExtensions = new string[] { ".ogg", ".mp3", ".wav", ".opus" };
	private static string[] PluginNames = new string[] { "bassopus" };

	public bool HasSeparateStems { get; private set; }

	/// <summary>
	/// Unlike the one-argument overload, this variant is scaled by the drum sound-effect volume.
	/// </summary>
	public void PlaySound(SoundEffect soundId, short variant = 0)
	{
        PlaySoundAtVolume(soundId, variant, GameSettings.DrumSfxVolume.GetFloatPercent);
	}

	/// <summary>
	/// Buffer settings are applied before Bass.Init and latency settings after it. Init uses 48000
	/// Hz, adds the driver value from GetDriverType to the flags, and records failure in InitFailed
	/// without throwing.
	/// </summary>
	public void InitializeBass(OutputDevice device = OutputDevice.Default)
	{
		Debug.Log($"Bass: {Bass.GetVersion()} " +
			$"BassFx: {BassFx.GetVersion()} " +
			$"BassMix: {BassMix.GetVersion()}");

		Bass.Configure(Configuration.IncludeDefaultDevice, true);
		Bass.Configure(Configuration.FloatDSP, true);
		Bass.Configure(Configuration.AsyncFileBufferLength, 10000000);
		Bass.Configure(Configuration.UpdateThreads, 2);

		ApplyBufferSettings();

		Debug.Log(GetDriverType(GameSettings.AudioDriver.CurrentValue));

		if (!Bass.Init((int)device, 48000, DeviceInitFlags.Latency | (DeviceInitFlags)GetDriverType(GameSettings.AudioDriver.CurrentValue), IntPtr.Zero, IntPtr.Zero))
		{
			Debug.Log(Bass.LastError());
			InitFailed = true;
		}
		else
		{
			InitFailed = false;
		}

		ApplyLatencySettings();

		fxHandles = new int[StemFileNames.Length];
		fxInstruments = new int[StemFileNames.Length];
		// -1 marks "no pitch-shift instrument" for every stem.
		for (int i = 0; i < fxInstruments.Length; i++) fxInstruments[i] = -1;

		stemEntries = new ArchiveEntry[StemFileNames.Length];

		ChannelRegistry.Initialize();
        SetSampleVolume();
        SetStreamVolume();
	}

	[MonoPInvokeCallback(typeof(PcmReadCallback))]
	private static void OnMixerSlideSync(int sync, int channel, int data, IntPtr user)
	{
		GCHandle handle = GCHandle.FromIntPtr(user);

		var state = (PlaybackCallbackState)handle.Target;

		Bass.ChannelGetAttribute(sync, ChannelAttribute.Volume, out float volume);

		if ((data & 2) == 2 && volume == 0)
		{
			state.Manager.isFadingOut = false;
			state.Manager.IsPlaying = false;

			state.OnEnd?.Invoke(sync, channel);

			Bass.ChannelRemoveSync(channel, sync);

			state.Manager.syncHandles.Remove(channel);

			handle.Free();

			state.Manager.endSyncRegistered = false;
		}
	}

	public void ResetPlayback()
	{
		ResetState();
	}

	/// <summary>
	/// With tempo on, the mixer is made as a decode stream and wrapped in a tempo stream, and
	/// mixerHandle holds the wrapper. GetMixerSource then returns the inner mixer for adding stems.
	/// </summary>
	private void CreateMixer(int tempo = -1)
	{
		mixerHandle = useTempo
			? CreateTempoStream(BassMix.CreateMixerStream(48000, 2, StreamFlags.Decode | StreamFlags.Float), tempo)
			: BassMix.CreateMixerStream(48000, 2, StreamFlags.Float);
		Bass.ChannelSetAttribute(mixerHandle, ChannelAttribute.MixerThreads, 2f);
	}

	/// <summary>
	/// Passing false keeps fxInstruments, so ReapplyPitchShifts can restore the same effects later.
	/// </summary>
	private void RemoveEffects(bool clearInstruments = false)
	{
		for (int i = 0; i < fxHandles.Length; i++)
		{
			if (fxHandles[i] != 0)
			{
				RemoveEffect(stemEntries[i].Handle, i);

				if (clearInstruments)
				{
					fxInstruments[i] = -1;
				}
			}
		}
	}

	/// <summary>
	/// The mixer volume starts at 0 and slides to the preview volume over 2000 ms. Resume then sets
	/// global and stem volumes, which leaves that slide running.
	/// </summary>
	public void FadeIn()
	{
		if (!IsLoaded)
			return;

		Bass.ChannelSetAttribute(mixerHandle, ChannelAttribute.Volume, 0);

		Bass.ChannelSlideAttribute(mixerHandle,
            ChannelAttribute.Volume,
            GameSettings.PreviewVolume.GetFloatPercent,
            2000,
            false);

		Resume(true);

		WasPlayingOnFocus = true;
	}

	public void PlaySound(SoundEffect soundId)
	{
		PlaySoundAtVolume(soundId, 0, GameSettings.SfxVolume.GetFloatPercent);
	}

	/// <summary>
	/// Each stem outside the two excluded ranges is loaded, added to the mixer, and counted toward
	/// MaxStemLength. Passing None gives the range 99..99, which matches no index, so nothing is
	/// excluded. If the folder of an unencrypted song is missing, the method returns with IsLoaded
	/// still false.
	/// </summary>
	public void LoadSongStems(
        SongEntry song, 
        bool enableTempo,
        Chart.InstrumentType excludedInstrument = Chart.InstrumentType.None, 
        Chart.InstrumentType secondExcludedInstrument = Chart.InstrumentType.None)
	{
		ResetState();

		isEncrypted = song.isEnc;

		if (!isEncrypted && !Directory.Exists(song.folderPath))
			return;

		int stemCount = 0;

		HasSeparateStems = false;
		seekPastEnd = false;
		useTempo = enableTempo;

		GridPoint excludedRange = GetStemRange(excludedInstrument);
		GridPoint secondExcludedRange = GetStemRange(secondExcludedInstrument);

		// The tempo is the song-speed setting minus 100, so a speed of 120 gives a tempo of 20.
		CreateMixer(useTempo ? GameSettings.SongSpeed.CurrentValue - 100 : -1);

		for (int i = 0; i < stemEntries.Length; i++)
		{
			if (i >= excludedRange.X && i <= excludedRange.Y)
				continue;

			if (i >= secondExcludedRange.X && i <= secondExcludedRange.Y)
				continue;

			double len;

			if (isEncrypted)
			{
				// Every archive entry with this stem index is loaded. A later match with a nonzero
				// handle replaces an earlier one.
				foreach (ArchiveEntry t in song.songEnc.Entries)
				{
					if (t.StemIndex == i)
					{
						t.Load();

						if (t.Handle != 0)
						{
							stemEntries[i] = t;
						}
					}
				}
			}
			else
			{
				string path = ChartLookup.FindFileWithExtension(Path.Combine(song.folderPath, StemFileNames[i]), AudioExtensions, -1);

				if (path == null)
					continue;

				stemEntries[i] = MappedEntry.FromFile(path);

				if (stemEntries[i] == null)
					continue;

				stemEntries[i].Load();

				if (stemEntries[i].Handle == 0)
				{
					stemEntries[i].Dispose();
					stemEntries[i] = null;

					continue;
				}
			}

			if (stemEntries[i] != null)
			{
				// The last stem name is not counted. HasSeparateStems, which miss muting requires,
				// needs at least two other stems.
				if (i < StemFileNames.Length - 1)
				{
					stemCount++;
				}

				len = GetStreamLength(stemEntries[i].Handle);

				if (len > MaxStemLength)
				{
					longestStreamHandle = stemEntries[i].Handle;
					MaxStemLength = len;
				}

				BassMix.MixerAddChannel(GetMixerSource(), stemEntries[i].Handle, StreamFlags.Default);
			}
		}

		// With no bass stem, the rhythm stem moves into slot 1, so Bass volume and pitch calls act
		// on the rhythm audio.
		if (stemEntries[1] == null)
		{
			stemEntries[1] = stemEntries[2];
			stemEntries[2] = null;
		}

		if (stemCount > 1)
        {
            HasSeparateStems = true;
        }

        IsLoaded = true;
		SongLength = MaxStemLength;
	}

	/// <summary>
	/// The handler only clears IsPlaying. SetEndSync does the fade and the sync registration.
	/// </summary>
	public void RegisterEndSync()
	{
		if (!IsPlaying)
			return;

		SetEndSync(new StreamEndHandler(OnStreamEnd));
	}

	public void ApplyBufferSettings()
	{
		// Values other than 0, 1 and 2 leave the BASS defaults unchanged.
		switch (GameSettings.AudioLatency.CurrentValue)
		{
			default:
				break;

			case 0:
				Bass.SetDeviceBufferLength(10);
				Bass.Configure(Configuration.DevicePeriod, 5);
				break;

			case 1:
				Bass.SetDeviceBufferLength(20);
				Bass.Configure(Configuration.DevicePeriod, 20);
				break;

			case 2:
				Bass.SetDeviceBufferLength(50);
				Bass.Configure(Configuration.DevicePeriod, 25);
				break;
		}
	}

	/// <summary>
	/// The final volume is master percent × the channel's own volume × volume. For example, 0.8 × 1
	/// × 0.5 gives 0.4.
	/// </summary>
	private void PlaySoundAtVolume(SoundEffect soundId, short variant = 0, float volume = 100f)
	{
		ChannelInfo channel = ChannelRegistry.GetChannel(soundId, variant);
		int sampleHandle = channel.Handle;

		if (sampleHandle == 0)
			return;

		int playbackChannel = Bass.SampleGetChannel(sampleHandle, false);
		Bass.ChannelSetAttribute(playbackChannel, ChannelAttribute.Volume, ScaleByVolume(channel.Volume * volume));
		Bass.ChannelPlay(playbackChannel, false);
	}

	public void SetTempo(float tempo)
	{
		Bass.ChannelSetAttribute(mixerHandle, ChannelAttribute.Tempo, tempo);
		UpdateTempoEffects(tempo);
	}

	/// <summary>
	/// FxFreeSource frees the wrapped mixer together with the tempo stream when that stream is
	/// freed.
	/// </summary>
	private int CreateTempoStream(int sourceHandle, float tempo)
	{
		int tempoStream = BassFx.TempoCreate(sourceHandle, StreamFlags.FxFreeSource);
		Bass.ChannelSetAttribute(tempoStream, ChannelAttribute.Tempo, tempo);
		Bass.ChannelSetAttribute(tempoStream, ChannelAttribute.TempoPreventClick, 1f);
		return tempoStream;
	}

	/// <summary>
	/// -1 means each stem uses its own setting; any other value is a percentage applied to all
	/// stems, so 50 gives 0.5. For encrypted songs, volumes are never set below 0.325.
	/// </summary>
	public void ApplyStemVolumes(int volume = -1)
	{
		if (!IsLoaded)
			return;

		for (int i = 0; i < stemEntries.Length; i++)
		{
			if (stemEntries[i] == null)
				continue;

			float stemVolume = volume == -1 ? GameSettings.StemVolumes[i].GetFloatPercent : volume / 100f;

			if (GlobalVariables.Instance.CurrentSong.isEnc && stemVolume < 0.325f)
			{
				stemVolume = 0.325f;
			}

			Bass.ChannelSetAttribute(stemEntries[i].Handle, ChannelAttribute.Volume, stemVolume);
		}
	}

	public string GetErrorMessage(int errorCode)
	{
		ErrorInfo info = default;
		Bass.GetErrorInfo(errorCode, ref info);
		return info.GetMessage();
	}

	/// <summary>
	/// Calling UpdateTempoEffects(0) first sets the FFT parameters and may reattach suspended
	/// effects. That reattach runs back into this method, but effectsSuspended is already false by
	/// then, so it does not loop. The method returns for None, for a missing first stem, or when
	/// that stem is not playing.
	/// </summary>
	public void ApplyPitchShift(Chart.InstrumentType instrument)
	{
		UpdateTempoEffects(0f);

		GridPoint range = GetStemRange(instrument);

		if (range.X == -1 || range.X == 99)
			return;

		if (stemEntries[range.X] == null)
			return;

		if (Bass.ChannelIsActive(stemEntries[range.X].Handle) != PlaybackState.Playing)
			return;

		// Attaches a pitch shift of 1 (no change) to each stem in the range. It records the
		// instrument so SetStemPitch can bend it, SeekTo can offset it, and the parameterless
		// ReapplyPitchShifts can reattach it.
		for (int index = range.X; index <= range.Y; index++)
		{
			int streamHandle = stemEntries[index] != null ? stemEntries[index].Handle : 0;

			if (streamHandle == 0)
				continue;

			// An effect already on the stem is removed first, so repeated calls do not stack them.
			if (fxHandles[index] != 0)
				RemoveEffect(streamHandle, index);

			fxHandles[index] = Bass.ChannelSetFX(streamHandle, EffectType.PitchShift, 1);
			int fxHandle = fxHandles[index];

			if (fxHandle == 0)
			{
				Debug.Log($"Bass SetFx pitchshift error: {Bass.LastError()}");
			}

			pitchShiftParameters.fPitchShift = 1f;

			if (!Bass.FXSetParameters(fxHandle, pitchShiftParameters))
			{
				Debug.Log($"Bass FxSetParameters pitchshift error: {Bass.LastError()}");
			}

			fxInstruments[index] = (int)instrument;
			// The stem moves ahead of its own position by the effect's latency, as in SeekTo.
			BassMix.ChannelSetPosition(streamHandle, Bass.ChannelGetPosition(streamHandle, PositionMode.Bytes) + GetPitchShiftLatency(streamHandle), PositionMode.Bytes);
		}
	}

	/// <summary>
	/// The FFT parameters are copied only when currentFftSize differs from fftSize, so in practice
	/// this happens once.
	/// </summary>
	private void UpdateTempoEffects(float tempo)
	{
		// When the setting is on, any tempo other than 0 removes the effects but keeps
		// fxInstruments. A later call with 0 reattaches them through ReapplyPitchShifts().
		if (GlobalVariables.Instance.SuspendEffectsOnSpeed && tempo != 0f)
		{
			RemoveEffects(false);
			effectsSuspended = true;
			return;
		}

		if (GlobalVariables.Instance.SuspendEffectsOnSpeed && tempo == 0f && effectsSuspended)
		{
			effectsSuspended = false;
			ReapplyPitchShifts();
		}

		if (currentFftSize != fftSize)
		{
			currentFftSize = fftSize;
			currentOversampling = oversampling;
			pitchShiftParameters.lFFTsize = currentFftSize;
			pitchShiftParameters.lOsamp = currentOversampling;
			pitchShiftParameters.lChannel = FXChannelFlags.All;
		}
	}

	public int GetDeviceIndex()
	{
		DeviceInfo info = default;
		Bass.GetDeviceInfo(ref info);
		return info.GetIndex();
	}

	/// <summary>
	/// The latency is one FFT frame in bytes of the stream. With fftSize 2048 at 48000 Hz, that is
	/// about 0.0427 seconds.
	/// </summary>
	public long GetPitchShiftLatency(int streamHandle)
	{
		return Bass.ChannelSeconds2Bytes(streamHandle, (double)currentFftSize / Bass.ChannelGetInfo(streamHandle).GetFrequency());
	}

	/// <summary>
	/// Runs only when the pause-on-focus-loss setting is on and WasPlayingOnFocus has been set by
	/// FadeIn. Resume(false) leaves the volumes as they are.
	/// </summary>
	private void OnApplicationFocus(bool hasFocus)
	{
		if (GameSettings.SettingsLoaded && (bool)GameSettings.PauseOnFocusLoss && WasPlayingOnFocus)
		{
			if (hasFocus)
			{
				Resume(false);
				return;
			}

			Pause();
		}
	}

	/// <summary>
	/// Playing audio is paused first. Pause then calls back here with the mixer already rewound. In
	/// the paused case the mixer is rewound here instead, and the new time is kept in
	/// positionOffset. A stem whose byte target is past its own length keeps its current position.
	/// </summary>
	public void SeekTo(float position)
	{
		if (!IsLoaded)
			return;

		if (!isPaused)
		{
			Pause();
		}
		else
		{
			Bass.ChannelSetPosition(mixerHandle, 0L, PositionMode.Bytes);
		}

		if (position < 0f)
		{
			position = 0f;
		}

		if (position > SongLength)
		{
			seekPastEnd = true;
			return;
		}

		seekPastEnd = false;
		positionOffset = position;

		for (int i = 0; i < stemEntries.Length; i++)
		{
			if (stemEntries[i] == null)
				continue;

			long length = Bass.ChannelGetLength(stemEntries[i].Handle, PositionMode.Bytes);
			long bytes = Bass.ChannelSeconds2Bytes(stemEntries[i].Handle, position);

			if (bytes < length)
			{
				// Stems carrying a pitch-shift effect are moved ahead by GetPitchShiftLatency bytes,
				// unless effects are suspended.
				if (fxInstruments[i] != -1 && !effectsSuspended)
				{
					bytes += GetPitchShiftLatency(stemEntries[i].Handle);
				}

				BassMix.ChannelSetPosition(stemEntries[i].Handle, bytes, PositionMode.Bytes);
			}
		}
	}

	public void ReapplyPitchShifts()
	{
		for (int i = 0; i < fxInstruments.Length; i++)
		{
			if (fxInstruments[i] != -1)
			{
				ApplyPitchShift((Chart.InstrumentType)fxInstruments[i]);
			}
		}
	}

	/// <summary>
	/// Shifts by semitones. Because the exponent is negated, +2 gives 2^(-1/6) ≈ 0.891. 0 resets
	/// the shift to 1 and returns at once if it is already 1. All stems share one parameter object.
	/// </summary>
	public void SetStemPitch(Chart.InstrumentType instrument, float semitones)
	{
		if (pitchShiftParameters.fPitchShift == 1f && semitones == 0f)
			return;

		GridPoint range = GetStemRange(instrument);

		if (range.X == -1 || range.X == 99)
			return;

		if (stemEntries[range.X] == null)
			return;

		if (effectsSuspended)
			return;

		if (Bass.ChannelIsActive(stemEntries[range.X].Handle) != PlaybackState.Playing)
			return;

		// Does nothing while effects are suspended by a tempo change.
		float pitch = semitones == 0f ? 1f : Mathf.Pow(2f, -semitones / 12f);

		for (int index = range.X; index <= range.Y; index++)
		{
			int fxHandle = fxHandles[index];

			if (fxHandle != 0)
			{
				pitchShiftParameters.fPitchShift = pitch;

				if (!Bass.FXSetParameters(fxHandle, pitchShiftParameters))
				{
					Debug.Log($"Bass FxSetParameters pitchshift error: {Bass.LastError()}");
				}
			}
		}
	}

	/// <summary>
	/// Uses the BASS 0–10000 global scale. Master 80 with the default 100 gives 8000.
	/// </summary>
	public void SetStreamVolume(int volume = -1)
	{
		Bass.Configure(Configuration.GlobalStreamVolume, GameSettings.MasterVolume.CurrentValue * (volume != -1 ? volume : 100));
	}

	/// <summary>
	/// Vocals cover stems 3–5 and drums cover 6–10. None gives 99, which callers treat as "no
	/// stem". Any other instrument keeps the GridPoint.Zero range.
	/// </summary>
	private static GridPoint GetStemRange(Chart.InstrumentType instrument)
	{
		GridPoint range = GridPoint.Zero;

		switch (instrument)
		{
			case Chart.InstrumentType.Bass:
			case Chart.InstrumentType.GHLBass:
				range.X = range.Y = 1;
				break;

			case Chart.InstrumentType.Rhythm:
			case Chart.InstrumentType.GHLRhythm:
				range.X = range.Y = 2;
				break;

			case Chart.InstrumentType.Vocals:
				range.X = 3;
				range.Y = 5;
				break;

			case Chart.InstrumentType.Drums:
			case Chart.InstrumentType.ProDrums:
				range.X = 6;
				range.Y = 10;
				break;

			case Chart.InstrumentType.Keys:
				range.X = range.Y = 11;
				break;

			case Chart.InstrumentType.Crowd:
				range.X = range.Y = 13;
				break;

			case Chart.InstrumentType.None:
				range.X = range.Y = 99;
				break;
		}

		return range;
	}

	/// <summary>
	/// Does nothing unless a song is loaded. Otherwise it frees the mixer, removes effects and
	/// forgets their instruments, and stops and disposes each stem.
	/// </summary>
	private void ResetState()
	{
		if (!IsLoaded)
			return;

		IsLoaded = false;
		WasPlayingOnFocus = false;
		IsPlaying = false;
		isPaused = false;
		seekPastEnd = false;
		isFadingOut = false;
		isEncrypted = false;
		endSyncRegistered = false;
		positionOffset = 0d;
		SongLength = MaxStemLength = longestStreamHandle = 0;

		FreeStream(mixerHandle);
		RemoveEffects(true);

		for (int i = 0; i < stemEntries.Length; i++)
		{
			if (stemEntries[i] == null)
				continue;

			Bass.ChannelStop(stemEntries[i].Handle);

			if (syncHandles.TryGetValue(stemEntries[i].Handle, out IntPtr syncPointer))
			{
				GCHandle.FromIntPtr(syncPointer).Free();
				syncHandles.Remove(stemEntries[i].Handle);
			}

			stemEntries[i].Dispose();
			stemEntries[i] = null;
		}
	}

	/// <summary>
	/// Picks a drum stem by how many drum stems exist. For example, with 2 stems a kick goes to 7
	/// and everything else to 8. With 4 stems, an unflagged hit falls back to the main drums stem
	/// 6, as do counts other than 2–4.
	/// </summary>
	public static int GetDrumStemIndex(int stemCount, bool isTom, bool isCymbal, bool isKick, bool isSnare)
	{
		switch (stemCount)
		{
			case 1:
				return 6;

			case 2:
				return isKick ? 7 : 8;

			case 3:
				if (isKick)
					return 7;
				if (isSnare)
					return 8;
				return 9;

			case 4:
				if (isKick)
					return 7;
				if (isSnare)
					return 8;
				if (isTom)
					return 9;
				if (isCymbal)
					return 10;
				return 6;

			default:
				return 6;
		}
	}

	private static double GetStreamLength(int streamHandle)
	{
		long length = Bass.ChannelGetLength(streamHandle, PositionMode.Bytes);
		return Bass.ChannelBytes2Seconds(streamHandle, length);
	}

	/// <summary>
	/// Must follow Bass.Init. The three presets set the playback buffer and update period in
	/// milliseconds.
	/// </summary>
	public void ApplyLatencySettings()
	{
		switch (GameSettings.AudioLatency.CurrentValue)
		{
			default:
				break;

			case 0:
				Bass.SetPlaybackBufferLength(30);
				Bass.SetUpdatePeriod(5);
				break;

			case 1:
				Bass.SetPlaybackBufferLength(150);
				Bass.SetUpdatePeriod(20);
				break;

			case 2:
				Bass.SetPlaybackBufferLength(250);
				Bass.SetUpdatePeriod(25);
				break;
		}
	}

	/// <summary>
	/// Frees sound effects, the song, plugins and the BASS device. InitializeBass has to run again
	/// before anything can play.
	/// </summary>
	public void UnloadAll()
	{
		ChannelRegistry.Clear();

		ResetState();

		foreach (var pluginHandle in pluginHandles)
		{
			Bass.PluginFree(pluginHandle);
		}

		Bass.Free();

		InitFailed = false;
	}

	/// <summary>
	/// After the effect is removed, the stem is put back at the mixer's playback time. This drops
	/// the latency lead that ApplyPitchShift and SeekTo added.
	/// </summary>
	private void RemoveEffect(int streamHandle, int index)
	{
		Bass.ChannelRemoveFX(streamHandle, fxHandles[index]);
		BassMix.ChannelSetPosition(streamHandle, Bass.ChannelSeconds2Bytes(streamHandle, GetPlaybackPosition()), PositionMode.Bytes);
		fxHandles[index] = 0;
	}

	/// <summary>
	/// Only acts when separate stems exist and mute-on-miss is on. The stem volume is raised to at
	/// least the miss volume. For example, with a stem at 0.2 and a miss at 0.3, a hit gives 0.3
	/// and a miss gives 0.3, then 0.325 for an encrypted song.
	/// </summary>
	public void SetStemVolumeLevel(int stemIndex, bool isHit, float missVolume = -1f)
	{
		if (!HasSeparateStems || !(bool)GameSettings.MuteOnMiss)
			return;

		if (stemIndex == -1 || stemIndex == 99)
			return;

		if (stemEntries[stemIndex] == null)
			return;

		int streamHandle = stemEntries[stemIndex].Handle;

		missVolume = missVolume == -1f ? GameSettings.MissVolume.GetFloatPercent : missVolume;

		float stemVolume = GameSettings.StemVolumes[stemIndex].GetFloatPercent;

		if (stemVolume < missVolume)
		{
			stemVolume = missVolume;
		}

		float volume = isHit ? stemVolume : missVolume;

		if (GlobalVariables.Instance.CurrentSong.isEnc && volume < 0.325f)
		{
			volume = 0.325f;
		}

		if (streamHandle != 0)
		{
			Bass.ChannelSetAttribute(streamHandle, ChannelAttribute.Volume, volume);
		}
	}

	/// <summary>
	/// After unloading, each song's archive is disposed and released before a forced collection.
	/// </summary>
	private void OnApplicationQuit()
	{
		UnloadAll();

		if (SongLibrary.AllSongs != null)
		{
			foreach (var entry in SongLibrary.AllSongs)
			{
				entry.songEnc?.Dispose();
				entry.songEnc = null;
			}
		}

		GC.Collect();
	}

	/// <summary>
	/// Each plugin handle is kept for UnloadAll. Device initialisation then follows, so this is the
	/// full startup path, and Reload reruns it.
	/// </summary>
	public void LoadPlugins()
	{
		string pluginDirectory = ChartLookup.GetPluginDirectory();

		foreach (string pluginName in PluginNames)
		{
			int pluginHandle = Bass.PluginLoad(Path.Combine(pluginDirectory, pluginName));
			pluginHandles.Add(pluginHandle);
		}

		InitializeBass((OutputDevice)GameSettings.AudioDevice.CurrentValue);
	}

	/// <summary>
	/// A miss also resets the instrument's pitch bend through SetStemPitch(instrument, 0).
	/// </summary>
	public void SetInstrumentVolumeLevel(Chart.InstrumentType instrument, bool isHit, float missVolume = -1f)
	{
		if (!HasSeparateStems || !(bool)GameSettings.MuteOnMiss)
			return;

		GridPoint range = GetStemRange(instrument);

		if (range.X == -1)
			return;

		for (int index = range.X; index <= range.Y; index++)
		{
			SetStemVolumeLevel(index, isHit, missVolume);
		}

		if (!isHit)
		{
			Instance.SetStemPitch(instrument, 0f);
		}
	}

	private void OnStreamEnd(int sync, int channel)
	{
		IsPlaying = false;
	}

	public void Reload()
	{
		UnloadAll();
		LoadPlugins();
	}

	/// <summary>
	/// Setting 1 picks DirectSound, and every other value picks WASAPI.
	/// </summary>
	public static OutputDriver GetDriverType(int driver)
	{
		switch (driver)
		{
			case 0:
				return OutputDriver.WASAPI;

			case 1:
				return OutputDriver.DirectSound;

			default:
				return OutputDriver.WASAPI;
		}
	}

	private int GetMixerSource()
	{
		if (!useTempo)
			return mixerHandle;

		return BassFx.TempoGetSource(mixerHandle);
	}

	/// <summary>
	/// Samples play at the full global level. Per-sound loudness is set per channel by
	/// ScaleByVolume.
	/// </summary>
	private void SetSampleVolume()
	{
		Bass.Configure(Configuration.GlobalSampleVolume, 10000);
	}

	/// <summary>
	/// Counts the loaded stems with live handles in the instrument's range; None gives 0.
	/// </summary>
	public int GetStemCount(Chart.InstrumentType instrument)
	{
		GridPoint range = GetStemRange(instrument);

		if (range.X == -1 || range.X == 99)
			return 0;

		int count = 0;

		for (int index = range.X; index <= range.Y; index++)
		{
			if (stemEntries[index] != null && stemEntries[index].Handle != 0)
			{
				count++;
			}
		}

		return count;
	}

	public float ScaleByVolume(float volume)
	{
		return GameSettings.MasterVolume.GetFloatPercent * volume;
	}

	/// <summary>
	/// The result is mixer seconds plus positionOffset. For example, 3 s played after a seek to 40
	/// s gives 43; when nothing is loaded it gives 0.
	/// </summary>
	public double GetPlaybackPosition()
	{
		if (IsLoaded)
		{
			long position = Bass.ChannelGetPosition(mixerHandle, PositionMode.Bytes);
			return Bass.ChannelBytes2Seconds(mixerHandle, position) + positionOffset;
		}

		return 0d;
	}

	/// <summary>
	/// The current time is stored as positionOffset before the mixer is rewound, and SeekTo then
	/// realigns the stems to that time.
	/// </summary>
	public void Pause()
	{
		if (!IsLoaded || isPaused)
			return;

		positionOffset = GetPlaybackPosition();
		Bass.ChannelPause(mixerHandle);
		Bass.ChannelSetPosition(mixerHandle, 0L, PositionMode.Bytes);
		isPaused = true;
		IsPlaying = false;
		SeekTo((float)positionOffset);
	}

	/// <summary>
	/// Keeps one instance across scene loads and removes any later duplicate component.
	/// </summary>
	private void Awake()
	{
		if (Instance != null)
		{
			Destroy(this);
			return;
		}

		Instance = this;
		LoadPlugins();
		DontDestroyOnLoad(this);
	}

	/// <summary>
	/// Refuses to play after a seek past the end, and clears the paused and fading flags.
	/// </summary>
	public void Resume(bool applyVolumes = true)
	{
		if (!IsLoaded || seekPastEnd)
			return;

		if (applyVolumes)
		{
			SetStreamVolume(-1);
			ApplyStemVolumes(-1);
		}

		Bass.ChannelPlay(mixerHandle, true);
		IsPlaying = true;
		isFadingOut = false;
		isPaused = false;
	}

	private void FreeStream(int streamHandle)
	{
		Bass.StreamFree(streamHandle);
	}

	/// <summary>
	/// Without a preview file, it loads the song stems except crowd and starts at previewStart
	/// given in milliseconds. For example, 45000 gives 45 s; -1 means 20 s, and songs shorter than
	/// 20 s start at 0. With a preview file, it plays that file alone in slot 0, with tempo always
	/// on.
	/// </summary>
	public void PlayPreview(SongEntry song)
	{
		ResetState();

		string previewPath = ChartLookup.FindFileWithExtension(Path.Combine(song.folderPath, "preview"), AudioExtensions, -1);

		endSyncRegistered = false;

		float startTime;

		if (previewPath == null)
		{
			LoadSongStems(song, !GameSettings.SongSpeed.IsPresetValue, Chart.InstrumentType.Crowd, Chart.InstrumentType.None);

			startTime = song.previewStart;

			if (startTime == -1f)
			{
				startTime = 20f;
			}
			else
			{
				startTime /= 1000f;
			}

			if (MaxStemLength < 20d)
			{
				startTime = 0f;
			}
		}
		else
		{
			useTempo = true;
			CreateMixer(GameSettings.SongSpeed.CurrentValue - 100);

			stemEntries[0] = MappedEntry.FromFile(previewPath);
			stemEntries[0].Load();

			if (stemEntries[0].Handle == 0)
			{
				stemEntries[0].Dispose();
				stemEntries[0] = null;
				return;
			}

			BassMix.MixerAddChannel(GetMixerSource(), stemEntries[0].Handle, StreamFlags.Default);
			longestStreamHandle = stemEntries[0].Handle;
			startTime = 0f;
			SongLength = MaxStemLength = GetStreamLength(stemEntries[0].Handle);
		}

		IsLoaded = true;
		seekPastEnd = false;
		SeekTo(startTime);
		FadeIn();
	}

	/// <summary>
	/// Registers the slide sync only once per song, then fades the mixer to 0 over 1000 ms. If
	/// registration fails, the GCHandle is freed at once.
	/// </summary>
	public void SetEndSync(StreamEndHandler onEnd = null)
	{
		if (!IsLoaded || !IsPlaying || isFadingOut)
			return;

		if (!endSyncRegistered)
		{
			GCHandle handle = GCHandle.Alloc(new PlaybackCallbackState { Manager = this, OnEnd = onEnd });

			if (Bass.ChannelSetSync(mixerHandle, SyncFlags.Slide, 0L, new PcmReadCallback(OnMixerSlideSync), GCHandle.ToIntPtr(handle)) != 0)
			{
				syncHandles.Add(mixerHandle, GCHandle.ToIntPtr(handle));
				endSyncRegistered = true;
			}
			else
			{
				handle.Free();
			}
		}

		Bass.ChannelSlideAttribute(mixerHandle, ChannelAttribute.Volume, 0f, 1000, false);
		isFadingOut = true;
	}

	/// <summary>
	/// Boxed in a GCHandle so the static native callback can reach this instance and its end
	/// handler.
	/// </summary>
	private class PlaybackCallbackState
	{
		public BassAudioManager Manager;
		public StreamEndHandler OnEnd;
	}

	/// <summary>
	/// Values are OR'ed into the Bass.Init flags.
	/// </summary>
	public enum OutputDriver
	{
		WASAPI = 0,
		DirectSound = 262144,
	}

	public delegate void StreamEndHandler(int sync, int channel);

	/// <summary>
	/// Cast to int as the Bass.Init device number: -1 is the default device and 0 is no output.
	/// </summary>
	public enum OutputDevice
	{
		Default = -1,
		NoOutput = 0,
		Device1 = 1,
		Device2 = 2,
		Device3 = 3,
		Device4 = 4,
		Device5 = 5,
		Device6 = 6,
		Device7 = 7,
		Device8 = 8,
	}
}
