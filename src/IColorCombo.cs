/// <summary>
/// A view that is coloured by a ColorProfile (a colour theme). Each implementer keeps the profile
/// under its own name; nothing reaches it through this interface.
/// </summary>
public interface IColorCombo
{
}
