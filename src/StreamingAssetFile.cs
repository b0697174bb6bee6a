/*
 * Holds one streaming asset path, read from the YAML key RelativePath exactly as written.
 */
using YamlDotNet.Serialization;

[MenuSort]
public class StreamingAssetFile
{
    private string relativePath;

    [YamlMember(Alias = "RelativePath", ApplyNamingConventions = false)]
    public string RelativePath
    {
        get
        {
            return relativePath;
        }
        set
        {
            relativePath = value;
        }
    }
}
