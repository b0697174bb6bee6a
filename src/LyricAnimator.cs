/*
 * Animates a TextMeshPro element's anchored position, uniform scale and alpha over one shared
 * duration. Awake caches the element's RectTransform and its starting scale, position and alpha
 * for RestoreInitialState. Each range method stores its endpoints and switches on its channel, and
 * SetDuration or ChangeDuration sets the duration. A Tick method called per frame then adds
 * Time.deltaTime to the elapsed time and updates each enabled channel from elapsed divided by
 * duration. When elapsed reaches the duration, the Tick method snaps enabled channels to their end
 * values and calls ResetAnimationState, whose zero duration makes later ticks return at their
 * guard.
 */
using TMPro;
using UnityEngine;

public class LyricAnimator : MonoBehaviour
{
    private float _startScale;
    private float _totalTime;
    /// <summary>
    /// A fraction of the duration, compared with elapsed divided by duration, that must pass before
    /// scale starts changing.
    /// </summary>
    private float animStartOffsetTime;
    /// <summary>
    /// Animation length in seconds; each Tick method runs only while it is above that method's
    /// threshold.
    /// </summary>
    private float doTransitionAnimFor;
    private Vector2 endPosition;
    private bool isStartPosAnimation;
    private bool isStartScaleAnimation;
    private bool isTransparancyAnimation;

    [SerializeField]
    private TextMeshProUGUI textElement;

    private float transparancyAnimationFrom;
    private float transparancyAnimationTo;
    private float scaleAnimationTo;
    /// <summary>
    /// Anchored position captured in Awake for RestoreInitialState, separate from startPosition,
    /// which is the animated start.
    /// </summary>
    private Vector2 startAnimationAt;

    private RectTransform textRT;
    private Vector3 startScale;
    private Vector2 startPosition;
    private float startTransparency;

    /// <summary>
    /// Enables the alpha channel; the first tick lerps from the given value, not from the element's
    /// current alpha.
    /// </summary>
    public void SetOpacityRange(float from, float to)
    {
        transparancyAnimationFrom = from;
        transparancyAnimationTo = to;
        isTransparancyAnimation = true;
    }

    public void SetDuration(float duration)
    {
        doTransitionAnimFor = duration;
    }

    public void TickAnimationA()
    {
        if (doTransitionAnimFor > 248f)
        {
            _totalTime += Time.deltaTime;
            if (isStartPosAnimation)
            {
                UpdatePosition();
            }
            if (isStartScaleAnimation)
            {
                UpdateScale();
            }
            if (isTransparancyAnimation)
            {
                UpdateTransParency();
            }
            // Lerp clamps its factor but the scale formula doesn't, so the snap sets exact end
            // values before the state is cleared.
            if (_totalTime >= doTransitionAnimFor)
            {
                if (isStartPosAnimation)
                {
                    textRT.anchoredPosition = endPosition;
                }
                if (isStartScaleAnimation)
                {
                    textRT.localScale = new Vector3(scaleAnimationTo, scaleAnimationTo, scaleAnimationTo);
                }
                if (isTransparancyAnimation)
                {
                    textElement.alpha = transparancyAnimationTo;
                }
                ResetAnimationState();
            }
        }
    }

    public void ApplyOpacityRange(float from, float to)
    {
        transparancyAnimationFrom = from;
        transparancyAnimationTo = to;
        isTransparancyAnimation = true;
    }

    public void SetPositionRange(Vector2 startPos, Vector2 endPos)
    {
        startPosition = startPos;
        endPosition = endPos;
        isStartPosAnimation = true;
    }

    public void TickAnimationD()
    {
        if (doTransitionAnimFor > 481f)
        {
            _totalTime += Time.deltaTime;
            if (isStartPosAnimation)
            {
                UpdatePositionLinear();
            }
            if (isStartScaleAnimation)
            {
                UpdateScale();
            }
            if (isTransparancyAnimation)
            {
                UpdateTransParency();
            }
            if (_totalTime >= doTransitionAnimFor)
            {
                if (isStartPosAnimation)
                {
                    textRT.anchoredPosition = endPosition;
                }
                if (isStartScaleAnimation)
                {
                    textRT.localScale = new Vector3(scaleAnimationTo, scaleAnimationTo, scaleAnimationTo);
                }
                if (isTransparancyAnimation)
                {
                    textElement.alpha = transparancyAnimationTo;
                }
                ResetAnimationState();
            }
        }
    }

    private void UpdatePosition()
    {
        textRT.anchoredPosition = Vector2.Lerp(startPosition, endPosition,
            _totalTime / doTransitionAnimFor);
    }

    /// <summary>
    /// The first argument is a fraction of the duration, not seconds, since UpdateScale compares it
    /// with elapsed divided by duration.
    /// </summary>
    public void SetScaleRange(float doStartScaleAnimationAfter, float scaleFrom, float scaleTo)
    {
        isStartScaleAnimation = true;
        _startScale = scaleFrom;
        scaleAnimationTo = scaleTo;
        animStartOffsetTime = doStartScaleAnimationAfter;
    }

    private void UpdatePositionLinear()
    {
        textRT.anchoredPosition = Vector2.Lerp(startPosition, endPosition,
            _totalTime / doTransitionAnimFor);
    }

    /// <summary>
    /// Clears timing, position endpoints and all channel flags; the opacity target and scale
    /// settings stay but are ignored until a range method enables their channel again.
    /// </summary>
    public void ResetAnimationState()
    {
        _totalTime = 0f;
        doTransitionAnimFor = 0f;
        transparancyAnimationFrom = 0f;
        startPosition = Vector2.zero;
        endPosition = Vector2.zero;
        isStartPosAnimation = false;
        isStartScaleAnimation = false;
        isTransparancyAnimation = false;
    }

    /// <summary>
    /// Stops any animation and returns the text to the values cached in Awake, so Awake must
    /// already have run.
    /// </summary>
    public void RestoreInitialState()
    {
        ResetAnimationState();
        textRT.localScale = startScale;
        textRT.anchoredPosition = startAnimationAt;
        textElement.alpha = startTransparency;
    }

    /// <summary>
    /// Unlike the other two Tick methods, this one runs for any positive duration.
    /// </summary>
    public void TickAnimationE()
    {
        if (doTransitionAnimFor > 0f)
        {
            _totalTime += Time.deltaTime;
            if (isStartPosAnimation)
            {
                UpdatePosition();
            }
            if (isStartScaleAnimation)
            {
                UpdateScale();
            }
            if (isTransparancyAnimation)
            {
                UpdateFinishOpacity();
            }
            if (_totalTime >= doTransitionAnimFor)
            {
                if (isStartPosAnimation)
                {
                    textRT.anchoredPosition = endPosition;
                }
                if (isStartScaleAnimation)
                {
                    textRT.localScale = new Vector3(scaleAnimationTo, scaleAnimationTo, scaleAnimationTo);
                }
                if (isTransparancyAnimation)
                {
                    textElement.alpha = transparancyAnimationTo;
                }
                ResetAnimationState();
            }
        }
    }

    private void Awake()
    {
        InitVariables();
    }

    /// <summary>
    /// Holds the start scale until the offset fraction passes, then scales linearly over the
    /// remaining time: duration 2 and offset 0.25 give b 0.5, and at elapsed 1.25 the factor is
    /// 0.75 / 1.5 = 0.5, so scaling from 1 to 2 yields 1.5.
    /// </summary>
    private void UpdateScale()
    {
        if (_totalTime / doTransitionAnimFor > animStartOffsetTime)
        {
            float b = doTransitionAnimFor * animStartOffsetTime;
            float num = (_totalTime - b) / (doTransitionAnimFor - b);
            float num2 = scaleAnimationTo - _startScale;
            float num3 = _startScale + num2 * num;
            textRT.localScale = new Vector3(num3, num3, num3);
        }
        else
        {
            textRT.localScale = new Vector3(_startScale, _startScale, _startScale);
        }
    }

    private void UpdateTransParency()
    {
        textElement.alpha = Mathf.Lerp(transparancyAnimationFrom, transparancyAnimationTo,
            _totalTime / doTransitionAnimFor);
    }

    private void UpdateFinishOpacity()
    {
        textElement.alpha = Mathf.Lerp(transparancyAnimationFrom, transparancyAnimationTo,
            _totalTime / doTransitionAnimFor);
    }

    public void ApplyPositionRange(Vector2 startPos, Vector2 endPos)
    {
        startPosition = startPos;
        endPosition = endPos;
        isStartPosAnimation = true;
    }

    public void SetOpacityRangeAlt(float from, float to)
    {
        transparancyAnimationFrom = from;
        transparancyAnimationTo = to;
        isTransparancyAnimation = true;
    }

    /// <summary>
    /// textElement must be assigned before Awake, since every cached value is read from it.
    /// </summary>
    private void InitVariables()
    {
        textRT = textElement.rectTransform;
        startScale = textRT.localScale;
        startAnimationAt = textRT.anchoredPosition;
        startTransparency = textElement.alpha;
    }

    /// <summary>
    /// Replaces the duration without resetting elapsed time, so progress jumps: elapsed 1 of 2 is
    /// halfway, but after changing to 4 it becomes a quarter.
    /// </summary>
    public void ChangeDuration(float new_trans)
    {
        doTransitionAnimFor = new_trans;
    }
}
