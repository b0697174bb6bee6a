// Stands in for the file decoders of the BASS audio library and its bassopus plugin: reads an audio file's format and length (Ogg Vorbis through NVorbis, MP3 through NLayer, Ogg Opus and WAV from their headers).
using System;
using System.IO;
using System.Text;

internal sealed class BassAudioFile
{
	public int Frequency;

	public int Channels;

	/// <summary>Sample frames in the file.</summary>
	public long Frames;

	/// <summary>
	/// Reads the format and length of the audio data in the stream, telling the format from the
	/// content as BASS does. Returns FileFormat for data it cannot read, or for Opus without the
	/// bassopus plugin loaded.
	/// </summary>
	public static Errors Read(Stream stream, bool opusLoaded, out BassAudioFile file)
	{
		file = null;
		byte[] head = new byte[64];
		int count = ReadFully(stream, head, 0, head.Length);
		stream.Position = 0;
		try
		{
			if (count >= 12 && Text(head, 0, 4) == "RIFF" && Text(head, 8, 4) == "WAVE")
			{
				file = ReadWave(stream);
			}
			else if (count >= 36 && Text(head, 0, 4) == "OggS")
			{
				int payload = 27 + head[26];
				if (payload + 8 <= count && Text(head, payload, 8) == "OpusHead")
				{
					if (!opusLoaded)
					{
						return Errors.FileFormat;
					}
					file = ReadOpus(stream);
				}
				else if (payload + 7 <= count && head[payload] == 1 && Text(head, payload + 1, 6) == "vorbis")
				{
					using (var reader = new NVorbis.VorbisReader(stream, false))
					{
						file = new BassAudioFile { Frequency = reader.SampleRate, Channels = reader.Channels, Frames = reader.TotalSamples };
					}
				}
			}
			else if (count >= 3 && (Text(head, 0, 3) == "ID3" || (head[0] == 0xFF && (head[1] & 0xE0) == 0xE0)))
			{
				var mpeg = new NLayer.MpegFile(stream);
				if (mpeg.Channels > 0 && mpeg.Length > 0)
				{
					file = new BassAudioFile { Frequency = mpeg.SampleRate, Channels = mpeg.Channels, Frames = mpeg.Length / (mpeg.Channels * sizeof(float)) };
				}
			}
		}
		catch (Exception)
		{
			file = null;
		}
		if (file == null || file.Frequency <= 0 || file.Channels <= 0 || file.Frames < 0)
		{
			file = null;
			return Errors.FileFormat;
		}
		return Errors.OK;
	}

	private static BassAudioFile ReadWave(Stream stream)
	{
		var reader = new BinaryReader(stream);
		stream.Position = 12;
		int channels = 0, rate = 0, blockAlign = 0;
		while (stream.Position + 8 <= stream.Length)
		{
			string id = Encoding.ASCII.GetString(reader.ReadBytes(4));
			long size = reader.ReadUInt32();
			long next = stream.Position + size + (size & 1);
			if (id == "fmt ")
			{
				int tag = reader.ReadUInt16();
				channels = reader.ReadUInt16();
				rate = reader.ReadInt32();
				reader.ReadInt32();
				blockAlign = reader.ReadUInt16();
				// PCM, IEEE float and the extensible form of either.
				if (tag != 1 && tag != 3 && tag != 0xFFFE)
				{
					return null;
				}
			}
			else if (id == "data")
			{
				if (blockAlign <= 0)
				{
					return null;
				}
				size = Math.Min(size, stream.Length - stream.Position);
				return new BassAudioFile { Frequency = rate, Channels = channels, Frames = size / blockAlign };
			}
			stream.Position = next;
		}
		return null;
	}

	private static BassAudioFile ReadOpus(Stream stream)
	{
		// The first Ogg page holds the OpusHead (channels at 9, pre-skip at 10); the granule
		// position of the last page counts the 48 kHz samples up to the end, pre-skip included.
		byte[] head = null;
		long lastGranule = -1;
		byte[] header = new byte[27];
		while (ReadFully(stream, header, 0, 27) == 27 && Text(header, 0, 4) == "OggS")
		{
			long granule = BitConverter.ToInt64(header, 6);
			byte[] lacing = new byte[header[26]];
			ReadFully(stream, lacing, 0, lacing.Length);
			int size = 0;
			foreach (byte segment in lacing)
			{
				size += segment;
			}
			byte[] body = new byte[size];
			ReadFully(stream, body, 0, size);
			head = head ?? body;
			if (granule >= 0)
			{
				lastGranule = granule;
			}
		}
		if (head == null || head.Length < 19 || lastGranule < 0)
		{
			return null;
		}
		int preSkip = BitConverter.ToUInt16(head, 10);
		// The bassopus plugin decodes at 48 kHz whatever rate the file was made from.
		return new BassAudioFile { Frequency = 48000, Channels = head[9], Frames = Math.Max(0, lastGranule - preSkip) };
	}

	private static string Text(byte[] data, int offset, int count)
	{
		return Encoding.ASCII.GetString(data, offset, count);
	}

	private static int ReadFully(Stream stream, byte[] buffer, int offset, int count)
	{
		int total = 0;
		while (total < count)
		{
			int read = stream.Read(buffer, offset + total, count - total);
			if (read <= 0)
			{
				break;
			}
			total += read;
		}
		return total;
	}
}
