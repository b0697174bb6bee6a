using System.Threading.Tasks;
using UnityEngine;

/// <summary>
/// The game's side of the analytics consent. When the game starts, the service is asked which
/// consents the player's region requires, and an answer the player gave before is given again.
/// Where an opt-in is required and the player has not answered, the main menu shows the consent
/// prompt. The answer is kept in PlayerPrefs "analytics-opt-out": 1 refused, 0 given.
/// </summary>
public static class AnalyticsWrapper
{
	private const string OptOutKey = "analytics-opt-out";

	public static bool NeedsConsent => AnalyticsConsentManager.IsPiplRegion && !PlayerPrefs.HasKey(OptOutKey);

	public static async Task Initialize()
	{
		await AnalyticsConsentManager.LoadRequiredConsentsAsync();
		if (!PlayerPrefs.HasKey(OptOutKey))
		{
			return;
		}
		if (PlayerPrefs.GetInt(OptOutKey) == 1)
		{
			AnalyticsConsentManager.ApplyOptOut();
		}
		else
		{
			AnalyticsConsentManager.ProvideStoredConsent();
		}
	}

	/// <summary>
	/// The consent prompt's answer.
	/// </summary>
	public static void Answer(bool consent)
	{
		if (consent)
		{
			PlayerPrefs.SetInt(OptOutKey, 0);
			AnalyticsConsentManager.ProvideStoredConsent();
		}
		else
		{
			AnalyticsConsentManager.ApplyOptOut();
		}
		PlayerPrefs.Save();
	}
}
