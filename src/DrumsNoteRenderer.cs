/*
 * Draws a drum chart each frame from pooled objects: a window of upcoming drum notes, lane-event
 * and pending-note bars behind them, and drum-fill activation bars while star power can be
 * activated. Bit-flag note IDs map to a lane (0–3 pads, 4 kick) and a colour, and FlipLanes
 * switches both mappings to their mirrored forms. SpawnNotes must run before Update, because it
 * builds the lane and activation pools that Update fills. Each Update walks the chart from
 * activeNoteCount, fills pool slots in order, then hides every slot past the last one used.
 */
using System.Collections.Generic;
using Strike.Scripts.Engine;
using UnityEngine;

public class DrumsNoteRenderer : BaseNoteRenderer
{
    /// <summary>
    /// LaneObjects and LaneRenderers are parallel arrays: slot i of each refers to the same pooled
    /// lane bar.
    /// </summary>
    protected GameObject[] LaneObjects;
    protected SpriteRenderer[] LaneRenderers;
    /// <summary>
    /// Search position for lane events, passed by ref to GetVisibleRange so it carries over between
    /// frames; Reset puts it back to 0.
    /// </summary>
    protected int laneCursor = 0;
    protected GameObject[] ActivationObjects;
    protected SpriteRenderer[] ActivationRenderers;
    protected int activationCursor = 0;
    [SerializeField] protected GameObject activationModel;
    [SerializeField] protected GameObject laneModel;

    /// <summary>
    /// Each lane or activation bar is 0.25 units wide and 100 long.
    /// </summary>
    Vector2 laneDims;

    /// <summary>
    /// Set only by FlipLanes; nothing shown clears it, so once set it holds for the renderer's
    /// lifetime.
    /// </summary>
    bool lanesFlipped;

    protected override Color GetNoteColor(ushort noteID)
    {
        // When flipped, the mirrored palette is used, so flag 1 shows green instead of red and
        // flag 8 red instead of green.
        if(lanesFlipped)
        {
            return GetBaseColor(noteID);
        }
        switch (noteID)
        {
            case 1: return Colors.DrumNoteTomRed;
            case 2: return Colors.DrumNoteTomYellow;
            case 4: return Colors.DrumNoteTomBlue;
            case 8: return Colors.DrumNoteTomGreen;
            case 0x80: return Colors.DrumNoteKick;
            case 0x10: return Colors.DrumNoteCymYellow;
            case 0x20: return Colors.DrumNoteCymBlue;
            case 0x40: return Colors.DrumNoteCymGreen;
            // Unknown IDs, or several flags combined into one value, fall through to white.
            default:
                return Color.white;

        }

    }

    protected Color GetBaseColor(ushort noteID)
    {
        switch (noteID)
        {
            case 1: return Colors.DrumNoteTomGreen;
            case 2: return Colors.DrumNoteTomBlue;
            case 4: return Colors.DrumNoteTomYellow;
            case 8: return Colors.DrumNoteTomRed;
            case 0x80: return Colors.DrumNoteKick;
            case 0x10: return Colors.DrumNoteCymBlue;
            case 0x20: return Colors.DrumNoteCymYellow;
            case 0x40: return Colors.DrumNoteCymRed;
            default:
                return Color.white;

        }
    }

    /// <summary>
    /// Instantiates LaneCount lane bars and ActivationCount activation bars, all inactive and
    /// parented to this renderer. Sorting orders of -1000 and -10000 put lanes behind notes and
    /// activations behind lanes.
    /// </summary>
    void PopulatDrumLanesAndActivationForMetros()
    {
        laneDims = new Vector2(0.25f, 100f);
        LaneObjects = new GameObject[LaneCount];
        LaneRenderers = new SpriteRenderer[LaneCount];
        for (int l = 0; l < LaneObjects.Length; l++)
        {
            LaneObjects[l] = Instantiate(laneModel, Vector3.zero, laneModel.transform.rotation);
            LaneObjects[l].SetActive(false);
            LaneObjects[l].transform.parent = this.transform;
            LaneRenderers[l] = LaneObjects[l].GetComponentInChildren<SpriteRenderer>();
            LaneRenderers[l].sortingOrder = -1000;
            LaneRenderers[l].size = laneDims;
        }

        ActivationObjects = new GameObject[ActivationCount];
        ActivationRenderers = new SpriteRenderer[ActivationCount];
        for (int a = 0; a < ActivationObjects.Length; a++)
        {
            ActivationObjects[a] = Instantiate(activationModel, Vector3.zero, activationModel.transform.rotation);
            ActivationObjects[a].SetActive(false);
            ActivationObjects[a].transform.parent = this.transform;
            ActivationRenderers[a] = ActivationObjects[a].GetComponentInChildren<SpriteRenderer>();
            ActivationRenderers[a].sortingOrder = -10000;
            ActivationRenderers[a].size = laneDims;
        }
    }

    protected override void FlipLanes()
    {
        lanesFlipped = true;
    }

    protected override Vector3 GetNotePosition(int xValue, float yValue)
    {
        if (xValue == 4)
        {
            return new Vector3(0, 0, yValue);
        }
        return base.GetNotePosition(xValue, yValue);
    }

    /// <summary>
    /// Runs after base.SpawnNotes so noteViews already exists; every view must be a
    /// DrumsNoteContainer or the cast throws. Profile display options are copied into each view
    /// once here, not every frame.
    /// </summary>
    protected override void SpawnNotes()
    {
        base.SpawnNotes();
        PopulatDrumLanesAndActivationForMetros();
        foreach(INoteRenderer note in noteViews)
        {
            DrumsNoteContainer note2 = (DrumsNoteContainer)note;
            note2.IsMuted = (bool)basePlayer.profile.drumDynamicsHidden;
            note2.IsHoldNote = (bool)basePlayer.profile.squareTomNotes;
        }

    }
    protected int LaneCount = 32;
    protected int ActivationCount = 32;
    protected List<NoteData> queuedNotes = new List<NoteData>();

    /// <summary>
    /// Mirrored lane mapping used after FlipLanes: flag 1 goes to lane 3 and flag 8 or 64 to lane
    /// 0, while the kick (128 or 32768) stays on lane 4.
    /// </summary>
    protected int MapFlagToLane(ushort noteID)
    {
        switch (noteID)
        {
            case 1:
                return 3;
            case 2:
            case 16:
                return 2;
            case 4:
            case 32:
                return 1;
            case 8:
            case 64:
                return 0;
            case 128:
            case 32768:
                return 4;
            default:
                return -1;
        }
    }

    public override void Reset()
    {
        laneCursor = 0;
        base.Reset();
    }

    protected override void Start()
    {
        base.Start();        
    }

    protected override void Update()
    {
        if (basePlayer.Notes == null) return;

        // The queue holds this frame's pending note only, so at most one queued note is drawn.
        queuedNotes.Clear();
        if (basePlayer.pendingNote != null)
        {
            queuedNotes.Add(basePlayer.pendingNote);
        }
        UpdateVisibleRange();

        int index = 0;
        int parsedSeqIndex = activeNoteCount;
        float div;
        Vector3 noteTimingposition = Vector3.zero;
        // index is the next free note slot and parsedSeqIndex the chart note being examined; the
        // loop stops when the pool is full or the chart runs out.
        while (index < poolSize && parsedSeqIndex < basePlayer.Notes.Count)
        {
            ChartNote pNote = basePlayer.Notes[parsedSeqIndex];

            // Notes scrollRatio or more ahead of the current time are not drawn yet; later notes
            // are not examined either.
            if (pNote.Time - gameManager.CurrentTime >= scrollRatio) break;

            div = ChartLookup.TimeToPosition(pNote.Time, gameManager.CurrentTime, ScrollOffset, NoteSpeed);

            // A note behind visibleStart is retired only while it is the first unretired note.
            // Raising activeNoteCount keeps later frames from rescanning it.
            if (parsedSeqIndex == activeNoteCount && pNote.Time < visibleStart)
            {
                activeNoteCount++;
                parsedSeqIndex = activeNoteCount;
            }
            else if (pNote.ForcedHopo && !pNote.ForcedStrum)
            {
                parsedSeqIndex++;
            }
            else
            {
                // Only notes with neither flag take a slot; any note with ForcedStrum set is
                // passed over here.
                if (!pNote.ForcedHopo && !pNote.ForcedStrum)
                {
                    int barBeatTypeIndex = GetLaneIndex(pNote.Buttons);

                    // While a mod chart is active the slot is still configured but kept hidden.
                    noteObjects[index].SetActive(!modChartActive);

                    DrumsNoteContainer o3 = noteViews[index] as DrumsNoteContainer;

                    o3.IsBoosted = basePlayer.canActivateStarPower;
                    // The kick is centred at x = 0. Pads are placed from the first lane, so lane 2
                    // sits at firstNoteXPos + 2 * laneSpacing.
                    if (barBeatTypeIndex == 4)
                    {
                        noteTimingposition.x = 0;
                    }
                    else
                    {
                        noteTimingposition.x = firstNoteXPos + (laneSpacing * barBeatTypeIndex);
                    }

                    noteTimingposition.z = div;
                    o3.ConfigureSpecialNote(noteTimingposition, barBeatTypeIndex, pNote, basePlayer.isStarPowerActive, false);
                    index++;
                }
                parsedSeqIndex++;
            }
        }

        int activationIndex = 0;
        int laneIndex = 0;
        // A start index of -1 means no lane event is in view.
        var indexes = GetVisibleRange<DualNote>(basePlayer.laneEvents, ref laneCursor);
        var startIndex2 = indexes.Item1;
        var endIndex = indexes.Item2;
        if (startIndex2 != -1)
        {
            laneIndex = RenderNotes<DualNote>(basePlayer.laneEvents, LaneObjects, LaneRenderers, startIndex2, endIndex, 0);
        }

        if (queuedNotes.Count > 0)
        {
            // The pending note goes into the lane pool starting at the slot after the last lane
            // event, so both share one pool.
            laneIndex = RenderNotes<NoteData>(queuedNotes, LaneObjects, LaneRenderers, 0, 1, laneIndex);
        }

        if (basePlayer.canActivateStarPower)
        {
            var indexes3 = GetVisibleRange<DrumFill>(basePlayer.drumFills, ref activationCursor);
            int startIndex3 = indexes3.Item1;
            int endIndex3 = indexes3.Item2;
            if (startIndex3 != -1)
            {
                // Leading fills that are not active are skipped: startIndex3 moves to the first
                // active fill. If none is active it passes endIndex3 and nothing is drawn.
                for (int x = startIndex3; x <= endIndex3; x++)
                {
                    if (basePlayer.drumFills[x].IsActive) break;
                    startIndex3++;
                }
                if (startIndex3 <= endIndex3)
                {
                    activationIndex = RenderNotes<DrumFill>(basePlayer.drumFills, ActivationObjects, ActivationRenderers, startIndex3, endIndex3, 0);
                }
            }
        }
        // Pooled objects past the count used this frame are hidden, so slots left over from a
        // previous frame do not stay visible.
        BaseNoteRenderer.HideNotesFrom(noteObjects, index);
        BaseNoteRenderer.HideNotesFrom(LaneObjects, laneIndex);
        BaseNoteRenderer.HideNotesFrom(ActivationObjects, activationIndex);
    }

    /// <summary>
    /// Default mapping from note flag to lane: 1 gives 0, 2 or 16 gives 1, 4 or 32 gives 2, 8 or 64
    /// gives 3, kick gives 4; anything else gives -1.
    /// </summary>
    protected override int GetLaneIndex(ushort noteID)
    {
        if(lanesFlipped)
        {
            return MapFlagToLane(noteID);
        }
        switch (noteID)
        {
            case 1:
                return 0;
            case 2:
            case 16:
                return 1;
            case 4:
            case 32:
                return 2;
            case 8:
            case 64:
                return 3;
            case 128:
            case 32768:
                return 4;
            default:
                return -1;
        }
    }

    protected override float GetNoteWidth(int index)
    {
        // The kick bar is four default note widths wide, so it spans the pad lanes.
        if (index == 4)
        {
            return defaultNoteWidth * 4;
        }
        return base.GetNoteWidth(index);
    }
}
