using UnityEngine;

/// <summary>
/// A panel of the in-song options (volume, calibration): its settings change as on the settings
/// screen, and leaving it goes back to the options.
/// </summary>
public abstract class InGamePanelMenu : SettingsTabMenu
{
	[SerializeField]
	private InGameSettingsMenu optionsMenu;

	protected override void OnEnable()
	{
		ʾʲʹʿʳˀʲʴʵʷʺ();
		base.OnEnable();
	}

	protected override void LeaveTab()
	{
		gameObject.SetActive(false);
		optionsMenu.gameObject.SetActive(true);
	}
}
