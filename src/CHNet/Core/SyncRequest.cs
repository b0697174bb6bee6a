namespace CHNet.Core
{
	/// <summary>
	/// Asks the server to sync the song libraries again.
	/// </summary>
	public class SyncRequest : NetMessage
	{
		public override HandlerId Id => HandlerId.SongSync;

	}
}
