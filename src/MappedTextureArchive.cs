/*
 * Reads a packed image archive through a read-only memory map and decodes its images on demand.
 * The constructor walks the file front to back: a leading 64-bit key, a header length mixed from
 * the next 64-bit word with that key, the header block, the payload block, the compressed image
 * chunks, and finally one mapped entry per size. The header supplies the version, index, payload
 * length, entry count, available image kinds, chunk count, chunk indices and lengths, offsets and
 * sizes. LoadTexture and LoadColors find a chunk by adding up the lengths before it, inflate it
 * with Deflate and turn the bytes into a texture or into pixels.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.IO.MemoryMappedFiles;
using System.Runtime.CompilerServices;
using Unity.Collections;
using UnityEngine;

public class MappedTextureArchive : IDisposable
{
	/// <summary>
	/// The first value of the decoded header must equal this; otherwise the constructor returns
	/// early with the map open but chunk and entry arrays left unset.
	/// </summary>
	public const uint MagicNumber = 20210228u;

	/// <summary>
	/// Owned by this object and released by Dispose or CloseArchive; every view and entry is
	/// created from it.
	/// </summary>
	public MemoryMappedFile MappedFile;

	public ArchiveIndex Index;

	public byte[] Payload;

	public ulong[] Offsets;

	public ulong[] Sizes;

	public byte[] Scratch;

	public ArchiveEntry[] Entries;

	public uint Version;

	public ImageKind AvailableKinds;

	public ulong[] ChunkLengths;

	public int AlbumArtIndex;

	public int BackgroundIndex;

	/// <summary>
	/// File position just past the payload block, where chunk 0 starts; chunk i starts here plus
	/// the lengths of chunks 0 to i-1.
	/// </summary>
	private uint dataStart;

	private int chunkCount;

	public void Dispose()
	{
		if (Entries != null)
		{
			for (int i = 0; i < Entries.Length; i++)
			{
				if (Entries[i] != null)
				{
					Entries[i].Close();
				}
			}
			Entries = null;
		}
		if (this.MappedFile != null)
		{
			this.MappedFile.Dispose();
			this.MappedFile = null;
			Debug.Log("Disposed of memorymapped file");
		}
	}

	public void CloseArchive()
	{
		if (Entries != null)
		{
			for (int i = 0; i < Entries.Length; i++)
			{
				if (Entries[i] != null)
				{
					Entries[i].Close();
				}
			}
			Entries = null;
		}
		if (this.MappedFile != null)
		{
			this.MappedFile.Dispose();
			this.MappedFile = null;
			Debug.Log("lyric ");
		}
	}

	/// <summary>
	/// True when any requested bit is available, while LoadTexture and LoadColors require every
	/// requested bit.
	/// </summary>
	public bool HasKind(ImageKind kind)
	{
		return (this.AvailableKinds & kind) != 0;
	}

	public Texture2D LoadTexture(ImageKind kind)
	{
		if ((this.AvailableKinds & kind) != kind)
		{
			return null;
		}
		ulong chunkOffset = dataStart;
		ulong chunkLength = 0uL;
		int chunkIndex = 0;
		// When kind has both bits set, the album art index is used.
		if ((kind & ImageKind.ALBUM_ART) != 0)
		{
			chunkIndex = AlbumArtIndex;
		}
		else if ((kind & ImageKind.BACKGROUND) != 0)
		{
			chunkIndex = BackgroundIndex;
		}
		// Example: lengths {100, 250, 80} with index 1 give offset dataStart+100 and length 250.
		for (int i = 0; i < chunkCount; i++)
		{
			chunkLength = ChunkLengths[i];
			if (i == chunkIndex)
			{
				break;
			}
			chunkOffset += chunkLength;
		}
		Texture2D result;
		using (MemoryMappedViewStream memoryMappedViewStream = MappedFile.CreateViewStream((long)chunkOffset, (long)chunkLength, MemoryMappedFileAccess.Read))
		{
			// The whole decompressed image is buffered before the texture is created.
			MemoryStream memoryStream = new MemoryStream();
			using (DeflateStream deflateStream = new DeflateStream(memoryMappedViewStream, CompressionMode.Decompress))
			{
				deflateStream.CopyTo(memoryStream);
			}
			result = GlobalVariables.CreateTexture(memoryStream.ToArray(), false);
		}
		return result;
	}

	public MappedTextureArchive(string path)
	{
		try
		{
			MappedFile = MemoryMappedFile.CreateFromFile(path, FileMode.Open, null, 0L, MemoryMappedFileAccess.Read);
			using MemoryMappedViewAccessor accessor = MappedFile.CreateViewAccessor(0L, 0L, MemoryMappedFileAccess.Read);
			long position = 0L;
			// Used only as the key that MixSeed combines with the next word to get the header
			// length.
			ulong num = ArchiveReader.ToHostOrder(accessor.ReadUInt64(position));
			position += Unsafe.SizeOf<ulong>();
			ulong num2 = SeedMixer.MixSeed(accessor.ReadUInt64(position), num);
			position += Unsafe.SizeOf<ulong>();
			Index = new ArchiveIndex();
			byte[] array = new byte[num2];
			// ReadBlock advances position, so the payload read below starts right after the
			// header.
			ReadBlock(accessor, array, (uint)num2, ref position);
			array = PayloadDecoder.Decode(array);
			int startIndex = 0;
			Version = ArchiveReader.ReadUInt32(array, ref startIndex);
			if (Version != MagicNumber)
			{
				return;
			}
			Index.Read(array, ref startIndex);
			long payloadLength = ArchiveReader.ReadInt64(array, ref startIndex);
			int entryCount = ArchiveReader.ReadInt32(array, ref startIndex);
			AvailableKinds = ArchiveReader.ReadFlags(array, ref startIndex);
			chunkCount = ArchiveReader.ReadInt32(array, ref startIndex);
			if ((AvailableKinds & ImageKind.ALBUM_ART) != 0)
			{
				AlbumArtIndex = ArchiveReader.ReadInt32(array, ref startIndex);
			}
			if ((AvailableKinds & ImageKind.BACKGROUND) != 0)
			{
				BackgroundIndex = ArchiveReader.ReadInt32(array, ref startIndex);
			}
			ChunkLengths = new ulong[chunkCount];
			if (chunkCount > 0)
			{
				ArchiveReader.ReadArray(array, ref startIndex, ChunkLengths, (uint)chunkCount);
			}
			Offsets = new ulong[entryCount];
			ArchiveReader.ReadArray(array, ref startIndex, Offsets, (uint)entryCount);
			Sizes = new ulong[entryCount];
			ArchiveReader.ReadArray(array, ref startIndex, Sizes, (uint)entryCount);
			Payload = new byte[payloadLength];
			ReadBlock(accessor, Payload, (uint)payloadLength, ref position);
			Payload = PayloadDecoder.Decode(Payload);
			dataStart = (uint)position;
			// Skips every chunk so the entries begin after the last one.
			for (int i = 0; i < chunkCount; i++)
			{
				position += (long)ChunkLengths[i];
			}
			Entries = new MappedEntry[entryCount];
			for (int j = 0; j < entryCount; j++)
			{
				ulong entrySize = Sizes[j];
				// Entries lie back to back in Sizes order; checked arithmetic throws
				// OverflowException if a size or running position exceeds long.
				Entries[j] = MappedEntry.Create(MappedFile, position, checked((long)entrySize), true);
				position = checked(position + (long)entrySize);
			}
		}
		catch
		{
			// Closes any entries and the map already opened, then rethrows the original exception
			// to the caller.
			Dispose();
			throw;
		}
	}

	public unsafe void ReadBlock(MemoryMappedViewAccessor accessor, byte[] buffer, uint length, ref long offset)
	{
		// Example: offset 16, length 40, capacity 50 gives 56 > 50, so EndOfStreamException is
		// thrown before any copy.
		if (length > (uint)buffer.Length || offset < 0 || (ulong)offset + length > (ulong)accessor.Capacity)
		{
			throw new EndOfStreamException();
		}
		byte* value = null;
		// The pointer addresses the start of the view, which was created at file offset 0, so
		// offset is a file position.
		accessor.SafeMemoryMappedViewHandle.AcquirePointer(ref value);
		fixed (byte* src = &buffer[0])
		{
			Unsafe.CopyBlockUnaligned(src, value + offset, length);
		}
		accessor.SafeMemoryMappedViewHandle.ReleasePointer();
		// Moves the caller's position past the bytes just copied.
		offset += (int)length;
	}

	public void LoadColors(ImageKind kind, NativeArray<Color32> colors, int width = -1, int height = -1)
	{
		if ((this.AvailableKinds & kind) != kind)
		{
			return;
		}
		ulong chunkOffset = dataStart;
		ulong chunkLength = 0uL;
		int chunkIndex = 0;
		if ((kind & ImageKind.ALBUM_ART) != 0)
		{
			chunkIndex = AlbumArtIndex;
		}
		else if ((kind & ImageKind.BACKGROUND) != 0)
		{
			chunkIndex = BackgroundIndex;
		}
		for (int i = 0; i < chunkCount; i++)
		{
			chunkLength = ChunkLengths[i];
			if (i == chunkIndex)
			{
				break;
			}
			chunkOffset += chunkLength;
		}
		using MemoryMappedViewStream memoryMappedViewStream = MappedFile.CreateViewStream((long)chunkOffset, (long)chunkLength, MemoryMappedFileAccess.Read);
		MemoryStream memoryStream = new MemoryStream();
		using (DeflateStream deflateStream = new DeflateStream(memoryMappedViewStream, CompressionMode.Decompress))
		{
			deflateStream.CopyTo(memoryStream);
		}
		using SLImage sLImage = new SLImage(memoryStream.ToArray());
		// Width and height are passed through unchanged, including the -1 defaults.
		sLImage.Resize(width, height);
		sLImage.CopyPixels(colors);
	}

	public bool ContainsKind(ImageKind kind)
	{
		return (this.AvailableKinds & kind) != 0;
	}
}
