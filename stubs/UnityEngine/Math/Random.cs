// Stands in for the engine's UnityEngine.Random (xorshift128 generator with a settable seed).
namespace UnityEngine
{
	public static class Random
	{
		private static uint s0, s1, s2, s3;

		static Random()
		{
			InitState(System.Environment.TickCount);
		}

		public static void InitState(int seed)
		{
			s0 = (uint)seed;
			s1 = s0 * 1812433253u + 1u;
			s2 = s1 * 1812433253u + 1u;
			s3 = s2 * 1812433253u + 1u;
		}

		private static uint Next()
		{
			uint t = s0 ^ (s0 << 11);
			s0 = s1;
			s1 = s2;
			s2 = s3;
			s3 = s3 ^ (s3 >> 19) ^ t ^ (t >> 8);
			return s3;
		}

		// A float in [0, 1], both ends included.
		public static float value => (Next() & 0x7FFFFFu) / 8388607f;

		// A float in [minInclusive, maxInclusive].
		public static float Range(float minInclusive, float maxInclusive) => minInclusive + (maxInclusive - minInclusive) * value;

		// An int in [minInclusive, maxExclusive); with the bounds swapped, one in (maxExclusive, minInclusive].
		public static int Range(int minInclusive, int maxExclusive)
		{
			if (maxExclusive <= minInclusive)
			{
				return maxExclusive == minInclusive ? minInclusive : minInclusive - (int)(Next() % (uint)((long)minInclusive - maxExclusive));
			}
			return minInclusive + (int)(Next() % (uint)((long)maxExclusive - minInclusive));
		}
	}
}
