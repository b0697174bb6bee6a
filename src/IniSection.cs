/*
 * Holds one parsed INI section: its name, which can only be set, and its key-value pairs.
 */
using System.Collections.Generic;

public class IniSection
{
    private string sectionName;
    private Dictionary<string, string> keys;

    public IniSection() {}

    public string SectionName { set => sectionName = value; }
    public Dictionary<string, string> Keys { get => keys; set => keys = value; }
}
