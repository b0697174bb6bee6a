using System;

/// <summary>
/// One node of a localisation path: a mapping key (a string) or a list index (an int).
/// </summary>
public struct PathNode : IEquatable<PathNode>
{
    private object value;

    /// <summary>
    /// The node's value: the string key, or the boxed int index.
    /// </summary>
    public object ˁʴʿˁʾʹʶʷʵʷʵ => value;

    public static PathNode Create(string key) => new PathNode { value = key };

    public static PathNode Create(int index) => new PathNode { value = index };

    public bool Equals(PathNode other) => Equals(value, other.value);

    public override bool Equals(object obj) => obj is PathNode other && Equals(other);

    public override int GetHashCode() => value == null ? 0 : value.GetHashCode();

    /// <summary>
    /// A key as written; an index in brackets, e.g. "[2]".
    /// </summary>
    public override string ToString() => value is int index ? "[" + index + "]" : (string)value;
}
