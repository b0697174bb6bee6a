using System;

/// <summary>
/// Decodes the encrypted header and payload of a song package. The cipher is not part of this
/// program, so every package is refused: Decode throws, and the caller reports the song and goes on.
/// </summary>
public static class PayloadDecoder
{
	public static byte[] Decode(byte[] data)
	{
		throw new NotSupportedException("the song package is encrypted and this build has no decoder for it");
	}
}
