using System;

/// <summary>
/// The images a song package can hold, as bits of one flags value.
/// </summary>
[Flags]
public enum ImageKind
{
	ALBUM_ART = 1,
	BACKGROUND = 2
}
