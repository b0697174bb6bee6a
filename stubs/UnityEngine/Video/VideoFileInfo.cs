// Stand-in helper (not an engine type): reads a video file's duration from its container (MP4/MOV "mvhd" box, WebM/Matroska segment info), as a video decoder would.
using System;
using System.IO;

namespace UnityEngine.Video
{
	internal static class VideoFileInfo
	{
		// Seconds, or 0 when the file is missing or its container is not understood.
		internal static double ReadDuration(string path)
		{
			try
			{
				using FileStream stream = File.OpenRead(path);
				byte[] head = new byte[4];
				if (stream.Read(head, 0, 4) < 4) return 0.0;
				stream.Position = 0;
				if (head[0] == 0x1A && head[1] == 0x45 && head[2] == 0xDF && head[3] == 0xA3)
				{
					return MatroskaDuration(new BinaryReader(stream));
				}
				return Mp4Duration(new BinaryReader(stream), stream.Length);
			}
			catch (Exception)
			{
				return 0.0;
			}
		}

		private static ulong ReadBigEndian(BinaryReader reader, int count)
		{
			ulong value = 0;
			for (int i = 0; i < count; i++) value = (value << 8) | reader.ReadByte();
			return value;
		}

		// Walks the boxes down to moov/mvhd: duration / timescale.
		private static double Mp4Duration(BinaryReader reader, long end)
		{
			Stream stream = reader.BaseStream;
			while (stream.Position + 8 <= end)
			{
				long start = stream.Position;
				ulong size = ReadBigEndian(reader, 4);
				string type = new string(reader.ReadChars(4));
				long header = 8;
				if (size == 1)
				{
					size = ReadBigEndian(reader, 8);
					header = 16;
				}
				else if (size == 0)
				{
					size = (ulong)(end - start);
				}
				if (size < (ulong)header) return 0.0;
				if (type == "moov")
				{
					end = start + (long)size;
					continue;
				}
				if (type == "mvhd")
				{
					int version = reader.ReadByte();
					reader.ReadBytes(3);
					reader.ReadBytes(version == 1 ? 16 : 8);
					ulong timescale = ReadBigEndian(reader, 4);
					ulong duration = ReadBigEndian(reader, version == 1 ? 8 : 4);
					return timescale == 0 ? 0.0 : (double)duration / timescale;
				}
				stream.Position = start + (long)size;
			}
			return 0.0;
		}

		private static long ReadVint(BinaryReader reader, bool keepMarker, out bool unknown)
		{
			int first = reader.ReadByte();
			int length = 1;
			while (length <= 8 && (first & (0x80 >> (length - 1))) == 0) length++;
			if (length > 8) throw new InvalidDataException("Bad EBML number.");
			long value = keepMarker ? first : first & ((0x80 >> (length - 1)) - 1);
			bool allOnes = value == (0x80 >> (length - 1)) - 1;
			for (int i = 1; i < length; i++)
			{
				int b = reader.ReadByte();
				allOnes &= b == 0xFF;
				value = (value << 8) | (uint)b;
			}
			unknown = !keepMarker && allOnes;
			return value;
		}

		// Segment > Info > Duration (in TimecodeScale units of nanoseconds, 1 ms by default).
		private static double MatroskaDuration(BinaryReader reader)
		{
			Stream stream = reader.BaseStream;
			long end = stream.Length;
			double timecodeScale = 1000000.0;
			double duration = -1.0;
			while (stream.Position < end)
			{
				long id = ReadVint(reader, true, out _);
				long size = ReadVint(reader, false, out bool unknown);
				long dataEnd = unknown ? end : Math.Min(end, stream.Position + size);
				switch (id)
				{
					case 0x18538067: // Segment
					case 0x1549A966: // Info
						if (id == 0x1549A966) end = dataEnd;
						continue;
					case 0x2AD7B1: // TimecodeScale
						timecodeScale = ReadBigEndian(reader, (int)size);
						break;
					case 0x4489: // Duration
						ulong bits = ReadBigEndian(reader, (int)size);
						duration = size == 4 ? BitConverter.Int32BitsToSingle((int)bits) : BitConverter.Int64BitsToDouble((long)bits);
						break;
				}
				stream.Position = dataEnd;
			}
			return duration < 0.0 ? 0.0 : duration * timecodeScale / 1e9;
		}
	}
}
