using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;

/// <summary>
/// The online lobby's chat: players' lines under their seat's current name, and coloured system
/// lines (translated when asked). The last lines are kept while no chat box is on screen.
/// </summary>
public class CHNetChatBox : MonoBehaviour
{
	private const int MaxLines = 10;

	private static readonly List<KeyValuePair<int, string>> lines = new List<KeyValuePair<int, string>>();

	private static CHNetChatBox shown;

	public TextMeshProUGUI chatText;

	private void OnEnable()
	{
		shown = this;
		Refresh();
	}

	public static void PostMessage(string message, string color, bool translate)
	{
		string text = translate ? LanguageManager.Instance.Translate(message) : message;
		Add(-1, "<color=#" + color + ">" + text + "</color>");
	}

	public static void ReceiveChat(int playerIndex, string text)
	{
		Add(playerIndex, text);
	}

	/// <summary>
	/// Shows the lines again, with the names the seats have now.
	/// </summary>
	public static void Refresh()
	{
		if (shown && shown.isActiveAndEnabled)
		{
			shown.chatText.text = string.Join("\n", lines.Select(Format));
		}
	}

	private static void Add(int playerIndex, string text)
	{
		lines.Add(new KeyValuePair<int, string>(playerIndex, text));
		if (lines.Count > MaxLines)
		{
			lines.RemoveAt(0);
		}
		Refresh();
	}

	private static string Format(KeyValuePair<int, string> line)
	{
		if (line.Key < 0)
		{
			return line.Value;
		}
		List<PlayerSlot> slots = GlobalVariables.Instance.PlayerSlots;
		string name = line.Key < slots.Count && slots[line.Key].HasPlayer ? slots[line.Key].Peer.playerName.CurrentValueNoTags : "?";
		return name + ": " + line.Value;
	}
}
