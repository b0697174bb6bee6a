/*
 * Hides a serialized HashedBlob in the lowest bit of each pixel's red, green and blue channels,
 * three payload bits per pixel, and makes every pixel opaque.
 */
using UnityEngine;

internal class ColorBitDecoder
{
    private static byte GetByteForBit(byte[] bytes, int bitIndex)
    {
        // Bit indexes past the end of the payload read as zero, so pixels after the payload get
        // their low bits cleared.
        int byteIndex = bitIndex / 8;
        if (byteIndex > bytes.Length - 1)
        {
            return 0;
        }
        return bytes[byteIndex];
    }

    public static void EmbedPayloadInColors(HashedBlob blob, ref Color32[] colors)
    {
        byte[] payload = ChartLookup.Pack(blob.ToBytes());

        int pixelIndex = 0;
        int bitIndex = 0;
        while (pixelIndex < colors.Length)
        {
            Color32 color = colors[pixelIndex];
            // Arguments evaluate left to right, so the byte lookup and the bit position use the
            // same index before it advances; index 10 reads byte 1, bit 2, counting from the least
            // significant bit.
            bool redBit = IsBitSet(GetByteForBit(payload, bitIndex), bitIndex++ % 8);
            bool greenBit = IsBitSet(GetByteForBit(payload, bitIndex), bitIndex++ % 8);
            bool blueBit = IsBitSet(GetByteForBit(payload, bitIndex), bitIndex++ % 8);
            color.r = (byte)(color.r & 0xFEu);
            color.g = (byte)(color.g & 0xFEu);
            color.b = (byte)(color.b & 0xFEu);
            color.r = (byte)(color.r | (redBit ? 1 : 0));
            color.g = (byte)(color.g | (greenBit ? 1 : 0));
            color.b = (byte)(color.b | (blueBit ? 1 : 0));
            color.a = byte.MaxValue;
            colors[pixelIndex] = color;
            pixelIndex++;
        }
    }

    private static bool IsBitSet(byte value, int bit)
    {
        return (value & (1 << bit)) != 0;
    }
}
