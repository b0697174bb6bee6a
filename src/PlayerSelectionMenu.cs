using StrikeCore;
using TMPro;
using UnityEngine;

/// <summary>
/// One seat in player selection: the part its player picked and whether the player is ready.
/// </summary>
public class PlayerSelectionMenu : MonoBehaviour
{
	public int playerID;

	public TextMeshProUGUI roleText;

	public TextMeshProUGUI statusText;

	public void UpdateRole(byte role)
	{
		roleText.text = ((Instrument)role).ToString();
	}

	public void UpdateLobbyData()
	{
		statusText.text = LanguageManager.Instance.Translate("Ready");
	}

	/// <summary>
	/// The localisation key of a modifier's name.
	/// </summary>
	public static string GetConfig(StrikeCore.Modifier modifier, StrikeCore.Instrument instrument)
	{
		return modifier.ToString();
	}
}
