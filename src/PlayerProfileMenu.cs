using System;
using StrikeCore;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A seat's profile panel: the name of the player in the seat it shows, and, opened for the seat,
/// its choices (name, instrument, difficulty, note speed, highway, lefty flip, bot, input profile
/// and the MIDI setup), changed with left and right and saved on leaving. One panel is the local
/// player's; a spectator has none.
/// </summary>
public class PlayerProfileMenu : BaseMenu
{
	private static readonly string[] Options = { "Name", "Instrument", "Difficulty", "Note Speed", "Highway", "Lefty Flip", "Bot", "Input Profile", "MIDI Setup" };

	public int PlayerIndex;

	public TextMeshProUGUI nameText;

	/// <summary>
	/// The name, typed with the controller while it is shown.
	/// </summary>
	[SerializeField] private TextBox nameBox;

	[SerializeField] private MIDISetupMenu midiSetupMenu;

	public static int LocalIndex { get; private set; }

	public static void SetLocalIndex(int index)
	{
		LocalIndex = index;
	}

	/// <summary>
	/// Shows the seat's player again (nothing for an empty seat), followed by the role.
	/// </summary>
	public static void ShowPlayerName(int playerID, string role)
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

	private void Awake()
	{
		allowMultiLanguage = false;
		nameBox.gameObject.SetActive(false);
	}

	/// <summary>
	/// Opens the panel for its seat's player, who alone steers it.
	/// </summary>
	public void Open(PlayerSlot slot)
	{
		SetPlayerSlot(slot);
		gameObject.SetActive(true);
		RefreshItems();
	}

	protected override void Update()
	{
		// Only a panel opened for its seat takes input, and none while the MIDI setup is open.
		if (_playerSlot == null || midiSetupMenu.enabled)
		{
			// The frame the MIDI setup closes on is not read here too.
			inputLocked = true;
			return;
		}
		if (nameBox.gameObject.activeSelf)
		{
			if (_playerSlot.RewiredPlayer.GetButtonDown(0))
			{
				// The box's last slot holds the caret or the character being picked.
				string typed = nameBox.GetComponent<Text>().text;
				_playerSlot.Peer.playerName.CurrentValue = typed.Substring(0, typed.Length - 1).Trim();
				nameBox.gameObject.SetActive(false);
				RefreshItems();
			}
			return;
		}
		base.Update();
	}

	protected override void RefreshItems()
	{
		if (_playerSlot != null)
		{
			NetworkPlayer profile = _playerSlot.Peer;
			string[] values = { profile.playerName.CurrentValueDisplay, profile.instrument.ToString(), profile.difficulty.ToString(), profile.noteSpeed.CurrentValue.ToString(), profile.highwayName, OnOff(profile.leftyFlip), OnOff(profile.isBot), (int)profile.InputProfile == -1 ? LanguageManager.Instance.Translate("Default") : profile.InputProfile.CurrentValue.ToString(), "" };
			menuStrings = new string[Options.Length];
			for (int i = 0; i < Options.Length; i++)
			{
				menuStrings[i] = LanguageManager.Instance.Translate(Options[i]) + (values[i] == "" ? "" : ": " + values[i]);
			}
			UpdateItemCount();
			nameText.text = profile.playerName.CurrentValueDisplay;
		}
		base.RefreshItems();
	}

	private static string OnOff(bool value)
	{
		return LanguageManager.Instance.Translate(value ? "On" : "Off");
	}

	public override void MoveLeft()
	{
		Change(-1);
	}

	public override void MoveRight()
	{
		Change(1);
	}

	private void Change(int step)
	{
		NetworkPlayer profile = _playerSlot.Peer;
		switch (Options[selectedIndex])
		{
			case "Instrument":
				profile.instrument = Next(profile.instrument, step);
				bool drums = profile.instrument == Chart.InstrumentType.Drums || profile.instrument == Chart.InstrumentType.ProDrums;
				profile.controllerType.CurrentValue = (int)(drums ? ControllerType.Drums : GameManager.IsSixFret(profile.instrument) ? ControllerType.SixFretGuitar : ControllerType.Guitar);
				break;
			case "Difficulty":
				profile.difficulty = Next(profile.difficulty, step);
				break;
			case "Note Speed":
				Step(profile.noteSpeed, step);
				break;
			case "Highway":
				int count = GlobalVariables.Instance.Highways.Count;
				int index = Mathf.Max(0, GlobalVariables.Instance.FindHighwayIndex(profile.highwayName));
				profile.highwayName.CurrentValue = GlobalVariables.Instance.Highways[(index + step + count) % count].name;
				break;
			case "Lefty Flip":
				profile.leftyFlip.CurrentValue = !profile.leftyFlip;
				break;
			case "Bot":
				profile.isBot.CurrentValue = !profile.isBot;
				break;
			case "Input Profile":
				Step(profile.InputProfile, step);
				break;
			default:
				return;
		}
		RefreshItems();
	}

	private static T Next<T>(T value, int step) where T : struct, Enum
	{
		T[] values = (T[])Enum.GetValues(typeof(T));
		return values[(Array.IndexOf(values, value) + step + values.Length) % values.Length];
	}

	private static void Step(IntGameSetting setting, int step)
	{
		if (step > 0)
		{
			setting.Increment();
		}
		else
		{
			setting.Decrement();
		}
	}

	/// <summary>
	/// Green: the name opens the box it is typed in; the MIDI setup opens for the seat.
	/// </summary>
	public override void HandleChoice()
	{
		if (Options[selectedIndex] == "Name")
		{
			nameBox.gameObject.SetActive(true);
		}
		else if (Options[selectedIndex] == "MIDI Setup")
		{
			midiSetupMenu.enabled = true;
			midiSetupMenu.Show(_playerSlot);
		}
	}

	/// <summary>
	/// Commits the seat's profile choices.
	/// </summary>
	public override void Confirm()
	{
		GlobalVariables.Instance.ProfileManager.SaveProfile(_playerSlot ?? GlobalVariables.Instance.PlayerSlots[PlayerIndex]);
		StrikeCore.Settings.Commit(false);
	}

	/// <summary>
	/// Red: saved (Confirm), and the panel closes.
	/// </summary>
	public override void CloseMenu()
	{
		gameObject.SetActive(false);
	}
}
