/*
 * Animates a UI image every frame: it rocks it about the z axis, pulses its scale and fades its
 * colour from tintColor toward white. One unscaled-time sine wave drives all three.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Runtime.CompilerServices;

[RequireComponent(typeof(Image))]
public class ExclamationWiggle : MonoBehaviour
{
    public Color tintColor;
    private RectTransform rectTransform;
    private Image image;
    private void OnEnable()
    {
        this.rectTransform     = transform as RectTransform;
        this.image     = GetComponent<Image>();
    }
    private void Update()
    {        
        float phase = Time.realtimeSinceStartup * 4f;
        // The squared envelope (sin·0.45+0.65)² runs from 0.04 to 1.21. So the rock peaks near ±24
        // degrees, scale ranges about 1.006 to 1.18, and Lerp, which clamps above 1, holds the
        // colour white near the peak.
        this.rectTransform.localRotation = Quaternion.Euler(0f, 0f, Mathf.Sin(phase * 3.5f) * 20f * Mathf.Pow(Mathf.Sin(phase) * 0.45f + 0.65f, 2));
        this.rectTransform.localScale = Vector3.one + (Vector3.one * Mathf.Pow(Mathf.Sin(phase) * 0.45f + 0.65f, 2) * 0.15f);
        this.image.color = Color.Lerp(this.tintColor, Color.white, Mathf.Pow(Mathf.Sin(phase) * 0.45f + 0.65f, 2));
    }
}
