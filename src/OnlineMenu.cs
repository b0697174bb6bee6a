using CHNet.Core;
using StrikeCore;
using TMPro;
using UnityEngine;

/// <summary>
/// The online lobby screen: it joins a room, shows the members, the game mode and the chat line
/// being typed, and sends it (Return); with no line typed, the host moves the room on (Return: to
/// song select, then in player selection everyone is ready; Tab starts the setlist there). Escape
/// leaves, here or in song select, which takes the other keys while it is open.
/// </summary>
public class OnlineMenu : MonoBehaviour
{
	public TextMeshProUGUI latencyText;

	public TextMeshProUGUI gameModeText;

	public TextMeshProUGUI hostText;

	public TextMeshProUGUI chatLine;

	public SongSelect songSelect;

	private string typed = string.Empty;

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
		// The seats' panels show who is in the room, and take no input.
		foreach (PlayerSlot slot in GlobalVariables.Instance.PlayerSlots)
		{
			if (slot.ProfileMenu)
			{
				slot.ProfileMenu.SetPlayerSlot(null);
				slot.ProfileMenu.gameObject.SetActive(true);
			}
		}
	}

	private void OnEnable()
	{
		// Back from the songs, the host moves the room back to the lobby.
		if (CHNetManager.Instance.IsConnected && NetworkLobbyController.Instance.IsHost)
		{
			NetworkLobbyController.Instance.SendStatusUpdate(ComponentKind.OnlineMenu);
		}
	}

	public void RefreshGameMode()
	{
		gameModeText.text = LanguageManager.Instance.Translate(GlobalVariables.Instance.CurrentGameMode == GameMode.Default ? "Quickplay" : "Versus");
	}

	/// <summary>
	/// Shows what the host may do once this player is the host.
	/// </summary>
	public void ShowHostControls()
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
		NetworkLobbyController lobby = NetworkLobbyController.Instance;
		if (!CHNetManager.Instance.IsConnected)
		{
			return;
		}
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			lobby.ResetToHostMode();
			return;
		}
		if (songSelect.isActiveAndEnabled)
		{
			return;
		}
		foreach (char c in Input.inputString)
		{
			if (c == '\b')
			{
				typed = typed.Length > 0 ? typed.Substring(0, typed.Length - 1) : typed;
			}
			else if (c != '\n')
			{
				typed += c;
			}
		}
		chatLine.text = typed;
		if (Input.GetKeyDown(KeyCode.Return) && typed.Length > 0)
		{
			lobby.SendChatMessage(typed);
			typed = chatLine.text = string.Empty;
		}
		else if (Input.GetKeyDown(KeyCode.Return) && lobby.IsHost)
		{
			lobby.SendStatusUpdate(ComponentKind.Action);
		}
		else if (Input.GetKeyDown(KeyCode.Tab) && lobby.IsHost && lobby.GetActiveComponent() == lobby.GetController(ComponentKind.PlayerSelection))
		{
			lobby.SendStatusUpdate(ComponentKind.Start);
		}
	}
}
