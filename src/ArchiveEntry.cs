using System;

/// <summary>
/// One audio stem, stored inside a song package or in a loose file. Load opens it as an audio
/// stream whose handle is Handle (0 while not loaded or when the stream could not be made); Close
/// frees the stream, and Dispose also lets go of the data behind it.
/// </summary>
public abstract class ArchiveEntry : IDisposable
{
	/// <summary>
	/// The stem slot this entry plays in (the index into the player's stem names), -1 when not known.
	/// </summary>
	public int StemIndex = -1;

	public int Handle { get; protected set; }

	public abstract void Load();

	public abstract void Close();

	public virtual void Dispose()
	{
		Close();
	}
}
