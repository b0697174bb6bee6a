using System.IO;

/// <summary>
/// A highway style: a folder holding highway.png (or .jpg, .jpeg), or a video highway.webm with
/// its settings; the built-in one is a resource.
/// </summary>
public class HighwayData
{
	public string name;

	public string path;

	public bool isResource;

	public bool isVideoHighway;

	public VideoHighwaySettings videoHighwaySettings;

	public HighwayData(string name, string path, bool isResource)
	{
		this.name = name;
		this.path = path;
		this.isResource = isResource;
		isVideoHighway = !isResource && File.Exists(Path.Combine(path, "highway.webm"));
		if (isVideoHighway)
		{
			videoHighwaySettings = new VideoHighwaySettings(path);
		}
	}
}
