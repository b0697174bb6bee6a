/*
 * Keeps Unity Analytics consent state in static fields shared by every call.
 * LoadRequiredConsentsAsync must complete first so that consentId and IsPiplRegion are set.
 * ProvideStoredConsent and ApplyOptOut then choose between sending PIPL opt-in consent and a plain
 * opt-out.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;
using Unity.Services.Analytics;

public static class AnalyticsConsentManager
{
    public static bool IsPiplRegion;
    public static bool IsOptedOut;

    private static string
        consentId;

    private static List<string> requiredConsents;

    public static async Task
        LoadRequiredConsentsAsync() //Awaiting required user consent
    {
        // If the consent check throws ConsentCheckException, it is ignored and the flags keep
        // their earlier values.
        try
        {
            requiredConsents = await AnalyticsService.Instance.CheckForRequiredConsents();
            // An empty list leaves IsPiplRegion false, so later calls take the non-PIPL path.
            if (requiredConsents.Count > 0)
            {
                consentId = requiredConsents[0];
                IsPiplRegion = consentId == "pipl";
            }
        }
        catch (ConsentCheckException)
        {
        }
    }

    public static void ProvideStoredConsent() //Player opted in. Confirm consent
    {
        if (IsPiplRegion)
        {
            AnalyticsService.Instance.ProvideOptInConsent(consentId, true);
        }
    }

    public static void ApplyOptOut() //Player opted out.
    {
        // The stored flag stops repeat opt-outs, so the service hears once per saved preference.
        IsOptedOut = PlayerPrefs.GetInt("analytics-opt-out") == 1;
        if (IsOptedOut)
        {
            return;
        }

        PlayerPrefs.SetInt("analytics-opt-out", 1);

        if (IsPiplRegion)
        {
            AnalyticsService.Instance.ProvideOptInConsent(consentId, false);
        }
        else
        {
            AnalyticsService.Instance.OptOut();
        }
    }

    public static string GetPrivacyUrl() //Gets the privacy page URL.
    {
        return AnalyticsService.Instance.PrivacyUrl;
    }

    public static void SetCustomData(string eventName, Dictionary<string, object> parameters) //Sends CustomData to Services.
    {
        AnalyticsService.Instance.CustomData(eventName, parameters);
    }
}
