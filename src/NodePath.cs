/*
 * Represents a path as an array of PathNode values and gives it ordering, equality, hashing and a
 * readable text form. Ordering and hashing work on each node's ToString text, while Equals
 * compares each node's ˁʴʿˁʾʹʶʷʵʷʵ. A null or empty node array counts as an empty path throughout.
 */
using System;
using System.Text;
using System.Linq;

public struct NodePath : IComparable<NodePath>, IComparable, IEquatable<NodePath>
{
    /// <summary>
    /// Default value, so its Nodes is null and it prints as "&lt;empty&gt;".
    /// </summary>
    public static readonly NodePath Empty;

    private PathNode[] nodes;

    /// <summary>
    /// Filled on the first GetHashCode call and reused after that; because NodePath is a struct,
    /// the cache lives only in the copy that made the call.
    /// </summary>
    private int? cachedHashCode;

    public override int GetHashCode()
    {
        var nodes = Nodes;
        if (!cachedHashCode.HasValue)
        {
            var hasNodes = Nodes != null && Nodes.Count() >= 1;
            // Paths with no nodes hash to -1; otherwise the node strings are joined, so nodes "a"
            // and "b" give "ab", and the hash of that string is used.
            cachedHashCode = hasNodes ? GetCombinedHashCode() : -1;
        }

        return cachedHashCode.Value;

        int GetCombinedHashCode()
        {
            return
            (
                from nd in nodes
                select nd.ToString()
            ).Aggregate
            (
                (f, s) => f + s
            ).GetHashCode();
        }
    }

    public int CompareTo(NodePath other)
    {
        int a = Nodes?.Count() ?? 0;
        int b = other.Nodes?.Count() ?? 0;

        for (int i = 0; i < a && i < b; i++)
        {
            var comp = Nodes[i].ToString().CompareTo(other.Nodes[i].ToString());

            if (comp != 0)
            {
                return comp;
            }
        }

        // Reached when one path is a prefix of the other; the length difference is clamped to -1,
        // 0 or 1, so 3 nodes against 1 gives 2, which is returned as 1.
        return Math.Min(Math.Max(a - b, -1), 1);
    }

    public override string ToString()
    {
        if (Nodes == null || Nodes.Count() < 1)
        {
            return "<empty>";
        }

        var stringBuilder = new StringBuilder(Nodes.First().ToString());

        foreach (var nd in Nodes.Skip(1))
        {
            // The separator is written only before a node whose ˁʴʿˁʾʹʶʷʵʷʵ is a string; other
            // nodes are appended directly.
            if (nd.ˁʴʿˁʾʹʶʷʵʷʵ is string)
            {
                stringBuilder.Append("->");
            }
            
            stringBuilder.Append(nd.ToString());
        }

        return stringBuilder.ToString();
    }

    public int CompareTo(object obj)
    {
        if (obj.GetType() != typeof(NodePath)) return -1;

        return CompareTo((NodePath)obj);
    }

    public PathNode[] Nodes { get => nodes; private set => nodes = value; }

    public bool Equals(NodePath other)
    {
        int a = Nodes?.Count() ?? 0;
        int b = other.Nodes?.Count() ?? 0;

        for (int i = 0; i < a && i < b; i++)
        {
            if (Nodes[i].ˁʴʿˁʾʹʶʷʵʷʵ != other.Nodes[i].ˁʴʿˁʾʹʶʷʵʷʵ)
            {
                return false;
            }
        }

        return a == b;
    }

    public static NodePath FromNodes(PathNode[] pathNodes) =>
        new NodePath() { Nodes = pathNodes };

    public static NodePath CreateFromNodes(PathNode[] pathNodes)
    {
        var result = new NodePath();
        result.Nodes = pathNodes;

        return result;
    }
}
