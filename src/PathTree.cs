/*
 * Tree node keyed by PathNode: Children maps a node to a subtree and Settings maps a node to its
 * SettingKey values. Both maps are created on first access, and Settings, GetSettingsMap and
 * EnsureSettings all return the same map.
 */
using System.Collections.Generic;

public class PathTree
{
    private Dictionary<PathNode, PathTree> children;
    private Dictionary<PathNode, Dictionary<SettingKey, string>> settings;

    public PathTree() {}

    public Dictionary<PathNode, Dictionary<SettingKey, string>> Settings
    {
        get
        {
            if (settings == null)
            {
                settings = new Dictionary<PathNode, Dictionary<SettingKey, string>>();
            }

            return settings;
        }
        // Assigning null is allowed; the next read through any of the three accessors creates a
        // new empty map.
        set => settings = value;
    }

    /// <summary>
    /// No setter, so the children map is only created here and then reused.
    /// </summary>
    public Dictionary<PathNode, PathTree> Children
    {
        get
        {
            if (children == null)
            {
                children = new Dictionary<PathNode, PathTree>();
            }

            return children;
        }
    }

    public Dictionary<PathNode, Dictionary<SettingKey, string>> GetSettingsMap()
    {
        if (settings == null)
        {
            settings = new Dictionary<PathNode, Dictionary<SettingKey, string>>();
        }

        return settings;
    }

    public Dictionary<PathNode, Dictionary<SettingKey, string>> EnsureSettings()
    {
        if (settings == null)
        {
            settings = new Dictionary<PathNode, Dictionary<SettingKey, string>>();
        }

        return settings;
    }
}
