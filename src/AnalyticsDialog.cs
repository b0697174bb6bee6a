using System.Linq;
using UnityEngine;

/// <summary>
/// The main menu's analytics consent dialog (MainMenu.analyticsDialog), opened where the player's
/// region requires an opt-in. It asks on the main menu's prompt once no other prompt is open, and
/// again until the player answers: the first entry gives the consent, the second (or red) refuses
/// it. While it is open the main menu takes no choice, nor the answer's key when it closes (this
/// runs after every Update).
/// </summary>
public class AnalyticsDialog : MonoBehaviour
{
	[SerializeField]
	private ConfirmationMenu prompt;

	private void LateUpdate()
	{
		GlobalVariables.Instance.SetMenuState(AnalyticsWrapper.NeedsConsent);
		if (!AnalyticsWrapper.NeedsConsent)
		{
			gameObject.SetActive(false);
		}
		else if (!FindObjectsOfType<ConfirmationMenu>().Any(menu => menu.menuOpened))
		{
			prompt.ShowDirectPrompt("Share anonymous analytics?", "Allow", "Refuse", () => AnalyticsWrapper.Answer(true), () => AnalyticsWrapper.Answer(false), "Usage data is sent only with your consent.");
		}
	}
}
