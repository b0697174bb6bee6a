using System;
using System.Security.Cryptography;

/// <summary>
/// Hands out fresh random 64-bit keys.
/// </summary>
public class KeySource
{
	public ulong NextKey()
	{
		byte[] bytes = new byte[8];
		RandomNumberGenerator.Fill(bytes);
		return BitConverter.ToUInt64(bytes, 0);
	}
}
