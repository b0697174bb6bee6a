/// <summary>
/// The look of the highway's side rails: drunk mode or precision mode.
/// </summary>
public enum SidebarMode
{
	DrunkMode,
	PrecisionMode
}
