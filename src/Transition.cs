/*
 * Slides and fades a list of UI items between a hidden and a shown offset from their resting
 * anchored positions. OnEnable records each item's position, and AnimateItemsIn starts one
 * staggered coroutine per item, either showing items first to last or hiding them last to first.
 * Each coroutine steps t over real time through PositionCurve and AlphaCurve, then snaps to the
 * exact end state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Transition : MonoBehaviour
{
    /// <summary>
    /// Both offsets are added to an item's saved position; PositionCurve blends from HiddenOffset
    /// at 0 to ShownOffset at 1.
    /// </summary>
    public Vector3 ShownOffset;
    public Vector3 HiddenOffset;
    public AnimationCurve PositionCurve;
    public AnimationCurve AlphaCurve;

    public List<Transform> Items;
    /// <summary>
    /// Captured in OnEnable and index-aligned with Items; AnimateItemsIn reads it, so OnEnable must
    /// have run first.
    /// </summary>
    private List<Vector3> positions;

    /// <summary>
    /// One handle slot per item, created on the first AnimateItemsIn call and sized to Items.Count
    /// at that moment.
    /// </summary>
    private List<Coroutine> coroutines;

    public float Speed = 1f;
    public float StaggerDelay = 0.25f;

    private void SavePos()
    {
        positions = new List<Vector3>();
        foreach (var transform in Items) {
            positions.Add((transform.transform as RectTransform).anchoredPosition3D);
        }
    }

    public void AnimateItemsIn(bool ltr = true, float delay = 0f)
    {
        if (coroutines == null) {
            coroutines = new List<Coroutine>();
            for (int i = 0; i < Items.Count; i++) {
                coroutines.Add(null);
            }
        }

        for (int i = 0; i < Items.Count; i++) {
            var obj = Items[i];
            var pos = positions[i];

            // Stopping first keeps an earlier show or hide from fighting this one over the same
            // item.
            if (coroutines[i] != null) {
                StopCoroutine(coroutines[i]);
            }

            if (ltr) {
                // Item i waits StaggerDelay * i + delay; with 0.25 and three items the starts are
                // 0, 0.25 and 0.5 seconds.
                coroutines[i] = StartCoroutine(AnimateElement(StaggerDelay * i + delay, obj, pos, Speed));
            }
            else {
                // When ltr is false the items hide instead, the last item first: with three items,
                // item 0 waits 0.5 seconds.
                coroutines[i] = StartCoroutine(AnimateElement_Close(StaggerDelay * (Items.Count - 1 - i) + delay, obj, pos, Speed));
            }
        }
    }

    IEnumerator AnimateElement(float offset, Transform animatedComponent, Vector3 originalPosition, float _speed)
    {
        var renderers = animatedComponent.GetComponentsInChildren<CanvasRenderer>();

        foreach (var r in renderers) {
            r.SetAlpha(0f);
        }

        var rect = animatedComponent as RectTransform;
        // A speed of zero or less skips the animation and jumps straight to the final state below.
        if (_speed > 0f) {
            // Realtime waiting and the unscaled step below ignore Time.timeScale, so the items
            // also animate while the game is paused.
            yield return new WaitForSecondsRealtime(offset);

            float t = 0f;

            while (t <= 1f) {
                rect.anchoredPosition3D = originalPosition + Vector3.Lerp(HiddenOffset, ShownOffset, PositionCurve.Evaluate(t));

                foreach (var r in renderers) {
                    float alpha = AlphaCurve.Evaluate(t);
                    r.SetAlpha(alpha);
                }

                yield return new WaitForEndOfFrame();

                // The loop lasts about 1 / _speed seconds, for example 0.5 seconds at Speed 2.
                t += Time.unscaledDeltaTime * _speed;
            }
        }

        // t leaves the loop past 1 without being evaluated there, so the exact shown state is set
        // here.
        rect.anchoredPosition3D = originalPosition + ShownOffset;

        foreach (var r in renderers) {
            r.SetAlpha(1f);
        }

        yield return null;
    }

    IEnumerator AnimateElement_Close(float offset, Transform animatedComponent, Vector3 originalPosition, float _speed)
    {
        var renderers = animatedComponent.GetComponentsInChildren<CanvasRenderer>();

        foreach (var r in renderers) {
            r.SetAlpha(1f);
        }

        var rect = animatedComponent as RectTransform;

        if (_speed > 0f) {
            yield return new WaitForSecondsRealtime(offset);

            // Mirrors the show path: t runs from 1 down to 0, ending fully hidden and transparent.
            float t = 1f;

            while (t >= 0f) {
                rect.anchoredPosition3D = originalPosition + Vector3.Lerp(HiddenOffset, ShownOffset, PositionCurve.Evaluate(t));

                foreach (var r in renderers) {
                    float alpha = AlphaCurve.Evaluate(t);
                    r.SetAlpha(alpha);
                }

                yield return new WaitForEndOfFrame();

                t -= Time.unscaledDeltaTime * _speed;
            }
        }

        rect.anchoredPosition3D = originalPosition + HiddenOffset;

        foreach (var r in renderers) {
            r.SetAlpha(0f);
        }

        yield return null;
    }

    void OnEnable()
    {
        SavePos();
    }
}
