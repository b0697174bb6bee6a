using System;
using System.IO;
using System.IO.MemoryMappedFiles;

/// <summary>
/// A stem read straight from disk: either a loose audio file, or a slice of a memory-mapped
/// package. The stream is a decoding stream, since it only feeds the mixer.
/// </summary>
public class MappedEntry : ArchiveEntry
{
	private readonly string filePath;

	private MemoryMappedFile mappedFile;

	private readonly long offset;

	private readonly long size;

	/// <summary>
	/// A package owns its mapped file and disposes of it itself, so its entries leave it open.
	/// </summary>
	private readonly bool leaveOpen;

	private MemoryMappedViewAccessor view;

	private MappedEntry(string path)
	{
		filePath = path;
	}

	private MappedEntry(MemoryMappedFile file, long offset, long size, bool leaveOpen)
	{
		mappedFile = file;
		this.offset = offset;
		this.size = size;
		this.leaveOpen = leaveOpen;
	}

	/// <summary>
	/// Returns null when there is no such file.
	/// </summary>
	public static ArchiveEntry FromFile(string path)
	{
		if (string.IsNullOrEmpty(path) || !File.Exists(path))
		{
			return null;
		}
		return new MappedEntry(path);
	}

	public static ArchiveEntry Create(MemoryMappedFile file, long offset, long size, bool leaveOpen)
	{
		return new MappedEntry(file, offset, size, leaveOpen);
	}

	public override unsafe void Load()
	{
		if (Handle != 0)
		{
			return;
		}
		if (filePath != null)
		{
			Handle = Bass.CreateStream(filePath, 0L, 0L, StreamFlags.Decode);
			return;
		}
		if (mappedFile == null || size <= 0)
		{
			return;
		}
		view = mappedFile.CreateViewAccessor(offset, size, MemoryMappedFileAccess.Read);
		byte* pointer = null;
		view.SafeMemoryMappedViewHandle.AcquirePointer(ref pointer);
		Handle = Bass.CreateStream((IntPtr)(pointer + view.PointerOffset), 0L, size, StreamFlags.Decode);
		if (Handle == 0)
		{
			ReleaseView();
		}
	}

	public override void Close()
	{
		if (Handle != 0)
		{
			Bass.StreamFree(Handle);
			Handle = 0;
		}
		ReleaseView();
	}

	public override void Dispose()
	{
		Close();
		if (!leaveOpen && mappedFile != null)
		{
			mappedFile.Dispose();
		}
		mappedFile = null;
	}

	private void ReleaseView()
	{
		if (view != null)
		{
			view.SafeMemoryMappedViewHandle.ReleasePointer();
			view.Dispose();
			view = null;
		}
	}
}
