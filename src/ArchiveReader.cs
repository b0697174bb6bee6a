using System;
using System.Buffers.Binary;

/// <summary>
/// Reads the numbers of a song package. The key at the very start of the file is stored in network
/// (big-endian) order; everything in the header block is little-endian. Each Read advances offset
/// past what it read, and throws when the buffer ends first.
/// </summary>
public static class ArchiveReader
{
	public static ulong ToHostOrder(ulong value)
	{
		return BitConverter.IsLittleEndian ? BinaryPrimitives.ReverseEndianness(value) : value;
	}

	public static uint ReadUInt32(byte[] data, ref int offset)
	{
		return (uint)ReadInt32(data, ref offset);
	}

	public static int ReadInt32(byte[] data, ref int offset)
	{
		int value = BinaryPrimitives.ReadInt32LittleEndian(new ReadOnlySpan<byte>(data, offset, 4));
		offset += 4;
		return value;
	}

	public static long ReadInt64(byte[] data, ref int offset)
	{
		long value = BinaryPrimitives.ReadInt64LittleEndian(new ReadOnlySpan<byte>(data, offset, 8));
		offset += 8;
		return value;
	}

	public static ImageKind ReadFlags(byte[] data, ref int offset)
	{
		return (ImageKind)ReadInt32(data, ref offset);
	}

	public static void ReadArray(byte[] data, ref int offset, ulong[] dest, uint count)
	{
		for (uint i = 0; i < count; i++)
		{
			dest[i] = (ulong)ReadInt64(data, ref offset);
		}
	}
}
