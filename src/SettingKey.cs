using System;

/// <summary>
/// Key of one value of a PathTree entry. In the localisation tree it names the language (its
/// code, e.g. "en") that the text belongs to, so one entry holds the texts of every loaded language.
/// </summary>
public struct SettingKey : IEquatable<SettingKey>
{
    public readonly string Name;

    public SettingKey(string name)
    {
        Name = name;
    }

    public bool Equals(SettingKey other) => Name == other.Name;

    public override bool Equals(object obj) => obj is SettingKey other && Equals(other);

    public override int GetHashCode() => Name == null ? 0 : Name.GetHashCode();
}
