/*
 * Maps the YAML FilePaths list to an array of StreamingAssetFile entries.
 */
using YamlDotNet.Serialization;

public class StreamingAssetManifest
{
    [YamlMember(Alias = "FilePaths", ApplyNamingConventions = false)]
    public StreamingAssetFile[] Files { get; set; }
}
