/*
 * Fits this camera to a centred 16:9 viewport with bars on two sides, recomputing the rect only
 * when the screen size changes. Outside the editor, it clears the full screen to black before each
 * cull.
 */
using UnityEngine;

public class ResizeEE : MonoBehaviour
{
    private int lastScreenWidth;
    private int lastScreenHeight;
    private void OnPreCull()
    {
        if (Application.isEditor)
        {
            return;
        }
        // Briefly widens the main camera to full screen so GL.Clear also blackens the bar areas,
        // then restores its rect.
        var temp = Camera.main.rect;
        Camera.main.rect = new Rect(0f, 0f, 1f, 1f);
        GL.Clear(true, true, Color.black);
        Camera.main.rect = temp;
    }
    private void Update()
    {
        UpdateLetterbox();
    }
    private void Start()
    {
        UpdateLetterbox();
    }
    private void UpdateLetterbox()
    {
        // Both fields start at 0, so the call from Start always computes a rect.
        if (Screen.width == lastScreenWidth && Screen.height == lastScreenHeight) { return; }
        float targetaspect = 1.7777778f;
        // For 1920×1200, 1.6/1.778 gives 0.9, so height is 0.9 and y is 0.05. For 2560×1080, it
        // gives 1.333, so width is 0.75 and x is 0.125.
        float windowaspect = (float)Screen.width / Screen.height / targetaspect;
        var cam = GetComponent<Camera>();
        if (windowaspect < 1.0f)
        {
            Rect newRect = cam.rect;
            newRect.width = 1f;
            newRect.height = windowaspect;
            newRect.x = 0f;
            newRect.y = (1.0f - windowaspect) / 2.0f;
            cam.rect = newRect;
        }
        else
        {
            float scalewidth = 1.0f / windowaspect;
            Rect newRect = cam.rect;
            newRect.width = scalewidth;
            newRect.height = 1f;
            newRect.x = (1.0f - scalewidth) / 2.0f;
            newRect.y = 0f;
            cam.rect = newRect;
        }
        lastScreenWidth = Screen.width;
        lastScreenHeight = Screen.height;
    }
    public ResizeEE()
    {
    }
}
