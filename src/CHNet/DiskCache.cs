namespace CHNet
{
	/// <summary>
	/// The folder where a relay session may keep what it fetched.
	/// </summary>
	public class DiskCache
	{
		public readonly string Directory;

		public DiskCache(string directory)
		{
			Directory = directory;
		}
	}
}
