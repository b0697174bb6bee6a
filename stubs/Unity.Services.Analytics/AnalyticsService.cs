// Stands in for the analytics service's client (Unity.Services.Analytics.AnalyticsService): no data leaves the
// machine; the consents the player's region requires (none unless PROGRAM_ANALYTICS_CONSENTS names them, separated
// by ';', or a test sets RequiredConsents), the consent checks asked, the consents given or refused, the opt-out and
// the custom events are kept in memory.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Unity.Services.Analytics
{
	public class AnalyticsService
	{
		public static AnalyticsService Instance { get; private set; } = new AnalyticsService();

		public readonly List<string> RequiredConsents = new List<string>((Environment.GetEnvironmentVariable("PROGRAM_ANALYTICS_CONSENTS") ?? "").Split(';', StringSplitOptions.RemoveEmptyEntries));

		public int ConsentChecks { get; private set; }

		public readonly Dictionary<string, bool> Consents = new Dictionary<string, bool>();

		public bool IsOptedOut { get; private set; }

		public readonly List<KeyValuePair<string, Dictionary<string, object>>> Events = new List<KeyValuePair<string, Dictionary<string, object>>>();

		public string PrivacyUrl => "about:privacy";

		// A new client, as a new run of the program has (what the service was told before is gone).
		public static void Restart()
		{
			Instance = new AnalyticsService();
		}

		public Task<List<string>> CheckForRequiredConsents()
		{
			ConsentChecks++;
			return Task.FromResult(new List<string>(RequiredConsents));
		}

		public void ProvideOptInConsent(string identifier, bool consent)
		{
			Consents[identifier] = consent;
		}

		// Collection stops and what was collected is dropped.
		public void OptOut()
		{
			IsOptedOut = true;
			Events.Clear();
		}

		// Kept only while the player has not opted out and has given every consent the region requires.
		public void CustomData(string eventName, Dictionary<string, object> eventParams)
		{
			if (IsOptedOut)
				return;
			foreach (string identifier in RequiredConsents)
			{
				if (!Consents.TryGetValue(identifier, out bool given) || !given)
					return;
			}
			Events.Add(new KeyValuePair<string, Dictionary<string, object>>(eventName, eventParams));
		}
	}
}
