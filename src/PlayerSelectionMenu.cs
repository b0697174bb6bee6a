using Rewired;
using StrikeCore;
using TMPro;
using UnityEngine;

/// <summary>
/// One seat in player selection: the part its player picked and whether the player is ready.
/// Off line, a player whose controller no seat holds joins the first free seat by pressing green,
/// with the profile saved for that seat, and the seat's profile panel opens.
/// </summary>
public class PlayerSelectionMenu : MonoBehaviour
{
	public int playerID;

	public TextMeshProUGUI roleText;

	public TextMeshProUGUI statusText;

	/// <summary>
	/// The seat's profile panel.
	/// </summary>
	public PlayerProfileMenu profileMenu;

	private void Start()
	{
		GlobalVariables.Instance.PlayerSlots[playerID].ProfileMenu = profileMenu;
	}

	public void UpdateRole(byte role)
	{
		roleText.text = ((Instrument)role).ToString();
	}

	public void UpdateLobbyData()
	{
		statusText.text = LanguageManager.Instance.Translate("Ready");
	}

	private void Update()
	{
		GlobalVariables global = GlobalVariables.Instance;
		PlayerSlot seat = global.PlayerSlots[playerID];
		if (global.IsOnline || seat != global.PlayerSlots.Find(slot => !slot.HasPlayer))
		{
			return;
		}
		Player player = BaseMenu.FindJoiningPlayer();
		if (player != null)
		{
			seat.RewiredPlayer = player;
			seat.Peer = global.ProfileManager.LoadProfile(playerID);
			MIDIInputManager.Instance.AssignPlayerDevice(seat, seat.Peer.MIDIDevice.CurrentValue);
			seat.ProfileMenu.Open(seat);
		}
	}

	/// <summary>
	/// The localisation key of a modifier's name.
	/// </summary>
	public static string GetModifierNameKey(StrikeCore.Modifier modifier, StrikeCore.Instrument instrument)
	{
		return modifier.ToString();
	}
}
