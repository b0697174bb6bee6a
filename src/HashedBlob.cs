/*
 * Wraps a byte array with its SHA-1 hash, which is computed once at construction, and serializes
 * both with length prefixes.
 */
using System.IO;
using System.Security.Cryptography;

internal class HashedBlob
{
    public byte[] Hash;

    public byte[] Data;

    public HashedBlob(byte[] data)
    {
        Data = data;
        Hash = ComputeHash();
    }

    private byte[] ComputeHash()
    {
        using (SHA1 sha1 = SHA1.Create())
        {
            return sha1.ComputeHash(Data);
        }
    }

    public byte[] ToBytes()
    {
        using (MemoryStream memoryStream = new MemoryStream())
        {
            using (BinaryWriter binaryWriter = new BinaryWriter(memoryStream))
            {
                // Writes zero first, then overwrites it at position 0 with the stream's full
                // length, which includes these 8 bytes; a 20-byte hash and 5 data bytes give
                // 8+4+20+4+5 = 41.
                binaryWriter.Write(0L);
                binaryWriter.Write(Hash.Length);
                binaryWriter.Write(Hash);
                binaryWriter.Write(Data.Length);
                binaryWriter.Write(Data);
                binaryWriter.Flush();
                binaryWriter.BaseStream.Position = 0L;
                binaryWriter.Write(memoryStream.Length);
            }
            return memoryStream.ToArray();
        }
    }
}
