using Unity.Services.Analytics;
using Xunit;

// The analytics consent where the player's region requires an opt-in: asked once, the answer kept.
public class AnalyticsConsentTests : DataFolderTests
{
	public override void Dispose()
	{
		base.Dispose();
		AnalyticsService.Restart();
	}

	// A run of the game up to the main menu, in a region that requires the "pipl" consent.
	private static void StartGame()
	{
		AnalyticsService.Restart();
		AnalyticsService.Instance.RequiredConsents.Add("pipl");
		StartRun();
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void TheAnswerReachesTheServiceAndIsKeptAcrossARestart(bool consent)
	{
		StartGame();
		Assert.Equal(1, AnalyticsService.Instance.ConsentChecks);
		Assert.True(AnalyticsWrapper.NeedsConsent);
		AnalyticsWrapper.Answer(consent);
		Assert.Equal(consent, AnalyticsService.Instance.Consents["pipl"]);

		StartGame();
		Assert.False(AnalyticsWrapper.NeedsConsent);
		News.OpenRemoteNews();
		Assert.Equal(consent ? 1 : 0, AnalyticsService.Instance.Events.Count);
	}
}
