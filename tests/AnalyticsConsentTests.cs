using Unity.Services.Analytics;
using UnityEngine;
using Xunit;

// The analytics consent where the player's region requires an opt-in: asked once, the answer kept.
public class AnalyticsConsentTests : DataFolderTests
{
	public override void Dispose()
	{
		base.Dispose();
		AnalyticsService.Restart();
		// A new process starts outside the region, which the consent check alone never clears.
		AnalyticsConsentManager.IsPiplRegion = false;
	}

	// A run of the game up to the main menu, in a region that requires the "pipl" consent.
	private static void StartGame()
	{
		AnalyticsService.Restart();
		AnalyticsService.Instance.RequiredConsents.Add("pipl");
		StartRun();
	}

	// The main menu's prompt asks past the first start's popup: green gives the consent, red
	// refuses it, and the main menu takes neither key.
	[Theory]
	[InlineData("Return", true)]
	[InlineData("Backspace", false)]
	public void TheAnswerReachesTheServiceAndIsKeptAcrossARestart(string key, bool consent)
	{
		StartGame();
		Assert.Equal(1, AnalyticsService.Instance.ConsentChecks);
		MenuTests.Press("DownArrow", "Return");
		StandIn.Engine.Advance(0.1f);
		ConfirmationMenu prompt = Assert.Single(Object.FindObjectsOfType<ConfirmationMenu>(), menu => menu.menuOpened);
		Assert.Equal(new[] { "Allow", "Refuse" }, prompt.menuStrings);
		MenuTests.Press(key);
		StandIn.Engine.Advance(0.5f);
		Assert.False(prompt.menuOpened);
		Assert.Equal(consent, AnalyticsService.Instance.Consents["pipl"]);

		StartGame();
		Assert.False(AnalyticsWrapper.NeedsConsent);
		News.OpenRemoteNews();
		Assert.Equal(consent ? 1 : 0, AnalyticsService.Instance.Events.Count);
	}
}
