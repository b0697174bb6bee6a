using System.Collections.Generic;

/// <summary>
/// One mapping of a language file as YamlDotNet reads it: keys to texts, nested mappings or lists.
/// </summary>
public class TranslationRecord : Dictionary<object, object>
{
}
