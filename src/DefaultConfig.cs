using UnityEngine;

/// <summary>
/// The newest build as the remote settings announce it, and the update prompt's title, message
/// and link. Without fetched values the defaults announce nothing: an empty version is never newer
/// than the running one.
/// </summary>
public static class DefaultConfig
{
	public static string Version => RemoteSettings.GetString("version", "");

	public static string UpdTitle => RemoteSettings.GetString("updTitle", "Update available");

	public static string UpdMessage => RemoteSettings.GetString("updMessage", "A new version of the game is available.");

	public static string UpdLink => RemoteSettings.GetString("updLink", "");
}
