/*
 * Keeps registered faders in step with four fade parameters. Update compares near, far,
 * fadeDistance and fadeCloseDistance with the snapshots taken at the last broadcast. Any
 * difference calls ResetFade, which refreshes the snapshots and pushes the values to matching
 * faders. Start reads Context, so Context must be set first. Faders registered after a broadcast
 * get values only at the next one.
 */
using System.Collections.Generic;
using UnityEngine;

public class TrackFadeManager : MonoBehaviour
{
    [HideInInspector]
    public PlayerSlot Context;
    [SerializeField]
    public float near = 0f;
    float _nearLast = 0f;

    [SerializeField]
    public float far;
    float _farLast = 0f;

    [SerializeField]
    private float fadeDistance;
    float _fadeDistanceLast = 0f;

    [SerializeField]
    private float fadeCloseDistance = 0f;
    float _fadeCloseDistanceLast = 0f;

    private List<Fader> _fadeItems = new List<Fader>();

    public FadeTarget ActiveFadeTarget;

    public void RegisterFader(Fader fadeItem)
    {
        _fadeItems.Add(fadeItem);
    }

    private void Update()
    {
        bool forceFadePositions = false;
        if (fadeDistance != _fadeDistanceLast)
            forceFadePositions = true;
        if (fadeCloseDistance != _fadeCloseDistanceLast)
            forceFadePositions = true;
        if (far != _farLast)
            forceFadePositions = true;
        if (near != _nearLast)
            forceFadePositions = true;
        if (forceFadePositions)
        {
            // Passing the current field keeps the close distance unchanged, because ResetFade
            // writes its argument back into fadeCloseDistance.
            ResetFade(fadeCloseDistance);
        }
    }

    public void SetFadeCloseAny(float percent)
    {
        // Negative values are ignored. An accepted value differs from its snapshot, so the next
        // Update broadcasts it.
        if (percent >= 0f)
            fadeCloseDistance = percent;
    }

    private void Start()
    {
        // Scales far once at startup; for example, a far of 100 with a percent of 0.5 becomes 50.
        far *= Context.Peer.highwayLength.GetFloatPercent;
        ActiveFadeTarget = FadeTarget.All;
        ResetFade(0f);
    }

    public void ResetFade(float fadeCloseDistanceArg = 0f)
    {
        _nearLast = near;
        _farLast = far;
        _fadeDistanceLast = fadeDistance;
        // Both the field and its snapshot take the argument, so calling ResetFade() with no
        // argument also resets the close distance to 0.
        _fadeCloseDistanceLast = fadeCloseDistance = fadeCloseDistanceArg;
        BroadcastFade(ActiveFadeTarget, near, far, fadeDistance, fadeCloseDistance);
    }

    public void BroadcastFade(FadeTarget fadeBehavior, float near, float far, float fadeDistance, float fadeCloseDistance)
    {
        foreach (Fader fadeItem in _fadeItems)
        {
            // FadeTarget.All matches every fader whatever its own target is.
            if (fadeBehavior == FadeTarget.All || fadeItem.FadeTarget == fadeBehavior)
                fadeItem.ForceFadePosition(near, far, fadeDistance, fadeCloseDistance);
        }
    }
}
