using TMPro;
using UnityEngine;

/// <summary>
/// A seat's profile panel: the name of the player in the seat it shows. One panel is the local
/// player's; a spectator has none.
/// </summary>
public class PlayerProfileMenu : MonoBehaviour
{
	public int PlayerIndex;

	public TextMeshProUGUI nameText;

	public static int LocalIndex { get; private set; }

	public static void SetLocalIndex(int index)
	{
		LocalIndex = index;
	}

	/// <summary>
	/// Shows the seat's player again (nothing for an empty seat), followed by the role.
	/// </summary>
	public static void OpenProfileWithRole(int playerID, string role)
	{
		foreach (PlayerProfileMenu menu in FindObjectsOfType<PlayerProfileMenu>())
		{
			if (menu.PlayerIndex == playerID)
			{
				PlayerSlot slot = GlobalVariables.Instance.PlayerSlots[playerID];
				menu.nameText.text = slot.HasPlayer ? slot.Peer.playerName.CurrentValueNoTags + role : "";
			}
		}
	}

	/// <summary>
	/// Commits the seat's profile choices.
	/// </summary>
	public void Confirm()
	{
		StrikeCore.Settings.Commit(false);
	}
}
