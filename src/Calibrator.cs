/*
 * Runs a two-pass latency calibration. It generates a fixed 120 BPM click schedule, and the player
 * taps along first to synthesized audio and then to the video renderer; each tap is matched to the
 * nearest click to record its offset. Update drives a phase machine through Intro, Audio,
 * AudioFinished, Video and VideoFinished. Each Begin method regenerates the clicks and resets the
 * shared start time before taps count. At the end of each pass, LatencyStatistics reduces the
 * offsets to a filtered mean, which is rounded up to whole milliseconds and written into the game
 * settings.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using TMPro;
using StrikeCore;
using UnityEngine.SceneManagement;


public class Calibrator : MonoBehaviour
{
    [SerializeField] Transform strikeline;
    /// <summary>
    /// Tempo for both the click schedule and the count-in: at 120, a beat is 0.5 s and a four-beat
    /// bar is 2 s.
    /// </summary>
    static double TIME_BPM = 120;
    /// <summary>
    /// Clicks per bar. The first three bars use entry 0, and each later entry covers two bars, so
    /// entry 5 serves the twelfth bar.
    /// </summary>
    static int[] TIMING_PATTERN = new int[] { 4, 4, 4, 4, 4, 4 };
    [SerializeField] TextMeshProUGUI startText;
    [SerializeField] LatencySpreadDisplay latencyGraph;
    public List<Beat> Beats { get; private set; }
    /// <summary>
    /// Wall-clock start of the current pass and the latest frame's clock; their difference is
    /// Elapsed.
    /// </summary>
    private float startTimeAudio, runningTimeAudio;
    private float elapsed;
    private CalibrationPhase state;
    private PlayerSlot latencyButtonPlayer, submitButtonPlayer;
    /// <summary>
    /// Set by BeginAudioPhase so that Update waits for the synthesizer clock to start and then
    /// realigns startTimeAudio to it.
    /// </summary>
    private bool midsongStartWait;
    /// <summary>
    /// One second after the last click, which is 26.5 s with the current schedule; passing it ends
    /// the pass.
    /// </summary>
    private double lastFrameTime;
    private CalVideoRenderer renderer;

    /// <summary>
    /// Unlike the audio pass, this starts timing at once, with no wait on the synthesizer.
    /// </summary>
    public void BeginVideoPhase(PlayerSlot latencyButtonPlayer)
    {
        Beats = GenerateClicks();
        startTimeAudio = runningTimeAudio = Time.realtimeSinceStartup;
        state = CalibrationPhase.Video;
        this.latencyButtonPlayer = latencyButtonPlayer;
        renderer.Reset();
        latencyGraph.ClearSamplesFirst();
    }

    public void BeginAudioPhase(PlayerSlot latencyButtonPlayer)
    {
        Beats = GenerateClicks();
        startTimeAudio = runningTimeAudio = Time.realtimeSinceStartup;
        state = CalibrationPhase.Audio;
        this.latencyButtonPlayer = latencyButtonPlayer;
        renderer.Reset();
        midsongStartWait = true;
        latencyGraph.ClearSamplesFirst();
        // Reinitializes the synthesizer stream so the clicks play again from the start.
        ResetAudioCue();
    }

    private static List<Beat> GenerateClicks()
    {
        List<Beat> clicks = new();

        double TIME_PER_BAR = (1.0 / (TIME_BPM / 60)) * 4;
        int currentPattern = 0;

        // The first click falls one bar in, at 2 s, which leaves a lead-in bar for the count shown
        // by showCountInUI.
        double curTime = TIME_PER_BAR;
        // With every pattern entry at 4, the twelve bars give 48 clicks 0.5 s apart, the last at
        // 25.5 s.
        for (int i = 0; i < 12; i++)
        {
            int clicksThisMeasure = TIMING_PATTERN[currentPattern];
            double timePerClick = TIME_PER_BAR / clicksThisMeasure;
            for (int j = 0; j < clicksThisMeasure; j++)
            {
                Beat theClick = new Beat();
                theClick.Time = curTime + (j * timePerClick);
                clicks.Add(theClick);
            }
            curTime += TIME_PER_BAR;
            if (i > 0 && (i % 2) == 0)
                currentPattern++;
        }

        return clicks;
    }

    public float Elapsed { get { return elapsed; } private set { elapsed = value; } }

    public void ResetAudioCue()
    {
        BeatSynthesizer.InitStream();
    }

    /// <summary>
    /// Slots are scanned in list order, so the first slot pressing wins a tie; the end screens
    /// treat button 1 as retry and button 0 as confirm.
    /// </summary>
    private PlayerSlot getButtonDownRetry()
    {
        foreach (var thePlayer in GlobalVariables.Instance.PlayerSlots)
        {
            if (thePlayer.HasPlayer && thePlayer.RewiredPlayer.GetButtonDown(1))
                return thePlayer;
        }

        return null;
    }

    private PlayerSlot getButtonDownSubmit()
    {
        foreach (var thePlayer in GlobalVariables.Instance.PlayerSlots)
        {
            if (thePlayer.HasPlayer && thePlayer.RewiredPlayer.GetButtonDown(0))
                return thePlayer;
        }

        return null;
    }

    /// <summary>
    /// Scans forward from the renderer's clickIDx. Click times ascend, so the distance shrinks
    /// until the nearest click and then grows, and the loop stops at the first increase. An equal
    /// distance keeps scanning, so a tie goes to the later click.
    /// </summary>
    public Beat FindClosestBeat()
    {
        Beat closestClick = null;
        float minDist = 100;
        foreach (var theClick in EnumerableRanges.EnumerateRange<Beat>(Beats, renderer.clickIDx, int.MaxValue))
        {
            var curDist = Math.Abs((float)theClick.Time - Elapsed);
            if (curDist < minDist)
            {
                minDist = curDist;
                closestClick = theClick;
            }
            else if (curDist > minDist)
                break;
        }
        return closestClick;
    }

    private void updateCurTime()
    {
        runningTimeAudio = Time.realtimeSinceStartup;
        Elapsed = runningTimeAudio - startTimeAudio;
    }

    private PlayerSlot checkAnyButtonDown()
    {
        foreach (var thePlayer in GlobalVariables.Instance.PlayerSlots)
        {
            if (thePlayer.HasPlayer && thePlayer.RewiredPlayer.GetAnyButtonDown())
                return thePlayer;
        }

        return null;
    }

    public void TryRegisterAudioHit()
    {
        // Ignores presses more than 0.5 s before the first click or after the last one.
        if (Elapsed < Beats[0].Time - 0.5 || Elapsed > Beats[Beats.Count - 1].Time + 0.5) return;

        var closestClick = FindClosestBeat();
        float closestDist = Math.Abs(Elapsed - (float)closestClick.Time);

        // Each click takes one hit, so a later press nearest the same click is dropped; a press 1
        // s or more from its click is ignored.
        if (!closestClick.IsHit && closestDist < 1)
        {
            // Only the player who started the pass is read.
            bool hit = latencyButtonPlayer.RewiredPlayer.GetAnyButtonDown();
            if (hit)
            {
                closestClick.HitTime = Elapsed;
                closestClick.IsHit = true;
                // Positive means late: a press at 2.043 s for the 2.0 s click plots 0.043.
                latencyGraph.SpawnSampleAtBaseline((float)(Elapsed - closestClick.Time));
            }
        }
    }

    #region UI
    private void showAudioCalEndUI()
    {
        startText.gameObject.SetActive(true);
        // Rounds up to whole ms, so a filtered mean of 0.0423 s shows 43.
        int avg = Mathf.CeilToInt((float)Beats.FilteredMeanOffset() * 1000f);
        startText.text = String.Format("Audio Cal: {0} ms\npress green to calibrate video, or red to try again!", avg);
        GameSettings.audioOffset.CurrentValue = Mathf.CeilToInt((float)Beats.FilteredMeanOffset() * 1000f);
        // ResetAudioCue reopens the stream if the player retries.
        BeatSynthesizer.CloseStream();
        state = CalibrationPhase.AudioFinished;
    }

    private void showVideoCalEndUI()
    {
        startText.gameObject.SetActive(true);
        int avg = Mathf.CeilToInt((float)Beats.FilteredMeanOffset() * 1000f);
        GameSettings.videoOffset.CurrentValue = avg;
        startText.text = String.Format("Video Cal: {0} ms\npress green to return to the main menu, or red to try again!", avg);
        state = CalibrationPhase.VideoFinished;
    }

    private void showCountInUI()
    {
        // Number shown is the count of whole beats played on the synthesizer clock, 0 to 3 across
        // the lead-in bar; the text hides after four beats, which is 2 s.
        double songTime = BeatSynthesizer.GetTime();
        double TIME_PER_BEAT = (1.0 / (TIME_BPM / 60));
        if (songTime > 0)
        {
            startText.gameObject.SetActive(true);
            startText.text = String.Format("<size=75>{0}</size>", (int)(songTime / TIME_PER_BEAT));
        }

        if (songTime > TIME_PER_BEAT * 4)
            startText.gameObject.SetActive(false);
    }
    #endregion

    void Update()
    {
        switch (state)
        {
            case CalibrationPhase.Intro:
                var confirmPlayer = checkAnyButtonDown();
                if (confirmPlayer != null)
                {
                    BeginAudioPhase(confirmPlayer);
                    startText.gameObject.SetActive(false);
                }
                break;
            case CalibrationPhase.Audio:
                if (midsongStartWait)
                {
                    double dspTime = BeatSynthesizer.GetTime();
                    // A time of 0 means playback has not begun, so the frame is skipped.
                    if (dspTime == 0)
                        break;
                    // Moves the start so Elapsed equals the DSP time: started at 10.0, now 10.3
                    // and DSP 0.1 give diff 0.2 and a new start of 10.2.
                    double diff = Time.realtimeSinceStartup - startTimeAudio - dspTime;
                    startTimeAudio += (float)diff;
                    midsongStartWait = false;
                }
                showCountInUI();
                updateCurTime();

                TryRegisterAudioHit();
                // Ending changes the state, so this runs once per pass.
                if (Elapsed > lastFrameTime)
                    showAudioCalEndUI();

                break;
            case CalibrationPhase.AudioFinished:
                // Retry is checked first, so if both buttons go down in one frame the pass
                // repeats.
                confirmPlayer = getButtonDownRetry();
                if (confirmPlayer != null)
                {
                    BeginAudioPhase(confirmPlayer);
                    startText.gameObject.SetActive(false);
                    break;
                }

                var submitPlayer = getButtonDownSubmit();
                if (submitPlayer != null)
                {
                    BeginVideoPhase(submitPlayer);
                    startText.gameObject.SetActive(false);
                }
                break;
            case CalibrationPhase.Video:
                updateCurTime();

                TryRegisterAudioHit();
                if (Elapsed > lastFrameTime)
                    showVideoCalEndUI();

                renderer.updateTime();
                break;
            case CalibrationPhase.VideoFinished:
                confirmPlayer = getButtonDownRetry();
                if (confirmPlayer != null)
                {
                    BeginVideoPhase(confirmPlayer);
                    startText.gameObject.SetActive(false);
                    break;
                }

                submitPlayer = getButtonDownSubmit();
                if (submitPlayer != null)
                {
                    // Marks calibration done only after both offsets are stored; Start cleared it
                    // on entry.
                    GlobalVariables.theCalibrator.setCalibration(true);
                    // The offsets are kept in the settings file, as the settings menus keep theirs.
                    Settings.Commit(false);
                    SceneManager.LoadScene("Main Menu");
                }
                break;
        }
    }

    private void Start()
    {
        GlobalVariables.theCalibrator.setCalibration(false);
        renderer = GetComponent<CalVideoRenderer>();
        Beats = GenerateClicks();
        BeatSynthesizer.SetupNotes(Beats);
        state = CalibrationPhase.Intro;
        // Uses the schedule from GenerateClicks; every later regeneration produces the same times.
        lastFrameTime = Beats[Beats.Count - 1].Time + 1;
    }
}

/// <summary>
/// One scheduled click. Time is seconds from the pass start, and HitTime is the Elapsed value of
/// its matched press; LatencyStatistics reads a HitTime of 0 as not hit.
/// </summary>
public class Beat
{
    public double Time;
    public double HitTime;
    public bool IsHit;
}

public static class LatencyStatistics
{
    /// <summary>
    /// Averages HitTime minus Time over clicks with a nonzero HitTime, and returns 0 when none were
    /// hit.
    /// </summary>
    public static double MeanOffset(this List<Beat> beats)
    {
        double avg = 0;
        int clicked = 0;
        foreach (var click in beats)
        {
            if (click.HitTime != 0)
            {
                double diff = (click.HitTime - click.Time);
                avg += diff;
                clicked++;
            }
        }

        if (clicked == 0)
            return 0;

        return avg / clicked;
    }

    /// <summary>
    /// Sample standard deviation of those offsets around the given mean, dividing by the hit count
    /// minus one.
    /// </summary>
    public static double OffsetDeviation(this List<Beat> beats, double mean)
    {
        double avg = 0;
        int clicked = 0;
        foreach (var click in beats)
        {
            if (click.HitTime != 0)
            {
                double diff = (click.HitTime - click.Time);
                avg += (diff - mean) * (diff - mean);
                clicked++;
            }
        }

        if (clicked == 0)
            return 0;

        return Math.Sqrt(avg / (clicked - 1));
    }

    /// <summary>
    /// Averages only the offsets within one standard deviation of the mean, so stray presses do not
    /// skew the result. For 0.04, 0.05, 0.06 and 0.20 s, the mean is 0.0875 and the deviation about
    /// 0.074, giving a range of 0.013 to 0.162; 0.20 is dropped and the result is 0.05.
    /// </summary>
    public static double FilteredMeanOffset(this List<Beat> beats)
    {
        double avg = beats.MeanOffset();
        double v = beats.OffsetDeviation(avg);
        double realAvg = 0;
        int clicked = 0;
        foreach (var click in beats)
        {
            if (click.HitTime != 0)
            {
                double diff = (click.HitTime - click.Time);
                if (diff >= avg - v && diff <= avg + v)
                {
                    realAvg += diff;
                    clicked++;
                }
            }
        }

        if (clicked == 0)
            return 0;

        return realAvg / clicked;
    }
}
