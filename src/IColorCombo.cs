/// <summary>
/// A view that is coloured by a ColorProfile (a colour theme), which the game hands it as Palette.
/// </summary>
public interface IColorCombo
{
	ColorProfile Palette { get; set; }
}
