using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

public class AudioTests : DataFolderTests
{
	private static readonly string DataFolder = Path.Combine(AppContext.BaseDirectory, "data", "audio");

	// Two .ogg stems (guitar 0.5 s, bass 0.75 s) and a .wav backing track (0.6 s).
	private static readonly string SongFolder = Path.Combine(DataFolder, "song");

	public AudioTests()
	{
		ShutDown();
		Environment.SetEnvironmentVariable("PROGRAM_PERSISTENT_DATA", Path.Combine(dataFolder, "persistent"));
		Environment.SetEnvironmentVariable("PROGRAM_STREAMING_ASSETS", Path.Combine(dataFolder, "streaming"));
	}

	public override void Dispose()
	{
		ShutDown();
		Environment.SetEnvironmentVariable("PROGRAM_STREAMING_ASSETS", null);
		base.Dispose();
	}

	// The engine's reset ends the audio as quitting does, so that each test starts it afresh.
	private static void ShutDown()
	{
		StandIn.Engine.Reset();
		GameSettings.SongSpeed.RestoreDefault();
		GameSettings.AudioDevice.RestoreDefault();
	}

	// The game's first objects: the globals (which load the settings), then the audio manager,
	// which initialises the audio from the settings that configure leaves.
	private static BassAudioManager StartGame(Action configure = null)
	{
		StandIn.Engine.Reset();
		new GameObject("GlobalVariables").AddComponent<GlobalVariables>();
		configure?.Invoke();
		return new GameObject("Audio Manager").AddComponent<BassAudioManager>();
	}

	private static SongEntry LoadSong(BassAudioManager audio, bool enableTempo)
	{
		SongEntry song = new SongEntry { folderPath = SongFolder };
		GlobalVariables.Instance.CurrentSong = song;
		audio.LoadSongStems(song, enableTempo);
		return song;
	}

	private static T Field<T>(BassAudioManager audio, string name)
	{
		return (T)typeof(BassAudioManager).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(audio);
	}

	internal static int StemHandle(BassAudioManager audio, int stem)
	{
		return Field<ArchiveEntry[]>(audio, "stemEntries")[stem].Handle;
	}

	internal static float Volume(int handle)
	{
		Assert.True(Bass.ChannelGetAttribute(handle, ChannelAttribute.Volume, out float volume));
		return volume;
	}

	private static double Seconds(int handle)
	{
		return Bass.ChannelBytes2Seconds(handle, Bass.ChannelGetPosition(handle, PositionMode.Bytes));
	}

	[Fact]
	public void PreviewPlaysFromItsStartFadesInAndFadesOutWhenAnotherSongIsPicked()
	{
		BassAudioManager audio = StartGame();
		// A 21 s song whose chart sets its preview at 12 s.
		SongEntry song = SongEntry.FromFolder(Path.Combine(DataFolder, "preview"), DataFolder);
		GlobalVariables.Instance.CurrentSong = song;

		audio.PlayPreview(song);
		int mixer = Field<int>(audio, "mixerHandle");
		Assert.True(audio.IsPlaying);
		Assert.Equal(12.0, audio.GetPlaybackPosition(), 2);
		Assert.Equal(0f, Volume(mixer));

		StandIn.Engine.Advance(1f);
		Assert.Equal(13.0, audio.GetPlaybackPosition(), 2);
		Assert.InRange(Volume(mixer), 0.45f, 0.55f);
		StandIn.Engine.Advance(1.1f);
		Assert.Equal(GameSettings.PreviewVolume.GetFloatPercent, Volume(mixer));

		// Another song is picked: the preview fades out over a second, then it has stopped.
		audio.SetEndSync();
		StandIn.Engine.Advance(0.5f);
		Assert.True(audio.IsPlaying);
		Assert.InRange(Volume(mixer), 0.45f, 0.55f);
		StandIn.Engine.Advance(0.55f);
		Assert.False(audio.IsPlaying);

		// A song shorter than 20 s previews from its start.
		audio.PlayPreview(new SongEntry { folderPath = SongFolder });
		Assert.True(audio.IsPlaying);
		Assert.Equal(0.0, audio.GetPlaybackPosition(), 2);
	}

	[Fact]
	public void SongStemsPlayInTheMixerAndTheSongEndsAtTheirLength()
	{
		BassAudioManager audio = StartGame();
		LoadSong(audio, false);
		Assert.True(audio.HasSeparateStems);
		Assert.Equal(0.75, audio.SongLength, 3);
		Assert.Equal(1, audio.GetStemCount(Chart.InstrumentType.Guitar));

		audio.SeekTo(0f);
		audio.Resume();
		StandIn.Engine.Advance(0.25f);
		Assert.True(audio.IsPlaying);
		Assert.Equal(0.25, audio.GetPlaybackPosition(), 2);
		Assert.Equal(0.25, Seconds(StemHandle(audio, 0)), 2);

		// The frames go on until the song's clock reaches its length: every stem has ended.
		int frames = 0;
		while (audio.GetPlaybackPosition() < audio.SongLength && frames++ < 120)
		{
			StandIn.Engine.Step(1f / 60f);
		}
		Assert.Equal(0.75, audio.GetPlaybackPosition(), 1);
		Assert.Equal(PlaybackState.Stopped, Bass.ChannelIsActive(StemHandle(audio, 0)));
		Assert.Equal(PlaybackState.Stopped, Bass.ChannelIsActive(StemHandle(audio, 1)));

		// The end of the song fades the audio out; the end sync then stops playback.
		audio.RegisterEndSync();
		StandIn.Engine.Advance(1.05f);
		Assert.False(audio.IsPlaying);
	}

	[Fact]
	public void SongSpeedPlaysTheStemsThroughTheTempoStream()
	{
		BassAudioManager audio = StartGame(() => GameSettings.SongSpeed.CurrentValue = 150);
		LoadSong(audio, true);
		audio.SeekTo(0f);
		audio.Resume();
		StandIn.Engine.Advance(0.2f);
		Assert.Equal(0.3, audio.GetPlaybackPosition(), 2);
		Assert.Equal(0.3, Seconds(StemHandle(audio, 1)), 2);

		// 99 % is a tempo of -1, which is a real tempo too.
		GameSettings.SongSpeed.CurrentValue = 99;
		LoadSong(audio, true);
		audio.SeekTo(0f);
		audio.Resume();
		StandIn.Engine.Advance(0.5f);
		Assert.Equal(0.495, Seconds(StemHandle(audio, 1)), 3);
	}

	[Fact]
	public void MissMutesThePlayersStemSoundEffectsPlayAndTheWhammyBendsThePitch()
	{
		BassAudioManager audio = StartGame(() =>
		{
			Directory.CreateDirectory(ChannelRegistry.SoundDirectory);
			File.Copy(Path.Combine(SongFolder, "song.wav"), Path.Combine(ChannelRegistry.SoundDirectory, "OverStrum1.wav"));
		});
		LoadSong(audio, false);
		audio.SeekTo(0f);
		audio.Resume();
		StandIn.Engine.Advance(0.1f);
		int guitar = StemHandle(audio, 0);

		// Mute on miss: a miss drops the guitar stem to the miss volume, a hit brings it back.
		Assert.True(GameSettings.MuteOnMiss.CurrentValue);
		audio.SetInstrumentVolumeLevel(Chart.InstrumentType.Guitar, false);
		Assert.Equal(GameSettings.MissVolume.GetFloatPercent, Volume(guitar));
		Assert.Equal(GameSettings.StemVolumes[1].GetFloatPercent, Volume(StemHandle(audio, 1)));
		audio.SetInstrumentVolumeLevel(Chart.InstrumentType.Guitar, true);
		Assert.Equal(GameSettings.StemVolumes[0].GetFloatPercent, Volume(guitar));

		// Each sound effect gets a channel of its own; a drum hit's velocity sets its volume.
		ChannelRegistry.ʾˁʶʵʺʸʽʾˀʸʸ(SoundEffect.OverStrum1);
		audio.PlaySound(SoundEffect.OverStrum1, 64);
		int[] channels = Bass.SampleGetChannels(ChannelRegistry.GetChannel(SoundEffect.OverStrum1, 0).Handle);
		Assert.Equal(2, channels.Length);
		Assert.Equal(PlaybackState.Playing, Bass.ChannelIsActive(channels[0]));
		Assert.Equal(PlaybackState.Playing, Bass.ChannelIsActive(channels[1]));
		Assert.Equal(GameSettings.MasterVolume.GetFloatPercent * GameSettings.SfxVolume.GetFloatPercent, Volume(channels[0]), 3);
		Assert.Equal(GameSettings.MasterVolume.GetFloatPercent * 64f / 127f * GameSettings.DrumSfxVolume.GetFloatPercent, Volume(channels[1]), 3);

		// The whammy: a pitch shift goes on the guitar stem, which moves ahead by the effect's
		// latency (2048 samples at 8 kHz), and the bend sets its pitch.
		double before = Seconds(guitar);
		audio.ApplyPitchShift(Chart.InstrumentType.Guitar);
		Assert.Equal(before + 2048 / 8000.0, Seconds(guitar), 3);
		int firstEffect = Field<int[]>(audio, "fxHandles")[0];
		audio.ApplyPitchShift(Chart.InstrumentType.Guitar);
		Assert.False(Bass.ChannelRemoveFX(guitar, firstEffect));
		audio.SetStemPitch(Chart.InstrumentType.Guitar, 12f);
		Assert.Equal(0.5f, Field<PitchShiftParameters>(audio, "pitchShiftParameters").fPitchShift, 3);
	}

	[Fact]
	public void AudioStartsFromTheSettingsAndAFailedInitLeavesItSilent()
	{
		BassAudioManager audio = StartGame(() => GameSettings.AudioDevice.CurrentValue = (int)BassAudioManager.OutputDevice.NoOutput);
		Assert.Equal(0, audio.GetDeviceIndex());

		// A device that is not there: Init fails, and no song can load.
		ShutDown();
		audio = StartGame(() => GameSettings.AudioDevice.CurrentValue = (int)BassAudioManager.OutputDevice.Device5);
		Assert.Equal(-1, audio.GetDeviceIndex());
		LoadSong(audio, false);
		Assert.False(audio.HasSeparateStems);
		Assert.Equal(0.0, audio.SongLength);
	}

	[Fact]
	public void SongFolderWithoutAudioLoadsNoStems()
	{
		string folder = Path.Combine(dataFolder, "no audio");
		Directory.CreateDirectory(folder);
		File.Copy(Path.Combine(DataFolder, "preview", "notes.chart"), Path.Combine(folder, "notes.chart"));
		BassAudioManager audio = StartGame();

		audio.LoadSongStems(new SongEntry { folderPath = folder }, false);
		Assert.True(audio.IsLoaded);
		Assert.False(audio.HasSeparateStems);
		Assert.Equal(0.0, audio.SongLength);
		Assert.Equal(0, audio.GetStemCount(Chart.InstrumentType.Guitar));
	}
}
