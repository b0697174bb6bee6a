using System;

namespace StrikeCore
{
	/// <summary>
	/// The 16-byte checksum that names a song (or a whole library) between the song cache, the
	/// score records and the other players. Two hashes are equal when their bytes are.
	/// </summary>
	public struct SongHash : IEquatable<SongHash>
	{
		public const int Size = 16;

		private ulong low;

		private ulong high;

		/// <summary>
		/// Takes the first 16 bytes; a shorter array is padded with zeros.
		/// </summary>
		public void SetData(byte[] data)
		{
			byte[] bytes = new byte[Size];
			Array.Copy(data, bytes, Math.Min(data.Length, Size));
			low = BitConverter.ToUInt64(bytes, 0);
			high = BitConverter.ToUInt64(bytes, 8);
		}

		/// <summary>
		/// The older text form: the hash as 32 hex digits.
		/// </summary>
		public void SetData(string text)
		{
			SetData(Convert.FromHexString(text));
		}

		public byte[] ToArray()
		{
			byte[] bytes = new byte[Size];
			BitConverter.GetBytes(low).CopyTo(bytes, 0);
			BitConverter.GetBytes(high).CopyTo(bytes, 8);
			return bytes;
		}

		public bool Equals(SongHash other)
		{
			return low == other.low && high == other.high;
		}

		public override bool Equals(object obj)
		{
			return obj is SongHash other && Equals(other);
		}

		public override int GetHashCode()
		{
			return (low ^ high).GetHashCode();
		}

		public override string ToString()
		{
			return Convert.ToHexString(ToArray()).ToLowerInvariant();
		}
	}
}
