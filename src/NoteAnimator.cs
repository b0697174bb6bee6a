/*
 * Drives two shared looping frame counters, one for notes and one for sustains, from elapsed time.
 * Start turns two settings values into seconds per frame. After that, one Advance method is called
 * per frame: it adds Time.deltaTime to each timer and handles the matching static counter once for
 * every whole frame duration consumed. The counters are static, so every instance and any reader
 * see the same frame numbers. The Advance variants differ only in whether each counter steps or
 * holds, and whether it wraps to 0 or 1 on reaching frameCount.
 */
using UnityEngine;
using UnityEngine.UI;
using StrikeCore;

public class NoteAnimator : MonoBehaviour
{
    public static float SustainTempoScale = 0;
    public static float StrumTempoScale = 0;

    /// <summary>
    /// Seconds per animation frame for each counter, set once in Start as the reciprocal of a
    /// settings value.
    /// </summary>
    float noteFrameDuration;
    float sustainFrameDuration;

    /// <summary>
    /// Seconds accumulated but not yet turned into frame steps. Each Advance method adds
    /// Time.deltaTime and subtracts whole frame durations, leaving a remainder below one duration,
    /// so timing does not drift.
    /// </summary>
    float sustainTimer;
    float noteTimer;

    /// <summary>
    /// These are shared by all NoteAnimator instances, so each instance that advances them adds its
    /// own steps to the same values. They start at 0.
    /// </summary>
    public static int CurrentNoteFrame = 0;
    public static int CurrentSustainFrame = 0;

    /// <summary>
    /// Counters are compared with ==, so a counter wraps the moment a step brings it to exactly 16.
    /// </summary>
    private int frameCount = 16;
    /// <summary>
    /// Steps both counters and wraps each to 1, so after the first pass they cycle 1..15 and frame
    /// 0 appears only before the first wrap.
    /// </summary>
    public void AdvanceFrames()
    {
        noteTimer += Time.deltaTime;
        sustainTimer += Time.deltaTime;

        // A loop rather than a single check lets a long frame catch up. With 1/30 s per frame and
        // a deltaTime of 0.05, the first call makes one step and keeps about 0.0167 s; the next
        // call reaches about 0.0667 s and makes two steps. Durations must be positive, which holds
        // only after Start has run.
        while (noteTimer >= noteFrameDuration)
        {
            noteTimer -= noteFrameDuration;
            CurrentNoteFrame++;
            if (CurrentNoteFrame == frameCount)
            {
                CurrentNoteFrame = 1;
            }
        }

        // The sustain timer uses its own duration, so the two counters can step at different
        // rates.
        while (sustainTimer >= sustainFrameDuration)
        {
            sustainTimer -= sustainFrameDuration;
            CurrentSustainFrame++;
            if (CurrentSustainFrame == frameCount)
            {
                CurrentSustainFrame = 1;
            }
        }
    }

    void Start()
    {
        // A settings value of 30 gives about 0.0333 s per step. A value of 0 gives infinity in
        // float division, so that counter never steps.
        noteFrameDuration = 1f / GameSettings.ʼʶʽʵʴˀʲʸʷʼʶ.CurrentValue;
        sustainFrameDuration = 1f / GameSettings.ʴʵʾʶʼʷʻʵʷʿˀ.CurrentValue;
    }

    /// <summary>
    /// Drains both timers without moving either counter; the wrap check resets a counter to 0 only
    /// if it already equals frameCount.
    /// </summary>
    public void AdvanceFramesStill()
    {
        noteTimer += Time.deltaTime;
        sustainTimer += Time.deltaTime;

        while (noteTimer >= noteFrameDuration)
        {
            noteTimer -= noteFrameDuration;
            CurrentNoteFrame += 0;
            if (CurrentNoteFrame == frameCount)
            {
                CurrentNoteFrame = 0;
            }
        }

        while (sustainTimer >= sustainFrameDuration)
        {
            sustainTimer -= sustainFrameDuration;
            CurrentSustainFrame += 0;
            if (CurrentSustainFrame == frameCount)
            {
                CurrentSustainFrame = 0;
            }
        }
    }

    /// <summary>
    /// Steps both counters, wrapping the note counter to 1 and the sustain counter to 0, so
    /// sustains cycle 0..15 and notes cycle 1..15.
    /// </summary>
    public void AdvanceFramesSustainWrapZero()
    {
        noteTimer += Time.deltaTime;
        sustainTimer += Time.deltaTime;

        while (noteTimer >= noteFrameDuration)
        {
            noteTimer -= noteFrameDuration;
            CurrentNoteFrame++;
            if (CurrentNoteFrame == frameCount)
            {
                CurrentNoteFrame = 1;
            }
        }

        while (sustainTimer >= sustainFrameDuration)
        {
            sustainTimer -= sustainFrameDuration;
            CurrentSustainFrame++;
            if (CurrentSustainFrame == frameCount)
            {
                CurrentSustainFrame = 0;
            }
        }
    }

    /// <summary>
    /// Holds both counters while draining the timers; a counter sitting at frameCount is reset to
    /// 1.
    /// </summary>
    public void AdvanceFramesHoldWrapOne()
    {
        noteTimer += Time.deltaTime;
        sustainTimer += Time.deltaTime;

        while (noteTimer >= noteFrameDuration)
        {
            noteTimer -= noteFrameDuration;
            CurrentNoteFrame += 0;
            if (CurrentNoteFrame == frameCount)
            {
                CurrentNoteFrame = 1;
            }
        }

        while (sustainTimer >= sustainFrameDuration)
        {
            sustainTimer -= sustainFrameDuration;
            CurrentSustainFrame += 0;
            if (CurrentSustainFrame == frameCount)
            {
                CurrentSustainFrame = 1;
            }
        }
    }

    /// <summary>
    /// Holds the note frame, resetting it to 0 only if it equals frameCount, while the sustain
    /// counter steps and wraps to 0.
    /// </summary>
    public void AdvanceFramesHoldNote()
    {
        noteTimer += Time.deltaTime;
        sustainTimer += Time.deltaTime;

        while (noteTimer >= noteFrameDuration)
        {
            noteTimer -= noteFrameDuration;
            CurrentNoteFrame += 0;
            if (CurrentNoteFrame == frameCount)
            {
                CurrentNoteFrame = 0;
            }
        }

        while (sustainTimer >= sustainFrameDuration)
        {
            sustainTimer -= sustainFrameDuration;
            CurrentSustainFrame++;
            if (CurrentSustainFrame == frameCount)
            {
                CurrentSustainFrame = 0;
            }
        }
    }

    /// <summary>
    /// Same steps and wrap values as AdvanceFramesSustainWrapZero.
    /// </summary>
    public void AdvanceFramesMixedWraps()
    {
        noteTimer += Time.deltaTime;
        sustainTimer += Time.deltaTime;

        while (noteTimer >= noteFrameDuration)
        {
            noteTimer -= noteFrameDuration;
            CurrentNoteFrame++;
            if (CurrentNoteFrame == frameCount)
            {
                CurrentNoteFrame = 1;
            }
        }

        while (sustainTimer >= sustainFrameDuration)
        {
            sustainTimer -= sustainFrameDuration;
            CurrentSustainFrame++;
            if (CurrentSustainFrame == frameCount)
            {
                CurrentSustainFrame = 0;
            }
        }
    }

    /// <summary>
    /// Steps both counters and wraps both to 0, so each cycles 0..15.
    /// </summary>
    public void AdvanceFramesWrapZero()
    {
        noteTimer += Time.deltaTime;
        sustainTimer += Time.deltaTime;

        while (noteTimer >= noteFrameDuration)
        {
            noteTimer -= noteFrameDuration;
            CurrentNoteFrame++;
            if (CurrentNoteFrame == frameCount)
            {
                CurrentNoteFrame = 0;
            }
        }

        while (sustainTimer >= sustainFrameDuration)
        {
            sustainTimer -= sustainFrameDuration;
            CurrentSustainFrame++;
            if (CurrentSustainFrame == frameCount)
            {
                CurrentSustainFrame = 0;
            }
        }
    }

    /// <summary>
    /// Same steps and wrap values as AdvanceFramesHoldNote.
    /// </summary>
    public void AdvanceFramesHoldNoteWrapZero()
    {
        noteTimer += Time.deltaTime;
        sustainTimer += Time.deltaTime;

        while (noteTimer >= noteFrameDuration)
        {
            noteTimer -= noteFrameDuration;
            CurrentNoteFrame += 0;
            if (CurrentNoteFrame == frameCount)
            {
                CurrentNoteFrame = 0;
            }
        }

        while (sustainTimer >= sustainFrameDuration)
        {
            sustainTimer -= sustainFrameDuration;
            CurrentSustainFrame++;
            if (CurrentSustainFrame == frameCount)
            {
                CurrentSustainFrame = 0;
            }
        }
    }

    /// <summary>
    /// Steps the note counter with a wrap to 1 and holds the sustain counter, resetting it to 1
    /// only if it equals frameCount.
    /// </summary>
    public void AdvanceFramesHoldSustainWrapOne()
    {
        noteTimer += Time.deltaTime;
        sustainTimer += Time.deltaTime;

        while (noteTimer >= noteFrameDuration)
        {
            noteTimer -= noteFrameDuration;
            CurrentNoteFrame++;
            if (CurrentNoteFrame == frameCount)
            {
                CurrentNoteFrame = 1;
            }
        }

        while (sustainTimer >= sustainFrameDuration)
        {
            sustainTimer -= sustainFrameDuration;
            CurrentSustainFrame += 0;
            if (CurrentSustainFrame == frameCount)
            {
                CurrentSustainFrame = 1;
            }
        }
    }
}
