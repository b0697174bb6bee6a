using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// The sound effects, loaded as samples once the audio is initialised. Each SoundEffect comes from
/// the file of the same name (any of the audio extensions) in the SFX folder of the streaming
/// assets; a sound without a file stays silent.
/// </summary>
public static class ChannelRegistry
{
	/// <summary>
	/// How many times one sound can play over itself, as in a fast drum roll.
	/// </summary>
	private const int MaxPlaybacks = 4;

	private static readonly Dictionary<SoundEffect, int> samples = new Dictionary<SoundEffect, int>();

	public static string SoundDirectory
	{
		get
		{
			return Path.Combine(Application.streamingAssetsPath, "SFX");
		}
	}

	public static void Initialize()
	{
		Clear();
		foreach (SoundEffect id in Enum.GetValues(typeof(SoundEffect)))
		{
			string path = ChartLookup.FindFileWithExtension(Path.Combine(SoundDirectory, id.ToString()), BassAudioManager.AudioExtensions, -1);
			if (path == null)
			{
				continue;
			}
			int handle = Bass.SampleLoad(path, 0L, 0, MaxPlaybacks, StreamFlags.Default);
			if (handle == 0)
			{
				Debug.Log($"Bass SampleLoad error for {path}: {Bass.LastError()}");
				continue;
			}
			samples[id] = handle;
		}
	}

	public static void Clear()
	{
		foreach (int handle in samples.Values)
		{
			Bass.SampleFree(handle);
		}
		samples.Clear();
	}

	/// <summary>
	/// The sample of a sound. The variant is the velocity of a drum pad hit (1 to 127), which
	/// scales the volume; 0 plays the sound at full volume.
	/// </summary>
	public static ChannelInfo GetChannel(SoundEffect id, short variant)
	{
		samples.TryGetValue(id, out int handle);
		return new ChannelInfo
		{
			Handle = handle,
			Volume = variant <= 0 ? 1f : Mathf.Clamp01(variant / 127f)
		};
	}

	/// <summary>
	/// Plays a sound effect at the effects volume, as BassAudioManager.PlaySound does.
	/// </summary>
	public static void ʾˁʶʵʺʸʽʾˀʸʸ(SoundEffect id)
	{
		if (BassAudioManager.Instance != null)
		{
			BassAudioManager.Instance.PlaySound(id);
		}
	}
}
