/// <summary>
/// Base of the sources that settings sections are loaded from.
/// </summary>
public abstract class ConfigSourceBase
{
}
