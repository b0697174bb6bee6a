namespace CHNet.Core
{
	/// <summary>
	/// Why a server refused a join: the one byte of data that comes with the refusal.
	/// </summary>
	public enum RejectReason : byte
	{
		fullPlayers,
		fullSpectators,
		nobodyToSpectate,
		outdatedVersion,
		mismatchedMod,
		wrongPassword
	}
}
