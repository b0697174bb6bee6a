namespace CHNet.Server
{
	/// <summary>
	/// The first byte of a server-list message, sent outside any connection: a room answers an
	/// info request with its entry, the master list answers a list request with the rooms'
	/// addresses.
	/// </summary>
	public enum DiscoveryMessage : byte
	{
		InfoRequest,
		Info,
		ListRequest,
		List
	}
}
