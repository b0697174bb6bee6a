/*
 * In-game options panel that swaps itself for the volume or calibration panel according to the
 * selected entry, and hands control back to the pause panel when closed.
 */
using TMPro;
using UnityEngine;

public class InGameSettingsMenu : BaseMenu
{
	public PauseMenu PausePanel;

	public VolumeMenu VolumePanel;

	public CalibrationMenu CalibrationPanel;

	[SerializeField]
	private TextMeshProUGUI pausedText;

	public InGameSettingsMenu()
	{
	}

	public override void OpenSubMenu()
	{
		// Any entry other than Volume or Calibration does nothing and leaves this panel open.
		if (!(selectedEntry == "Volume"))
		{
			if (!(selectedEntry == "Calibration"))
			{
				return;
			}
			base.gameObject.SetActive(false);
			CalibrationPanel.gameObject.SetActive(true);
		}
		else
		{
			base.gameObject.SetActive(false);
			VolumePanel.gameObject.SetActive(true);
		}
	}

	public override void ReturnToPauseMenu()
	{
		GlobalVariables.Instance.SetMenuState(enabled: false);
		PausePanel.gameObject.SetActive(true);
		base.gameObject.SetActive(false);
	}

	private void OnEnable()
	{
		base.OnEnable();
		// The header is translated again each time the panel is enabled.
		pausedText.text = LanguageManager.Instance.Translate("OPTIONS");
	}
}
