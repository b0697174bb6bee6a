/*
 * Shows a frames-per-second readout on the attached TextMeshPro text, averaging per-frame rates
 * over each sample interval and colouring it by threshold; Start caches that text before Update
 * writes it.
 */
using TMPro;
using UnityEngine;

public class FrameRate : MonoBehaviour
{
    public float SampleInterval = 0.5f;
    private int frameCount = 0;

    private float fpsAccumulator;
    private float timeLeft;

    private TextMeshProUGUI fpsText;

    private void Update()
    {
        timeLeft -= Time.unscaledDeltaTime;
        // Averages instantaneous rates, so frames of 0.01 and 0.03 seconds give (100 + 33.3) / 2 ≈
        // 67.
        fpsAccumulator += 1f / Time.unscaledDeltaTime;
        frameCount++;

        if (timeLeft <= 0f)
        {
            float value = fpsAccumulator / frameCount;

            fpsText.text = string.Format("{0:N0} FPS", value);

            if (value < 10) fpsText.color = Color.red;
            else if (value < 30) fpsText.color = Color.yellow;
            else fpsText.color = Color.green;

            timeLeft = SampleInterval;
            fpsAccumulator = 0;
            frameCount = 0;
        }
    }

    private void Start()
    {
        fpsText = GetComponent<TextMeshProUGUI>();
        timeLeft = SampleInterval;
    }
}
