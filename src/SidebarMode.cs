/// <summary>
/// The colouring of a highway's sidebars.
/// </summary>
public enum SidebarMode
{
	DrunkMode,
	PrecisionMode
}
