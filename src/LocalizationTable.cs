/*
 * In-memory key-to-text table filled from lines of the form key '=' value.
 */
using System.Collections.Generic;
using UnityEngine;

public class LocalizationTable
{
    private Dictionary<string, string> entries = new Dictionary<string, string>();

    public Dictionary<string, string> Entries
    {
        get
        {
            if (entries == null)
            {
                entries = new Dictionary<string, string>();
            }
            return entries;
        }
    }

    public string Translate(string key)
    {
        // An empty key or an empty table yields an empty string, while a key that is not in the
        // table is returned unchanged.
        if (key == "" || IsEmpty)
        {
            return "";
        }

        if (!Entries.ContainsKey(key))
        {
            return key;
        }

        return Entries[key];
    }

    public bool HasKey(string key)
    {
        return Entries.ContainsKey(key);
    }

    public bool IsEmpty => Entries.Count <= 0;

    public void LoadFromText(string text)
    {
        Entries.Clear();

        if (text == null || text.Length == 0)
        {
            return;
        }

        string[] lines = text.Split('\n');
        string[] separator = new string[1] { "'='" };

        try
        {
            foreach (string line in lines)
            {
                // Lines without the separator are skipped and text after a second separator is
                // dropped; Trim also removes a trailing carriage return.
                string[] parts = line.Split(separator, System.StringSplitOptions.None);
                if (parts != null && parts.Length >= 2)
                {
                    // A duplicate key makes Add throw, and the catch logs it, which ends the load
                    // with earlier lines kept; "hi '=' A %n B" stores "A\nB" under "hi".
                    Entries.Add(value: parts[1].Replace(" %n ", "\n").Trim(), key: parts[0].Trim());
                }
            }
        }
        catch (System.Exception ex)
        {
            Debug.Log(ex.Message);
        }
    }
}
