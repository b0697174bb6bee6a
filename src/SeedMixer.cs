/// <summary>
/// Combines a 64-bit value with a masked key through XOR, multiplication, modulo and shift-and-mask
/// steps, returning the result minus one.
/// </summary>
public static class SeedMixer
{
	private static ulong seed;

	private static KeySource keySource;

	static SeedMixer()
	{
		if (seed == 0)
		{
			if (keySource == null)
			{
				keySource = new KeySource();
			}
			seed = keySource.NextKey() & 0x1FFFFFFFFFu;
		}
	}

	public static ulong MixSeed(ulong value, ulong key)
	{
		key &= 137438953471uL;
		ulong num = (value ^ key) * 50912195 % 137438953472uL;
		ulong num2 = (num ^ (num >> 7)) & 5570645;
		return (num ^ num2 ^ (num2 << 7)) - 1;
	}
}
