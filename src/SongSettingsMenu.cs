/*
 * Lets the player edit three per-song options (video start time, song offset, end events) from the
 * pause menu. The first ApplySelection copies the stored option into settingValue, the move and
 * coarse methods step that copy and set update, and a second ApplySelection writes it back to
 * CurrentSongOptions. Back first leaves edit mode, then closes the menu, saving metadata if any
 * value was stepped.
 */
using StrikeCore;
using UnityEngine;

using TMPro;
using UnityEngine.Serialization;

public class SongSettingsMenu : BaseMenu {
	[SerializeField] private PauseMenu pauseMenu;
	[SerializeField] private ConfirmationMenu confirmMenu;
	protected GameSetting CurrentSetting;
	[SerializeField] private TextMeshProUGUI pausedText;
	private int settingValue;
	private bool update = false;

	protected override void OnEnable() {
		base.OnEnable();
		pausedText.text = LanguageManager.Instance.Translate("SONG SETTINGS");
	}

	protected override void Update() {
		// While the confirmation prompt is open, base input handling is skipped so its keys don't
		// move this menu.
		if (confirmMenu.menuOpened)
			return;
		base.Update();
	}

	private void UpdateValueText() {
		string outStr = "";
		switch (selectedOption) {
			case "End Events":
				// While editing, settingValue holds this boolean as 1 or 0.
				if (settingValue == 1)
					outStr = "true";
				else
					outStr = "false";
				break;
			case "Video Start Time":
			case "Song Offset":
				outStr = $"{settingValue}ms";
				break;
			default:
				break;
		}

		// The value text is written into the selected row.
		textObjects[submenuNum].text = outStr;
	}

	public override void OnBackPressed() {
		// The first back press leaves edit mode without writing settingValue; only ApplySelection
		// copies it into CurrentSongOptions.
		if (selectedOption != null) {
			selectedOption = null;
			HighlightSubmenus();
			return;
		}

		// update is set by any step, whether or not the edit was later applied.
		if (update) {
			try {
				GlobalVariables.Instance.CurrentSong.SaveMetadata(true);
				CleanUpMenu(true, false);
				pauseMenu.gameObject.SetActive(true);
			} catch {
				pauseMenu.SettingsChanged = false;
				GlobalVariables.Instance.CurrentSongOptions.LoadFromIni(GlobalVariables.Instance.CurrentSong);
				confirmMenu.ShowDirectPrompt("Error writing metadata", "Okay", null, null, null, null);
			}
			// Cleared on both paths, so the next back press just closes the menu.
			update = false;
			return;
		}

		CleanUpMenu(true, false);
		pauseMenu.gameObject.SetActive(true);
	}

	public override void ApplySelection() {
		GlobalVariables gv = GlobalVariables.Instance;
		// Songs flagged isEnc can't be edited, so the method returns before edit mode starts.
		if (gv.CurrentSong.isEnc)
			return;

		if (selectedOption == null) {
			selectedOption = selectedEntry;
			switch (selectedOption) {
				case "Video Start Time":
					settingValue = gv.CurrentSongOptions.VideoStartTime;
					break;
				case "Song Offset":
					settingValue = gv.CurrentSongOptions.Delay;
					break;
				case "End Events":
					settingValue = gv.CurrentSongOptions.EndEvents ? 1 : 0;
					break;
				default:
					break;
			}
			UpdateValueText();
			return;
		}

		switch (selectedOption) {
			case "Video Start Time":
				gv.CurrentSongOptions.VideoStartTime = settingValue;
				break;
			case "Song Offset":
				gv.CurrentSongOptions.Delay = settingValue;
				break;
			case "End Events":
				gv.CurrentSongOptions.EndEvents = settingValue == 1;
				break;
			default:
				break;
		}
		selectedOption = null;
		HighlightSubmenus();
		// Tells the pause menu whether any value was stepped during this visit.
		pauseMenu.SettingsChanged = update;
	}

	public override void MoveLeft() {
		if (selectedOption == null) {
			base.MoveLeft();
			return;
		}

		switch (selectedOption) {
			case "End Events":
				// Clamping to 0..1 makes the toggle stop at its ends rather than wrap: left from 0
				// stays 0.
				settingValue = Mathf.Clamp(settingValue - 1, 0, 1);
				break;
			case "Video Start Time":
			case "Song Offset":
				// Fine steps are 1 ms, so 250 becomes 249.
				settingValue = Mathf.Clamp(settingValue - 1, -int.MaxValue, int.MaxValue);
				break;
			default:
				break;
		}
		update = true;
		UpdateValueText();
	}

	public override void MoveRight() {
		if (selectedOption == null) {
			base.MoveRight();
			return;
		}

		switch (selectedOption) {
			case "End Events":
				settingValue = Mathf.Clamp(settingValue + 1, 0, 1);
				break;
			case "Video Start Time":
			case "Song Offset":
				settingValue = Mathf.Clamp(settingValue + 1, -int.MaxValue, int.MaxValue);
				break;
			default:
				break;
		}
		update = true;
		UpdateValueText();
	}

	public override void CoarseDecrement() {
		// Coarse steps of 100 ms apply only to the millisecond options, so an offset of 30 becomes
		// -70; End Events ignores them.
		if (selectedOption != null && selectedOption != "End Events") {
			settingValue = Mathf.Clamp(settingValue - 100, -int.MaxValue, int.MaxValue);
			update = true;
			UpdateValueText();
		}
	}

	public override void CoarseIncrement() {
		if (selectedOption != null && selectedOption != "End Events") {
			settingValue = Mathf.Clamp(settingValue + 100, -int.MaxValue, int.MaxValue);
			update = true;
			UpdateValueText();
		}
	}
}
