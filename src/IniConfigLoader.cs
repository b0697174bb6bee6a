/*
 * Reads INI configuration into a dictionary of IniSection objects keyed by section name. The
 * public TryLoad reads the file at FilePath if one exists and otherwise the text of a Unity
 * TextAsset resource. Resource text is written into a memory stream, so both routes end in the
 * stream overload, which parses with IniParser and copies each section's keys into plain
 * dictionaries.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using IniParser;

public class IniConfigLoader : ConfigSourceBase
{
    private string filePath;
    private string resourceName;

    /// <summary>
    /// The overloads shown only ever return true.
    /// </summary>
    public bool TryLoad(out IDictionary<string, IniSection> sections)
    {
        if (File.Exists(FilePath))
        {
            using (var fileStream = File.OpenRead(FilePath))
            {
                return TryLoad(fileStream, out sections);
            }
        }

        // Fallback used only when no file exists at FilePath.
        TextAsset textAsset = Resources.Load<TextAsset>(ResourceName);

        return TryLoad(textAsset.text, out sections);
    }

    private bool TryLoad(Stream stream, out IDictionary<string, IniSection> sections)
    {
        using (StreamReader reader = new StreamReader(stream))
        {
            Dictionary<string, IniSection> loadedSections = new Dictionary<string, IniSection>();

            FileIniDataParser parser = new FileIniDataParser();
            var data = parser.ReadData(reader);

            foreach (var section in data.Sections)
            {
                var sectionKeys = section.Keys;
                Dictionary<string, string> keys = new Dictionary<string, string>();

                foreach (var key in sectionKeys)
                {
                    // Dictionary.Add throws if a key name repeats within one section, and the same
                    // holds for repeated section names below.
                    keys.Add(key.KeyName, key.Value);
                }

                loadedSections.Add(section.SectionName, new IniSection() { SectionName = section.SectionName, Keys = keys });
            }

            sections = loadedSections;
            return true;
        }
    }

    private bool TryLoad(string text, out IDictionary<string, IniSection> sections)
    {
        using (var memoryStream = new MemoryStream())
        {
            using (var writer = new StreamWriter(memoryStream))
            {
                writer.Write(text);
                writer.Flush();

                // Rewind after writing, otherwise the reader would start at the end of the stream
                // and parse nothing.
                memoryStream.Position = 0;

                return TryLoad(memoryStream, out sections);
            }
        }
    }

    public IniConfigLoader(string filePath, string resourceName)
    {
        this.resourceName = resourceName;
        this.filePath = filePath;
    }

    public string FilePath { get => filePath; }
    public string ResourceName { get => resourceName; }
}
