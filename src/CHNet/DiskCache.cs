namespace CHNet
{
	/// <summary>
	/// The folder where a relay session may keep what it fetched.
	/// </summary>
	public class DiskCache
	{
		public DiskCache(string directory)
		{
		}
	}
}
