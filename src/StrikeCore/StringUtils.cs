using System.Text.RegularExpressions;

namespace StrikeCore
{
	public static class StringUtils
	{
		private static readonly Regex Digits = new Regex("[0-9]+", RegexOptions.RightToLeft);

		/// <summary>
		/// The commit (build) number of a version string: its last group of digits, so
		/// "1.0.0.4080-final" gives 4080. A version without digits gives 0.
		/// </summary>
		public static long ExtractCommitId(string version)
		{
			if (string.IsNullOrEmpty(version))
			{
				return 0;
			}
			Match match = Digits.Match(version);
			long commit;
			return match.Success && long.TryParse(match.Value, out commit) ? commit : 0;
		}
	}
}
