/*
 * BeatPulse follows a shared game clock through a list of beat times and publishes how far the
 * clock has moved into the current beat interval. BeatSynthesizer renders a list of beats into one
 * interleaved stereo float buffer of short three-tone clicks. An audio-library callback then
 * streams that buffer out sample by sample. SetupNotes has to run before InitStream, because the
 * feed callback reads the rendered buffer.
 */
using System;
using System.Runtime.InteropServices;
using UnityEngine;
using System.Collections.Generic;

public class BeatPulse : MonoBehaviour
{
    private GameManager gameManager;
    public BeatTimeline Beats;
    public float Progress;
    private float latestColorChangeTime;
    private float nextColorChangeTime;
    private float beatDurationTime;
    private float lastPlayTime;
    private int nextMarkerIndex = -1;

    void Start()
    {
        gameManager = FindObjectOfType<GameManager>();
        Beats = gameManager.BeatTimeline;
        // At least two markers are needed so that a beat duration exists; with fewer the component
        // stays off and reads none.
        if (Beats.BeatCount < 2)
        {
            enabled = false;
            return;
        }
        UpdateNextMarker();
    }

    void Update()
    {
        if (gameManager.CurrentTime < 0)
            return;

        // If the clock jumps backwards, this frame is skipped. The marker index is never rewound,
        // so Progress keeps its last value until the clock passes lastPlayTime again.
        if (gameManager.CurrentTime < lastPlayTime)
            return;

        // The loop can advance several beats in one frame to catch up. It stops while
        // nextMarkerIndex + 1 is the last index, so UpdateNextMarker never reads past the end of
        // BeatTimes.
        while (nextMarkerIndex + 2 < Beats.BeatCount)
        {
            if (nextColorChangeTime <= gameManager.CurrentTime)
                UpdateNextMarker();
            else
                break;
        }

        // Take markers at 1.0 and 1.5 with the clock at 1.25: (1.0 − 1.25) / 0.5 = −0.5. The value
        // starts at 0 on a marker and falls toward −1 at the next one.
        Progress = (latestColorChangeTime - (float)gameManager.CurrentTime) / beatDurationTime;
        lastPlayTime = (float)gameManager.CurrentTime;
    }

    private void UpdateNextMarker()
    {
        nextMarkerIndex += 1;
        latestColorChangeTime = (float)Beats.BeatTimes[nextMarkerIndex];
        nextColorChangeTime = (float)Beats.BeatTimes[nextMarkerIndex + 1];
        beatDurationTime = nextColorChangeTime - latestColorChangeTime;
    }
}

public static class BeatSynthesizer
{
    static float[] snd;
    static float[] silence;

    public static void SetupNotes(List<Beat> notes){
        snd = ConvertNotesToMusic(notes);
    }

    public static void InitStream() {
        // An existing stream is freed first so that only one stream is ever fed.
        if(stream != 0) { CloseStream(); }

        // Resetting the sample cursor makes playback start again from the beginning of the
        // rendered buffer.
        position = 0;

        stream = Bass.BASS_StreamCreate(rate,channels,StreamFlags.BASS_SAMPLE_FLOAT,feedHandler,IntPtr.Zero);
        Bass.BASS_ChannelSetAttribute(stream,ChannelAttribute.BASS_ATTRIB_VOL,1f);
        Bass.BASS_ChannelPlay(stream,false);

        BassAudioManager.Instance.SetStreamVolume(-1);
    }

    public static void CloseStream() {
        Bass.BASS_ChannelStop(stream);
        Bass.BASS_StreamFree(stream);
        stream = 0;
    }

    // Get streaming position.
    public static double GetTime() {
        if(stream == 0) { return 0; }
        // The byte position is converted to seconds using the stream's own format, so the value
        // tracks what has been fed.
        long bytePos = Bass.BASS_ChannelGetPosition(stream,PositionMode.BASS_POS_BYTE);
        return Bass.BASS_ChannelBytes2Seconds(stream, bytePos);
    }

    public static int FillSilenceBuffer(float[] buffer, int offset, int length) {
        int k = 0;

        // offset and length count frames, and each frame spans channels adjacent samples.
        for (int i = offset; i < offset + length; i++)
        {
            for (int j = 0; j < channels;j++)
                buffer[i * channels + j] = 0.0f;

            k++;
        }

        return length;
    }

    public static int FillBeatBuffer(float[] buffer, int offset, int length, float f)
    {
        int k = 0;

        // 0.1 × 0.125 × 44100 gives 551.25 frames of fade-out. Gain holds at 0.15 until pos, then
        // drops by 0.15 / 551.25 per frame, reaching about zero at the end.
        double count = seconds * 0.125 * rate;
        double pos = offset + (length - count);
        float gain = 0.15f;
        double shiftForDur = gain / count;

        for (int i = offset; i < offset + length; i++)
        {
            if (i >= pos)
                gain -= (float)shiftForDur;

            for (int j = 0; j < channels; j++)
                // k counts the tone's own frames, so each tone starts at phase 0 and sounds at f.
                buffer[i * channels + j] += (float)Math.Sin(2 * Math.PI * k * f / rate) * gain;

            k++;
        }

        return length;
    }

    public static float[] ConvertNotesToMusic(List<Beat> notes)
    {
        // The buffer holds one second past the last beat's time. The list must be non-empty, and
        // beats are expected in time order.
        float[] output = new float[Mathf.CeilToInt((float)((notes[notes.Count-1].Time+1d) * rate)) * channels];

        double notePosition = 0;
        int notePositionCounter = 0;

        int beatDurationLength = Mathf.CeilToInt((float)(seconds * rate));

        foreach (Beat note in notes) {
            // notePosition is where the previous click ended. For a previous beat at 0.2 s and
            // this one at 0.5 s, the gap is round(0.2 × 44100) = 8820 frames.
            int length = Mathf.RoundToInt((float)((note.Time-notePosition) * rate));

            notePositionCounter += FillSilenceBuffer(output, notePositionCounter, length);
            // The three tones share one offset. Only the last call's return value advances the
            // counter by 4410 frames.
            FillBeatBuffer(output, notePositionCounter, beatDurationLength, 110);
            FillBeatBuffer(output, notePositionCounter, beatDurationLength, 698.46f);
            notePositionCounter += FillBeatBuffer(output, notePositionCounter, beatDurationLength, 880);

            notePosition = note.Time + seconds;
        }

        return output;
    }

    [AOT.MonoPInvokeCallback(typeof(PcmReadCallback))]
    static int FeedCallback(int stream,IntPtr buffer, int length,IntPtr user)
    {
        // length is in bytes, and each float sample is 4 bytes. position and needsamples count
        // samples, while remainsamples counts frames.
        int needsamples = length / 4;
        int remainsamples = needsamples / channels;

        if(position + needsamples > snd.Length)
        {
            // Past the end of the click track the stream is fed from silence, which is only
            // reallocated when a larger request arrives.
            if(silence == null || silence.Length < needsamples)
            {
                silence = new float[needsamples];
                FillSilenceBuffer(silence, 0, remainsamples);
            }

            Marshal.Copy(silence, 0, buffer, needsamples);
        }
        else
        {
            Marshal.Copy(snd, position, buffer, needsamples );
        }

        position += needsamples;
        // Returning the full length means the stream never signals an end; it plays silence
        // indefinitely.
        return length;
    }

    /// <summary>
    /// The buffer layout and the stream format both rely on these shared values.
    /// </summary>
    static double seconds = 0.10;
    static int rate = 44100;
    static int channels = 2;

    static int stream = 0;
    static int position = 0;
    // Held here so that the delegate the audio library calls is not collected while it plays.
    static readonly PcmReadHandler feedHandler = FeedCallback;
}
