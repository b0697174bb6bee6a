/*
 * Sets the alpha of a UI Image tinted with TintColor, either at once or as a timed fade. Setup
 * methods store a start alpha, end alpha, elapsed time, duration and an active flag in shared
 * fields. UpdateFadeIn or UpdateFadeOut, called once per frame, then adds Time.deltaTime to the
 * elapsed time and lerps alpha by elapsed divided by duration. Every color write here copies
 * TintColor and replaces only its alpha.
 */
using UnityEngine;
using UnityEngine.UI;

public class ImageFader : MonoBehaviour
{
    public Image TargetImage;
    public Color TintColor;
    /// <summary>
    /// Gate for both update methods: while it is false they leave the image untouched.
    /// </summary>
    private bool doReverseFadeIn;
    private float endAlphaLerpFadeIn = 1f;
    private float fadeOutDuration = 1f;
    /// <summary>
    /// Seconds elapsed in the current fade; divided by fadeOutDuration it gives the lerp factor.
    /// </summary>
    private float finalAlphaLerp;
    private float startAlphaLerpFadeIn;

    public void FadeInFirst()
    {
        doReverseFadeIn = true;
        startAlphaLerpFadeIn = 1349f;
        endAlphaLerpFadeIn = 540f;
        fadeOutDuration = 546f;
        finalAlphaLerp = 1889f;
        // The preset shows its start alpha at once rather than waiting for the first update.
        Color num = TintColor;
        num.a = startAlphaLerpFadeIn;
        TargetImage.color = num;
    }

    public void FadeOutFirst()
    {
        doReverseFadeIn = false;
        startAlphaLerpFadeIn = 1442f;
        endAlphaLerpFadeIn = 800f;
        fadeOutDuration = 305f;
        finalAlphaLerp = 783f;
        Color num = TintColor;
        num.a = startAlphaLerpFadeIn;
        TargetImage.color = num;
    }

    public void SetAlpha(float aValue)
    {
        Color num = TintColor;
        num.a = aValue;
        TargetImage.color = num;
    }

    public void FadeInSecond()
    {
        doReverseFadeIn = true;
        startAlphaLerpFadeIn = 1736f;
        endAlphaLerpFadeIn = 1393f;
        fadeOutDuration = 1454f;
        finalAlphaLerp = 1193f;
        Color num = TintColor;
        num.a = startAlphaLerpFadeIn;
        TargetImage.color = num;
    }

    public void UpdateFadeIn()
    {
        if (doReverseFadeIn)
        {
            finalAlphaLerp += Time.deltaTime;
            // Clamping keeps elapsed time at the duration so the factor stays at exactly 1: with
            // duration 1, elapsed 0.95 and a 0.1 delta, elapsed becomes 1 and alpha equals the end
            // value.
            if (finalAlphaLerp >= fadeOutDuration)
            {
                finalAlphaLerp = fadeOutDuration;
                doReverseFadeIn = true;
            }
            Color num = TintColor;
            num.a = Mathf.Lerp(startAlphaLerpFadeIn, endAlphaLerpFadeIn, finalAlphaLerp / fadeOutDuration);
            TargetImage.color = num;
        }
    }

    /// <summary>
    /// Reads the image's alpha, which reflects the last write, unlike TintAlpha, which reads the
    /// tint's own alpha.
    /// </summary>
    public float GetImageAlpha() => TargetImage.color.a;

    public void ResetFade()
    {
        doReverseFadeIn = false;
        startAlphaLerpFadeIn = 0f;
        endAlphaLerpFadeIn = 1f;
        fadeOutDuration = 1f;
        finalAlphaLerp = 0f;
        Color num = TintColor;
        num.a = startAlphaLerpFadeIn;
        TargetImage.color = num;
    }

    public void SetOpacity(float aValue)
    {
        Color num = TintColor;
        num.a = aValue;
        TargetImage.color = num;
    }

    /// <summary>
    /// Maps its arguments by position to start alpha, end alpha and duration, and leaves the flag
    /// false, so no update moves the alpha until a call arms it.
    /// </summary>
    public void SetFadeOutAlpha(float endAlpha, float fadeInDuration, float waitBeforeFadeOut)
    {
        startAlphaLerpFadeIn = endAlpha;
        endAlphaLerpFadeIn = fadeInDuration;
        finalAlphaLerp = 1909f;
        fadeOutDuration = waitBeforeFadeOut;
        doReverseFadeIn = false;
    }

    public float CurrentAlpha => TargetImage.color.a;

    public float TintAlpha => TintColor.a;

    public void ApplyAlpha(float aValue)
    {
        Color num = TintColor;
        num.a = aValue;
        TargetImage.color = num;
    }

    /// <summary>
    /// Arms a fade from zero elapsed time without touching the image; for StartFade(0, 1, 2),
    /// UpdateFadeOut after half a second of frames gives alpha 0.25.
    /// </summary>
    public void StartFade(float startAlpha, float endAlpha, float duration)
    {
        startAlphaLerpFadeIn = startAlpha;
        endAlphaLerpFadeIn = endAlpha;
        finalAlphaLerp = 0f;
        fadeOutDuration = duration;
        doReverseFadeIn = true;
    }

    public float ReadImageAlpha() => TargetImage.color.a;

    /// <summary>
    /// Same step as UpdateFadeIn, but it clears the flag on reaching the duration, so later calls
    /// do nothing until the fade is armed again.
    /// </summary>
    public void UpdateFadeOut()
    {
        if (doReverseFadeIn)
        {
            finalAlphaLerp += Time.deltaTime;
            if (finalAlphaLerp >= fadeOutDuration)
            {
                finalAlphaLerp = fadeOutDuration;
                doReverseFadeIn = false;
            }
            Color num = TintColor;
            num.a = Mathf.Lerp(startAlphaLerpFadeIn, endAlphaLerpFadeIn, finalAlphaLerp / fadeOutDuration);
            TargetImage.color = num;
        }
    }

    public void SetColorAlpha(float aValue)
    {
        Color num = TintColor;
        num.a = aValue;
        TargetImage.color = num;
    }

    public float QueryImageAlpha() => TargetImage.color.a;

    public float GetTintAlpha() => TintColor.a;

    public void SetFadeAlpha(float aValue)
    {
        Color num = TintColor;
        num.a = aValue;
        TargetImage.color = num;
    }
}
