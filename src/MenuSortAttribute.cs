using System;

/// <summary>
/// Marks a sort order that a list menu offers (a server list's Sort methods) and the types whose
/// lists are sorted; it carries no data.
/// </summary>
[AttributeUsage(AttributeTargets.Method | AttributeTargets.Class)]
public class MenuSortAttribute : Attribute
{
}
