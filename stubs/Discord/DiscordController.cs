// Stands in for the game's rich-presence link to the Discord chat service, which these machines do not run: it keeps the activity it would show.

/// <summary>
/// The activity shown to friends: the menus, or an online room once its settings are read.
/// </summary>
public class DiscordController
{
	public static DiscordController Instance { get; } = new DiscordController();

	public string Activity { get; private set; } = "";

	public void UpdateActivity()
	{
		Activity = "menu";
	}

	public void OnHostSettingsRead()
	{
		Activity = "online";
	}
}
