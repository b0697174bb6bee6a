using CHNet.Core;
using StrikeCore;
using TMPro;
using UnityEngine;

/// <summary>
/// The online lobby screen: it joins a room, shows the members and the game mode, and lets the
/// host move the room on (Return) or the player leave (Escape).
/// </summary>
public class OnlineMenu : MonoBehaviour
{
	public TextMeshProUGUI latencyText;

	public TextMeshProUGUI gameModeText;

	public TextMeshProUGUI hostText;

	/// <summary>
	/// Joins the room; the lobby is online as soon as the connection is under way.
	/// </summary>
	public void ʳʵʹʿʸʷʻʼʿʸʻ(ConnectRequest request)
	{
		gameObject.SetActive(true);
		bool joining = CHNetManager.Instance.ConnectDirect(request);
		GlobalVariables.Instance.IsOnline = joining;
		GlobalVariables.Instance.IsInLobby = joining;
		GlobalVariables.Instance.AllowLocalPlayers = !joining;
	}

	public void RefreshGameMode()
	{
		gameModeText.text = LanguageManager.Instance.Translate(GlobalVariables.Instance.CurrentGameMode == GameMode.Default ? "Quickplay" : "Versus");
	}

	/// <summary>
	/// Shows what the host may do once this player is the host.
	/// </summary>
	public void Cleanup()
	{
		hostText.text = LanguageManager.Instance.Translate("onbecomehost");
		RefreshGameMode();
	}

	/// <summary>
	/// The host's play command, run by every member: the room goes on to song select.
	/// </summary>
	public void PlayClicked()
	{
		if (NetworkLobbyController.Instance.IsHost)
		{
			NetworkLobbyController.Instance.SendStatusUpdate(ComponentKind.SongSelect);
		}
	}

	private void Update()
	{
		if (!CHNetManager.Instance.IsConnected)
		{
			return;
		}
		if (Input.GetKeyDown(KeyCode.Return) && NetworkLobbyController.Instance.IsHost)
		{
			NetworkLobbyController.Instance.SendStatusUpdate(ComponentKind.Action);
		}
		else if (Input.GetKeyDown(KeyCode.Escape))
		{
			NetworkLobbyController.Instance.ResetToHostMode();
		}
	}
}
