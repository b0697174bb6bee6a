/// <summary>
/// The gameplay scene's pause menu; online it offers the host's entries.
/// </summary>
public class PauseMenu : BaseMenu
{
	private static readonly string[] HostStrings = new string[] { "Resume", "Restart", "Quit" };

	public void ShowHostStrings()
	{
		menuStrings = HostStrings;
		gameObject.SetActive(true);
		RefreshItems();
	}
}
