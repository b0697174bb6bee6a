using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using YamlDotNet.Core;
using YamlDotNet.Serialization;

/// <summary>
/// Translations read from YAML language files, <c>languages/&lt;code&gt;.yaml</c> in the data folder.
/// A file is a mapping of keys to texts, where a key may also hold a nested mapping (e.g. CREDITS)
/// or a list. The files are read into a PathTree whose entries keep one text per language code.
/// </summary>
public class LocalizationService
{
    private PathTree tree = new PathTree();

    /// <summary>
    /// The node that Translate looks keys up in: the file's top level, or the node at the path
    /// given to LoadFile.
    /// </summary>
    private PathTree root;

    private string language;

    private string fallbackLanguage;

    /// <summary>
    /// True once a language file has been loaded (or found missing), so the texts are final.
    /// </summary>
    public bool IsReady { get; private set; }

    /// <summary>
    /// Language name or code to code, for every file in the languages folder: each file answers to
    /// its code (its name) and to the name its LANGUAGE entry gives, e.g. "English" and "en". The
    /// folder is read afresh each time, after the language files shipped with the game
    /// (Data/languages beside the program) are installed in it; a shipped file replaces an
    /// installed one only when it is newer, and players add their own files beside them.
    /// </summary>
    public IDictionary<string, string> LanguageCodes
    {
        get
        {
            string folder = Path.Combine(Application.persistentDataPath, "languages");
            string shipped = Path.Combine(AppContext.BaseDirectory, "Data", "languages");
            Directory.CreateDirectory(folder);
            foreach (string file in Directory.Exists(shipped) ? Directory.GetFiles(shipped, "*.yaml") : new string[0])
            {
                string target = Path.Combine(folder, Path.GetFileName(file));
                if (!File.Exists(target) || File.GetLastWriteTimeUtc(file) > File.GetLastWriteTimeUtc(target))
                {
                    File.Copy(file, target, true);
                }
            }
            Dictionary<string, string> languageCodes = new Dictionary<string, string>();
            foreach (string file in Directory.GetFiles(folder, "*.yaml"))
            {
                string code = Path.GetFileNameWithoutExtension(file);
                languageCodes[code] = code;
                if (Read<TranslationRecord>(file) is IDictionary<object, object> record && record.TryGetValue("LANGUAGE", out object name) && name is string)
                {
                    languageCodes[(string)name] = code;
                }
            }
            return languageCodes;
        }
    }

    /// <summary>
    /// Language name or code to file name, for a charter file (LanguageManager.LoadCharter): the
    /// same table as LanguageCodes.
    /// </summary>
    public IDictionary<string, string> GetCharterNames()
    {
        return LanguageCodes;
    }

    /// <summary>
    /// Loads the file at <paramref name="path"/> as language <paramref name="code"/>, and the file
    /// of <paramref name="fallback"/> beside it when that is another language: its texts serve the
    /// keys the first lacks. Keys are then looked up under <paramref name="rootPath"/> (the top
    /// level when null). A charter file is added over the texts loaded before; any other load
    /// replaces them.
    /// </summary>
    public void LoadFile<T>(string path, string code, string fallback, NodePath? rootPath, bool charter) where T : class
    {
        if (!charter)
        {
            tree = new PathTree();
        }
        language = code;
        fallbackLanguage = fallback;
        Add(tree, Read<T>(path), code);
        if (fallback != code)
        {
            Add(tree, Read<T>(Path.Combine(Path.GetDirectoryName(path), fallback + ".yaml")), fallback);
        }
        root = tree;
        PathNode[] nodes = rootPath.HasValue ? rootPath.Value.Nodes : null;
        for (int i = 0; nodes != null && i < nodes.Length; i++)
        {
            if (!root.Children.TryGetValue(nodes[i], out PathTree child))
            {
                Debug.LogError(string.Format("Language '{0}' resources does not contain path {1}.\nAvailable nodes from this level: '{2}'", code, rootPath.Value, string.Join("', '", root.Children.Keys.Concat(root.Settings.Keys))));
                child = new PathTree();
            }
            root = child;
        }
        IsReady = true;
    }

    /// <summary>
    /// The text of <paramref name="key"/> in the loaded language, else in its fallback; a key with
    /// no text returns the key itself, so missing translations show their key. With
    /// <paramref name="args"/> the text is a format string for them.
    /// </summary>
    public string Translate(string key, object[] args)
    {
        if (root == null || key == null || !root.Settings.TryGetValue(PathNode.Create(key), out Dictionary<SettingKey, string> texts)
            || !(texts.TryGetValue(new SettingKey(language), out string text) || texts.TryGetValue(new SettingKey(fallbackLanguage), out text)))
        {
            return key;
        }
        return args == null ? text : string.Format(text, args);
    }

    public string GetTranslation(string key, object[] args)
    {
        return Translate(key, args);
    }

    /// <summary>
    /// The file read as <typeparamref name="T"/>; null when it is missing or not valid YAML, which
    /// is logged.
    /// </summary>
    private static T Read<T>(string path) where T : class
    {
        if (!File.Exists(path))
        {
            Debug.LogError("Language file not found: " + path);
            return null;
        }
        try
        {
            return new DeserializerBuilder().Build().Deserialize<T>(File.ReadAllText(path));
        }
        catch (YamlException ex)
        {
            Debug.LogError("Language file " + path + " could not be read: " + ex.Message);
            return null;
        }
    }

    /// <summary>
    /// Adds a read mapping or list under <paramref name="node"/>: nested ones become children,
    /// texts become entries of <paramref name="code"/>.
    /// </summary>
    private static void Add(PathTree node, object value, string code)
    {
        IEnumerable<KeyValuePair<PathNode, object>> items;
        if (value is IDictionary<object, object> mapping)
        {
            items = mapping.Select(pair => new KeyValuePair<PathNode, object>(PathNode.Create(pair.Key.ToString()), pair.Value));
        }
        else if (value is IList list)
        {
            items = list.Cast<object>().Select((item, index) => new KeyValuePair<PathNode, object>(PathNode.Create(index), item));
        }
        else
        {
            return;
        }
        foreach (KeyValuePair<PathNode, object> item in items)
        {
            if (item.Value is string text)
            {
                if (!node.Settings.TryGetValue(item.Key, out Dictionary<SettingKey, string> texts))
                {
                    node.Settings[item.Key] = texts = new Dictionary<SettingKey, string>();
                }
                texts[new SettingKey(code)] = text;
            }
            else if (item.Value != null)
            {
                if (!node.Children.TryGetValue(item.Key, out PathTree child))
                {
                    node.Children[item.Key] = child = new PathTree();
                }
                Add(child, item.Value, code);
            }
        }
    }
}
